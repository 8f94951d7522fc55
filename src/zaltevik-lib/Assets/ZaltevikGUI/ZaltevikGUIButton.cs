/*
 * An IMGUI text button inside a panel: the constructors store its text, a press callback and an
 * optional command object, and draw shows the button and hands that command to the callback when
 * it is clicked.
 */
using UnityEngine;

namespace zaltevik{
	public class ZaltevikGUIButton : ZaltevikGUIWidget{
		private string text;
		private object command;

		public delegate void buttonPressedCB(object _command);
		protected buttonPressedCB OnButtonPressedCB;
			
		/// <summary>
		/// Constructors without a command pass null, so the callback then receives null.
		/// </summary>
		public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text, buttonPressedCB _bp)
            :
                this(_panel, _pos, _dim, _text, _bp, null)
        {
		}
			
		public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text, buttonPressedCB _bp, object _command){
			this.initGUI(false, _panel, _pos,  _dim);
			this.initButton(_text, _bp,  _command);
		}
			
		public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text, buttonPressedCB _bp)
            :
                this(_panel, _rectAbsolute, _text, _bp, null)
        {
		}
			
		public ZaltevikGUIButton(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text, buttonPressedCB _bp, object _command){
			this.initGUI(false, _panel, _rectAbsolute);
			this.initButton(_text, _bp,  _command);
		}
			
		private void initButton(string _text, buttonPressedCB _bp, object _command){
			this.text = _text;
			this.OnButtonPressedCB = _bp;
			this.command = _command;
		}
			
		public void setText(string _text){
			this.text = _text;
		}
			
		public override void draw(){
			if(visible){
				GUI.color = this.getOpacity(GUI.color);
				// GUI.Button returns true only on the event where the click completes, so the
				// callback runs once per click; with a null callback the button draws but does
				// nothing.
				if(GUI.Button(this.rect, this.text)){
					if(this.OnButtonPressedCB != null){
						this.OnButtonPressedCB(this.command);
					}
				}
			}
		}
	}
}
