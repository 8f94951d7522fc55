/*
 * A textured button driven by raw touch input instead of IMGUI events. processTouch feeds each
 * touch to click, move and release handlers that track whether it began, and still lies, inside
 * touchRect. draw then shows the normal texture, the over texture, or the normal texture enlarged
 * while touched. A release inside the touch area runs the callback with the stored command,
 * rate-limited across all image buttons. changePosition moves rect, touchRect and pressedRect
 * together from their initial positions.
 */
using System;
using UnityEngine;

namespace zaltevik
{
	
	
	public class ZaltevikGUIImageButton : ZaltevikGUISprite{
		
		private Texture2D textureOver;
		
		private object command;			
		/// <summary>
		/// initialTouchRect is the base that changePosition offsets; touchRect is the current hit
		/// area; pressedRect is the enlarged area drawn while touched.
		/// </summary>
		private Rect initialTouchRect;
		private Rect touchRect;
		private Rect pressedRect;
		private bool isPressed;
		private bool isTouched;
			
		public delegate void buttonPressedCB(object _command);
		protected buttonPressedCB OnButtonPressedCB;
		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture, string _textureOver, buttonPressedCB _bp)
			:
				this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikTextureManager.GetTexture(_texture), ZaltevikTextureManager.GetTexture(_textureOver), _bp, null)
		{}		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _texture, string _textureOver, buttonPressedCB _bp, object _command)
			:
				this(_useVirtualScreen, _panel, _rectAbsolute, ZaltevikTextureManager.GetTexture(_texture), ZaltevikTextureManager.GetTexture(_textureOver), _bp, _command)
		{}


		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp)
			:
				this(_useVirtualScreen, _panel, _rectAbsolute, _texture, _textureOver, _bp, null)
		{}		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, object _command)
			:
				base(_useVirtualScreen, _panel, _rectAbsolute, _texture)
		{
			// This runs after the base constructor because touchRect and pressedRect are derived
			// from the rect the base has just set.
			this.initImageButton(_texture, _textureOver, _bp, _command);
		}
		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture, string _textureOver, buttonPressedCB _bp)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikTextureManager.GetTexture(_texture), ZaltevikTextureManager.GetTexture(_textureOver), _bp, null)
		{}		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, string _texture, string _textureOver, buttonPressedCB _bp, object _command)
            :
                this(_useVirtualScreen, _panel, _pos, _width, ZaltevikTextureManager.GetTexture(_texture), ZaltevikTextureManager.GetTexture(_textureOver), _bp, _command)
		{}


		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp)
            :
                this(_useVirtualScreen, _panel, _pos, _width, _texture, _textureOver, _bp, null)
		{}		
		public ZaltevikGUIImageButton(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 _pos, float _width, Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, object _command)
            :
                base(_useVirtualScreen, _panel, _pos, _width, _texture)
		{
			this.initImageButton(_texture, _textureOver,  _bp, _command);
		}

		private void initImageButton(Texture2D _texture, Texture2D _textureOver, buttonPressedCB _bp, object _command){
			this.setTextures(_texture, _textureOver);
			this.OnButtonPressedCB = _bp;
			this.command = _command;
			touchRect = rect;
			initialTouchRect = rect;
			// pressedRect grows the rect by 10% around its centre: rect (100, 200, 50, 40) becomes
			// (97.5, 198, 55, 44).
			pressedRect = new Rect(rect.x - rect.width*0.05f, rect.y - rect.height*0.05f, rect.width*1.1f, rect.height*1.1f);
			scaleMode = ScaleMode.StretchToFill;
		}
		
		/// <summary>
		/// Arguments are fractions of the button's own rect: with rect x 100 and width 200, _x 0.25
		/// and _w 0.5 give a touch area starting at x 150 and 100 wide. The result also becomes the
		/// new base for changePosition offsets.
		/// </summary>
		public void setTouchableRect(float _x, float _y, float _w, float _h){
			float w = rect.width * _w;
			float h = rect.height * _h;
			float x = _x*rect.width+rect.x;
			float y = _y*rect.height+rect.y;
			touchRect = new Rect(x, y, w, h);
			initialTouchRect = touchRect;
		}
		
		public void setTextures(string _texture, string _textureOver){
			this.setTexture(_texture);
			this.textureOver = ZaltevikTextureManager.GetTexture(_textureOver);
		}
		
		public void setTextures(Texture2D _texture, Texture2D _textureOver){
			this.setTexture(_texture);
			this.textureOver = _textureOver;
		}
		
		public override void draw(){
			if(visible){
				GUI.color = this.getOpacity(GUI.color);
				GUIUtility.RotateAroundPivot(rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				// While a touch is held inside the touch area, an over texture replaces the normal
				// one at the same size; without one, the normal texture is drawn in the larger
				// pressedRect as the press effect.
				if(!isTouched){
					GUI.DrawTexture(rect, texture, scaleMode);
				}else if(textureOver == null){
					GUI.DrawTexture(pressedRect, texture, scaleMode);
				}else{
					GUI.DrawTexture(rect, textureOver, scaleMode);
				}
				GUIUtility.RotateAroundPivot(-rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				if(ZaltevikGUIUtil.debug){
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
					GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture1);
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color, 0.7f);
					GUI.DrawTexture(touchRect, ZaltevikGUIUtil.debugTexture2);
				}
			}
		}
		
		#region MOTION DETECTION
		public override void processTouch(){
			if(visible){
				// The phase of each touch picks the handler; Stationary and Canceled touches are
				// ignored, and nothing is handled while hidden.
				for(int i = 0 ; i < Input.touchCount ; i ++){
					if(Input.touches[i].phase == TouchPhase.Began){
						this.simulateButtonClick(Input.GetTouch(i).position);
					}else if(Input.touches[i].phase == TouchPhase.Ended){
						this.simulateButtonRelease(Input.GetTouch(i).position);
					}else if(Input.touches[i].phase == TouchPhase.Moved){
						this.simulateButtonMove(Input.GetTouch(i).position);
					}
				}
			}
		}
		
		private void simulateButtonClick(Vector2 position){
			// A touch that begins outside the touch area leaves isPressed false, so its later
			// moves and release neither highlight nor fire the button.
			this.isPressed = this.isTouchInRect(position);
			this.simulateButtonMove(position);
		}
		
		private void simulateButtonMove(Vector2 position){
			if(this.isPressed){
				this.isTouched = this.isTouchInRect(position);
			}
		}
		
		/// <summary>
		/// Static, so the 0.1 second gap is shared by every image button: an accepted release on
		/// any of them blocks callbacks from all of them for 0.1 s.
		/// </summary>
		private static float lastTimeTouched = 0;
		private void simulateButtonRelease(Vector2 position){
			if(this.isPressed && this.isTouchInRect(position)){
				if(this.OnButtonPressedCB != null && Time.realtimeSinceStartup - ZaltevikGUIImageButton.lastTimeTouched >  0.1f){
					ZaltevikGUIImageButton.lastTimeTouched = Time.realtimeSinceStartup;
					this.OnButtonPressedCB(this.command);
				}
			}
			this.isTouched = false;
		}
		
		private bool isTouchInRect(Vector2 position){
			// Touch positions count y up from the bottom while GUI rects count from the top, so y
			// is flipped: on an 800-pixel-high screen a touch at y 100 is tested at y 700.
			position = new Vector2(position.x, Screen.height - position.y);
			return this.touchRect.Contains(position);
		}
		#endregion
		
		public override void changePosition(float nextValueX, float nextValueY){
			// Offsets are applied to the initial positions rather than accumulated, so repeating a
			// call with the same values leaves the button in place; pressedRect is rebuilt from
			// the new rect to stay centred on it.
			rect.x = initialRect.x + nextValueX;
			rect.y = initialRect.y + nextValueY;
			touchRect.x = initialTouchRect.x + nextValueX;
			touchRect.y = initialTouchRect.y + nextValueY;
			pressedRect.x = rect.x - rect.width*0.05f;
			pressedRect.y = rect.y - rect.height*0.05f;
		}
	}
}
