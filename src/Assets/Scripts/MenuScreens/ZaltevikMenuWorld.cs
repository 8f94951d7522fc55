/*
 * World-selection screen. preDefineScreen registers the screen with ZaltevikAccountDataManager,
 * and preInitScreen fills null textures with defaults. Unless overrideTotalStarDesign is set, it
 * builds the total-star display; unless overrideWorldDesign is set, it builds one row of world
 * cells plus a final coming-soon cell, then calls updateWorldSelectionScreen. That update reads
 * PlayerPrefs to show each open world's star count or each locked world's unlock cost. A world
 * press may restart the profile fetch before reaching the virtual onWorldPressed hook.
 */
using System.Collections;

using UnityEngine;

using zaltevik;

public class ZaltevikMenuWorld : ZaltevikGUIMenuScreen
{
  #region Constants

  #endregion

  #region Variables

  public static string screenName = null;

  public static bool jumpToWorld = false;

  protected ZaltevikGUIPanel mPanel;

  protected ZaltevikGUIImageButton mIButtonBack;
  protected ZaltevikGUISprite mSpriteStar;
  protected ZaltevikGUILabel mLabelTotalStar;
  
  /// <summary>
  /// Set by a subclass before preInitScreen to skip the default world grid. mPanel then stays null,
  /// which the draw, touch and update methods check. mIButtonBack is not built either, yet
  /// postDrawScreen and preProcessTouch call it, so the subclass must create it.
  /// </summary>
  protected bool overrideWorldDesign = false;
  /// <summary>
  /// Skips the default total-star sprite and label. updateWorldSelectionScreen and postDrawScreen
  /// use both, so a subclass that sets this must create them.
  /// </summary>
  protected bool overrideTotalStarDesign = false;

  protected Texture2D textureButtonWorld;
  protected Texture2D textureButtonWorldDisabled;
  protected Texture2D textureButtonWorldPressed;
  protected Texture2D textureButtonWorldComingSoon;

  protected Texture2D textureLevelStar;

  protected Texture2D textureButtonBack;
  protected Texture2D textureButtonBackPressed;
  #endregion

  #region Constructors

  /// <summary>
  /// Text colours: the stars label of world i uses entry i, and every number label uses entry 0.
  /// They are read only when preInitScreen builds the labels.
  /// </summary>
  private Color[] textWorldColor = new Color[5] { Color.white, Color.white, Color.white, Color.white, Color.white };

  /// <summary>
  /// Number of widgets added to mPanel per world cell; updateWorldSelectionScreen walks the child
  /// list with this stride.
  /// </summary>
  private int nbChildrenOfWorldPanel = 5;

  #endregion

  #region Parents overrides

  public override void preDefineScreen()
  {
    screenName = GetType().ToString();
    setScreenPosition(0f, 1f);
    
    ZaltevikAccountDataManager.instance.setMenuWorldSelection(this);
  }

  /// <summary>
  /// These setters take effect only if called before preInitScreen, which fills only null textures
  /// and builds the widgets from them.
  /// </summary>
  protected virtual void setTextureButtonWorld(string _normal, string _locked, string _pressed, string _comingSoon)
  {
    textureButtonWorld = ZaltevikTextureManager.GetTexture(_normal);
    textureButtonWorldDisabled = ZaltevikTextureManager.GetTexture(_locked);
    textureButtonWorldPressed = ZaltevikTextureManager.GetTexture(_pressed);
    textureButtonWorldComingSoon = ZaltevikTextureManager.GetTexture(_comingSoon);
  }
  
  protected virtual void setTextureLevelStar(string _normal)
  {
    textureLevelStar = ZaltevikTextureManager.GetTexture(_normal);
  }
  
  protected virtual void setTextureButtonBack(string _normal, string _pressed)
  {
    textureButtonBack = ZaltevikTextureManager.GetTexture(_normal);
    textureButtonBackPressed = ZaltevikTextureManager.GetTexture(_pressed);
  }
  
  protected void setTextWorldColor(Color[] _textColor)
  {
    textWorldColor = _textColor;
  }

  /// <summary>
  /// The world button textures default to the level-button textures.
  /// </summary>
  public override void preInitScreen()
  {
    if (textureButtonWorld == null)
    {
      textureButtonWorld = ZaltevikTextureManager.GetTexture("default_btn_level");
    }
    
    if (textureButtonWorldDisabled == null)
    {
      textureButtonWorldDisabled = ZaltevikTextureManager.GetTexture("default_btn_level_locked");
    }
    
    if (textureButtonWorldPressed == null)
    {
      textureButtonWorldPressed = ZaltevikTextureManager.GetTexture("default_btn_level_pressed");
    }
    
    if (textureButtonWorldComingSoon == null)
    {
      textureButtonWorldComingSoon = ZaltevikTextureManager.GetTexture("default_btn_level_coming_soon");
    }
    
    if (textureLevelStar == null)
    {
      textureLevelStar = ZaltevikTextureManager.GetTexture("default_img_level_star");
    }

    if (textureButtonBack == null)
    {
      textureButtonBack = ZaltevikTextureManager.GetTexture("default_btn_back");
    }
    
    if (!overrideTotalStarDesign)
    {
      mSpriteStar = new ZaltevikGUISprite(false, null, new Vector2(0.9f, 0.035f), 0.08f, textureLevelStar);
      // Total stars over the whole game from GAME_NB_STAR, 0 when unset.
      mLabelTotalStar = new ZaltevikGUILabel(null, new Vector2(0.7f, 0.05f), new Vector2(0.2f, 0.1f), "Total: " + PlayerPrefs.GetInt("GAME_NB_STAR", 0), ZaltevikGUILabel.LabelSize.BIG);
      mLabelTotalStar.setTextAnchor(TextAnchor.MiddleRight);
    }
    
    if (!overrideWorldDesign)
    {
      // Zero-based index of the last open world; the default 0 leaves only world 1 open.
      int worldMax = PlayerPrefs.GetInt("MAX_WORLD", 0);

      mPanel = new ZaltevikGUIPanel(false, new Vector2(0.03f, 0.12f), new Vector2(0.9f, 0.7f));

      // One row of NB_WORLD + 1 cells across the panel minus a 5% margin on each side. For
      // example, 3 worlds give 4 cells, the last of which is the coming-soon cell.
      Rect[] levelRect = ZaltevikGUIUtil.RectQuadrillageInRect(new Rect(mPanel.rect.x + (mPanel.rect.width * 0.05f), mPanel.rect.y, mPanel.rect.width - (mPanel.rect.width * 0.1f), mPanel.rect.height), 1, ZaltevikGameManager.NB_WORLD + 1, 0.02f);
      for (int i = 0; i < levelRect.Length; i++)
      {
        // The final cell gets only a sprite, making it the last child of mPanel, which
        // updateWorldSelectionScreen skips.
        if (i == levelRect.Length - 1)
        {
          new ZaltevikGUISprite(false, mPanel, levelRect[i], textureButtonWorldComingSoon);
        }
        else
        {
          // Each world cell adds exactly five children in this order: button, locked sprite, star
          // sprite, number label, stars label. nbChildrenOfWorldPanel and the casts in the update
          // depend on this order.
          ZaltevikGUIImageButton buttonWorld = new ZaltevikGUIImageButton(false, mPanel, levelRect[i], textureButtonWorld, textureButtonWorldPressed, new ZaltevikGUIImageButton.buttonPressedCB(preOnWorldPressed), i);
          buttonWorld.setTouchableRect(0.14f, 0.32f, 0.73f, 0.37f);
          ZaltevikGUISprite buttonWorldDisabled = new ZaltevikGUISprite(false, mPanel, levelRect[i], textureButtonWorldDisabled);

          Rect starRect = new Rect(buttonWorld.rect.x + (buttonWorld.rect.width * 0.24f), buttonWorld.rect.y + (buttonWorld.rect.height * 0.5f), buttonWorld.rect.width * 0.5f, buttonWorld.rect.height * 0.15f);
          new ZaltevikGUISprite(false, mPanel, starRect, textureLevelStar);

          // Created with the one-based world number, but updateWorldSelectionScreen overwrites it
          // with the unlock cost and shows it only for locked worlds.
          ZaltevikGUILabel labelWorld = new ZaltevikGUILabel(mPanel, levelRect[i], string.Empty + (i + 1));
          labelWorld.setTextColor(textWorldColor[0]);
          labelWorld.setLabelSize(ZaltevikGUILabel.LabelSize.BIG);

          Rect starsLabelRect = new Rect(buttonWorld.rect.x + (buttonWorld.rect.width * 0.18f), buttonWorld.rect.y + (buttonWorld.rect.height * 0.64f), buttonWorld.rect.width * 0.6f, buttonWorld.rect.height * 0.15f);
          ZaltevikGUILabel labelStarsWorld = new ZaltevikGUILabel(mPanel, starsLabelRect, string.Empty);
          labelStarsWorld.setTextColor(textWorldColor[i]);
          labelStarsWorld.setLabelSize(ZaltevikGUILabel.LabelSize.MEDIUM);
          
          // Only the button and lock visibility is set here; the star, number and stars-label
          // visibility is settled by the update call at the end.
          if (i <= worldMax)
          {
            buttonWorld.setVisible(true);
            buttonWorldDisabled.setVisible(false);
          }
          else
          {
            buttonWorld.setVisible(false);
            buttonWorldDisabled.setVisible(true);
          }
        }
      }

      mIButtonBack = new ZaltevikGUIImageButton(false, null, new Vector2(0.03f, 0.8f), 0.4f, textureButtonBack, textureButtonBackPressed, new ZaltevikGUIImageButton.buttonPressedCB(onBackButtonPressed));

      // Fills in star counts and unlock costs right after the grid is built.
      updateWorldSelectionScreen();
    }
  }
  
  /// <summary>
  /// The total label is written before the mPanel check, so it needs the default total-star widgets
  /// even when the world grid is overridden.
  /// </summary>
  public void updateWorldSelectionScreen()
  {
    mLabelTotalStar.setText("Total: " + PlayerPrefs.GetInt("GAME_NB_STAR", 0));

    int worldMax = PlayerPrefs.GetInt("MAX_WORLD", 0);

    if (mPanel == null)
    {
      return;
    }

    ArrayList childs = mPanel.getChildren();
    // Walks all children but acts only at the first child of each group of five, skipping the
    // final coming-soon sprite.
    for (int i = 0; i < childs.Count; i++)
    {
      if (i == childs.Count - 1)
      {
        continue;
      }

    
      // At a group start i % 5 is 0, so i + (i % 5) is just i, and the group is children i to i +
      // 4 for world index i / 5. For example, i = 10 is world index 2, shown as world 3.
      if (i % nbChildrenOfWorldPanel == 0)
      {
        // For an open world, only the button and the stars label (e.g. 12/60 with 20 levels) stay
        // visible. For a locked world, the lock, star sprite and number label show the cost
        // NB_STAR_TO_UNLOCK_WORLD × index, e.g. 10 × 2 = 20 for world 3.
        if (i / nbChildrenOfWorldPanel <= worldMax)
        {
          ((ZaltevikGUIImageButton)childs[i + (i % nbChildrenOfWorldPanel)]).setVisible(true);
          ((ZaltevikGUISprite)childs[i + (i % nbChildrenOfWorldPanel) + 1]).setVisible(false);
          ((ZaltevikGUISprite)childs[i + (i % nbChildrenOfWorldPanel) + 2]).setVisible(false);
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 3]).setVisible(false);
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 4]).setVisible(true);
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 4]).setText(PlayerPrefs.GetInt("WORLD" + (i / nbChildrenOfWorldPanel + 1) + "_NB_STAR", 0) + "/" + (ZaltevikGameManager.NB_LEVEL_PER_WORLD * 3));
        }
        else
        {
          ((ZaltevikGUIImageButton)childs[i + (i % nbChildrenOfWorldPanel)]).setVisible(false);
          ((ZaltevikGUISprite)childs[i + (i % nbChildrenOfWorldPanel) + 1]).setVisible(true);
          ((ZaltevikGUISprite)childs[i + (i % nbChildrenOfWorldPanel) + 2]).setVisible(true);
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 3]).setVisible(true);
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 3]).setText(string.Empty + (ZaltevikGameManager.NB_STAR_TO_UNLOCK_WORLD * (i / nbChildrenOfWorldPanel)));
          ((ZaltevikGUILabel)childs[i + (i % nbChildrenOfWorldPanel) + 4]).setVisible(false);
        }
      }
    }
  }
  
  


 
  
  /// <summary>
  /// The profile is fetched again only when ZaltevikMenuCenter.zaltevikAccountLaunched is set. The
  /// flag is cleared on every press, so a later press refetches only if something sets it again.
  /// </summary>
  protected void preOnWorldPressed(object _cmd)
  {
    if (ZaltevikMenuCenter.zaltevikAccountLaunched)
    {
      ZaltevikAccountDataManager.instance.StartGetProfile();
    }
    
    ZaltevikMenuCenter.zaltevikAccountLaunched = false;
    onWorldPressed(_cmd);
  }

  public virtual void onWorldPressed(object _cmd) {}
  
  /// <summary>
  /// mPanel is null when overrideWorldDesign is set.
  /// </summary>
  public override void preDrawScreen()
  {
    if (mPanel != null)
    {
      mPanel.draw();
    }
  }
  
  public override void postDrawScreen()
  {
    mSpriteStar.draw();
    mLabelTotalStar.draw();
    mIButtonBack.draw();
  }
  
  public override void preProcessTouch() 
  {
    if (mPanel != null)
    {
      mPanel.processTouch();
    }
    mIButtonBack.processTouch();
  }


  #endregion

  #region Core methods

  #endregion

}
