/*
 * Menu screen with no content: defining it stores its type name in the static screenName and sets
 * position (0, 0); every other override does nothing.
 */
using UnityEngine;

using zaltevik;

public class EmptyScreen : ZaltevikGUIMenuScreen
{
  #region Variables

  public static string screenName;
  #endregion

  #region Parents overrides
  
  public override void defineScreen()
  {
    screenName = GetType().ToString();
    setScreenPosition(0f, 0f);
  }

  public override void initScreen()
  {
  }

  public override void processTouch()
  {
  }

  public override void drawScreen()
  {
  }

  #endregion
}
