/*
 * World-selection screen with a time button that sends command 0 and a combo button that sends
 * command 1. onWorldPressed stores the choice as the one-based CURRENT_WORLD. It then places the
 * level screen at (-1, 1) for world 1 or (1, 1) otherwise, refreshes MenuLevel and slides to it.
 * MenuLevel must sit on the same GameObject, because both refresh calls go through GetComponent.
 */
using zaltevik;

using UnityEngine;

public class MenuWorld : ZaltevikMenuWorld
{
	ZaltevikGUISprite						mSpriteSelectLevel;
	
	ZaltevikGUISprite						mSpritePlanet;
	ZaltevikGUISprite						mSpritePlanetsHero;

	ZaltevikGUIImageButton					mIButtonTime;
	ZaltevikGUIImageButton					mIButtonCombo;

	public override void defineScreen () 
	{
		setScreenPosition (-1f, 0f);
		setTextureButtonBack ("btn_back", "btn_back_pressed");
		setTextureLevelStar ("LevelSelection/img_level_star");
		setTextWorldColor (new Color[5] {Color.black, Color.black, Color.black, Color.black, Color.white});

		overrideWorldDesign = true;
		overrideTotalStarDesign = true;
	}

	#region Screen behavior overriden
	public override void initScreen ()
	{
		// The planet sits at y 0.34 on screens whose realScreenRatio is under 1.5, and at 0.25
		// otherwise.
		mSpritePlanet = new ZaltevikGUISprite(false, null, new Vector2(0.0f,
            ZaltevikUIManager.instance.realScreenRatio < 1.5f 
            ? 0.34f : 0.25f),
            0.5f, "planet_background");
		mSpritePlanetsHero = new ZaltevikGUISprite(false, null, new Vector2(-0.08f, 0f), 1.7f, "planets_hero_background");

		mIButtonTime = new ZaltevikGUIImageButton (true, null, new Vector2 (-0.08f, 0.19f), 
		                                              0.75f, "btn_time", "btn_time_pressed",
		                                              preOnWorldPressed, 0);
		mIButtonCombo = new ZaltevikGUIImageButton (true, null, new Vector2 (0.02f, 0.38f),
		                                               0.75f, "btn_combo", "btn_combo_pressed",
		                                               preOnWorldPressed, 1);

		mIButtonBack = new ZaltevikGUIImageButton (true, null, new Vector2 (0.05f, 0.7f), 
		                                              0.75f, "btn_back", "btn_back_pressed", onBackButtonPressed);

		mIButtonTime.setTouchableRect(0.4f, 0.0f, 0.4f, 0.56f);
		mIButtonCombo.setTouchableRect (0.43f, 0.22f, 0.45f, 0.56f);
		mIButtonBack.setTouchableRect (0.35f, 0f, 0.4f, 0.61f);
		
		mSpriteStar = new ZaltevikGUISprite (false, null, new Vector2 (0.9f, 0.845f), 0.08f, textureLevelStar);
		// Total stars across all worlds come from the PlayerPrefs key GAME_NB_STAR, with 0 if it
		// was never saved.
		mLabelTotalStar = new ZaltevikGUILabel (null, new Vector2 (0.7f, 0.86f), new Vector2 (0.2f, 0.1f),
		                                     "Total: " + PlayerPrefs.GetInt ("GAME_NB_STAR", 0), ZaltevikGUILabel.LabelSize.BIG);	
		mLabelTotalStar.setTextAnchor (TextAnchor.MiddleRight);
	}
	
	public override void onWorldPressed (object _command)
	{
		int world = (int)_command;
		// Command 0 gives world 1 and command 1 gives world 2.
		ZaltevikGameManager.CURRENT_WORLD = world + 1;

		if ( ZaltevikGameManager.CURRENT_WORLD == 1 )
		{
			ZaltevikGUIMenu.instance.getScreen(MenuLevel.screenName).setScreenPosition ( -1f, 1f );
		}
		else
		{
			ZaltevikGUIMenu.instance.getScreen(MenuLevel.screenName).setScreenPosition ( 1f, 1f );
		}

		// Both refreshes run before the slide starts, so the level screen already shows the new
		// world's title and selection state when it moves in.
		GetComponent<MenuLevel>().updateLevelTitleSprite ();
		GetComponent<MenuLevel>().updateLevelSelectionScreen ();
		
		ZaltevikGUIMenu.instance.startMoveToScreen (screenName, MenuLevel.screenName);
	}
	
	public override void drawScreen ()
	{
		mIButtonTime.draw ();
		mIButtonCombo.draw ();

		mSpritePlanetsHero.draw ();
		mSpritePlanet.draw ();
	}
	
	/// <summary>
	/// Only the two world buttons are polled here.
	/// </summary>
	public override void processTouch ()
	{
		mIButtonTime.processTouch ();
		mIButtonCombo.processTouch ();
	}
	#endregion

}
