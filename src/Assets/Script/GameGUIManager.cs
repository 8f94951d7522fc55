/*
 * Builds and drives the in-game HUD on top of the Zaltevik GUI base class: textures and popup
 * layout, a top bar of lap stars, a bottom bar with time and time limit, and a fading start hint.
 * gamePostStart creates both panels off screen; CreatePath later slides them in and calls
 * DisplayHint. Stars are lit one at a time by launchDisplayStar and reset together by
 * HideAllStars, which first stops any running DisplayStar. gameUpdate refreshes the time labels
 * each frame from whichever of TimeMode or ComboMode is enabled, and gameOnGUI draws the panels
 * and, while displayHint is set, the hint.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class GameGUIManager : ZaltevikGameGUIManager
{
	public ZaltevikGUIPanel mBottomPanel;
	public ZaltevikGUIPanel mTopPanel;
	
	// star bar
	private Texture2D gameStar;
	private Texture2D gameStarDisabled;
	public ZaltevikGUISprite[] mSpriteStar;
	
	private ZaltevikGUILabel mLabelTime;
	private ZaltevikGUILabel mLabelTimeLimit;
	private ZaltevikGUILabel mLabelHint;
	
	/// <summary>
	/// Starts true, but the hint is created at opacity 0; DisplayHint sets it false after fading
	/// out, so gameOnGUI stops drawing the label.
	/// </summary>
	private bool displayHint = true;
	
	public override void gameDefineTextures ()
	{
		setTextureLevelStar ("popups/img_level_star", "popups/img_level_star_disabled",
		                     new Vector2 (0.41f, 0.76f), new Vector2 (0.2f, 0.1f));
		
		setTextureSocialButtons ("btn_facebook", "btn_facebook_pressed", "btn_twitter", "btn_twitter_pressed");
		
		setTextureGameButtons ("bouton/sprite_pause_button", "bouton/sprite_pause_button_pressed",
		                       "bouton/img_button_replay", "bouton/img_button_replay");
		
		setTextureButtonSounds ("bouton/img_icon_sound", "bouton/img_icon_sound_pressed",
		                        "bouton/img_icon_sound_mute", "bouton/img_icon_sound_mute_pressed",
		                        "bouton/btn_melody", "bouton/btn_melody_pressed",
		                        "bouton/btn_melody_off", "bouton/btn_melody_off_pressed");
		
		setTexturePopupSprite ("popups/img_sprite_mission_failed",
		                       "popups/img_sprite_congratulation", null);
		
		setPositionPopupElements (new Vector2 (0.72f, 0.59f), new Vector2 (0.59f, 0.84f),
		                          new Vector2 (0.71f, 0.78f), new Vector2 (0.14f, 0.62f),
		                          new Vector2 (0.14f, 0.45f), new Vector2 (0.19f, 0.905f));
		
		setSizePopupElements (0, 0, 0, 0, 0);
		
		setTexturePopupGameButtons ("bouton/img_icon_home", "bouton/img_icon_home_pressed",
		                            "bouton/img_button_replay", "bouton/img_button_replay",
		                            "bouton/img_button_next_level", "bouton/img_button_next_level_pressed");
		
		
		setNoMoreAdsTexture ("btn_NoMoreAds", "btn_NoMoreAds_pressed");
		
		
		setTexturePauseButtons (
			"pause/btn_pause_resume", "pause/btn_pause_resume_pressed",
			"pause/btn_pause_home", "pause/btn_pause_home_pressed",
			"pause/btn_pause_replay", "pause/btn_pause_replay",
			"pause/btn_pause_skip_level", "pause/btn_pause_skip_level_pressed"
			);
		
		setPausePadding (0.02f);
		setGameButtonsOrientation (GAME_BUTTONS_ORIENTATION.HORIZONTAL);
	}
	
	public override void gamePreStart()
	{
		
	}
	
	public override void gamePostStart()
	{
		mPanelTopStars.setVisible (false);
		
		// World 1 is labelled time mode and any other world combo; world 1 level 3 reads "Time
		// Mode - Level 3".
		string mModeName = ZaltevikGameManager.CURRENT_WORLD == 1 ? "Time" : "Combo";
		
		mLabelCurrentLevel = new ZaltevikGUILabel (null, new Vector2 (0.6f, 0.9f),
		                                        new Vector2 (0.39f, 0.1f), mModeName + " Mode - Level " + ZaltevikGameManager.CURRENT_LEVEL,
		                                        ZaltevikGUILabel.LabelSize.BIG);
		mLabelCurrentLevel.setTextAnchor (TextAnchor.UpperRight);
		
		gameStar = ZaltevikTextureManager.GetTexture ("game_star");
		gameStarDisabled = ZaltevikTextureManager.GetTexture ("game_star_disabled");

		mTopPanel = new ZaltevikGUIPanel (false, Vector2.zero, new Vector2 (1.0f, 0.15f));
		// Create sprite top
		ZaltevikGUISprite spriteTop = new ZaltevikGUISprite (false, null,
		                                               new Vector2 (-0.58f, ZaltevikUIManager.instance.realScreenRatio > 1.5f ? 0.045f : 0.05f),
		                                               0.85f, "img_top_bar");
		mTopPanel.addChildren (spriteTop);
		
		// One star per lap: 5 in time mode, twice the number of bases in combo mode (see
		// GameManager.getNbTour).
		mSpriteStar = new ZaltevikGUISprite[GetComponent<GameManager> ().getNbTour ()];
		
		if (GetComponent<TimeMode> ().enabled)
		{
			for (int i = 0; i < mSpriteStar.Length; i++)
			{
				// Single row, 0.026 apart: star 4 sits at x 0.109.
				mSpriteStar[i] = new ZaltevikGUISprite (false, mTopPanel,
				                                     new Vector2 (0.005f + i * 0.026f, 0.5f),
				                                     0.03f, gameStarDisabled);
			}
			// The top bar's rect and initialRect both shift right by the width of the whole row of
			// stars, so the bar begins after them.
			spriteTop.rect.x += mSpriteStar[0].rect.width * mSpriteStar.Length;
			spriteTop.initialRect.x += mSpriteStar[0].rect.width * mSpriteStar.Length;
		} 
		else
		{
			for (int i = 0; i < mSpriteStar.Length; i++)
			{
				// Two rows of Length / 2 columns: the first half at y 0.35, the rest at 0.58; with
				// 8 stars, star 5 is in column 1, at x 0.031 and y 0.58.
				mSpriteStar[i] = new ZaltevikGUISprite (false, mTopPanel,
				                                     new Vector2 (0.005f + (i % (mSpriteStar.Length / 2) ) * 0.026f,
				                                                  i < mSpriteStar.Length * 0.5f ? 0.35f : 0.58f),
				                                     0.03f, gameStarDisabled);
			}
			
			// Shifts by one row of stars (half the count) times the star width, scaled by 0.9
			// above 12 stars and by 0.94 otherwise.
			spriteTop.rect.x += mSpriteStar[0].rect.width * (GetComponent<GameManager>().getNbTour() > 12 ? 0.9f : 0.94f) * mSpriteStar.Length * 0.5f;
			spriteTop.initialRect.x += mSpriteStar[0].rect.width * (GetComponent<GameManager>().getNbTour() > 12 ? 0.9f : 0.94f) * mSpriteStar.Length * 0.5f;
		}

		// Create panel bottom
		mBottomPanel = new ZaltevikGUIPanel (false, new Vector2 (0.0f, 0.8f), new Vector2 (0.5f, 0.2f));
		// Create sprite bottom
		ZaltevikGUISprite spriteBottom = new ZaltevikGUISprite (false, null,
		                                                  new Vector2 (0.0f, 0.83f), 0.42f, "img_bottom_bar");
		mBottomPanel.addChildren (spriteBottom);

		
		new ZaltevikGUISprite (false, mBottomPanel, new Vector2 (0.08f, 0.44f), 0.5f, "time_limit");
		new ZaltevikGUISprite (false, mBottomPanel, new Vector2 (0.08f, 0.74f), 0.5f, "time");
		
		// Shows the limit as e.g. "10.00"; world 2 replaces it with "infinity", and in time mode
		// gameUpdate overwrites it every frame.
		mLabelTimeLimit = new ZaltevikGUILabel (mBottomPanel, new Vector2 (0.4f, 0.34f),
		                                     new Vector2 (0.2f, 0.3f),
		                                     "" + GetComponent<GameManager> ().mTimes + ".00", ZaltevikGUILabel.LabelSize.SMALL);
		mLabelTime = new ZaltevikGUILabel (mBottomPanel, new Vector2 (0.4f, 0.64f), new Vector2 (0.2f, 0.3f),
		                                "0.00", ZaltevikGUILabel.LabelSize.SMALL);

		if (ZaltevikGameManager.CURRENT_WORLD == 2)
		{
			mLabelTimeLimit.setText ("infinity");
		}
		
		mLabelHint = new ZaltevikGUILabel (null, new Vector2 (0.35f, 0.05f), new Vector2 (0.3f, 0.1f),
		                                "Tap anywhere on the screen to start");
		mLabelHint.setOpacity (0);
		
		// Both panels start off screen, at top and bottom; CreatePath brings them in with
		// MoveBackInside once the path is drawn.
		mTopPanel.setOutside (ZaltevikGUIWidget.DIRECTION.TOP);
		mBottomPanel.setOutside (ZaltevikGUIWidget.DIRECTION.BOTTOM);
	}
	
	/// <summary>
	/// Fades the hint from its current opacity to 1 over 1 second, holds it 2 seconds, fades it to
	/// 0 over 1 second, then stops drawing it.
	/// </summary>
	public IEnumerator DisplayHint()
	{
		displayHint = true;
		
		Interpolator interpo = new LinearInterpolator (1, mLabelHint.getOpacity (), 1);
		while (!interpo.isFinished ())
		{
			mLabelHint.setOpacity (interpo.getValueAsFloat ());
			yield return 0;
			
		}
		
		yield return new WaitForSeconds (2);
		
		interpo = new LinearInterpolator (1, mLabelHint.getOpacity (), 0);
		while (!interpo.isFinished ())
		{
			mLabelHint.setOpacity (interpo.getValueAsFloat ());
			yield return 0;
			
		}
		
		displayHint = false;
	}
	
	/// <summary>
	/// Started by name so HideAllStars can end it with StopCoroutine("DisplayStar"), which in Unity
	/// only stops coroutines started by string.
	/// </summary>
	public void launchDisplayStar (int currentLap)
	{
		StartCoroutine ("DisplayStar", currentLap);
	}
	
	/// <summary>
	/// Dims the star for currentLap from 1 to 0.2 in 0.2 s, swaps in the lit texture, then raises
	/// it to full opacity in 0.3 s; currentLap must be a valid star index.
	/// </summary>
	public IEnumerator DisplayStar (int currentLap)
	{
		
		
		// First fade out diabled star
		Interpolator interpo = new LinearInterpolator (0.2f, 1, 0.2f);
		while (!interpo.isFinished ())
		{
			mSpriteStar[currentLap].setOpacity (interpo.getValueAsFloat ());
			yield return 0;
			
		}
		
		
		mSpriteStar[currentLap].setTexture (gameStar);

		interpo = new LinearInterpolator (0.3f, 0.2f, 1);
		while (!interpo.isFinished ())
		{
			mSpriteStar[currentLap].setOpacity (interpo.getValueAsFloat ());
			yield return 0;
			
		}
	}

	public IEnumerator HideAllStars()
	{
		StopCoroutine ("DisplayStar");
		
		int lastPosition = 0;
		
		// Finds the highest star that is lit or still mid-fade (opacity not 1); with stars 0 to 2
		// lit, lastPosition is 2. If none is lit it stays 0, so star 0 is still animated.
		for (int i = mSpriteStar.Length - 1; i >= 0; i--)
		{
			// The star is on
			if (mSpriteStar[i].getTexture ().name.Equals (gameStar.name)
				|| mSpriteStar[i].getOpacity () != 1)
			{
				lastPosition = i;
				break;
			}
		}
		
		// Stars 0 to lastPosition dim together, switch to the disabled texture while dim, then
		// return to full opacity.
		Interpolator interpo = new LinearInterpolator (0.3f, 1, 0.2f);
		
		while (!interpo.isFinished ())
		{
			for (int i = lastPosition; i >= 0; i--)
			{
				mSpriteStar[i].setOpacity (interpo.getValueAsFloat ());
				
			}
			
			yield return 0;
			
		}

		for (int i = lastPosition; i >= 0; i--)
		{
			mSpriteStar[i].setTexture (gameStarDisabled);
		}

		interpo = new LinearInterpolator (0.3f, 0.2f, 1);
		while (!interpo.isFinished ())
		{
			for (int i = lastPosition; i >= 0; i--)
			{
				mSpriteStar[i].setOpacity (interpo.getValueAsFloat ());
				
			}
			
			yield return 0;
			
		}
	}

	
	public override void gameUpdate ()
	{
		mBottomPanel.processTouch ();
		mTopPanel.processTouch ();
		// In time mode both labels follow TimeMode; in combo mode only the time label changes, and
		// the limit keeps the text set in gamePostStart.
		if (GetComponent<TimeMode> ().enabled)
		{
			mLabelTimeLimit.setText ("" + GetComponent<TimeMode> ().mTimes);
			mLabelTime.setText (string.Format ("{0:0.00}", GetComponent<TimeMode> ().mTimeLeft));
		}
		else
		{
			mLabelTime.setText (string.Format ("{0:0.00}",GetComponent<ComboMode> ().mTimeLeft));
		}

	}
	
	public override void gameOnGUI ()
	{
		// The widgets are null until gamePostStart creates them, so each is drawn only once it
		// exists.
		if (mTopPanel != null)
		{
			mTopPanel.draw ();
		}
		if (mBottomPanel != null)
		{
			mBottomPanel.draw ();
		}
		if (displayHint && mLabelHint != null)
		{
			mLabelHint.draw ();
		}
	}
}
