/*
 * A sprite that cycles through an array of textures, either given directly or loaded from a
 * Resources folder. The frame index advances in processTouch, not in draw, by at most one frame
 * per call and only after lapsTime seconds of real time. The animation therefore runs only while
 * something keeps calling processTouch, and draw just shows the current frame.
 */
using System;
using UnityEngine;

namespace zaltevik{
	public class ZaltevikGUISpriteSequence : ZaltevikGUISprite{
		
		private Texture2D[] textures;
		
		private float lapsTime = 0.08f;
		/// <summary>
		/// This is read when the sprite is constructed, so the first frame change comes lapsTime
		/// after construction.
		/// </summary>
		private float time = Time.realtimeSinceStartup;

		private int cpt;

		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _textureFolder)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikGUISpriteSequence.loadTextureArrayFromFolder(_textureFolder), ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _textureFolder, ScaleMode _scaleMode)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikGUISpriteSequence.loadTextureArrayFromFolder(_textureFolder), _scaleMode)
		{}
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D[] _textures)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, _textures, ScaleMode.StretchToFill)
		{}
		/// <summary>
		/// The first texture in the array is passed to the base sprite, so the array must hold at
		/// least one texture.
		/// </summary>
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D[] _textures, ScaleMode _scaleMode):
		base(_useVirtualScreen, _panel, _rectAbsolute, _textures[0], _scaleMode){
			this.initSpriteSequence(_textures, _scaleMode);
		}
		

		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _textureFolder)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikGUISpriteSequence.loadTextureArrayFromFolder(_textureFolder), ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _textureFolder, ScaleMode _scaleMode)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikGUISpriteSequence.loadTextureArrayFromFolder(_textureFolder), _scaleMode)
		{}
		
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D[] _textures)
            :
                this(_useVirtualScreen, _panel, _pos, _width, _textures, ScaleMode.StretchToFill)
		{}
		/// <summary>
		/// In this form the first texture also sets the rect's height from its aspect ratio in the
		/// base constructor.
		/// </summary>
		public ZaltevikGUISpriteSequence(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D[] _textures, ScaleMode _scaleMode)
            :
                base(_useVirtualScreen, _panel, _pos, _width, _textures[0], _scaleMode){
			this.initSpriteSequence(_textures, _scaleMode);
		}
			
		private void initSpriteSequence(Texture2D[] _textures, ScaleMode _scaleMode){
			this.textures = _textures;
			this.scaleMode = _scaleMode;
		}
		
		private static Texture2D[] loadTextureArrayFromFolder(string _folderName){
			// Resources.LoadAll searches the named folder under a Resources directory; when
			// nothing is found, an error is logged and an empty array comes back.
			UnityEngine.Object[] textureArray= Resources.LoadAll(_folderName, typeof(Texture2D));
			if(textureArray  == null || textureArray.Length == 0){
				Debug.LogError("The directory "+_folderName+" doest not exist or there is no files inside");
			}
			Texture2D[] textures = new Texture2D[textureArray.Length];
			for(int i = 0 ; i < textures.Length ; i ++){
				textures[i] = (Texture2D)textureArray[i];
			}
			return textures;
		}
		
		public Texture2D[] getTextureArray(){
			return this.textures;
		}
			
		public void setTextureArray(Texture2D[] _textures){
			this.textures = _textures;
			// Going back to the first frame keeps cpt inside the new array when that array is
			// shorter.
			this.cpt = 0;
		}
		
		public void setLapsTime(float _lapsTime){
			this.lapsTime = _lapsTime;
		}
			
		public override void draw(){
			if(visible){
				GUI.color = this.getOpacity(GUI.color);
				if(textures != null && textures.Length > 0){
					// Frames are drawn without the rotation that the base sprite applies.
					GUI.DrawTexture(rect, textures[cpt], scaleMode);
				}
				if(ZaltevikGUIUtil.debug){
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
					GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture5);
				}
			}
		}
		
		public override void processTouch(){
			// Timing uses real time since startup. With the default 0.08 s and calls every 0.05 s,
			// the frame advances on every second call (0.10 s > 0.08 s) and the timer restarts
			// from that call, so a frame can last longer than lapsTime.
			if(Time.realtimeSinceStartup - time > lapsTime){
				time = Time.realtimeSinceStartup;
				cpt++;
				// Wraps back to the first frame after the last one; with no visible check, the
				// animation also advances while the sprite is hidden.
				if(cpt == textures.Length){
					cpt = 0;
				}
			}
		}
	}
}
