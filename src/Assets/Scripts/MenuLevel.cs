/*
 * Level-selection screen for the current world. initScreen lays out fifteen level slots in a
 * five-by-three grid inside one panel, plus a star counter, status widgets, a mode title and a
 * modal help popup. Each slot holds a hidden level button, a visible disabled sprite, three hidden
 * stars and a number sprite. Pressing a slot sets the one-based current level in the game manager:
 * level 1 opens the help popup first and loads only on OK, while other levels load their scene at
 * once. CURRENT_WORLD is shared with the world screen, which refreshes the title through
 * updateLevelTitleSprite.
 */
using zaltevik;

using UnityEngine;

public class MenuLevel : ZaltevikMenuLevel
{
	Texture2D[] numberTexture;
	ZaltevikGUIPanel mPanelHelp;

	Texture2D spriteTitleTime;
	Texture2D spriteTitleCombo;
	ZaltevikGUISprite mModeTitleSprite;

	public override void defineScreen ()
	{
		setTextureButtonBack("btn_back", "btn_back_pressed");
		setTextureLevelStar("LevelSelection/img_level_star", "LevelSelection/img_level_star_disabled");
		setTextureButtonLevel("LevelSelection/btn_level", "LevelSelection/btn_level_disabled", "LevelSelection/btn_level_pressed");

		useSoundForLevelButton = false;
		overrideLevelDesign = true;
	}

	/// <summary>
	/// Builds slot _index as a child panel of mPanel at _pos, sized _dim. The level button and its
	/// disabled sprite both sit at the panel origin with scale 0.7. The button hands _index as its
	/// command to preOnLevelPressed.
	/// </summary>
	void createLevelButton (int _index, Vector2 _pos, Vector2 _dim)
	{
		panelFils [_index] = new ZaltevikGUIPanel (false, mPanel, _pos, _dim, false);
		levelStars [_index] = new ZaltevikGUISprite[3];
		numberTexture = new Texture2D[21];

		ZaltevikGUIImageButton buttonLevel = new ZaltevikGUIImageButton (false, panelFils [_index],
			Vector2.zero, 0.7f, textureButtonLevel, textureButtonLevelPressed, 
		                                                          preOnLevelPressed, _index);
		ZaltevikGUISprite buttonLevelDisabled = new ZaltevikGUISprite (false, panelFils [_index], Vector2.zero, 
		                                                        0.7f, textureButtonLevelDisabled);

		// Stars 0 and 2 share a row on the left and right; star 1 sits between them at y 0.44
		// instead of 0.39.
		levelStars [_index] [0] = new ZaltevikGUISprite (false, panelFils [_index],
			new Vector2 (0.14f, 0.39f), 0.2f, textureLevelStarDisabled);
		levelStars [_index] [2] = new ZaltevikGUISprite (false, panelFils [_index],
			new Vector2 (0.38f, 0.39f), 0.2f, textureLevelStarDisabled);
		levelStars [_index] [1] = new ZaltevikGUISprite (false, panelFils [_index],
			new Vector2 (0.25f, 0.44f), 0.2f, textureLevelStarDisabled);

		// Every slot starts as disabled with no stars; only the disabled sprite is visible after
		// this method.
		buttonLevelDisabled.setVisible (true);
		buttonLevel.setVisible (false);
		levelStars [_index] [0].setVisible (false);
		levelStars [_index] [1].setVisible (false);
		levelStars [_index] [2].setVisible (false);

		// Number textures are one-based: slot 0 loads LevelSelection/img_number_1 into
		// numberTexture[1], and slot 14 loads img_number_15.
		numberTexture [_index + 1] = ZaltevikTextureManager.GetTexture ("LevelSelection/img_number_" + (_index + 1));

		new ZaltevikGUISprite (false, panelFils [_index], new Vector2 (0.05f, 0.15f), 0.6f, numberTexture [_index + 1]);
	}

	#region Screen behavior overrided
	public override void initScreen ()
	{
		mPanel = new ZaltevikGUIPanel (false, new Vector2 (0.1f, 0.15f), new Vector2 (0.8f, 0.8f), false);

		// Both arrays hold 15 entries, one per createLevelButton call below, so the indexes 0 to
		// 14 must match.
		levelStars = new ZaltevikGUISprite[15][];
		panelFils = new ZaltevikGUIPanel[15];

		float levelRatio = 0.25f;						// levelRatio = (x*100 / Screen.width )% of screen width
		// Converts the width ratio into the matching height ratio so the slot covers the same
		// number of pixels both ways. At 1920x1080, yRatio = 0.25*1920/1080 ≈ 0.444.
		float yRatio = levelRatio * Screen.width / Screen.height;

		// Columns are 0.2 apart, which is less than the 0.25 slot width, so neighbouring slot
		// panels overlap slightly; rows are 0.28 apart.
		createLevelButton (0, new Vector2 (0.0f, 0.0f), new Vector2 (levelRatio, yRatio));
		createLevelButton (1, new Vector2 (0.2f, 0.0f), new Vector2 (levelRatio, yRatio));
		createLevelButton (2, new Vector2 (0.4f, 0.0f), new Vector2 (levelRatio, yRatio));
		createLevelButton (3, new Vector2 (0.6f, 0.0f), new Vector2 (levelRatio, yRatio));
		createLevelButton (4, new Vector2 (0.8f, 0.0f), new Vector2 (levelRatio, yRatio));

		createLevelButton (5, new Vector2 (0.0f, 0.28f), new Vector2 (levelRatio, yRatio));
		createLevelButton (6, new Vector2 (0.2f, 0.28f), new Vector2 (levelRatio, yRatio));
		createLevelButton (7, new Vector2 (0.4f, 0.28f), new Vector2 (levelRatio, yRatio));
		createLevelButton (8, new Vector2 (0.6f, 0.28f), new Vector2 (levelRatio, yRatio));
		createLevelButton (9, new Vector2 (0.8f, 0.28f), new Vector2 (levelRatio, yRatio));

		createLevelButton (10, new Vector2 (0.0f, 0.56f), new Vector2 (levelRatio, yRatio));
		createLevelButton (11, new Vector2 (0.2f, 0.56f), new Vector2 (levelRatio, yRatio));
		createLevelButton (12, new Vector2 (0.4f, 0.56f), new Vector2 (levelRatio, yRatio));
		createLevelButton (13, new Vector2 (0.6f, 0.56f), new Vector2 (levelRatio, yRatio));
		createLevelButton (14, new Vector2 (0.8f, 0.56f), new Vector2 (levelRatio, yRatio));
		
		loadStatusTextures();
		mSpriteStar = new ZaltevikGUISprite (false, null, new Vector2 (0.9f, 0.03f), 0.08f, textureLevelStar);
		// Shows the stars earned in this world over a maximum of three per level, read from the
		// PlayerPrefs key WORLD<n>_NB_STAR with 0 when absent. With world 2, 12 saved stars and 15
		// levels per world, it reads 12/45.
		mLabelNbStar = new ZaltevikGUILabel (null, new Vector2 (0.8f, 0.015f), new Vector2 (0.1f, 0.15f),	
		                                  PlayerPrefs.GetInt ("WORLD" + ZaltevikGameManager.CURRENT_WORLD + "_NB_STAR", 0) + "/" +
		                                  ZaltevikGameManager.NB_LEVEL_PER_WORLD * 3, ZaltevikGUILabel.LabelSize.BIG);
		mLabelNbStar.setTextAnchor (TextAnchor.MiddleRight);
		
		mStatusSprite = new ZaltevikGUISprite (false, null, new Vector2 (0.83f, 0.88f), 0.03f, textureStatusNormal);
		mStatusLabel = new ZaltevikGUILabel (null, new Vector2 (0.65f, 0.86f), new Vector2 (0.18f, 0.07f),
		                                  string.Empty, ZaltevikGUILabel.LabelSize.SMALL); 
		mStatusLabel.setTextAnchor (TextAnchor.MiddleRight);

		mLabelWorld = new ZaltevikGUILabel (null, new Vector2 (0.1f, 0.8f), new Vector2(0.2f, 0.2f), string.Empty, ZaltevikGUILabel.LabelSize.BIG);
		mLabelWorld.setVisible (false);

		spriteTitleTime = ZaltevikTextureManager.GetTexture("LevelSelection/img_mode_time");
		spriteTitleCombo = ZaltevikTextureManager.GetTexture("LevelSelection/img_mode_combo");
		mModeTitleSprite = new ZaltevikGUISprite (false, null, new Vector2 (0.03f, 0.04f), 0.4f, spriteTitleTime);

		// The help popup is created hidden. Its sprite sequence reuses the frames of
		// MenuTutoriel.mHelpSequence, so MenuTutoriel.initScreen must have run before this line or
		// that static field is still null.
		mPanelHelp = new ZaltevikGUIPanel (true, new Vector2 (0.1f, 0.1f), new Vector2 (0.8f, 0.8f));
		new ZaltevikGUISprite (true, mPanelHelp, new Vector3 (0.2f, 0, 0), 0.6f,
		                    "LevelSelection/popup_help");
		new ZaltevikGUISpriteSequence(true, mPanelHelp, new Vector2(0.18f, 0), 0.6f, MenuTutoriel.mHelpSequence.getTextureArray ());
		new ZaltevikGUIImageButton (true, mPanelHelp, new Vector2 (0.68f, 0.76f), 0.15f, "LevelSelection/btn_ok",
		                                 "LevelSelection/btn_ok_pressed", onOkHelpButtonPressed);
		mPanelHelp.setVisible (false);

		mIButtonBack = new ZaltevikGUIImageButton (false, null, new Vector2 (0f, 0.79f), 0.5f, 
		                                        textureButtonBack, textureButtonBackPressed, onPreBackButtonPressed);
		mIButtonBack.setTouchableRect (0.34f, 0.08f, 0.5f, 0.55f);

		// When jumping straight into level selection, the title is refreshed and the screen is
		// placed at (-1, 1) for world 1 and at (0, 1) for any other world.
		if (jumpToLevel)
		{
			updateLevelTitleSprite ();
			if (ZaltevikGameManager.CURRENT_WORLD == 1)
			{
				ZaltevikGUIMenu.instance.getScreen (screenName).setScreenPosition (-1f, 1f);
			}
			else
			{
				ZaltevikGUIMenu.instance.getScreen (screenName).setScreenPosition (0f, 1f);
			}
		}
	}

	public void updateLevelTitleSprite ()
	{
		// World 1 shows the time-mode title; every other world shows the combo-mode title.
		mModeTitleSprite.setTexture (ZaltevikGameManager.CURRENT_WORLD == 1 ? spriteTitleTime : spriteTitleCombo);
	}

	/// <summary>
	/// Hides the help popup first so it is not still open the next time this screen is shown, then
	/// runs the base back action.
	/// </summary>
	public void onPreBackButtonPressed (object _command)
	{
		mPanelHelp.setVisible (false);
		onBackButtonPressed (_command);
	}

	/// <summary>
	/// mPanelHelp is drawn last, so the popup is painted after the grid and the other widgets.
	/// </summary>
	public override void drawScreen ()
	{
		mPanel.draw ();
		
		mStatusSprite.draw ();
		mStatusLabel.draw ();
		mIButtonBack.draw ();
		mModeTitleSprite.draw ();
		mPanelHelp.draw ();
	}

	/// <summary>
	/// The help popup is modal for the grid: while it is visible, only its own widgets get touches.
	/// The back button is polled in both cases.
	/// </summary>
	public override void preProcessTouch ()
	{
		if (mPanelHelp.isVisible())
		{
			mPanelHelp.processTouch ();
		}
		else
		{
			mPanel.processTouch ();
		}
		mIButtonBack.processTouch ();
	}

	#endregion

	#region Menu Action

	public override void onLevelPressed (object _command)
	{
		// The command is the zero-based slot index given in createLevelButton, so slot 0 becomes
		// CURRENT_LEVEL 1.
		int level = (int)_command;
		ZaltevikGameManager.CURRENT_LEVEL = level + 1;
		if (ZaltevikGameManager.CURRENT_LEVEL == 1 )
		{
			mPanelHelp.setVisible(true);
		}
		else
		{
			// The scene name is built from the world and the level; for example, world 2 with slot
			// 4 loads World2Level5.
			ZaltevikUIManager.instance.startLoadLevel ("World" + ZaltevikGameManager.CURRENT_WORLD + "Level" + ZaltevikGameManager.CURRENT_LEVEL );
		}
	}
	
	/// <summary>
	/// Reached only from the popup's OK button, so CURRENT_LEVEL still holds the value set by
	/// onLevelPressed; in world 1 this loads World1Level1.
	/// </summary>
	void onOkHelpButtonPressed (object _command)
	{
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		mPanelHelp.setVisible (false);
		ZaltevikUIManager.instance.startLoadLevel ("World" + ZaltevikGameManager.CURRENT_WORLD + "Level" + ZaltevikGameManager.CURRENT_LEVEL );
	}
	#endregion

}
