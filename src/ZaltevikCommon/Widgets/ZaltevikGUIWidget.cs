/*
 * Serves as the base for GUI widgets. initGUI turns fractional position and size into a pixel rect
 * relative to a reference area: a parent panel, the UI manager's virtual screen, or the full
 * screen. It stores the result as initialRect, the widget's home position. Movement always goes
 * through changePosition as an offset from initialRect, so subclasses can override it. The slide
 * coroutines push the widget past a screen edge and back home with a linear, power or elastic
 * interpolator. Opacity is applied to colours except while a menu transition is running.
 */
using UnityEngine;
using System.Collections;


namespace zaltevik
{
public abstract class ZaltevikGUIWidget
{
	public Rect  			rect;
	public Rect  			initialRect;
	protected float			rotation = 0;
	protected float			width = 0;
	protected float			height = 0;
	/// <summary>
	/// Offset of the reference area, added once to the rect by definePositionAndInitial.
	/// </summary>
	private float			panelX;
	private float			panelY;
	protected bool 			visible = true;
	
	protected float 		opacity = 1f;

	

	public virtual void draw()
	{
		
	}
	
	public virtual void processTouch()
	{
		
	}

    /// <summary>
    /// With a panel, that panel's rect is the reference and the widget is registered as one of its
    /// children; otherwise it uses the virtual screen or the full screen.
    /// </summary>
    protected void defineDimensions(bool _useVirtualScreen, ZaltevikGUIPanel _panel)
    {
        if (_panel != null)
        {
            width = _panel.rect.width;
            height = _panel.rect.height;
            panelX = _panel.rect.x;
            panelY = _panel.rect.y;
            _panel.addChildren(this);
        }
        else
        {
            if (_useVirtualScreen)
            {
                width = ZaltevikUIManager.instance.virtualScreenRect.width;
                height = ZaltevikUIManager.instance.virtualScreenRect.height;
                panelX = ZaltevikUIManager.instance.virtualScreenRect.x;
                panelY = ZaltevikUIManager.instance.virtualScreenRect.y;
            }
            else
            {
                width = Screen.width;
                height = Screen.height;
                panelX = 0;
                panelY = 0;
            }
        }
    }

	protected void definePositionAndInitial()
	{
		rect.x += panelX;
		rect.y += panelY;
		initialRect = rect;
	}

    protected void initGUI(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Vector2 pos, Vector2 dim)
    {
        defineDimensions(_useVirtualScreen, _panel);
        // Example: virtual rect x 150, width 1620, height 1080, with pos (0.1, 0.2) and dim (0.5,
        // 0.1), gives (162, 216, 810, 108). After the panel offset is added, x becomes 312.
        rect = new Rect(pos.x * width,pos.y * height ,dim.x * width ,dim.y * height );
        definePositionAndInitial();
    }

    /// <summary>
    /// The given rect is used as-is; the reference offset is not added, but a panel still registers
    /// the widget.
    /// </summary>
    protected void initGUI(bool _useVirtualScreen, ZaltevikGUIPanel _panel, Rect _rect)
    {
        defineDimensions(_useVirtualScreen, _panel);
        rect = _rect;
        initialRect = _rect;
    }

	public virtual void changePosition(float nextValueX, float nextValueY)
	{
		rect.x = initialRect.x + nextValueX;
	    rect.y = initialRect.y + nextValueY;
	}

	public void setVisible(bool _visible)
	{
		visible = _visible;
	}
	
	public bool isVisible()
	{
		return visible;
	}
	
	/// <summary>
	/// An out-of-range value is only logged and is still stored.
	/// </summary>
	public void setOpacity(float _opacity)
	{
		if(_opacity < 0f || _opacity > 1f)
		{
			ZaltevikUtil.showLog("Opacity must be between 0 and 1 : " + _opacity, 1);
		}
		opacity = _opacity;
	}
	
	/// <summary>
	/// During a menu transition, the colour is returned unchanged.
	/// </summary>
	public Color getOpacity(Color _color)
	{
		if(ZaltevikGUIMenu.inAction)
			return _color;
		_color.a = opacity;
		return _color;
	}
	
	public float getOpacity()
	{
		return opacity;
	}

    public enum DIRECTION
    {
        LEFT,
        TOP,
        RIGHT,
        BOTTOM,
        BOTTOM_LEFT,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_RIGHT,
    }

    public enum INTERPOLATOR
    {
		LINEAR,
        POW,
        ELASTIC
    }    
	
	public void setRotation(float _rotation)
	{
		rotation = _rotation;
	}

    /// <summary>
    /// Uses Screen bounds rather than the reference area. For example, LEFT puts the right edge at
    /// x = 0. The widget is then hidden.
    /// </summary>
    public void setOutside(DIRECTION direction)
    {
        Vector2 start = Vector2.zero;

        switch (direction)
        {
            case DIRECTION.LEFT:
                start = new Vector2(-rect.width, rect.y);
                break;
            case DIRECTION.TOP:
                start = new Vector2(rect.x, -rect.height);
                break;
            case DIRECTION.RIGHT:
                start = new Vector2(Screen.width, rect.y);
                break;
            case DIRECTION.BOTTOM:
                start = new Vector2(rect.x, Screen.height);
                break;
            case DIRECTION.BOTTOM_LEFT:
                start = new Vector2(-rect.width, Screen.height);
                break;
            case DIRECTION.TOP_LEFT:
                start = new Vector2(-rect.width, -rect.height);
                break;
            case DIRECTION.TOP_RIGHT:
                start = new Vector2(Screen.width, -rect.height);
                break;
            case DIRECTION.BOTTOM_RIGHT:
                start = new Vector2(Screen.width, Screen.height);
                break;

        }
        rect.x = start.x;
        rect.y = start.y;
        // Routes the move through changePosition so overrides see the same offset from home.
        changePosition(start.x - initialRect.x, start.y - initialRect.y);
        setVisible(false);
    }

    /// <summary>
    /// Slides from the current position to the same off-screen spots setOutside uses, updating once
    /// per frame. Linear is used unless POW (exponent 3) or ELASTIC is chosen. The widget is hidden
    /// at the end.
    /// </summary>
    public IEnumerator MoveOutside(DIRECTION direction,
        float duration,
        Interpolator.OnFinished cbOnFinished, INTERPOLATOR interpolator)
    {

        Vector2 start = Vector2.zero;
        Vector2 end = Vector2.zero;

        switch (direction)
	    {
            case DIRECTION.LEFT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(-rect.width, rect.y);
                break;
            case DIRECTION.TOP:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(rect.x, -rect.height);
                break;
            case DIRECTION.RIGHT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(Screen.width, rect.y);
                break;
            case DIRECTION.BOTTOM:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(rect.x, Screen.height);
                break;
            case DIRECTION.BOTTOM_LEFT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(-rect.width, Screen.height);
                break;
            case DIRECTION.TOP_LEFT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(-rect.width, -rect.height);
                break;
            case DIRECTION.TOP_RIGHT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(Screen.width, -rect.height);
                break;
            case DIRECTION.BOTTOM_RIGHT:
                start = new Vector2(rect.x, rect.y);
                end = new Vector2(Screen.width, Screen.height);
                break;


	    }
        
        Interpolator interpo = new LinearInterpolator(duration,
                                start, end,
                                cbOnFinished);

        switch (interpolator)
        {
            case INTERPOLATOR.POW:
                interpo = new PowInterpolator(duration, start, end,
                                                3f,
                                                cbOnFinished);
                break;
            case INTERPOLATOR.ELASTIC:
                interpo = new ElasticInterpolator(duration,
                                 start,
                                 end,
                                 5f,
                                 10f,
                                 cbOnFinished);
                break;
            default:
                break;
        }

        while (!interpo.isFinished())
        {
            rect.x = interpo.getValueAsVector2().x;
            rect.y = interpo.getValueAsVector2().y;

            changePosition(interpo.getValueAsVector2().x - initialRect.x,
                                                    interpo.getValueAsVector2().y - initialRect.y);
            yield return 0;
        }

        setVisible(false);
    }

    /// <summary>
    /// Makes the widget visible first, then slides it from wherever it is now back to initialRect.
    /// </summary>
    public IEnumerator MoveBackInside(
        float duration,
        Interpolator.OnFinished cbOnFinished = null, float timeToWait = 0, INTERPOLATOR interpolator = INTERPOLATOR.LINEAR)
    {
        setVisible(true);
        Vector2 start = new Vector2(initialRect.x, initialRect.y);
        Vector2 end = new Vector2(rect.x, rect.y);

        // WaitForSeconds counts scaled game time, unlike the real-time waits in the UI manager.
        yield return new WaitForSeconds(timeToWait);

        Interpolator interpo = new LinearInterpolator(duration,
                                end, start,
                                cbOnFinished);

        switch (interpolator)
        {
            case INTERPOLATOR.LINEAR:
                break;
            case INTERPOLATOR.POW:
                interpo = new PowInterpolator(duration, end, start,
                                                3f,
                                                cbOnFinished);
                break;
            case INTERPOLATOR.ELASTIC:
                interpo = new ElasticInterpolator(duration,
                                 end,
                                 start,
                                 10f,
                                 5f,
                                 cbOnFinished);
                break;
            default:
                break;
        }

        while (!interpo.isFinished())
        {
            rect.x = interpo.getValueAsVector2().x;
            rect.y = interpo.getValueAsVector2().y;

            changePosition(interpo.getValueAsVector2().x - initialRect.x,
                                                    interpo.getValueAsVector2().y - initialRect.y);

            yield return 0;
        }

        // Snaps exactly home after the interpolation ends.
        rect.x = initialRect.x;
        rect.y = initialRect.y;

    }
}
}
