/*
 * Runs the main menu screen: it draws the share sprite and the Facebook, Twitter, sound, music,
 * more-games and no-ads buttons, and routes onward to the world or level screen. A subclass may
 * call the protected setters to choose textures, positions and sizes, but only before
 * preInitScreen, because that method reads the fields once to build every widget. preInitScreen
 * fills unset textures with defaults, builds the widgets, picks a navigation path from static jump
 * flags that ZaltevikGameManager sets, and syncs the audio buttons. After that, postDrawScreen and
 * preProcessTouch drive drawing and input every frame.
 */
using System;
using UnityEngine;
using zaltevik;

public class ZaltevikMenuCenter : ZaltevikGUIMenuScreen
{	
	/// <summary>
	/// Holds the runtime type name set in preDefineScreen. It is the key passed to jumpToScreen and
	/// initMoveToScreen as the source screen.
	/// </summary>
	public static  String           screenName                      = "";
	
	/// <summary>
	/// Set when the account screen is launched, so OnApplicationPause does not show the resume UI
	/// for that pause.
	/// </summary>
	public static 	bool			zaltevikAccountLaunched			= false;
	/// <summary>
	/// Static, so it stays false for every later instance once the first preInitScreen call has
	/// cleared it.
	/// </summary>
	private static 	bool 			firstLaunch						= true;
	
	private ZaltevikGUISprite		mSpriteShare;
	private ZaltevikGUIImageButton mIButtonFacebook;
	private ZaltevikGUIImageButton mIButtonTwitter;
	private ZaltevikGUIImageButton mIButtonSound;
	private ZaltevikGUIImageButton mIButtonMusic;
	private ZaltevikGUIImageButton mIButtonMoreGames;
	private ZaltevikGUIImageButton mIButtonNoMoreAds;

	private Texture2D		textureButtonSound;
	private Texture2D		textureButtonSoundPressed;
	private Texture2D		textureButtonSoundDisabled;
	private Texture2D		textureButtonSoundDisabledPressed;
	private Texture2D		textureButtonMusic;
	private Texture2D		textureButtonMusicPressed;
	private Texture2D		textureButtonMusicDisabled;
	private Texture2D		textureButtonMusicDisabledPressed;
	private Texture2D       textureSocialShare;
	private Texture2D       textureSocialFacebook;
	private Texture2D       textureSocialFacebookPressed;
	private Texture2D       textureSocialTwitter;
	private Texture2D       textureSocialTwitterPressed;

	private Vector2		positionSocialShare			= Vector2.zero;
	private Vector2		positionSocialFacebook		= Vector2.zero;
	private Vector2		positionSocialTwitter		= Vector2.zero;
	private float		sizeSocialShare				= 0f;
	private float		sizeSocialFacebook			= 0f;
	private float		sizeSocialTwitter			= 0f;
	
	private Texture2D		textureMoreGames;
	private Texture2D		textureMoreGamesPressed;
	private Texture2D		textureNoMoreAds;
	private Texture2D		textureNoMoreAdsPressed;

	public override void preDefineScreen()
	{
		// GetType() gives the most derived class name, so a subclass registers under its own name
		// rather than this class's.
		screenName = this.GetType().ToString();
		setScreenPosition(0.0f, 0.0f);
		
		// init panel for public transition
		ZaltevikGUIMenu.instance.setCurrentScreen(this);
	}

	/// <summary>
	/// Overwrites all eight sound and music textures by name. It has an effect only if called
	/// before preInitScreen, which copies them into the buttons.
	/// </summary>
	protected virtual void setTextureSoundButtons(
		string	_sound,
		string	_soundPressed,
		string 	_soundDisabled,
		string 	_soundDisabledPressed,
		string	_music,
		string	_musicPressed,
		string 	_musicDisabled,
		string 	_musicDisabledPressed
		)
	{
		textureButtonSound						= ZaltevikTextureManager.GetTexture( _sound );
		textureButtonSoundPressed				= ZaltevikTextureManager.GetTexture( _soundPressed );
		textureButtonSoundDisabled				= ZaltevikTextureManager.GetTexture( _soundDisabled );
		textureButtonSoundDisabledPressed		= ZaltevikTextureManager.GetTexture( _soundDisabledPressed );
		textureButtonMusic						= ZaltevikTextureManager.GetTexture( _music );
		textureButtonMusicPressed				= ZaltevikTextureManager.GetTexture( _musicPressed );
		textureButtonMusicDisabled				= ZaltevikTextureManager.GetTexture( _musicDisabled );
		textureButtonMusicDisabledPressed		= ZaltevikTextureManager.GetTexture( _musicDisabledPressed );
	}
	
	/// <summary>
	/// Any texture left null here is later replaced in preInitScreen by its default. The pressed
	/// variants have no default.
	/// </summary>
	protected virtual void setTextureSocialButtons(
		string _share,
		string _facebook,
		string _facebookPressed,
		string _twitter,
		string _twitterPressed
		)
	{
		textureSocialShare							= ZaltevikTextureManager.GetTexture( _share );
		textureSocialFacebook						= ZaltevikTextureManager.GetTexture( _facebook );
		textureSocialFacebookPressed				= ZaltevikTextureManager.GetTexture( _facebookPressed );
		textureSocialTwitter						= ZaltevikTextureManager.GetTexture( _twitter );
		textureSocialTwitterPressed					= ZaltevikTextureManager.GetTexture( _twitterPressed );			
	}
	
	/// <summary>
	/// Vector2.zero means "use the built-in position", so a button can't be placed exactly at the
	/// origin this way.
	/// </summary>
	protected virtual void setPositionSocialButtons(
		Vector2 _share,
		Vector2 _facebook,
		Vector2 _twitter
		)
	{
		positionSocialShare 						= _share;
		positionSocialFacebook 						= _facebook;
		positionSocialTwitter 						= _twitter;
	}
	
	/// <summary>
	/// A size of 0 means "use the built-in size". For example, setSizeSocialButtons(0f, 0.1f, 0f)
	/// keeps the share sprite at 0.250 and Twitter at 0.080, and only Facebook gets 0.1.
	/// </summary>
	protected virtual void setSizeSocialButtons(
		float 	_share,
		float 	_facebook,
		float 	_twitter
		)
	{
		sizeSocialShare								= _share;
		sizeSocialFacebook							= _facebook;
		sizeSocialTwitter							= _twitter;
	}
	
	/// <summary>
	/// Must be called before preInitScreen, which passes these textures to the more-games button.
	/// </summary>
	protected virtual void setMoreGamesTexture( string _moreGames, string _moreGamesPressed )
	{
		textureMoreGames						= ZaltevikTextureManager.GetTexture( _moreGames );
		textureMoreGamesPressed					= ZaltevikTextureManager.GetTexture( _moreGamesPressed );
	}
	
	/// <summary>
	/// Must be called before preInitScreen, which passes these textures to the no-ads button.
	/// </summary>
	protected virtual void setNoMoreAdsTexture( string _noMoreAds, string _noMoreAdsPressed )
	{
		textureNoMoreAds						= ZaltevikTextureManager.GetTexture( _noMoreAds );
		textureNoMoreAdsPressed					= ZaltevikTextureManager.GetTexture( _noMoreAdsPressed );
	}

	/// <summary>
	/// Runs in a fixed order: default textures, widget construction, navigation, unpause and ad
	/// hiding, intro music, and then the audio button sync. The sync comes last because it needs
	/// mIButtonSound and mIButtonMusic to exist.
	/// </summary>
	public override void preInitScreen()
	{
		// get textures if not defined
		
		if ( textureButtonSound == null )
		{
			textureButtonSound						= ZaltevikTextureManager.GetTexture( "default_btn_sound" );
		}
		if ( textureButtonSoundDisabled == null )
		{
			textureButtonSoundDisabled				= ZaltevikTextureManager.GetTexture( "default_btn_sound_disabled" );
		}
		if ( textureButtonMusic == null )
		{
			textureButtonMusic						= ZaltevikTextureManager.GetTexture( "default_btn_music" );
		}
		if ( textureButtonMusicDisabled == null )
		{
			textureButtonMusicDisabled				= ZaltevikTextureManager.GetTexture( "default_btn_music_disabled" );
		}
		if ( textureSocialShare == null )
		{
			textureSocialShare						= ZaltevikTextureManager.GetTexture( "default_img_share" );
		}
		if ( textureSocialFacebook == null )
		{
			textureSocialFacebook					= ZaltevikTextureManager.GetTexture( "default_btn_facebook" );
		}
		if ( textureSocialTwitter == null )
		{
			textureSocialTwitter					= ZaltevikTextureManager.GetTexture( "default_btn_twitter" );
		}
		if ( textureMoreGames == null )
		{
			textureMoreGames						= ZaltevikTextureManager.GetTexture( "default_btn_more_games" );
		}
		if ( textureNoMoreAds == null )
		{
			textureNoMoreAds						= ZaltevikTextureManager.GetTexture( "default_btn_no_more_ads" );
		}

		// Create menu items
		mSpriteShare 					= new ZaltevikGUISprite(false, null,										positionSocialShare 	== Vector2.zero ? new Vector2(0.060f, 0.860f)	: positionSocialShare,		sizeSocialShare 	== 0f ? 0.250f : sizeSocialShare, 	textureSocialShare);
		// Like the share sprite, each social button uses its built-in position and size while its
		// field is still zero. With no setter calls, Facebook sits at (0.100, 0.750) with size
		// 0.080.
		mIButtonFacebook 				= new ZaltevikGUIImageButton(false, null,									positionSocialFacebook 	== Vector2.zero ? new Vector2(0.100f, 0.750f)	: positionSocialFacebook,	sizeSocialFacebook 	== 0f ? 0.080f : sizeSocialFacebook, 	textureSocialFacebook, 	textureSocialFacebookPressed, 	new ZaltevikGUIImageButton.buttonPressedCB(onFacebookButtonPressed));
		mIButtonTwitter 				= new ZaltevikGUIImageButton(false, null,									positionSocialTwitter 	== Vector2.zero ? new Vector2(0.200f, 0.750f)	: positionSocialTwitter,	sizeSocialTwitter 	== 0f ? 0.080f : sizeSocialTwitter, 	textureSocialTwitter, 	textureSocialTwitterPressed, 	new ZaltevikGUIImageButton.buttonPressedCB(onTwitterButtonPressed));
		// Sound and music have fixed positions and size 0.10, and no setter changes them. Their
		// textures are replaced right after by updateSoundButtonsState.
		mIButtonSound 					= new ZaltevikGUIImageButton(false, null,									new Vector2(  0.76f, 0.05f), 			0.10f, textureButtonSound, textureButtonSoundPressed,	new ZaltevikGUIImageButton.buttonPressedCB(onSoundButtonPressed));
		mIButtonMusic 					= new ZaltevikGUIImageButton(false, null,									new Vector2(  0.865f, 0.05f), 			0.10f, textureButtonMusic, textureButtonMusicPressed,	new ZaltevikGUIImageButton.buttonPressedCB(onMusicButtonPressed));
		mIButtonMoreGames 				= new ZaltevikGUIImageButton(false, null,									UnityEngine.Vector2.zero,				0.15f, textureMoreGames, textureMoreGamesPressed,		new ZaltevikGUIImageButton.buttonPressedCB( onMoreGamesPressed ));
		mIButtonNoMoreAds 				= new ZaltevikGUIImageButton(false, null,									new Vector2( 0.3f, 0f ),				0.4f, textureNoMoreAds, textureNoMoreAdsPressed,		new ZaltevikGUIImageButton.buttonPressedCB( onNoMoreAdsPressed ));
		
		// Built in every case, but hidden once the banner is removed, so draw and touch still run
		// on it.
		if (  zaltevik.ZaltevikWrapper.getInstance().isBannerRemoved() )
		{
			mIButtonNoMoreAds.setVisible( false );
		}
		
		// A jump flag set before MainMenu loads skips the animated transition. The flag is then
		// cleared, so a later visit that sets no flag animates to the world screen again.
		if ( ZaltevikMenuWorld.jumpToWorld )
		{
			ZaltevikGUIMenu.instance.jumpToScreen( screenName, ZaltevikMenuWorld.screenName );
			
			ZaltevikMenuWorld.jumpToWorld = false;
		} else if ( ZaltevikMenuLevel.jumpToLevel )
		{
			// Hops to the world screen first, then from it to the level screen, so the level
			// screen is reached through the world screen as a normal visit would be.
			ZaltevikGUIMenu.instance.jumpToScreen( screenName, ZaltevikMenuWorld.screenName );
			ZaltevikGUIMenu.instance.jumpToScreen( ZaltevikMenuWorld.screenName, ZaltevikMenuLevel.screenName );

			ZaltevikMenuLevel.jumpToLevel = false;
		} else 
		{
			StartCoroutine( ZaltevikGUIMenu.instance.initMoveToScreen( screenName, ZaltevikMenuWorld.screenName ));
		}
		
		ZaltevikPauseManager.instance.UnPauseGame();
		// The menu keeps ads hidden whatever the screen width, unlike the in-game start in
		// ZaltevikGameManager.
		ZaltevikAdManager.instance.HideAd();
		
		if ( firstLaunch )
		{
			firstLaunch = false;
		}
		
		ZaltevikAudioManager.instance.PlaySound( "intro_loop", ZaltevikAudioManager.SOUND_TYPE.LOOP );
		
		updateSoundButtonsState();
	}
	
	/// <summary>
	/// Picks the enabled or disabled texture pair for each button from the audio manager's current
	/// flags, so the icons always match the real state after a toggle.
	/// </summary>
	void updateSoundButtonsState()
	{
		if ( ZaltevikAudioManager.instance.isSoundEnabled() )
		{
			mIButtonSound.setTextures( textureButtonSound, textureButtonSoundPressed );
		} else {
			mIButtonSound.setTextures( textureButtonSoundDisabled, textureButtonSoundDisabledPressed );
		}

		if ( ZaltevikAudioManager.instance.isMusicEnabled() )
		{
			mIButtonMusic.setTextures( textureButtonMusic, textureButtonMusicPressed );
		} else {
			mIButtonMusic.setTextures( textureButtonMusicDisabled, textureButtonMusicDisabledPressed );
		}
	}
	
	// Button Pressed
	protected void onAccountPressed( object _command )
	{
		// Set before launching so that the app pause this launch causes does not bring up the
		// resume UI.
		zaltevikAccountLaunched = true;
		
		ZaltevikAudioManager.instance.PlaySound( "bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL );
		
		zaltevik.ZaltevikWrapper.getInstance().launchZaltevikAccount();
	}
	
	void onFacebookButtonPressed( object _command )
	{
		// Uses INTERRUPTABLE for the click sound, where the Twitter and account buttons use
		// NORMAL.
		ZaltevikAudioManager.instance.PlaySound( "bt_up", ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE );
		
		ZaltevikSocialManager.instance.PostShare( ZaltevikSocialManager.SOCIAL_NETWORK.FACEBOOK );
	}
	
	void onTwitterButtonPressed( object _command )
	{
		ZaltevikAudioManager.instance.PlaySound( "bt_up", ZaltevikAudioManager.SOUND_TYPE.NORMAL );
		
		ZaltevikSocialManager.instance.PostShare( ZaltevikSocialManager.SOCIAL_NETWORK.TWITTER );
	}
	
	// Button Press	
	
	void onSoundButtonPressed( object _command )
	{
		// Toggles first, then refreshes the textures, so the icon shows the new state.
		ZaltevikAudioManager.instance.onSoundButtonPressed();
		
		updateSoundButtonsState();
	}
	
	void onMusicButtonPressed( object _command )
	{
		ZaltevikAudioManager.instance.onMusicButtonPressed();
		
		updateSoundButtonsState();
	}
	
	void onMoreGamesPressed( object _command )
	{
		zaltevik.ZaltevikWrapper.getInstance().launchZaltevikReferenceList();
	}
	
	void onNoMoreAdsPressed( object _command )
	{
		// Passes the share image, share link, description, and then the share message twice.
		zaltevik.ZaltevikWrapper.getInstance().showPopupDisableBanner(
			ZaltevikUtil.GetFacebookURLImage(),
			ZaltevikSocialManager.instance.getLinkToShare(),
			ZaltevikConstants.DESCRIPTION,
			ZaltevikSocialManager.instance.getShareMessage(),
			ZaltevikSocialManager.instance.getShareMessage()
		);
	}
		
	/// <summary>
	/// Draws the share sprite after the two social buttons and before the audio buttons.
	/// </summary>
	public override void postDrawScreen()
	{
		mIButtonFacebook.draw();
		mIButtonTwitter.draw();
		mSpriteShare.draw();
		mIButtonSound.draw();
		mIButtonMusic.draw();
		
		mIButtonMoreGames.draw();
		mIButtonNoMoreAds.draw();
		
	}
	
	/// <summary>
	/// The share sprite is left out because it is display-only. Every other widget gets the touch.
	/// </summary>
	public override void preProcessTouch()
	{
		mIButtonFacebook.processTouch();
		mIButtonTwitter.processTouch();
		mIButtonSound.processTouch();
		mIButtonMusic.processTouch();
		
		mIButtonMoreGames.processTouch();
		mIButtonNoMoreAds.processTouch();
	}
	
	void OnApplicationPause()
	{	
		// Unless the account screen was launched, a pause brings up the resume UI.
		if ( !zaltevikAccountLaunched ) ZaltevikUIManager.instance.showResume();
	}
}
