/*
 * A widget that draws one texture in its rect with a chosen scale mode, rotated around the rect
 * centre. The rect comes either from an absolute Rect or from a position and width given as
 * fractions of the reference size, with the height derived from the texture's aspect ratio. String
 * constructors look textures up through ZaltevikTextureManager, and leaving out the scale mode
 * gives StretchToFill.
 */
using UnityEngine;

namespace zaltevik{
	public class ZaltevikGUISprite : ZaltevikGUIWidget{
		
		protected Texture2D texture;

		protected ScaleMode scaleMode;

		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikTextureManager.GetTexture(_texture), ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture, ScaleMode _scaleMode)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikTextureManager.GetTexture(_texture), _scaleMode)
		{}
		
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, _texture, ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture, ScaleMode _scaleMode){
			this.initGUI(_useVirtualScreen, _panel, _rectAbsolute);
			this.initSprite(_texture, _scaleMode);
		}
		

		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikTextureManager.GetTexture(_texture), ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture, ScaleMode _scaleMode)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikTextureManager.GetTexture(_texture), _scaleMode)
		{}
		
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture)
            :
                this(_useVirtualScreen, _panel, _pos, _width, _texture, ScaleMode.StretchToFill)
		{}
		public ZaltevikGUISprite(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture, ScaleMode _scaleMode){
			
			// Called before this.width and this.height are read below as the reference size.
			this.defineDimensions(_useVirtualScreen,  _panel);
			
			// The texture must be non-null here because its size sets the rect's height.
			float ratio = (float)_texture.width/_texture.height;
			
			Vector2 dim = Vector2.zero;
			dim.x = _width * this.width;
			dim.y = dim.x;
			// The height keeps the texture's aspect ratio, adjusted by the virtual screen ratio: a
			// 200x100 texture (ratio 2) with _width 0.5 and reference width 1000 gives dim.x 500
			// and dim.y 250 divided by that screen ratio. A square texture skips the adjustment
			// and gets a square rect.
			if(ratio != 1){
				dim.y = dim.x / (ratio * ZaltevikUIManager.instance.virtualcreenRatio);
			}
			
			// _pos is fractional as well: x 0.1 with reference width 1000 puts the left edge at
			// 100. definePositionAndInitial is called once this rect holds the computed values.
			this.rect = new Rect(_pos.x * this.width, _pos.y * this.height, dim.x, dim.y);
			this.definePositionAndInitial();
			this.initSprite(_texture, _scaleMode);
		}
			
		private void initSprite(Texture2D _texture, ScaleMode _scaleMode){
			this.texture = _texture;
			this.scaleMode = _scaleMode;
		}
			
		public Texture2D getTexture(){
			return this.texture;
		}
			
		public void setTexture(string _texture){
			this.setTexture(ZaltevikTextureManager.GetTexture(_texture));
		}
			
		public void setTexture(Texture2D _texture){
			this.texture = _texture;
		}
		
		public void setScaleMode(ScaleMode _scaleMode){
			this.scaleMode = _scaleMode;
		}
			
		public override void draw(){
			if(visible){
				GUI.color = this.getOpacity(GUI.color);
				GUIUtility.RotateAroundPivot(rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				GUI.DrawTexture(this.rect, this.texture, scaleMode);
				// Rotating back by the same angle restores the GUI matrix, so the debug overlay
				// and later widgets are drawn unrotated.
				GUIUtility.RotateAroundPivot(-rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				if(ZaltevikGUIUtil.debug){
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
					GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture5);
				}
			}
		}
	}
}
