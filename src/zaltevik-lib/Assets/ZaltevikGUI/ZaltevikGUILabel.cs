/*
 * A text widget that maps a three-step size to a GUIStyle name, then on each draw fetches that
 * style from the UI manager's skin, applies its own alignment and colour, and draws the text
 * rotated around the rect centre. New labels default to medium size, white text and centred
 * alignment.
 */
using UnityEngine;

namespace zaltevik{
	public class ZaltevikGUILabel : ZaltevikGUIWidget{
		private string text;
		private string styleName;
		private TextAnchor textAnchor = TextAnchor.MiddleCenter;
		private Color textColor;
		
		public enum LabelSize{
			SMALL,
			MEDIUM,
			BIG
		};
		
		public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text)
            :
                this(_panel, _pos, _dim, _text,  ZaltevikGUILabel.LabelSize.MEDIUM)
		{}			
				
		public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Vector2 _pos, Vector2 _dim, string _text, LabelSize _labelSize){
			this.initGUI(false, _panel, _pos, _dim);
			this.initLabel(_text, _labelSize);
		}
			
		public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text)
            :
                this(_panel, _rectAbsolute, _text, ZaltevikGUILabel.LabelSize.MEDIUM)
		{}	
				
		public ZaltevikGUILabel(ZaltevikGUIPanel _panel, Rect _rectAbsolute, string _text, LabelSize _labelSize){
			this.initGUI(false, _panel, _rectAbsolute);
			this.initLabel(_text, _labelSize);
		}
		
		private void initLabel(string _text, LabelSize _labelSize){
			this.setText(_text);
			this.setLabelSize(_labelSize);
			this.setTextColor(Color.white);
		}
			
		public void setText(string _text){
			this.text = _text;
		}
		
		public void setTextAnchor(TextAnchor _textAnchor){
			this.textAnchor = _textAnchor;
		}
		
		public void setTextColor(Color _textColor){
			this.textColor = _textColor;
		}
			
		/// <summary>
		/// The names must match styles in the skin returned by ZaltevikUIManager; a value outside
		/// the three cases keeps the previous style name.
		/// </summary>
		public void setLabelSize(LabelSize _labelSize){
			switch(_labelSize){
				case ZaltevikGUILabel.LabelSize.SMALL:
					this.styleName = "SmallLabel";
					break;
					
				case ZaltevikGUILabel.LabelSize.MEDIUM:
					this.styleName = "MediumLabel";
					break;
					
				case ZaltevikGUILabel.LabelSize.BIG:
					this.styleName = "BigLabel";
					break;
			}
		}
			
		public override void draw(){
			if(visible){
				GUIStyle style = ZaltevikUIManager.instance.getGUISkin().GetStyle(this.styleName); 
				// Alignment and colour are written onto the fetched style on every draw, just
				// before use, so each label shows its own settings even when several labels share
				// one style.
				style.alignment = textAnchor;
				GUI.color = this.getOpacity(GUI.color);
				style.normal.textColor = textColor;
				GUIUtility.RotateAroundPivot(rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				GUI.Label(this.rect, this.text, style);
				// Rotating back by the same angle restores the GUI matrix, so the debug overlay
				// and later widgets are drawn unrotated.
				GUIUtility.RotateAroundPivot(-rotation, new Vector2(rect.x+rect.width*0.5f, rect.y+rect.height*0.5f));
				if(ZaltevikGUIUtil.debug){
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color);
					GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture3);
				}
			}
		}
	}
}
