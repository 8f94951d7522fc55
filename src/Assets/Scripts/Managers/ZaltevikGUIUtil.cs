/*
 * Static layout helpers for screen-space GUI code. The PositionRect functions return the top-left
 * pixel origin that places a box, sized as a fraction of a width × height area, at one anchor of
 * that area. The Rect functions return fixed halves or a centred half-size box.
 * RectQuadrillageInRect cuts a box into a padded grid. The class also holds a static debug flag,
 * coloured debug textures fetched from the texture manager during type initialisation, an alpha
 * helper, and a check for mobile platforms.
 */
using UnityEngine;

public static class ZaltevikGUIUtil
{
    public enum RECT_POSITION
	{
		CENTER = 0,
		TOP_LEFT ,
		TOP_RIGHT ,
		BOTTOM_LEFT ,
		BOTTOM_RIGHT,
		TOP,
		RIGHT,
		BOTTOM,
		LEFT
    }

    public enum RECT_TYPE
    {
        CENTER = 0,
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
    }


    public static bool debug = false;
    
    /// <summary>
    /// These initialisers run during type initialisation, so the five texture lookups happen no
    /// later than the first access to one of these static fields.
    /// </summary>
    public static Texture2D debugTexture1 = ZaltevikTextureManager.GetTexture("full_sprite_blue");
    public static Texture2D debugTexture2 = ZaltevikTextureManager.GetTexture("full_sprite_red");
    public static Texture2D debugTexture3 = ZaltevikTextureManager.GetTexture("full_sprite_green");
    public static Texture2D debugTexture4 = ZaltevikTextureManager.GetTexture("full_sprite_purple");
    public static Texture2D debugTexture5 = ZaltevikTextureManager.GetTexture("full_sprite_orange");

    public static Color getDebugOpacity(Color _color)
    {
        // Uses a default alpha of 0.5.
        return getDebugOpacity(_color, 0.5f);
    }

    /// <summary>
    /// Color is a struct, so only the returned copy has the new alpha and the caller's variable is
    /// unchanged.
    /// </summary>
    public static Color getDebugOpacity(Color _color, float _opacity)
    {
        _color.a = _opacity;
        return _color;
    }
	
	// TOOLS
	public static bool usingTouchScreen()
	{
		return (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android);
	}
	
    /// <summary>
    /// For every PositionRect function, dim is the box size as a fraction of width and height, and
    /// the result is the box's top-left corner in the same units as width and height.
    /// </summary>
    public static Vector2 PositionRectTopLeft(float width, float height, Vector2 dim)
	{
		return new Vector2(0f, 0f);
	}
	
	public static Vector2 PositionRectTopRight(float width, float height, Vector2 dim)
	{
		return new Vector2(width  - dim.x * width, 0f);
	}
	
	public static Vector2 PositionRectBottomLeft(float width, float height, Vector2 dim)
	{
		return new Vector2(0f, height - dim.y * height);
	}
	
	public static Vector2 PositionRectBottomRight(float width, float height, Vector2 dim)
	{
		return new Vector2(width  - dim.x * width, height - dim.y * height);
	}

    public static Vector2 PositionRectTop(float width, float height, Vector2 dim)
	{
        return new Vector2((width  - dim.x * width) * 0.5f, 0f);
	}

    public static Vector2 PositionRectRight(float width, float height, Vector2 dim)
	{
        return new Vector2(width  - dim.x * width, (height - dim.y * height) * 0.5f);
	}

    public static Vector2 PositionRectBottom(float width, float height, Vector2 dim)
	{
		return new Vector2((width  - dim.x * width) * 0.5f,  height - dim.y * height);
	}

    public static Vector2 PositionRectLeft(float width, float height, Vector2 dim)
    {
        return new Vector2(0f, (height - dim.y * height) * 0.5f);
    }
	
	/// <summary>
	/// Example: width 800, height 600, dim (0.5, 0.25) gives ((800 - 400) * 0.5, (600 - 150) * 0.5)
	/// = (200, 225).
	/// </summary>
	public static Vector2 PositionRectCenter(float width, float height,  Vector2 dim)
	{		
        return new Vector2((width  - dim.x * width) * 0.5f, (height - dim.y * height) * 0.5f);
    }

    /// <summary>
    /// The box is half the area on each axis, offset by a quarter so it sits in the middle. Width
    /// 800 gives a width of 400 at x 200.
    /// </summary>
    public static Rect RectCenter(float width, float height)
    {
        Rect rect = new Rect();
        rect.width = width * 0.5f;
        rect.height = height * 0.5f;
        rect.x = rect.width * 0.5f;
        rect.y = rect.height * 0.5f;
        return rect;
    }

    public static Rect RectLeft(float width, float height)
    {
        Rect rect = new Rect();
        rect.width = width * 0.5f;
        rect.height = height;
        rect.x = 0;
        rect.y = 0;
        return rect;
    }

    public static Rect RectRight(float width, float height)
    {
        Rect rect = new Rect();
        rect.width = width * 0.5f;
        rect.height = height;
        rect.x = width * 0.5f;
        rect.y = 0;
        return rect;
    }

    public static Rect RectTop(float width, float height)
    {
        Rect rect = new Rect();
        rect.width = width;
        rect.height = height * 0.5f;
        rect.x = 0;
        rect.y = 0;
        return rect;
    }

    public static Rect RectBottom(float width, float height)
    {
        Rect rect = new Rect();
        rect.width = width;
        rect.height = height * 0.5f;
        rect.x = 0;
        rect.y = height * 0.5f;
        return rect;
    }

    /// <summary>
    /// Padding is a fraction of box.width and is used both horizontally and vertically, including
    /// one gap before the first cell and one after the last. Example: width 100, column 2,
    /// paddingValue 0.1 gives padding 10, cell width (100 - 30) / 2 = 35, and x positions box.x +
    /// 10 and box.x + 55.
    /// </summary>
    public static Rect[] RectQuadrillageInRect(Rect box, int row, int column, float paddingValue = 0)
    {
        // A zero count is only reported through the log, and execution carries on.
        if(row == 0)
        {
            ZaltevikUtil.showLog("row must be > 0 !", 1);
        }
        if(column == 0)
        {
            ZaltevikUtil.showLog("column must be > 0 !", 1);
        }


        Rect[] rects = new Rect[row * column];

        float padding = paddingValue * box.width;


        float width = (box.width - (column + 1) * padding) / column;
        float height = (box.height - (row + 1) * padding) / row;

        float tmpPosX = box.x + padding;
        float tmpPosY = box.y + padding;

        int i = 0;
        // Cells are filled row by row, so cell (y, x) ends up at index y * column + x.
        for (int y = 0; y < row; ++y)
        {
            for (int x = 0; x < column; ++x)
            {
                
                rects[i].width = width;
                rects[i].height = height;
                rects[i].x = tmpPosX;
                rects[i].y = tmpPosY;
                tmpPosX += width + padding;
                ++i;
            }
            // Each new row restarts at the left padding and moves down by one cell height plus
            // padding.
            tmpPosX = box.x + padding;
            tmpPosY += height + padding;
        }

        return rects;
    }
}
