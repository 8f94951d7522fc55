/*
 * Level-selection screen for the current world. preDefineScreen registers the screen with
 * ZaltevikAccountDataManager, and subclasses may then choose textures and colours. preInitScreen
 * fills any texture still null with a default and, unless overrideLevelDesign is set, builds a
 * grid of level cells plus separate star, status, world and back widgets. Every cell starts
 * locked; updateLevelSelectionScreen reads PlayerPrefs progress for
 * ZaltevikGameManager.CURRENT_WORLD to unlock cells and light their stars, and
 * setStatusTextAndTexture shows the account sync state. A level press plays a sound and then
 * reaches the virtual onLevelPressed hook.
 */
using System.Collections;

using UnityEngine;

using zaltevik;

public class ZaltevikMenuLevel : ZaltevikGUIMenuScreen
{
  #region Constants

  #endregion

  #region Variables

  /// <summary>
  /// preDefineScreen sets this to the runtime type name, so a subclass stores its own name here. It
  /// is static, so it is shared by every instance.
  /// </summary>
  public static string screenName = null;
  
  /// <summary>
  /// Static flag read in postInitScreen: when true, the cells are refreshed right after init.
  /// Nothing in this class clears it.
  /// </summary>
  public static bool jumpToLevel = false;
  /// <summary>
  /// Chooses the click sound in preOnLevelPressed: select_level when true, bt_up otherwise.
  /// </summary>
  protected bool useSoundForLevelButton = false;
  
  protected ZaltevikGUIPanel mPanel;
  /// <summary>
  /// One child panel per grid cell. Each holds the button, locked sprite, three stars and number
  /// label of one level.
  /// </summary>
  protected ZaltevikGUIPanel[] panelFils;
  /// <summary>
  /// Three star sprites per cell, placed left ([0]), middle ([1], raised) and right ([2]).
  /// updateLevelSelectionScreen reaches them through the cell's child list instead.
  /// </summary>
  protected ZaltevikGUISprite[][] levelStars;
  
  protected ZaltevikGUISprite mSpriteStar;
  
  protected ZaltevikGUILabel mStatusLabel;
  protected ZaltevikGUISprite mStatusSprite;
  protected ZaltevikGUILabel mLabelWorld;
  protected ZaltevikGUILabel mLabelNbStar;
  
  protected ZaltevikGUIImageButton mIButtonBack;
  
  /// <summary>
  /// When a subclass sets this before preInitScreen, no default layout is built and mPanel and the
  /// other widgets stay null. The draw, touch and update methods use those widgets, so the subclass
  /// must then create them.
  /// </summary>
  protected bool overrideLevelDesign = false;
  
  protected Texture2D textureStatusNormal;
  protected Texture2D textureStatusLoading;
  protected Texture2D textureStatusError;
  
  protected Texture2D textureButtonLevel;
  protected Texture2D textureButtonLevelDisabled;
  protected Texture2D textureButtonLevelPressed;
  
  protected Texture2D textureLevelStar;
  protected Texture2D textureLevelStarDisabled;
  
  protected Texture2D textureButtonBack;
  protected Texture2D textureButtonBackPressed;
  #endregion

  #region Constructors

  /// <summary>
  /// Applied to each level number label only when preInitScreen creates it, so setTextLevelColor
  /// takes effect only if called before that.
  /// </summary>
  private Color textLevelColor = Color.white;

  #endregion

  #region Parents overrides

  public override void preDefineScreen()
  {
    screenName = GetType().ToString();
    setScreenPosition(0f, 2f);
    
    ZaltevikAccountDataManager.instance.setMenuLevelSelection(this);
  }

  protected void loadStatusTextures()
  {
    
    textureStatusNormal = ZaltevikTextureManager.GetTexture("default_icon_status_normal");
    textureStatusLoading = ZaltevikTextureManager.GetTexture("default_icon_status_loading");
    textureStatusError = ZaltevikTextureManager.GetTexture("default_icon_status_error");
  }

  /// <summary>
  /// Call these texture setters before preInitScreen, which fills only fields still null and builds
  /// the widgets from whatever textures are set at that moment.
  /// </summary>
  protected virtual void setTextureButtonLevel(string _normal, string _locked, string _pressed)
  {
    textureButtonLevel = ZaltevikTextureManager.GetTexture(_normal);
    textureButtonLevelDisabled = ZaltevikTextureManager.GetTexture(_locked);
    textureButtonLevelPressed = ZaltevikTextureManager.GetTexture(_pressed);
  }
  
  protected virtual void setTextureLevelStar(string _normal, string _disabled)
  {
    textureLevelStar = ZaltevikTextureManager.GetTexture(_normal);
    textureLevelStarDisabled = ZaltevikTextureManager.GetTexture(_disabled);
  }
  
  protected virtual void setTextureButtonBack(string _normal, string _pressed)
  {
    textureButtonBack = ZaltevikTextureManager.GetTexture(_normal);
    textureButtonBackPressed = ZaltevikTextureManager.GetTexture(_pressed);
  }
  
  protected void setTextLevelColor(Color _textColor)
  {
    textLevelColor = _textColor;
  }

  /// <summary>
  /// Defaults go only into null fields, so textures chosen by a subclass win.
  /// textureButtonBackPressed gets no default here.
  /// </summary>
  public override void preInitScreen()
  {
    if (textureButtonLevel == null)
    {
      textureButtonLevel = ZaltevikTextureManager.GetTexture("default_btn_level");
    }
    
    if (textureButtonLevelDisabled == null)
    {
      textureButtonLevelDisabled = ZaltevikTextureManager.GetTexture("default_btn_level_locked");
    }
    
    if (textureButtonLevelPressed == null)
    {
      textureButtonLevelPressed = ZaltevikTextureManager.GetTexture("default_btn_level_pressed");
    }
    
    if (textureLevelStar == null)
    {
      textureLevelStar = ZaltevikTextureManager.GetTexture("default_img_level_star");
    }
    
    if (textureLevelStarDisabled == null)
    {
      textureLevelStarDisabled = ZaltevikTextureManager.GetTexture("default_img_level_star_disabled");
    }

    if (textureButtonBack == null)
    {
      textureButtonBack = ZaltevikTextureManager.GetTexture("default_btn_back");
    }


    if (!overrideLevelDesign)
    {
      mPanel = new ZaltevikGUIPanel(false, new Vector2(0f, 0f), new Vector2(0.85f, 0.8f));

      // Cells fill the panel width minus a 5% margin on each side, in a grid of NB_LEVEL_PER_WORLD
      // / 5 by 5 with 0.02 spacing. With 20 levels that gives 4 × 5 = 20 cells. The integer
      // division drops any remainder, so 22 levels still yield 20 cells.
      Rect[] levelRects = ZaltevikGUIUtil.RectQuadrillageInRect(new Rect(mPanel.rect.x + (mPanel.rect.width * 0.05f), mPanel.rect.y, mPanel.rect.width - (mPanel.rect.width * 0.1f), mPanel.rect.height), ZaltevikGameManager.NB_LEVEL_PER_WORLD / 5, 5, 0.02f);
      levelStars = new ZaltevikGUISprite[levelRects.Length][];
      panelFils = new ZaltevikGUIPanel[levelRects.Length];
      // Children are added to each cell in a fixed order that updateLevelSelectionScreen relies on
      // by index: 0 button, 1 locked sprite, 2 left star, 3 right star, 4 middle star, 5 number
      // label.
      for (int i = 0; i < levelRects.Length; i++)
      {
        panelFils [i] = new ZaltevikGUIPanel (false, mPanel, levelRects [i], false);
        levelStars [i] = new ZaltevikGUISprite[3];

        // The button is built with the zero-based cell index i as its last argument, alongside the
        // preOnLevelPressed callback. Only the inner part of the cell is touchable.
        ZaltevikGUIImageButton buttonLevel = new ZaltevikGUIImageButton(false, panelFils[i], Vector2.zero, 1f, textureButtonLevel, textureButtonLevelPressed, new ZaltevikGUIImageButton.buttonPressedCB(preOnLevelPressed), i);
        buttonLevel.setTouchableRect(0.1f, 0.05f, 0.8f, 0.9f);

        ZaltevikGUISprite buttonLevelDisabled = new ZaltevikGUISprite(false, panelFils[i], Vector2.zero, 1f, textureButtonLevelDisabled);
        levelStars[i][0] = new ZaltevikGUISprite(false, panelFils[i], new Vector2(0.24f, 0.66f), 0.3f, textureLevelStarDisabled);
        levelStars[i][2] = new ZaltevikGUISprite(false, panelFils[i], new Vector2(0.45f, 0.66f), 0.3f, textureLevelStarDisabled);
        levelStars[i][1] = new ZaltevikGUISprite(false, panelFils[i], new Vector2(0.345f, 0.72f), 0.3f, textureLevelStarDisabled);

        // Every cell starts locked with its stars hidden, until updateLevelSelectionScreen reveals
        // the open ones.
        buttonLevelDisabled.setVisible(true);
        buttonLevel.setVisible(false);
        levelStars[i][0].setVisible(false);
        levelStars[i][1].setVisible(false);
        levelStars[i][2].setVisible(false);

        // Shows the one-based level number, so cell 0 reads 1.
        ZaltevikGUILabel labelLevel = new ZaltevikGUILabel(panelFils[i], new Vector2(0.26f, 0.28f), new Vector2(0.5f, 0.5f), string.Empty + (i + 1), ZaltevikGUILabel.LabelSize.BIG);
        labelLevel.setTextColor(textLevelColor);
      }



      // The status textures must be loaded before mStatusSprite below takes textureStatusNormal.
      loadStatusTextures();
      mSpriteStar = new ZaltevikGUISprite(false, null, new Vector2(0.9f, 0.035f), 0.08f, textureLevelStar);
      // Shows stars earned in the current world out of three per level, e.g. 7/60 with 20 levels.
      mLabelNbStar = new ZaltevikGUILabel(null, new Vector2(0.79f, 0.05f), new Vector2(0.12f, 0.1f), PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "_NB_STAR", 0) + "/" + (ZaltevikGameManager.NB_LEVEL_PER_WORLD * 3), ZaltevikGUILabel.LabelSize.BIG);
      mLabelNbStar.setTextAnchor(TextAnchor.MiddleRight);
      
      mStatusSprite = new ZaltevikGUISprite(false, null, new Vector2(0.93f, 0.7f), 0.03f, textureStatusNormal);
      // Starts empty; setStatusTextAndTexture fills it in.
      mStatusLabel = new ZaltevikGUILabel(null, new Vector2(0.75f, 0.68f), new Vector2(0.18f, 0.07f), string.Empty, ZaltevikGUILabel.LabelSize.SMALL);
      mStatusLabel.setTextAnchor(TextAnchor.MiddleRight);

      // Stays empty until updateLevelSelectionScreen writes the world number.
      mLabelWorld = new ZaltevikGUILabel(null, new Vector2(0.8f, 0.15f), new Vector2(0.2f, 0.2f), string.Empty, ZaltevikGUILabel.LabelSize.BIG);

      mIButtonBack = new ZaltevikGUIImageButton(false, null, new Vector2(0.03f, 0.84f), 0.4f, textureButtonBack, textureButtonBackPressed, new ZaltevikGUIImageButton.buttonPressedCB(onBackButtonPressed));
    }
  }
  
  public override void postInitScreen()
  {
    // Cells are refreshed here only when jumpToLevel is set; otherwise they keep their locked look
    // until updateLevelSelectionScreen is called.
    if (jumpToLevel)
    {
      updateLevelSelectionScreen();
    }
    
    ZaltevikAccountDataManager.instance.StartGetProfile();
  }


  
  /// <summary>
  /// Rereads PlayerPrefs for CURRENT_WORLD and updates every cell. It needs the default layout,
  /// since it dereferences mLabelNbStar, panelFils, levelStars and mLabelWorld.
  /// </summary>
  public void updateLevelSelectionScreen()
  {
    mLabelNbStar.setText(PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "_NB_STAR", 0) + "/" + (ZaltevikGameManager.NB_LEVEL_PER_WORLD * 3));

    // Zero-based index of the highest open level; note the key has no underscore before MAX_LEVEL.
    // The default 0 leaves only level 1 open, and a value of 2 opens levels 1 to 3.
    int LevelMax = PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "MAX_LEVEL", 0);


    for (int i = 0; i < levelStars.Length ; i++)
    {
      int nbStar = PlayerPrefs.GetInt("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "LEVEL" + (i + 1) + "_NB_STAR", 0);
      // A stored count of 99 is shown as no stars.
      if (nbStar == 99)
      {
        nbStar = 0;
      }

      ArrayList childPanelFils = panelFils[i].getChildren();
      // For an open cell, the button is shown, the lock hidden and each star lit by the count. For
      // example, nbStar = 2 lights the left star (child 2) and the middle star (child 4), while
      // the right star (child 3) keeps the disabled texture.
      if (i <= LevelMax)
      {
        {
          ((ZaltevikGUIImageButton)childPanelFils[0]).setVisible(true);
          ((ZaltevikGUISprite)childPanelFils[1]).setVisible(false);
          ((ZaltevikGUISprite)childPanelFils[2]).setVisible(true);
          ((ZaltevikGUISprite)childPanelFils[2]).setTexture(nbStar >= 1 ? textureLevelStar : textureLevelStarDisabled);
          ((ZaltevikGUISprite)childPanelFils[4]).setVisible(true);
          ((ZaltevikGUISprite)childPanelFils[4]).setTexture(nbStar >= 2 ? textureLevelStar : textureLevelStarDisabled);
          ((ZaltevikGUISprite)childPanelFils[3]).setVisible(true);
          ((ZaltevikGUISprite)childPanelFils[3]).setTexture(nbStar >= 3 ? textureLevelStar : textureLevelStarDisabled);
        }
      }
      else
      {
        {
          ((ZaltevikGUIImageButton)childPanelFils[0]).setVisible(false);
          ((ZaltevikGUISprite)childPanelFils[1]).setVisible(true);
          ((ZaltevikGUISprite)childPanelFils[2]).setVisible(false);
          ((ZaltevikGUISprite)childPanelFils[3]).setVisible(false);
          ((ZaltevikGUISprite)childPanelFils[4]).setVisible(false);
        }
      }
    }

    // The world label and the analytics call run once per refresh, after all cells are updated.
    mLabelWorld.setText("World " + ZaltevikGameManager.CURRENT_WORLD);
    
    ZaltevikAnalyticsManager.instance.sendWorldAllStarUnique(ZaltevikGameManager.CURRENT_WORLD);
  }
  


  /// <summary>
  /// The sound is chosen by useSoundForLevelButton and plays before the subclass hook receives _cmd
  /// unchanged.
  /// </summary>
  protected void preOnLevelPressed(object _cmd)
  {
    if (useSoundForLevelButton)
    {
      ZaltevikAudioManager.instance.PlaySound("select_level");
    }
    else
    {
      ZaltevikAudioManager.instance.PlaySound("bt_up");
    }

    onLevelPressed(_cmd);
  }
  

  /// <summary>
  /// Empty hook; subclasses override it to act on the pressed level.
  /// </summary>
  public virtual void onLevelPressed(object _cmd) {}
  
  /// <summary>
  /// Maps the account status to a label text and an icon; NO_ACCOUNT reuses the error icon. Any
  /// other status leaves an empty label and a null texture.
  /// </summary>
  public void setStatusTextAndTexture(ZaltevikAccountDataManager.STATUS _status)
  {
    string statusText = string.Empty;
    Texture2D texture2d = null;
    switch (_status)
    {
      case (ZaltevikAccountDataManager.STATUS.DONE):
        {
          statusText = "Synchronized";
          texture2d = textureStatusNormal;
          break;
        }
        
      case (ZaltevikAccountDataManager.STATUS.LOADING):
        {
          statusText = "Synchronizing...";
          texture2d = textureStatusLoading;
          break;
        }
        
      case (ZaltevikAccountDataManager.STATUS.ERROR):
        {
          statusText = "Error";
          texture2d = textureStatusError;
          break;
        }
        
      case (ZaltevikAccountDataManager.STATUS.NO_ACCOUNT):
        {
          statusText = "No account";
          texture2d = textureStatusError;
          break;
        }
    }
    
    mStatusLabel.setText(statusText);
    mStatusSprite.setTexture(texture2d);
  }
  
  /// <summary>
  /// The level grid lives under mPanel. Widgets created with a null parent are drawn one by one in
  /// postDrawScreen.
  /// </summary>
  public override void preDrawScreen()
  {
    mPanel.draw();
  }

  public override void postDrawScreen()
  {
    mSpriteStar.draw();
    mLabelNbStar.draw();
    mStatusLabel.draw();
    mStatusSprite.draw();
    mLabelWorld.draw();
    mIButtonBack.draw();
  }

  /// <summary>
  /// Only the grid panel and the back button are passed touches.
  /// </summary>
  public override void preProcessTouch() 
  {
    mPanel.processTouch();
    mIButtonBack.processTouch();
  }

  #endregion

  #region Core methods

  #endregion

}
