/*
 * Serves as the base class for menu screens. Awake runs the define hooks and then registers the
 * screen with the menu, so a ZaltevikGUIMenu must already exist in the scene. Start runs the three
 * init hooks in order, and draw runs pre, main and post draw hooks. Subclasses override only the
 * empty virtual hooks they need. The position, opacity and previous-screen fields are set by
 * ZaltevikGUIMenu during navigation and read back when it draws.
 */
using UnityEngine;

namespace zaltevik
{
public abstract class ZaltevikGUIMenuScreen : MonoBehaviour
{
	private Vector2 	screenPosition;
	private float 		screenOpacity;
	private ZaltevikGUIMenuScreen previousScreen;
	
	public void setPreviousScreen(ZaltevikGUIMenuScreen _screen)
	{
		previousScreen = _screen;
	}
	
	public ZaltevikGUIMenuScreen getPreviousScreen()
	{
		return previousScreen;
	}
	
	public void setScreenOpacity(float _opacity)
	{
		screenOpacity = _opacity;
	}
	
	public float getScreenOpacity()
	{
		return screenOpacity;
	}
	
	public void setScreenPosition(float _positionX, float _positionY)
	{
		// The x value is negated. Example: setScreenPosition(1, 0) stores (-1, 0), and with the
		// camera at the origin the menu draws this screen one screen-width to the right.
		screenPosition = new Vector2(-_positionX, _positionY);
	}
	
	public Vector2 getScreenPosition()
	{
		return screenPosition;
	}
	
	public void Awake()
	{
		preDefineScreen();
		defineScreen();
		ZaltevikGUIMenu.instance.addScreen(this);
	}
	
	public void Start()
	{
		preInitScreen();
		initScreen();
		postInitScreen();
	}
	
	public void draw()
	{
		preDrawScreen();
		drawScreen();
		postDrawScreen();
	}
	
	public void alwaysDraw()
	{
		drawForever();
	}
	
	public virtual void drawForever()
	{}
	
	public virtual void preDefineScreen()
	{}
	
	public virtual void defineScreen()
	{}
	
	public virtual void preDrawScreen()
	{}
	
	public virtual void drawScreen()
	{}
	
	public virtual void postDrawScreen()
	{}
	
	public virtual void preInitScreen()
	{}
	
	public virtual void initScreen()
	{}
	
	public virtual void postInitScreen()
	{}
	
	public virtual void preProcessTouch()
	{}
	
	public virtual void processTouch()
	{}
	
	
	/// <summary>
	/// Its (object) signature lets it be handed directly to a button as a callback.
	/// </summary>
	protected void onBackButtonPressed(object _command)
	{
		ZaltevikGUIMenu.instance.startBackToPreviousScreen();
	}
	
}
}
