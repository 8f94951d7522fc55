/*
 * Main menu screen. defineScreen sets the shared description and store-link constants, the artwork
 * for the social, sound, more-games and no-ads buttons, and three static flags. initScreen builds
 * a sun backdrop, the play, tutorial and account buttons, and a promo button whose texture blinks
 * through a self-restarting coroutine. drawScreen and processTouch walk the same widgets each time
 * they are called. The play and tutorial handlers ask the menu singleton to slide from this screen
 * to the world-selection screen or the tutorial screen.
 */
using System.Collections;

using zaltevik;

using UnityEngine;

public class MenuCenter : ZaltevikMenuCenter
{
    #region global vars
    private ZaltevikGUISprite			mSpriteSun;
    private ZaltevikGUIImageButton		mButtonPlay;
	private ZaltevikGUIImageButton		mButtonTutoriel;
	private ZaltevikGUIImageButton		mButtonAccount;
	private ZaltevikGUIImageButton		mButtonHeavenHell;
    #endregion

	public override void defineScreen ()
	{
        ZaltevikConstants.DESCRIPTION = "CrazyShuttle is a speed game where you need to be fast, very fast!";
        ZaltevikConstants.URL_LINK_STORE = "http://s.example/cr";

        setTextureSocialButtons("share", "btn_facebook", "btn_facebook_pressed", "btn_twitter", "btn_twitter_pressed");
        setPositionSocialButtons(new Vector2(0.03f, 0.87f), new Vector2(0.06f, 0.76f), new Vector2(0.14f, 0.76f));
        setSizeSocialButtons(0.2f, 0.07f, 0.07f);
        setTextureSoundButtons("bouton/img_icon_sound", "bouton/img_icon_sound_pressed", "bouton/img_icon_sound_mute", "bouton/img_icon_sound_mute_pressed",
                                         "bouton/btn_melody", "bouton/btn_melody_pressed", "bouton/btn_melody_off", "bouton/btn_melody_off_pressed");
        setMoreGamesTexture("btn_other_games", "btn_other_games_pressed");
        setNoMoreAdsTexture("btn_NoMoreAds", "btn_NoMoreAds_pressed");

		// These are static switches, so the values set here apply to every screen that reads them,
		// not only this one.
		ZaltevikWrapper.compileWithoutWrapper = false;

		ZaltevikGUIUtil.debug = false;
		ZaltevikUtil.displayLogs = false;
	}

	public override void initScreen ()
	{
		mSpriteSun = new ZaltevikGUISprite(false, null, new Vector2(0.05f, 0f), 0.8f, "sun_background");

		// The promo button has no pressed texture; animateHeavenHellSprite swaps its idle texture
		// instead.
		mButtonHeavenHell = new ZaltevikGUIImageButton(false, null, new Vector2(0.62f, 0.75f), 0.45f, "heavenhell_promo", null, onHeavenHellPressed);

		mButtonPlay = new ZaltevikGUIImageButton(false, null, new Vector2(0.05f, -0.04f), 0.4f, "btn_play", "btn_play_pressed", onStartPressed);
		// Only the sub-rectangle given by these four fractions reacts to taps, not the whole
		// image; the two buttons below do the same with their own values.
		mButtonPlay.setTouchableRect(0.19f, 0.55f, 0.62f, 0.30f);

		mButtonTutoriel = new ZaltevikGUIImageButton(false, null, new Vector2(0.55f, -0.04f), 0.4f, "btn_tutoriel", "btn_tutoriel_pressed", onTutorielPressed);
		mButtonTutoriel.setTouchableRect(0.2f, 0.57f, 0.6f, 0.30f);

		mButtonAccount = new ZaltevikGUIImageButton(false, null, new Vector2(0.34f, 0.02f), 0.34f, "btn_account", "btn_account_pressed", onAccountPressed);
		mButtonAccount.setTouchableRect(0.15f, 0.56f, 0.7f, 0.28f);

		// The coroutine is started here only, but it restarts itself, so each initScreen call
		// starts one blinking chain that keeps running.
		StartCoroutine( animateHeavenHellSprite(0.5f) );
	}

	#region Menu Actions
	void onStartPressed (object _command)
	{
		ZaltevikGUIMenu.instance.startMoveToScreen (screenName, MenuWorld.screenName);
	}

	void onTutorielPressed (object _command)
	{
		ZaltevikGUIMenu.instance.startMoveToScreen (screenName, MenuTutoriel.screenName);
	}
	
	void onHeavenHellPressed (object _command)
	{
		// Opens the platform store search for the promoted app through the wrapper singleton.
		ZaltevikWrapper.getInstance ().searchStoreForApplication ("com.bradero.android.heavenhell");
	}

	/// <summary>
	/// Shows the highlight texture after iDuration seconds and the normal texture after another
	/// iDuration, then starts a fresh copy of itself. With 0.5, each blink cycle lasts 1 second and
	/// repeats for as long as this component runs coroutines.
	/// </summary>
	IEnumerator animateHeavenHellSprite (float iDuration)
	{
		yield return new WaitForSeconds (iDuration);
		mButtonHeavenHell.setTexture ("heavenhell_promo_highlight");
		yield return new WaitForSeconds (iDuration);
		mButtonHeavenHell.setTexture ("heavenhell_promo");

		StartCoroutine( animateHeavenHellSprite(iDuration) );
	}
	#endregion

	/// <summary>
	/// Widgets are drawn in this order, so the sun and the promo button are painted after the three
	/// main buttons.
	/// </summary>
	public override void drawScreen ()
	{
		mButtonPlay.draw ();
		mButtonTutoriel.draw ();
		mButtonAccount.draw ();
		mSpriteSun.draw ();
		mButtonHeavenHell.draw ();
	}

	/// <summary>
	/// The sun is decorative and gets no touch; all four buttons are polled on every call.
	/// </summary>
	public override void processTouch ()
	{
		mButtonPlay.processTouch ();
		mButtonTutoriel.processTouch ();
		mButtonHeavenHell.processTouch ();
		mButtonAccount.processTouch ();
	}
}
