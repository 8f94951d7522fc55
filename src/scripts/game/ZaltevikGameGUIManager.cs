/*
 * Builds and runs the in-level GUI: the level label, a top star bar, in-game pause and replay
 * buttons, a pause overlay with sound and music toggles, and two popups for a lost or a won level.
 * Start runs once in a fixed order: the subclass texture hook, default textures for anything still
 * null, the two popup panels, the pre-start hook, the widget trees, and then the post-start hook.
 * Each frame, Update passes touches to the panels and OnGUI draws them. The game side calls
 * StartShowPopup when a level ends, and StartUpdateStarTexture or ResetStartTexture to animate the
 * top stars. Button callbacks hand navigation, pause, audio, social and ad actions to the other
 * managers.
 */
using zaltevik;
using UnityEngine;
using System.Collections;
using System;

/*
 * 
 * This class implements the whole game's GUI. 
 * Note : GUI is optional, you can create a game without any GUI. 
 * 
 */



public class ZaltevikGameGUIManager : MonoBehaviour {


	/// <summary>
	/// Built once in Start from the current world and level numbers; nothing in this class rewrites
	/// its text afterwards.
	/// </summary>
	protected ZaltevikGUILabel mLabelCurrentLevel;	// Game's level number.

	/// <summary>
	/// Created centered in Start and parked outside toward the top until StartShowPopup brings it
	/// back inside on a loss.
	/// </summary>
	protected ZaltevikGUIPanel mPanelPopupFail;	// Popup Panel to show when the level is lost.
	protected ZaltevikGUIPanel mPanelPopupCongratulation;	// Popup Panel to show when the level is won.
	protected ZaltevikGUIPanel mPanelGameButtons;	// In-game Panel buttons ( replay, pause ).
	protected ZaltevikGUIPanel mPanelTopStars;	// Stars bar at the top, to print empty and full stars
	protected ZaltevikGUIPanel mPanelPause;	// Pause Panel to show when the game is paused.

	/// <summary>
	/// Holds the congratulation stars in 3 slots. It is created only when the default popups are
	/// built, and StartShowPopup and displayStarPopup index it by star count, so the number of
	/// taken stars must stay within those 3 slots.
	/// </summary>
	protected ZaltevikGUISprite[] mSpriteStarsCongratulation;	// Stars that are printed at the popup Congratulation.

	/// <summary>
	/// Both override flags are read only inside Start, after gameDefineTextures and gamePreStart,
	/// so a subclass must set them in one of those hooks or earlier.
	/// </summary>
	protected bool overridePopups;	// If overridePopups is set to true, the default popups are not built.
	/// <summary>
	/// With this flag set, mPanelGameButtons and mPanelTopStars are not created here, but Update,
	/// OnGUI, StartShowPopup and the star methods still use them. A subclass that sets it has to
	/// assign both panels itself.
	/// </summary>
	protected bool overrideGameButtons;	// If overrideGameButtons is set to true, the default In-Game buttons are not built.

	/// <summary>
	/// Set by the first skip, replay, home or next press and cleared only in Start, so after one
	/// navigation press every later one in the same scene is ignored.
	/// </summary>
	private bool isGameLoading;	// Block if a game is being loaded.

	// Enum values for game buttons positioning
	public enum GAME_BUTTONS_ORIENTATION {
		HORIZONTAL,
		VERTICAL
	}

	/// <summary>
	/// Used for both popup panels, which are centered: 0.8 gives position (0.1, 0.1) and size (0.8,
	/// 0.8). The panels are built before gamePreStart, so setPopupSize only has an effect when it
	/// is called from gameDefineTextures.
	/// </summary>
	private float popupSize = 0.8f;	// Size of Popup Panel (from 0.0 to 1.0).
	/// <summary>
	/// When this is 0, Start falls back to 0.67 for every popup sprite.
	/// </summary>
	private float spritePopupSize = 0.67f;	// Size of Popup Panel (from 0.0 to 1.0)

	/// <summary>
	/// Read once when Start splits the pause panel into button cells; changing it later does not
	/// rebuild the cells.
	/// </summary>
	private float pausePadding;	// Padding between the pause buttons.
	/// <summary>
	/// Vector2.zero is treated as unset and replaced by (0.02, 0.01) when the top star panel is
	/// built.
	/// </summary>
	private Vector2 gameStarPosition;	// Position of the stars bar at the top.
	/// <summary>
	/// Defaults to HORIZONTAL, the first enum value; only VERTICAL changes the layout in Start.
	/// </summary>
	private GAME_BUTTONS_ORIENTATION gameButtonsOrientation;	// Orientation of the In-game buttons.
	

	#region Asset textures.

	protected Texture2D textureLevelStar;	// Full star texture.
	protected Texture2D textureLevelStarDisabled;	// Empty star texture.
	/// <summary>
	/// Zero in either vector means use the default: (0.35, 0.7) for the position and (0.3, 0.15)
	/// for the size.
	/// </summary>
	protected Vector2 positionStar, sizeStar;	// Position and size of the stars in the Popup Congratulation.

	/* Popup texture. */
	protected Texture2D texturePopupSpriteFailed;	// Picture when you lose
	protected Texture2D texturePopupSpriteCongratulation;	// Picture when you win
	protected Texture2D texturePopupSpriteBackground;	// Background panel in the popups

	// Only in case of overridePopups = false
	protected Vector2 positionPopupSpriteFailed;
	/// <summary>
	/// For these popup sprite positions, as for every position and size field filled by the setters
	/// below, zero means unset and Start substitutes a built-in value. An element therefore cannot
	/// be placed at exactly (0, 0) through these fields.
	/// </summary>
	protected Vector2 positionPopupSpriteCongratulation;
	protected Vector2 positionPopupSpriteBackground;

	/* Social buttons textures. */
	protected Texture2D textureSocialButtonFacebook;
	/// <summary>
	/// Pressed textures like this one get no default in Start, so they stay null unless a setter
	/// assigns them.
	/// </summary>
	protected Texture2D textureSocialButtonFacebookPressed;
	protected Texture2D textureSocialButtonTwitter;
	protected Texture2D textureSocialButtonTwitterPressed;

	/* In-game buttons textures. */
	protected Texture2D textureGameButtonPause;	// Pause button.
	protected Texture2D textureGameButtonPausePressed;	// Pause button when pressed.
	protected Texture2D textureGameButtonReplay;	// Replay button.
	protected Texture2D textureGameButtonReplayPressed;	// Replay button when pressed.

	/* Popup textures */ 	// Caution : default design = 6 differents buttons and 3 differents textures.
	// Being in a popup is the same as they are same buttons.
	// Basically what can be decided is :
	// Home = Home button in any Popup. Replay = Replay button in any popup. Next = Next button in any popup.
	// In this state it's called : texturePopupButtonHome
	// In the game design there is 2 buttons for Home button in the Popup Congratulation Lose. So there is two textures for home button.
	// In this state it's called : texturePopupButtonHome / texturePopupButtonHomePressed and texturePopupButtonHomeReplay / texturePopupButtonHomeReplayPressed.

	protected Texture2D texturePopupButtonHome;	// Home button.
	/// <summary>
	/// setTexturePopupGameButtons fills this from its second argument. The same home, replay and
	/// next textures are used in both popups.
	/// </summary>
	protected Texture2D texturePopupButtonHomePressed;	// Home button when pressed.
	protected Texture2D texturePopupButtonReplay;	// Replay button.
	protected Texture2D texturePopupButtonReplayPressed;	// Replay button when pressed.
	protected Texture2D texturePopupButtonNext;	// Next Button.
	protected Texture2D texturePopupButtonNextPressed;	// Next button when pressed.

	// Only in case of overridePopups = false
	private Vector2 nextPosition, homePosition, replayPosition, facebookPosition, twitterPosition, noMoreAdsPosition, homeLostPosition, replayLostPosition;
	/// <summary>
	/// A size of 0 makes Start use 0.12 for next, home and replay and 0.1 for the social buttons.
	/// homeLostPosition and replayLostPosition apply only to the lose popup and fall back to
	/// homePosition and replayPosition when zero.
	/// </summary>
	private float nextSize, homeSize, replaySize, facebookSize, twitterSize;

	// Only in case of overridePopups = false AND ADS ENABLED
	protected Texture2D textureNoMoreAds;	// No More Ads button.
	/// <summary>
	/// The button that uses these is built only while the banner has not been removed, and always
	/// at size 0.44.
	/// </summary>
	protected Texture2D textureNoMoreAdsPressed;	// No More Ads button when pressed.

	/* Pause panel textures.*/
	protected Texture2D texturePauseButtonResume;	// Resume game button
	protected Texture2D texturePauseButtonResumePressed;	// Resume game button when pressed
	protected Texture2D texturePauseButtonHome;	// Home button
	protected Texture2D texturePauseButtonHomePressed;	// Home button when pressed
	protected Texture2D texturePauseButtonReplay;	// Replay button
	protected Texture2D texturePauseButtonReplayPressed;	// Replay button when pressed
	protected Texture2D texturePauseButtonSkipLevel;	// Skip level button
	protected Texture2D texturePauseButtonSkipLevelPressed;	// Skip level button when pressed

	/* ButtonSound textures */
	protected Texture2D textureButtonSound;
	/// <summary>
	/// updateSoundButtonsState swaps between the normal and disabled pairs, depending on whether
	/// the audio manager reports each channel as enabled.
	/// </summary>
	protected Texture2D textureButtonSoundPressed;
	protected Texture2D textureButtonSoundDisabled;
	protected Texture2D textureButtonSoundDisabledPressed;
	protected Texture2D textureButtonMusic;
	protected Texture2D textureButtonMusicPressed;
	protected Texture2D textureButtonMusicDisabled;
	protected Texture2D textureButtonMusicDisabledPressed;

	#endregion



	#region Systems

	/*
	 * Override these functions on your own GUI manager to custom your GUI .
	 */

	public virtual void gameDefineTextures() {}	// Override this to define your textures before the GUI is built.
	/// <summary>
	/// Runs after the textures and both popup panels exist but before any widget is created.
	/// Overrides here can still change the override flags, positions and sizes used by the widget
	/// build, but popupSize has already been applied.
	/// </summary>
	public virtual void gamePreStart() {}		// Called before initialisation of the game GUI.
	/// <summary>
	/// Runs last in Start, when every panel exists and the pause panel is hidden, so it can adjust
	/// or add widgets.
	/// </summary>
	public virtual void gamePostStart() {}		// Called after initialisation of the game GUI.
	/// <summary>
	/// Called at the end of every Update, after all four panels have processed touch.
	/// </summary>
	public virtual void gameUpdate() {}		// Override this to have an update cycle where you can use touch system.
	/// <summary>
	/// Called first in every OnGUI, so anything drawn here lies beneath this class's panels.
	/// </summary>
	public virtual void gameOnGUI() {}		// Override this to have OnGUI cycle where you can use ZaltevikGUI system.




	/*
	 * You can use these functions to init the different textures.
	 * Called if the textures are set to null by default.
	 */
	protected virtual void setTextureLevelStar(string _normal, string _disabled, Vector2 _positionStar, Vector2 _sizeStar){
		// Each texture setter looks up textures by asset name through the texture manager. Called
		// from gameDefineTextures, they leave the fields non-null, so Start skips the matching
		// defaults.
		this.textureLevelStar = ZaltevikTextureManager.GetTexture(_normal);
		this.textureLevelStarDisabled = ZaltevikTextureManager.GetTexture(_disabled);
		this.positionStar = _positionStar;
		this.sizeStar = _sizeStar;
	}

	protected virtual void setTexturePopupSprite(string _spritePopupFail, string _spritePopupCongratulation, string _spritePopupBackground) {
		this.texturePopupSpriteFailed = ZaltevikTextureManager.GetTexture(_spritePopupFail);
		this.texturePopupSpriteCongratulation = ZaltevikTextureManager.GetTexture(_spritePopupCongratulation);
		// A null name clears the background, and Start then skips the background sprite in both
		// popups.
		if(_spritePopupBackground != null)
			this.texturePopupSpriteBackground = ZaltevikTextureManager.GetTexture(_spritePopupBackground);
		else
			this.texturePopupSpriteBackground = null;
	}

	/// <summary>
	/// Any vector left at zero keeps the Start default of (0.17, 0).
	/// </summary>
	protected virtual void setPositionPopupSprite(Vector2 _spritePopupFail, Vector2 _spritePopupCongratulation, Vector2 _spritePopupBackground) {
		this.positionPopupSpriteFailed = _spritePopupFail;
		this.positionPopupSpriteCongratulation = _spritePopupCongratulation;
		this.positionPopupSpriteBackground = _spritePopupBackground;
	}

	protected virtual void setTextureSocialButtons(string _facebookButton, string _facebookButtonPressed, string _twitterButton, string _twitterButtonPressed) {
		this.textureSocialButtonFacebook = ZaltevikTextureManager.GetTexture(_facebookButton);
		this.textureSocialButtonFacebookPressed = ZaltevikTextureManager.GetTexture(_facebookButtonPressed);
		this.textureSocialButtonTwitter = ZaltevikTextureManager.GetTexture(_twitterButton);
		this.textureSocialButtonTwitterPressed = ZaltevikTextureManager.GetTexture(_twitterButtonPressed);
	}

	protected virtual void setTextureGameButtons(string _pauseButton, string _pauseButtonPressed, string _replayButton, string _replayButtonPressed){
		this.textureGameButtonPause = ZaltevikTextureManager.GetTexture(_pauseButton);
		this.textureGameButtonPausePressed = ZaltevikTextureManager.GetTexture(_pauseButtonPressed);
		this.textureGameButtonReplay = ZaltevikTextureManager.GetTexture(_replayButton);
		this.textureGameButtonReplayPressed = ZaltevikTextureManager.GetTexture(_replayButtonPressed);
	}

	/// <summary>
	/// The second argument is stored as the pressed home texture.
	/// </summary>
	protected virtual void setTexturePopupGameButtons(string _homeButton, string _homeButtonReplay, string _replayButton, string _replayButtonPressed, string _nextButton, string _nextButtonPressed){
		this.texturePopupButtonHome = ZaltevikTextureManager.GetTexture(_homeButton);
		this.texturePopupButtonHomePressed = ZaltevikTextureManager.GetTexture(_homeButtonReplay);
		this.texturePopupButtonReplay = ZaltevikTextureManager.GetTexture(_replayButton);
		this.texturePopupButtonReplayPressed = ZaltevikTextureManager.GetTexture(_replayButtonPressed);
		this.texturePopupButtonNext = ZaltevikTextureManager.GetTexture(_nextButton);
		this.texturePopupButtonNextPressed = ZaltevikTextureManager.GetTexture(_nextButtonPressed);
	}

	protected virtual void setTexturePauseButtons(string _resumeButton, string _resumeButtonPressed, string _homeButton, string _homeButtonPressed, string _replayButton, string _replayButtonPressed, string _skipLevelButton, string _skipLevelButtonPressed){
		this.texturePauseButtonResume = ZaltevikTextureManager.GetTexture(_resumeButton);
		this.texturePauseButtonResumePressed = ZaltevikTextureManager.GetTexture(_resumeButtonPressed);
		this.texturePauseButtonHome = ZaltevikTextureManager.GetTexture(_homeButton);
		this.texturePauseButtonHomePressed = ZaltevikTextureManager.GetTexture(_homeButtonPressed);
		this.texturePauseButtonReplay = ZaltevikTextureManager.GetTexture(_replayButton);
		this.texturePauseButtonReplayPressed = ZaltevikTextureManager.GetTexture(_replayButtonPressed);
		this.texturePauseButtonSkipLevel = ZaltevikTextureManager.GetTexture(_skipLevelButton);
		this.texturePauseButtonSkipLevelPressed = ZaltevikTextureManager.GetTexture(_skipLevelButtonPressed);
	}
	protected virtual void setTextureButtonSounds(string _sound, string _soundPressed, string _soundDisabled, string _soundDisabledPressed, string _music, string _musicPressed, string _musicDisabled, string _musicDisabledPressed){
		this.textureButtonSound = ZaltevikTextureManager.GetTexture(_sound);
		this.textureButtonSoundPressed = ZaltevikTextureManager.GetTexture(_soundPressed);
		this.textureButtonSoundDisabled = ZaltevikTextureManager.GetTexture(_soundDisabled);
		this.textureButtonSoundDisabledPressed = ZaltevikTextureManager.GetTexture(_soundDisabledPressed);
		this.textureButtonMusic = ZaltevikTextureManager.GetTexture(_music);
		this.textureButtonMusicPressed = ZaltevikTextureManager.GetTexture(_musicPressed);
		this.textureButtonMusicDisabled = ZaltevikTextureManager.GetTexture(_musicDisabled);
		this.textureButtonMusicDisabledPressed = ZaltevikTextureManager.GetTexture(_musicDisabledPressed);
	}

	/// <summary>
	/// Only effective before Start creates the popup panels, so it has to be called from
	/// gameDefineTextures.
	/// </summary>
	protected void setPopupSize(float _popupSize){
		this.popupSize = _popupSize;
	}

	protected void setSpritePopupSize(float _spritePopupSize) {
		this.spritePopupSize = _spritePopupSize;
	}

	/// <summary>
	/// Unlike the texture setters, these are not virtual. Any vector left at zero keeps its
	/// built-in position in Start.
	/// </summary>
	protected void setPositionPopupElements(Vector2 _Next, Vector2 _Home, Vector2 _Replay, Vector2 _Facebook, Vector2 _Twitter, Vector2 _NoMoreAds) {
		this.nextPosition = _Next;
		this.homePosition = _Home;
		this.replayPosition = _Replay;
		this.facebookPosition = _Facebook;
		this.twitterPosition = _Twitter;
		this.noMoreAdsPosition = _NoMoreAds;
	}
	/// <summary>
	/// Used only for the lose popup; zero falls back to the shared home and replay positions.
	/// </summary>
	protected void setPositionPopupLoseElements(Vector2 _Home, Vector2 _Replay) {
		this.homeLostPosition = _Home;
		this.replayLostPosition = _Replay;
	}

	/// <summary>
	/// Zero entries keep the default sizes.
	/// </summary>
	protected void setSizePopupElements(float _nextSize, float _homeSize, float _replaySize, float _facebookSize, float _twitterSize) {
		this.nextSize = _nextSize;
		this.homeSize = _homeSize;
		this.replaySize = _replaySize;
		this.facebookSize = _facebookSize;
		this.twitterSize = _twitterSize;
	}

	protected virtual void setNoMoreAdsTexture(string _noMoreAds, string _noMoreAdsPressed){
		this.textureNoMoreAds = ZaltevikTextureManager.GetTexture(_noMoreAds);
		this.textureNoMoreAdsPressed = ZaltevikTextureManager.GetTexture(_noMoreAdsPressed);
	}

	/// <summary>
	/// The only public setter here; its value is used once, when Start splits the pause panel.
	/// </summary>
	public void setPausePadding( float _pausePadding){
		this.pausePadding = _pausePadding;
	}

	protected void setGameStarPosition( Vector2 _gameStarPosition){
		this.gameStarPosition = _gameStarPosition;
	}
	/// <summary>
	/// Read once in Start, when the in-game button panel is laid out.
	/// </summary>
	protected virtual void setGameButtonsOrientation( GAME_BUTTONS_ORIENTATION _gameButtonsOrientation ){
		this.gameButtonsOrientation = _gameButtonsOrientation;
	}


	#endregion

	#region Core Public Functions



	/* Core of this class
	 * 
	 *  	Execute all the GUI at the start of the scene
	 *  	Execute all the GUI when needed and delay them if needed 
	 */

	void Start () {

		// Avoid resource control being possibly blocked 
		this.isGameLoading = false;

		// Runs first so a subclass can set textures, flags and sizes. Each normal texture still
		// null afterwards is filled from the default assets below, while pressed variants and the
		// popup background stay as they are.
		gameDefineTextures ();
		// If the textures are not defined via the overrides, assign them the default asset textures.

		if (this.textureLevelStar == null) 
			this.textureLevelStar = ZaltevikTextureManager.GetTexture ("default_img_level_star");
		if (this.textureLevelStarDisabled == null)
			this.textureLevelStarDisabled = ZaltevikTextureManager.GetTexture ("default_img_level_star_disabled");

		if (this.texturePopupSpriteFailed == null)
			this.texturePopupSpriteFailed = ZaltevikTextureManager.GetTexture ("default_popup_img_sprite_mission_failed");
		if (this.texturePopupSpriteCongratulation == null)
			this.texturePopupSpriteCongratulation = ZaltevikTextureManager.GetTexture ("default_popup_img_sprite_mission_congratulation");

		if (this.textureSocialButtonFacebook == null)
			this.textureSocialButtonFacebook = ZaltevikTextureManager.GetTexture ("default_btn_facebook");
		if (this.textureSocialButtonTwitter == null)
			this.textureSocialButtonTwitter = ZaltevikTextureManager.GetTexture ("default_btn_twitter");

		if (this.textureGameButtonPause == null)
			this.textureGameButtonPause = ZaltevikTextureManager.GetTexture("default_popup_picto_pause");
		if (this.textureGameButtonReplay == null)
			this.textureGameButtonReplay = ZaltevikTextureManager.GetTexture("default_popup_picto_replay");

		if (this.texturePopupButtonHome == null) 
			this.texturePopupButtonHome = ZaltevikTextureManager.GetTexture ("default_popup_picto_home");
		if (this.texturePopupButtonReplay == null)
			this.texturePopupButtonReplay = ZaltevikTextureManager.GetTexture ("default_popup_picto_replay");		
		if (this.texturePopupButtonNext == null)
			this.texturePopupButtonNext = ZaltevikTextureManager.GetTexture ("default_popup_picto_next");

		if (this.texturePauseButtonResume == null)
			this.texturePauseButtonResume = ZaltevikTextureManager.GetTexture ("default_btn_pause_resume");

		if (this.texturePauseButtonHome == null)
			this.texturePauseButtonHome = ZaltevikTextureManager.GetTexture ("default_btn_pause_menu");

		if (this.texturePauseButtonReplay == null)
			this.texturePauseButtonReplay = ZaltevikTextureManager.GetTexture ("default_btn_pause_replay");

		if (this.texturePauseButtonSkipLevel == null)
			this.texturePauseButtonSkipLevel = ZaltevikTextureManager.GetTexture ("default_btn_pause_skip_level");

		if (this.textureButtonSound == null)
			this.textureButtonSound = ZaltevikTextureManager.GetTexture ("default_btn_sound");

		if (this.textureButtonSoundDisabled == null)
			this.textureButtonSoundDisabled = ZaltevikTextureManager.GetTexture ("default_btn_sound_disabled");

		if (this.textureButtonMusic == null)
			this.textureButtonMusic = ZaltevikTextureManager.GetTexture ("default_btn_music");

		if (this.textureButtonMusicDisabled == null)
			this.textureButtonMusicDisabled = ZaltevikTextureManager.GetTexture ("default_btn_music_disabled");

		if (this.textureNoMoreAds == null)
			this.textureNoMoreAds = ZaltevikTextureManager.GetTexture ("default_btn_no_more_ads");

		// Both popups share the same centered rect; with popupSize 0.8, each gets position (0.1,
		// 0.1) and size (0.8, 0.8).
		this.mPanelPopupFail = new ZaltevikGUIPanel (true, new Vector2 ((1 - popupSize) / 2, (1 - popupSize) / 2), new Vector2 (popupSize, popupSize));
		this.mPanelPopupCongratulation = new ZaltevikGUIPanel (true, new Vector2 ((1 - popupSize) / 2, (1 - popupSize) / 2), new Vector2 (popupSize, popupSize));
	
		// Called before initialisation of the game GUI.
		gamePreStart ();
	
		/*
		 * Initialisation of two popups and all of their components.
		 */
		if(!overridePopups){
			// Popup Lose
			if(!ZaltevikWrapper.getInstance().isBannerRemoved())
			{
				// A zero position falls back to (0.17, 0.79), and the size stays 0.44 whatever
				// setSizePopupElements set.
				ZaltevikGUIImageButton vNavButtonNoMoreAds = new ZaltevikGUIImageButton(true, this.mPanelPopupFail,this.noMoreAdsPosition == Vector2.zero ? new Vector2(0.17f, 0.79f) : this.noMoreAdsPosition, 0.44f, this.textureNoMoreAds, this.textureNoMoreAdsPressed, new ZaltevikGUIImageButton.buttonPressedCB (onNoMoreAdsPressed));
				vNavButtonNoMoreAds.setTouchableRect(0.1f,0.0f,0.8f,1f);
			}
			
			// The background sprite is added before the failure picture, so it comes first in the
			// panel's child order.
			if(this.texturePopupSpriteBackground != null){
				new ZaltevikGUISprite (true, this.mPanelPopupFail, this.positionPopupSpriteBackground == Vector2.zero ? new Vector2 (0.17f, 0f) : this.positionPopupSpriteBackground, this.spritePopupSize == 0 ? 0.67f : this.spritePopupSize, this.texturePopupSpriteBackground);
			}
			new ZaltevikGUISprite (true, this.mPanelPopupFail, this.positionPopupSpriteFailed == Vector2.zero ? new Vector2 (0.17f, 0f) : this.positionPopupSpriteFailed, this.spritePopupSize == 0 ? 0.67f : this.spritePopupSize, this.texturePopupSpriteFailed);






			// The lose popup resolves each position in a chain: homeLostPosition if set, else
			// homePosition, else (0.65, 0.61). Replay follows the same chain and ends at (0.6,
			// 0.8).
			ZaltevikGUIImageButton vNavButtonHome = new ZaltevikGUIImageButton (true, this.mPanelPopupFail, this.homeLostPosition == Vector2.zero ? (this.homePosition == Vector2.zero ? new Vector2(0.65f, 0.61f) : this.homePosition) : this.homeLostPosition, this.homeSize == 0 ? 0.12f : this.homeSize, this.texturePopupButtonHome, this.texturePopupButtonHomePressed, new ZaltevikGUIImageButton.buttonPressedCB (onHomeButtonPressed));
			ZaltevikGUIImageButton vNavButtonReplay = new ZaltevikGUIImageButton (true, this.mPanelPopupFail, this.replayLostPosition == Vector2.zero ? (this.replayPosition == Vector2.zero ? new Vector2(0.6f, 0.8f) : this.replayPosition) : this.replayLostPosition, this.replaySize == 0 ? 0.12f : this.replaySize, this.texturePopupButtonReplay, this.texturePopupButtonReplayPressed, new ZaltevikGUIImageButton.buttonPressedCB (onReplayButtonPressed));
			// The social callbacks choose the lose or win message from the game state at press
			// time, so the same handlers serve both popups.
			new ZaltevikGUIImageButton (true, this.mPanelPopupFail, this.facebookPosition == Vector2.zero ? new Vector2(0.12f, 0.6f) : this.facebookPosition, this.facebookSize == 0 ? 0.1f : this.facebookSize, this.textureSocialButtonFacebook, this.textureSocialButtonFacebookPressed, new ZaltevikGUIImageButton.buttonPressedCB (onFacebookButtonPressed));
			new ZaltevikGUIImageButton (true, this.mPanelPopupFail, this.twitterPosition == Vector2.zero ? new Vector2(0.12f, 0.75f) : this.twitterPosition, this.twitterSize == 0 ? 0.1f : this.twitterSize, this.textureSocialButtonTwitter, this.textureSocialButtonTwitterPressed, new ZaltevikGUIImageButton.buttonPressedCB (onTwitterButtonPressed));
			vNavButtonReplay.setTouchableRect(0f,0.02f,1f,0.96f);
			vNavButtonHome.setTouchableRect(0f,0.02f,1f,0.96f);
		}
		// Runs even when overridePopups is set, so a subclass-filled panel also starts parked
		// outside toward the top until StartShowPopup moves it back inside.
		this.mPanelPopupFail.setOutside(ZaltevikGUIWidget.DIRECTION.TOP);

		if(!overridePopups){
			// Popup Congratulation
			if(!ZaltevikWrapper.getInstance().isBannerRemoved())
			{
				ZaltevikGUIImageButton vNavButtonNoMoreAds = new ZaltevikGUIImageButton(true, this.mPanelPopupCongratulation, this.noMoreAdsPosition == Vector2.zero ? new Vector2(0.17f, 0.79f) : this.noMoreAdsPosition, 0.44f, this.textureNoMoreAds, this.textureNoMoreAdsPressed, new ZaltevikGUIImageButton.buttonPressedCB (onNoMoreAdsPressed));
				vNavButtonNoMoreAds.setTouchableRect(0.1f,0.0f,0.8f,1f);
			}
			if(this.texturePopupSpriteBackground != null){
				new ZaltevikGUISprite (true, this.mPanelPopupCongratulation, this.positionPopupSpriteBackground == Vector2.zero ? new Vector2 (0.17f, 0f) : this.positionPopupSpriteBackground, this.spritePopupSize == 0 ? 0.67f : this.spritePopupSize, this.texturePopupSpriteBackground);
			}
			new ZaltevikGUISprite (true, this.mPanelPopupCongratulation, this.positionPopupSpriteCongratulation == Vector2.zero ? new Vector2 (0.17f, 0f) : this.positionPopupSpriteCongratulation, this.spritePopupSize == 0 ? 0.67f : this.spritePopupSize, this.texturePopupSpriteCongratulation);
			
			// Next exists only on this popup. With zero settings, next sits at (0.69, 0.44),
			// replay at (0.65, 0.62) and home at (0.6, 0.8), all with size 0.12.
			ZaltevikGUIImageButton vNavButtonNext = new ZaltevikGUIImageButton (true, this.mPanelPopupCongratulation, this.nextPosition == Vector2.zero ? new Vector2(0.69f, 0.44f) : this.nextPosition, this.nextSize == 0 ? 0.12f : this.nextSize, this.texturePopupButtonNext, this.texturePopupButtonNextPressed, new ZaltevikGUIImageButton.buttonPressedCB (onPopupNextButtonPressed));
			ZaltevikGUIImageButton vNavButtonReplay = new ZaltevikGUIImageButton (true, this.mPanelPopupCongratulation, this.replayPosition == Vector2.zero ? new Vector2(0.65f, 0.62f) : this.replayPosition, this.replaySize == 0 ? 0.12f : this.replaySize, this.texturePopupButtonReplay, this.texturePopupButtonReplayPressed, new ZaltevikGUIImageButton.buttonPressedCB (onReplayButtonPressed));
			ZaltevikGUIImageButton vNavButtonHome = new ZaltevikGUIImageButton (true, this.mPanelPopupCongratulation, this.homePosition == Vector2.zero ? new Vector2(0.6f, 0.8f) : this.homePosition, this.homeSize == 0 ? 0.12f : this.homeSize, this.texturePopupButtonHome, this.texturePopupButtonHomePressed, new ZaltevikGUIImageButton.buttonPressedCB (onHomeButtonPressed));
			new ZaltevikGUIImageButton (true, this.mPanelPopupCongratulation, this.facebookPosition == Vector2.zero ? new Vector2(0.12f, 0.6f) : this.facebookPosition, this.facebookSize == 0 ? 0.1f : this.facebookSize, this.textureSocialButtonFacebook, this.textureSocialButtonFacebookPressed, new ZaltevikGUIImageButton.buttonPressedCB (onFacebookButtonPressed));
			new ZaltevikGUIImageButton (true, this.mPanelPopupCongratulation, this.twitterPosition == Vector2.zero ? new Vector2(0.12f, 0.75f) : this.twitterPosition, this.twitterSize == 0 ? 0.1f : this.twitterSize, this.textureSocialButtonTwitter, this.textureSocialButtonTwitterPressed, new ZaltevikGUIImageButton.buttonPressedCB (onTwitterButtonPressed));
			vNavButtonNext.setTouchableRect(0f,0.02f,1f,0.96f);
			vNavButtonReplay.setTouchableRect(0f,0.02f,1f,0.96f);
			vNavButtonHome.setTouchableRect(0f,0.02f,1f,0.96f);

			// Panel stars of Popup Congratulation
			ZaltevikGUIPanel mPanelStarsCongratulation = new ZaltevikGUIPanel (true, this.mPanelPopupCongratulation, this.positionStar == Vector2.zero ? new Vector2 (0.35f, 0.7f) : this.positionStar , this.sizeStar == Vector2.zero ? new Vector2(0.3f, 0.15f) : this.sizeStar);
			// The star panel only serves as a layout box: its rect is split 1 by 3 with 0.02
			// spacing, and the star sprites are parented to the popup panel itself. The loop runs
			// over the returned rects while the array holds 3, so the grid must yield no more than
			// 3.
			Rect[] vRectStarInPanel = ZaltevikGUIUtil.RectQuadrillageInRect (mPanelStarsCongratulation.rect, 1, 3, 0.02f);
			// Printed invisible.
			this.mSpriteStarsCongratulation = new ZaltevikGUISprite[3];
			for( int x=0 ; x<vRectStarInPanel.Length ; x++ ){
				// Each star starts with the empty texture at opacity 0; displayStarPopup later
				// sets its final texture and fades it in.
				this.mSpriteStarsCongratulation[x] = new ZaltevikGUISprite (true, this.mPanelPopupCongratulation, vRectStarInPanel [x], this.textureLevelStarDisabled);
				this.mSpriteStarsCongratulation[x].setOpacity(0);
			}
			
		}
		this.mPanelPopupCongratulation.setOutside(ZaltevikGUIWidget.DIRECTION.TOP);



		// Label level
		this.mLabelCurrentLevel = new ZaltevikGUILabel (null, new Vector2 (0f, 0.9f), new Vector2 (0.28f, 0.1f), "WORLD " + ZaltevikGameManager.CURRENT_WORLD + " - LEVEL " + ZaltevikGameManager.CURRENT_LEVEL);

		// The default layout is horizontal: a 0.2 by 0.2 panel, replay at (0, 0) and pause at
		// (0.5, 0), both with size 0.45, and a top star bar 0.2 high.
		if (!overrideGameButtons) {

			float _panelButtonWidth = 0.2f;
			float _panelButtonHeight = 0.2f;

			float _topStarH = _panelButtonHeight;
			float _height = 0.5f;
			float _startWidth = 0;
			float _startHeight = 0;

			float _buttonWidth = 0.45f;
			float _buttonHeight = 0.45f;


			// The vertical layout gives a 0.08 by 0.3 panel, pause at (0, 0) and replay at (0,
			// 0.5), both with size 1, and a top star bar 0.2 × 0.7 = 0.14 high.
			if( this.gameButtonsOrientation == GAME_BUTTONS_ORIENTATION.VERTICAL ) {

					_panelButtonWidth = 0.08f;
					_panelButtonHeight = 0.3f;

					_topStarH = _topStarH * 0.7f;

					_height = 0f;
					_startWidth = 0f;
					_startHeight = 0.5f;

					_buttonWidth = 1f;
					_buttonHeight = 1f;
			}
		
			// Panel for In-game panel buttons ( replay and pause )
			this.mPanelGameButtons = new ZaltevikGUIPanel (false, null, new Vector2 ((1 - _panelButtonWidth - 0.01f), 0.03f), new Vector2 (_panelButtonWidth, _panelButtonHeight));
			// The panel is right-aligned with a 0.01 margin, x = 1 − width − 0.01, which gives
			// 0.79 for horizontal and 0.91 for vertical. Note that _height is used as the pause
			// button's x, and that _buttonHeight sizes replay while _buttonWidth sizes pause.
			new ZaltevikGUIImageButton (true, this.mPanelGameButtons, new Vector2 (_startWidth, _startHeight), _buttonHeight, this.textureGameButtonReplay, this.textureGameButtonReplayPressed, new ZaltevikGUIImageButton.buttonPressedCB (onReplayButtonPressed));
			new ZaltevikGUIImageButton (true, this.mPanelGameButtons, new Vector2 (_height, 0), _buttonWidth, this.textureGameButtonPause, this.textureGameButtonPausePressed, new ZaltevikGUIImageButton.buttonPressedCB (onPauseButtonPressed));


			// Panel Star : set of 3 stars at the top left of screen.
			this.mPanelTopStars = new ZaltevikGUIPanel (false, null, this.gameStarPosition == Vector2.zero ? new Vector2 (0.02f, 0.01f): this.gameStarPosition , new Vector2 (0.18f, _topStarH));
			// The star bar is 0.18 wide and split into 1 by 3 cells without spacing, each with an
			// empty star sprite. ResetStartTexture and displayStarTexture cast and index these
			// panel children.
			Rect[] star1Rect = ZaltevikGUIUtil.RectQuadrillageInRect (this.mPanelTopStars.rect, 1, 3, 0);
			for (int i = 0; i < star1Rect.Length; i++) {
				new ZaltevikGUISprite (true, this.mPanelTopStars, star1Rect [i], this.textureLevelStarDisabled);
			}
		}

		// Create texture alpha cover for Pause.
		Texture2D vTexturePause = new Texture2D (Screen.width, Screen.height);
		// The overlay texture takes the screen size at Start time and is filled with black at
		// alpha 0.75; Apply then uploads the edited pixels.
		Color[] vColorTexture = vTexturePause.GetPixels ();
		for (int i = 0; i < vColorTexture.Length; i++) {
			vColorTexture [i] = Color.black;
			vColorTexture [i].a = 0.75f;
		}
		vTexturePause.SetPixels (vColorTexture);
		vTexturePause.Apply ();
		
		// Added as the first child of the pause panel, the full-screen overlay is shown and hidden
		// together with that panel.
		ZaltevikGUISprite mSpriteFullScreen = new ZaltevikGUISprite (true, null, ZaltevikUIManager.instance.getFullScreenRect (), vTexturePause);
		// Create Pause panel.
		this.mPanelPause = new ZaltevikGUIPanel (true, new Vector2(0.05f,0.15f), new Vector2(0.9f,0.83f));
		// The pause panel's child order is fixed: overlay at 0, then resume, replay, skip and home
		// at 1 to 4, sound at 5 and music at 6. updateSoundButtonsState reads indices 5 and 6, so
		// inserting a child before them breaks it.
		mPanelPause.addChildren (mSpriteFullScreen);
		// The pause rect is split into five cells, and only the first four receive buttons.
		Rect[] vRectPauseButton = ZaltevikGUIUtil.RectQuadrillageInRect (mPanelPause.rect, 5, 1, this.pausePadding);
		// Resume reuses the pause toggle callback; pressed while paused, it hides this panel and
		// unpauses.
		new ZaltevikGUIImageButton (false, this.mPanelPause, vRectPauseButton [0], this.texturePauseButtonResume, this.texturePauseButtonResumePressed, new ZaltevikGUIImageButton.buttonPressedCB (onPauseButtonPressed));
		new ZaltevikGUIImageButton (false, this.mPanelPause, vRectPauseButton [1], this.texturePauseButtonReplay, this.texturePauseButtonReplayPressed, new ZaltevikGUIImageButton.buttonPressedCB (onReplayButtonPressed));
		new ZaltevikGUIImageButton (false, this.mPanelPause, vRectPauseButton [2], this.texturePauseButtonSkipLevel, this.texturePauseButtonSkipLevelPressed, new ZaltevikGUIImageButton.buttonPressedCB (onSkipButtonPressed));
		new ZaltevikGUIImageButton (false, this.mPanelPause, vRectPauseButton [3], this.texturePauseButtonHome, this.texturePauseButtonHomePressed, new ZaltevikGUIImageButton.buttonPressedCB (onHomeButtonPressed));

		ZaltevikGUIImageButton vNavSoundButton = new ZaltevikGUIImageButton (true, this.mPanelPause, new Vector2(0.35f, 0.8f), 0.13f, this.textureButtonSound, this.textureButtonSoundPressed, new ZaltevikGUIImageButton.buttonPressedCB (onSoundButtonPressed));
		ZaltevikGUIImageButton vNavMusicButton = new ZaltevikGUIImageButton (true, this.mPanelPause, new Vector2(0.525f, 0.8f), 0.13f, this.textureButtonMusic, this.textureButtonMusicPressed, new ZaltevikGUIImageButton.buttonPressedCB (onMusicButtonPressed));
		vNavSoundButton.setTouchableRect (0f, 0f, 1f, 1f);
		vNavMusicButton.setTouchableRect (0f, 0f, 1f, 1f);
		// Sets the sound and music textures from the audio manager's current state instead of the
		// textures passed just above.
		updateSoundButtonsState();

		// Hidden until the pause toggle shows it.
		this.mPanelPause.setVisible (false);


		// Called after initialisation of the game GUI.
		gamePostStart ();


	}

	/// <summary>
	/// Plays the button sound, then posts the lose message if the state is LOST and the win message
	/// in any other state.
	/// </summary>
	protected void onFacebookButtonPressed (object _command) {
		ZaltevikAudioManager.instance.PlaySound ("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		if (ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.LOST) {
			ZaltevikSocialManager.instance.PostMessageLost (ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK);
		} else {
			ZaltevikSocialManager.instance.PostMessageWin (ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK);
		}
	}

	protected void onTwitterButtonPressed (object _command) {
		ZaltevikAudioManager.instance.PlaySound ("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		if (ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.LOST) {
			ZaltevikSocialManager.instance.PostMessageLost (ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER);
		} else {
			ZaltevikSocialManager.instance.PostMessageWin (ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER);
		}
	}

	/// <summary>
	/// The four navigation handlers share one guard. The first press sets isGameLoading and stops
	/// this component's coroutines, such as popup slides and star fades, before the game manager
	/// changes level or screen. Later presses are ignored until Start runs again.
	/// </summary>
	protected void onSkipButtonPressed (object _cmd)
	{
		if (isGameLoading)
			return;
		isGameLoading = true;
		StopAllCoroutines();
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.skipCurrentLevel();
	}

	protected void onReplayButtonPressed( object _cmd ){
		if (isGameLoading)
			return;
		isGameLoading = true;
		StopAllCoroutines();
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.replayLevel();
	}

	protected void onHomeButtonPressed( object _cmd ){
		if (isGameLoading)
			return;
		isGameLoading = true;
		StopAllCoroutines();
		ZaltevikAudioManager.instance.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
        ZaltevikGameManager.instance.goToHomeScreen();
	}

	protected void onPopupNextButtonPressed( object _cmd ){
		if (isGameLoading)
			return;
		isGameLoading = true;
		StopAllCoroutines();
		ZaltevikAudioManager.instance.PlaySound("bt_up",ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikGameManager.instance.goToNextLevel ();
	}

	/// <summary>
	/// Touch goes to the game buttons, both popups and the pause panel every frame, before the
	/// subclass hook runs.
	/// </summary>
	void Update () {
		// Enable touch system for GUI.
		this.mPanelGameButtons.processTouch ();
		this.mPanelPopupCongratulation.processTouch ();
		this.mPanelPopupFail.processTouch ();
		this.mPanelPause.processTouch ();
		this.gameUpdate ();
	}
	#endregion


	#region Extension Public Functions

	/// <summary>
	/// Called when a level ends. On a win, every star below NB_STAR_TAKEN receives the full texture
	/// now, while still transparent; the delay, ad and popup animation follow in the coroutine. In
	/// any other state, only the coroutine is started.
	/// </summary>
	public void StartShowPopup(float _timeToWaitBeforePopup){

		switch (ZaltevikGameManager.gameState){
		case ZaltevikGameManager.GAME_STATE.WON:
		case ZaltevikGameManager.GAME_STATE.WON_WORLD:
			// Set full star texture for each star taken.
			for(int i=0 ; i<ZaltevikGameManager.NB_STAR_TAKEN ; i++){ 
				// With 2 stars taken, indices 0 and 1 get the full texture; a count above 3 would
				// run past the array.
				mSpriteStarsCongratulation[i].setTexture (this.textureLevelStar);
			}
			break;
		default:
			break;
		}
		StartCoroutine (StartShowPopupWithDelay (_timeToWaitBeforePopup));
	}
	
	/// <summary>
	/// The ad is generated and shown before the wait, and everything else happens only after the
	/// delay has passed.
	/// </summary>
	IEnumerator StartShowPopupWithDelay(float _timeToWaitBeforePopup){
		ZaltevikAdManager.instance.GenerateAd ();
		ZaltevikAdManager.instance.ShowAd ();
		yield return new WaitForSeconds (_timeToWaitBeforePopup);

        // Every level number divisible by 6, such as 6, 12 or 18, launches the rating popup, but
        // only on a win.
        if (ZaltevikGameManager.CURRENT_LEVEL % 6 == 0)
        {
            if (ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.WON || ZaltevikGameManager.gameState == ZaltevikGameManager.GAME_STATE.WON_WORLD)
            {
                ZaltevikWrapper.getInstance().launchRatePopup();
            }
        }
		// The looping ambiance sound is destroyed by name and the in-game buttons are hidden,
		// whatever the end state.
		ZaltevikAudioManager.instance.DestroySoundFromName ("ambiance_loop");
		mPanelGameButtons.setVisible (false);

		// Event labels are built from the counters: with 2 stars on level 5 of world 1, they read
		// "L2Star" and "L5StarW1". This event is sent for every end state.
		ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","L"+ZaltevikGameManager.NB_STAR_TAKEN+"Star","L"+ZaltevikGameManager.CURRENT_LEVEL+"StarW"+ZaltevikGameManager.CURRENT_WORLD,0);
		switch (ZaltevikGameManager.gameState){
		case ZaltevikGameManager.GAME_STATE.WON:
		case ZaltevikGameManager.GAME_STATE.WON_WORLD:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","LEndWin","L"+ZaltevikGameManager.CURRENT_LEVEL+"EndWinW"+ZaltevikGameManager.CURRENT_WORLD,0);
			mPanelTopStars.setVisible (false);
			ZaltevikAudioManager.instance.PlaySound("popup_win",ZaltevikAudioManager.SOUND_TYPE.NORMAL,1f);
			// On a win, the top stars are hidden and the congratulation panel moves back inside
			// with 1.5 and elastic interpolation. onCongratulationPopupMoveInsideFinished then
			// fades the popup stars in.
			StartCoroutine (mPanelPopupCongratulation.MoveBackInside (1.5f, onCongratulationPopupMoveInsideFinished,0 ,ZaltevikGUIWidget.INTERPOLATOR.ELASTIC));
			break;
		case ZaltevikGameManager.GAME_STATE.LOST:
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle","LEndLose","L"+ZaltevikGameManager.CURRENT_LEVEL+"EndLoseW"+ZaltevikGameManager.CURRENT_WORLD,0);
			ZaltevikAudioManager.instance.PlaySound("popup_fail",ZaltevikAudioManager.SOUND_TYPE.NORMAL,1f);
			// The lose panel moves in the same way with no callback; states other than WON,
			// WON_WORLD and LOST show no popup.
			StartCoroutine (mPanelPopupFail.MoveBackInside (1.5f, null,0 ,ZaltevikGUIWidget.INTERPOLATOR.ELASTIC));
			break;
		}
	}

	// To be used for functions that doesn't have normal time of execution.
	// Called when we are changing levels, to delay the game starting.
	public void ResetStartTexture(){
		// Every child of the top star panel is cast to a sprite and reset to the empty texture, so
		// that panel must hold only sprites.
		ArrayList vArrayStarChildren = mPanelTopStars.getChildren ();
		for (int i=0; i<vArrayStarChildren.Count; i++) {
			((ZaltevikGUISprite)vArrayStarChildren[i]).setTexture (this.textureLevelStarDisabled);
		}
	}
	// Only use after ObstacleManager.StartPreview and ObjectifManager.StartPreview.
	// Use this to begin the transition for full star texture for each star takem.
	public void StartUpdateStarTexture(){
		// Passes the current count as the index of the star to animate: with 0 stars taken, the
		// first star changes. The count must still be below the number of top stars when this
		// runs.
		StartCoroutine (displayStarTexture(ZaltevikGameManager.NB_STAR_TAKEN));
	}	
	/// <summary>
	/// Fades the chosen top star from 1 to 0.2, swaps in the full texture while it is faint, then
	/// fades back from 0.2 to 1. Each loop sets the opacity and yields one frame until its
	/// interpolator reports finished.
	/// </summary>
	IEnumerator displayStarTexture(int currentStar){
		ArrayList mSpriteTopStars = mPanelTopStars.getChildren ();
		Interpolator interpo = new LinearInterpolator (0.3f, 1f, 0.2f, null);

		while( !interpo.isFinished() )
		{
			((ZaltevikGUISprite)mSpriteTopStars[currentStar]).setOpacity (interpo.getValueAsFloat() );
			yield return 0;
		}
		// Change texture for full star texture
		((ZaltevikGUISprite)mSpriteTopStars[currentStar]).setTexture (this.textureLevelStar);
		interpo = new LinearInterpolator (0.3f, 0.2f, 1f, null);
		while( !interpo.isFinished() )
		{
			((ZaltevikGUISprite)mSpriteTopStars[currentStar]).setOpacity (interpo.getValueAsFloat() );
			yield return 0;
		}
	}

	/// <summary>
	/// Passed as the move-in callback in StartShowPopupWithDelay, so the popup stars appear only
	/// once the panel is in place.
	/// </summary>
	void onCongratulationPopupMoveInsideFinished(){
		StartCoroutine (displayStarPopup ());
	}

	/// <summary>
	/// Stars are revealed one after another, because each fade runs to its end before the next star
	/// starts. With 2 stars taken, stars 0 and 1 play their numbered sounds and show the full
	/// texture, while star 2 fades in empty and silent.
	/// </summary>
	IEnumerator displayStarPopup(){
		for (int i=0; i<mSpriteStarsCongratulation.Length;i++) {
			if(i<ZaltevikGameManager.NB_STAR_TAKEN)
				ZaltevikAudioManager.instance.PlaySound("star_"+(i+1),ZaltevikAudioManager.SOUND_TYPE.NORMAL,1f);
			// Printing full star if stars taken superior to the number of persistent star to print at popup.
			// For exemple, if the player has taken 3 stars, it prints three full star anyway.
			mSpriteStarsCongratulation[i].setTexture(ZaltevikGameManager.NB_STAR_TAKEN>=i+1 ? textureLevelStar : textureLevelStarDisabled);
			Interpolator interpo = new LinearInterpolator (0.5f, 0f, 1f, null);

			// Fade from transparent to opacity
			while( !interpo.isFinished() )
			{
				mSpriteStarsCongratulation[i].setOpacity (interpo.getValueAsFloat() );
				yield return 0;
			}
		}
		yield return 0;
	}
	#endregion

	#region onPressed Function
	// Behaviour defined for Pause button pressed.
	public void onPauseButtonPressed (object _cmd)
	{
		// Serves both the in-game pause button and the resume button, and does nothing while the
		// pause manager is disabled. The panels are switched first, then the game manager is
		// notified, then the pause manager changes state.
		if(ZaltevikPauseManager.instance.enabled)
		{
			if(ZaltevikPauseManager.isPaused)
			{
				mPanelPause.setVisible(false);
				mPanelGameButtons.setVisible(true);
				ZaltevikGameManager.instance.onGameUnPaused();
				ZaltevikPauseManager.instance.UnPauseGame();
			}
			else
			{
				mPanelPause.setVisible(true);
				mPanelGameButtons.setVisible(false);
				ZaltevikGameManager.instance.onGamePaused();
				ZaltevikPauseManager.instance.PauseGame();
			}
		}
		
	}

	/// <summary>
	/// The audio manager flips the setting first, so the refresh below reads the new state.
	/// </summary>
	protected void onSoundButtonPressed(object _command) {
		ZaltevikAudioManager.instance.onSoundButtonPressed();
		updateSoundButtonsState();
	}
	
	protected void onMusicButtonPressed(object _command) {
		ZaltevikAudioManager.instance.onMusicButtonPressed();
		updateSoundButtonsState();
	}
	
	/// <summary>
	/// Opens the banner-removal popup, passing the share image, link, description and the share
	/// message twice.
	/// </summary>
	protected void onNoMoreAdsPressed(object _command)
	{
		ZaltevikWrapper.getInstance().showPopupDisableBanner(ZaltevikUtil.GetFacebookURLImage(),ZaltevikSocialManager.instance.getLinkToShare(),ZaltevikConstants.DESCRIPTION,ZaltevikSocialManager.instance.getShareMessage(),ZaltevikSocialManager.instance.getShareMessage());
	}
	
	/// <summary>
	/// Picks the buttons by child index, relying on the pause panel order built in Start. It is
	/// called from Start and after each toggle.
	/// </summary>
	private void updateSoundButtonsState() {
		ZaltevikGUIImageButton vSoundButton = (ZaltevikGUIImageButton)this.mPanelPause.getChildren()[5];
		ZaltevikGUIImageButton vMusicButton = (ZaltevikGUIImageButton)this.mPanelPause.getChildren()[6];
		
		if(ZaltevikAudioManager.instance.isSoundEnabled()) {
			vSoundButton.setTextures(this.textureButtonSound, this.textureButtonSoundPressed);
		} else {
			vSoundButton.setTextures(this.textureButtonSoundDisabled, this.textureButtonSoundDisabledPressed);
		}
		
		if(ZaltevikAudioManager.instance.isMusicEnabled()) {
			vMusicButton.setTextures(this.textureButtonMusic, this.textureButtonMusicPressed);
		} else {
			vMusicButton.setTextures(this.textureButtonMusicDisabled, this.textureButtonMusicDisabledPressed);
		}
	}
	
	

	#endregion

	#region OnGUI System

	/// <summary>
	/// Draw order sets the layering: subclass drawing first, then the top stars, game buttons, both
	/// popups and the pause panel, with the level label last, so the label is drawn over the pause
	/// overlay.
	/// </summary>
	void OnGUI()
	{
		this.gameOnGUI ();
		this.mPanelTopStars.draw ();
		this.mPanelGameButtons.draw ();
		this.mPanelPopupCongratulation.draw ();
		this.mPanelPopupFail.draw ();
		this.mPanelPause.draw ();
		this.mLabelCurrentLevel.draw ();
	}
	


	#endregion
}
