/*
 * A container widget that keeps child widgets in insertion order and forwards drawing, touch
 * processing and position changes to each of them, recursing through nested panels. While it is
 * hidden, neither it nor its children draw or process touches. It can also draw a box behind its
 * children.
 */
using System.Collections;
using UnityEngine;

namespace zaltevik{
	public class ZaltevikGUIPanel : ZaltevikGUIWidget{
		private ArrayList children;
		private bool showPanel;
		
			
		/// <summary>
		/// Constructors without a parent panel pass null, and without _show the background box
		/// stays hidden.
		/// </summary>
		public ZaltevikGUIPanel(bool _useVirtualScreen, Vector2 pos, Vector2 dim)
            :
                this(_useVirtualScreen, null, pos, dim, false)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, Vector2 pos, Vector2 dim, bool _show)
            :
                this(_useVirtualScreen, null, pos, dim, _show)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 pos, Vector2 dim)
            :
                this(_useVirtualScreen, _panel, pos, dim, false)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 pos, Vector2 dim, bool _show){
			this.initGUI(_useVirtualScreen, _panel, pos,  dim);
			this.initPanel(_show);
		}
		
		public ZaltevikGUIPanel(bool _useVirtualScreen, Rect _rectAbsolute)
            :
                this(_useVirtualScreen, null, _rectAbsolute, false)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, Rect _rectAbsolute, bool _show)
            :
                this(_useVirtualScreen, null, _rectAbsolute, _show)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute)
            :
                this(_useVirtualScreen, _panel, _rectAbsolute, false)
        {}
		public ZaltevikGUIPanel(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rectAbsolute, bool _show){
			this.initGUI(_useVirtualScreen, _panel, _rectAbsolute);
			this.initPanel(_show);
		}
		
		private void initPanel(bool _show){
			this.children = new ArrayList();			
			this.showPanel = _show;
		}
		
		/// <summary>
		/// The order of adding sets the draw order: later children are drawn after earlier ones and
		/// so appear on top of them.
		/// </summary>
		public void addChildren(ZaltevikGUIWidget child){
			this.children.Add(child);
		}
		
		/// <summary>
		/// Returns the live list, so changes the caller makes to it alter what the panel draws and
		/// forwards to.
		/// </summary>
		public ArrayList getChildren(){
			return this.children;
		}
			
		public void removeAllChildren(){
			this.children.Clear();
		}
		
		public override void draw(){
			if(visible){
				GUI.color = this.getOpacity(GUI.color);
				if(this.showPanel){
					GUI.Box(rect, "Panel");
				}
                // Each element is cast to ZaltevikGUIWidget; addChildren accepts only widgets, so
                // the cast holds for everything added through it.
                foreach (ZaltevikGUIWidget nw in this.children)
                {
                    nw.draw();
                }
				if(ZaltevikGUIUtil.debug){
					GUI.color = ZaltevikGUIUtil.getDebugOpacity(GUI.color, 0.2f);
					GUI.DrawTexture(rect, ZaltevikGUIUtil.debugTexture4);
				}
			}
		}
		
		/// <summary>
		/// A single call runs touch handling for the whole panel tree, reaching every visible
		/// descendant.
		/// </summary>
		public void Update(){
			this.processTouch();
		}
		
		#region MOTION_DETECTION
		public override void processTouch(){
			if(visible){		
                foreach (ZaltevikGUIWidget nw in this.children)
                {
                    nw.processTouch();
                }
			}
		}
		#endregion
		
		/// <summary>
		/// Only the children are moved, each by the same unchanged offsets; the panel's own rect is
		/// not changed here.
		/// </summary>
		public override void changePosition(float nextValueX, float nextValueY){
            foreach (ZaltevikGUIWidget nw in this.children)
            {
                nw.changePosition(nextValueX, nextValueY);
            }
		}
	}
}
