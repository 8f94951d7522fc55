/*
 * Plays levels and calls the pause, ad, analytics and account-data managers directly. The tests
 * check the clock, time scale, sound sources, saved prefs and logged platform calls. Pause waits
 * out the level intro and taps the pause button. Lose taps the planet once and lets 60 s pass,
 * which ends on the lose popup. Several tests clear Player.log just before the calls they count,
 * so lines logged during startup do not add to the totals.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PauseAndProgressTests
{
	/// <summary>
	/// Returns the first drawn name that is a quoted number with two decimals, such as "12.50" in
	/// quotes, which is the level clock; throws if none is drawn.
	/// </summary>
	private static string TimeLabel()
	{
		return Player.Draws().Select(d => d.name).First(n => n != null && Regex.IsMatch(n, "^\"\\d+\\.\\d\\d\"$"));
	}

	/// <summary>
	/// Gets the AudioSource on the object named "Audio: " plus the name; throws when no such object
	/// exists.
	/// </summary>
	private static AudioSource Source(string name)
	{
		return GameObject.Find("Audio: " + name).GetComponent<AudioSource>();
	}

	private static void Lose()
	{
		Game.Wait(2.5f);
		Game.TapOnPlanet();
		Game.Wait(60f);
	}

	private static void Pause()
	{
		Game.Wait(2.5f);
		Game.Tap(1197, 82);
		Game.Wait(0.5f);
	}

	[Fact]
	public void PauseStopsTheClockAndSoundsAndResumeBringsThemBack()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		Game.TapOnPlanet();
		Game.Wait(1f);
		// 1197,82 is the pause button; the clock label and ball position read now must be
		// unchanged 2 s later.
		Game.Tap(1197, 82);
		string time = TimeLabel();
		Vector3 ball = Game.Manager.mBall.transform.position;
		Game.Wait(2f);
		Assert.Equal(time, TimeLabel());
		Assert.Equal(ball, Game.Manager.mBall.transform.position);
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Player.Sounds());
		foreach (string button in new[] { "btn_pause_resume", "btn_pause_replay", "btn_pause_skip_level", "btn_pause_home" })
		{
			Assert.True(Game.Shows(button), button);
		}

		// 640,195 is resume; afterwards the clock moves again and the ambiance loop plays unmuted.
		Game.Tap(640, 195);
		Game.Wait(1f);
		Assert.False(Game.Shows("btn_pause_resume"));
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(time, TimeLabel());
		Assert.Contains("muted=False", Game.Playing("ambiance_loop"));
	}

	[Fact]
	public void PauseReplayReloadsTheLevel()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		Game.TapOnPlanet();
		Game.Wait(1f);
		Game.Tap(1197, 82);
		// 640,323 is replay: the level reloads, so its start event is logged a second time and the
		// clock reads 0.00.
		Game.Tap(640, 323);
		Game.Wait(2f);
		Assert.True(Game.Logged("\"LEndReplay\", \"L1EndReplayW1\""));
		Assert.Equal(2, Game.CountLogged("\"Ldevice-1Start\""));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.Shows("btn_pause_resume"));
		Assert.Equal("\"0.00\"", TimeLabel());
	}

	[Fact]
	public void SkipLevelSavesNoStarsAndStartsTheNextLevel()
	{
		// Skipping from level 2 stores no stars for it but sets WORLD1MAX_LEVEL to 2, and level 3
		// opens unpaused.
		Game.Level(1, 2);
		Pause();
		Game.Tap(640, 452);
		Game.Wait(2f);
		Assert.True(Game.Logged("\"LEndSkip\", \"L2EndSkipW1\""));
		Assert.Equal(0, PlayerPrefs.GetInt("WORLD1LEVEL2_NB_STAR"));
		Assert.Equal(2, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
		Assert.True(Game.Shows("\"Time Mode - Level 3\""));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PauseHomeGoesBackToTheLevelScreen()
	{
		Game.Level(1, 1);
		Pause();
		// 640,580 returns to MainMenu on the level screen, whose fifteenth cell number is drawn.
		Game.Tap(640, 580);
		Game.Wait(3f);
		Assert.Equal("MainMenu", Player.loadedScene);
		Assert.True(Game.Shows("img_number_15"));
		Assert.False(Game.Shows("btn_pause_resume"));
	}

	[Fact]
	public void EscapePausesAndOpensTheExitPopupWhenPausedOrFinished()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		// During play, a first Escape pauses and a second, while paused, opens the exit popup and
		// keeps the pause. After resuming and losing, Escape opens the popup without the pause
		// panel.
		Player.ReleaseKey(KeyCode.Escape);
		Game.Wait(0.5f);
		Assert.True(Game.Shows("btn_pause_resume"));
		Assert.True(ZaltevikPauseManager.isPaused);
		Assert.False(Game.Logged("startExitPopUp"));
		Player.ReleaseKey(KeyCode.Escape);
		Assert.Equal(1, Game.CountLogged("android: startExitPopUp()"));
		Assert.True(ZaltevikPauseManager.isPaused);

		Game.Tap(640, 195);
		Lose();
		Player.ReleaseKey(KeyCode.Escape);
		Game.Wait(0.5f);
		Assert.Equal(2, Game.CountLogged("android: startExitPopUp()"));
		Assert.False(Game.Shows("btn_pause_resume"));
	}

	[Fact]
	public void BackgroundInALevelShowsThePausePanel()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		Player.SendToBackground();
		Game.Wait(0.5f);
		Assert.True(Game.Shows("btn_pause_resume"));
		Assert.True(ZaltevikPauseManager.isPaused);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void PausePanelSwitchesSoundAndMusicAndMusicStaysMutedOnResume()
	{
		Game.Level(1, 1);
		Pause();
		// 548,721 is the sound switch and 737,721 the music switch; each writes 0 or 1 to its pref
		// at once.
		Game.Tap(548, 721);
		Assert.True(Game.Shows("img_icon_sound_mute"));
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_SOUND_ENABLED"));
		Game.Tap(737, 721);
		Assert.True(Game.Shows("btn_melody_off"));
		Assert.Equal(0, PlayerPrefs.GetInt("GAME_MUSIC_ENABLED"));
		Game.Tap(737, 721);
		Assert.True(Game.Shows("btn_melody"));
		Assert.Equal(1, PlayerPrefs.GetInt("GAME_MUSIC_ENABLED"));
		// Turning music back on while paused leaves the ambiance source muted, since pause mutes
		// every source.
		Assert.True(Source("ambiance_loop_sound_loop").mute);
		// A third tap turns music off again, so the resume below must keep the ambiance muted and
		// bring back the pause button.
		Game.Tap(737, 721);

		Game.Tap(640, 195);
		Game.Wait(0.5f);
		Assert.Contains("muted=True", Game.Playing("ambiance_loop"));
		Assert.True(Game.Shows("sprite_pause_button"));
	}

	[Fact]
	public void WinPopupSharesOnFacebookAndLosePopupOnTwitter()
	{
		Game.Level(1, 1);
		Game.PlayToWin();
		// 342,525 on the win popup shares on Facebook; 342,416 on the lose popup posts a "lost"
		// message to Twitter.
		Game.Tap(342, 525);
		Assert.True(Game.Logged("android: shareOnFacebook(\"facebook_image\", \"http://s.example/craf\", \"CrazyShuttle is a speed game where you need to be fast, very fast!\", \"Yes! I've won at World 1 Level 1 playing CrazyShuttle\")"));

		Game.Level(1, 1);
		Lose();
		Game.Tap(342, 416);
		Assert.True(Game.Logged("android: shareOnTwitter(\"Damn! I've lost at World 1 Level 1 playing CrazyShuttle http://s.example/crat\")"));
		Assert.False(Game.Logged("shareOnFacebook"));
		Assert.True(Game.Logged("\"LEndLose\", \"L1EndLoseW1\""));
		Assert.True(Game.Shows("btn_NoMoreAds"));
	}

	[Fact]
	public void LevelShowsTheBannerSendsEventsAndOffersNoMoreAds()
	{
		Game.Level(1, 1);
		// A level start shows the banner without creating one; winning creates it once and shows
		// it a second time.
		Assert.True(Game.Logged("android: postShowBanner()"));
		Assert.True(Game.Logged("android: trackEvent(\"CrazyShuttle\", \"Ldevice-1Start\", \"L1StartW1\", 0)"));
		Assert.False(Game.Logged("postCreateBanner"));
		Game.PlayToWin();
		Assert.Equal(1, Game.CountLogged("android: postCreateBanner(1, 49)"));
		Assert.Equal(2, Game.CountLogged("android: postShowBanner()"));
		Assert.True(Game.Logged("android: trackEvent(\"CrazyShuttle\", \"L3Star\", \"L1StarW1\", 0)"));
		Assert.True(Game.Logged("android: trackEvent(\"CrazyShuttle\", \"LEndWin\", \"L1EndWinW1\", 0)"));
		Assert.True(Game.Shows("btn_NoMoreAds"));
		// 550,690 is the no-more-ads button on the end popup.
		Game.Tap(550, 690);
		Assert.True(Game.Logged("android: postShowPopupDisableBanner(\"facebook_image\", \"http://s.example/cra\", "));
		// a long session's events: the phone's table of Java strings must not fill up
		for (int i = 0; i < 200; i++)
		{
			// The loop passes only if none of the 200 calls throws.
			ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle", "LEndWin", "L1EndWinW1", 0);
		}
	}

	[Fact]
	public void StarsOnlyRiseAndTotalsAddTheDifference()
	{
		Game.Level(1, 1);
		ZaltevikAccountDataManager data = ZaltevikAccountDataManager.instance;
		// Worked case: stars go to 2, then 3, and the later calls with 1 and 0 are ignored, so
		// level 4 keeps 3. The totals add 2 and then 1, reaching 3, and a 0-star level 5 adds
		// nothing.
		data.updateNbStarForLevel(1, 4, 2);
		data.updateNbStarForLevel(1, 4, 3);
		data.updateNbStarForLevel(1, 4, 1);
		data.updateNbStarForLevel(1, 4, 0);
		data.updateNbStarForLevel(1, 5, 0);
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1LEVEL4_NB_STAR"));
		Assert.Equal(0, PlayerPrefs.GetInt("WORLD1LEVEL5_NB_STAR"));
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1_NB_STAR"));
		Assert.Equal(3, PlayerPrefs.GetInt("GAME_NB_STAR"));

		// The max level also only rises: it stays at 5 when 3 follows.
		data.updateMaxLevel(1, 5);
		data.updateMaxLevel(1, 3);
		Assert.Equal(5, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
	}

	[Fact]
	public void WorldsUnlockAfterTheLastLevelOrEnoughStars()
	{
		Game.Level(1, 1);
		ZaltevikAccountDataManager data = ZaltevikAccountDataManager.instance;
		// Winning level 14 of world 1 changes nothing; level 15 sets MAX_WORLD to 1 and the state
		// to WON_WORLD.
		data.updateMaxWorldAfterWorldWon(1, 14);
		Assert.Equal(0, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		data.updateMaxWorldAfterWorldWon(1, 15);
		Assert.Equal(1, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Equal(ZaltevikGameManager.GAME_STATE.WON_WORLD, ZaltevikGameManager.gameState);

		PlayerPrefs.SetInt("MAX_WORLD", 0);
		// A star total of 44 leaves MAX_WORLD at 0, while 91 raises it to 2 and stores 135 in
		// NB_STAR_TO_UNLOCK.
		PlayerPrefs.SetInt("GAME_NB_STAR", 44);
		data.updateMaxWorldFromGameNbStar();
		Assert.Equal(0, PlayerPrefs.GetInt("MAX_WORLD"));
		PlayerPrefs.SetInt("GAME_NB_STAR", 91);
		data.updateMaxWorldFromGameNbStar();
		Assert.Equal(2, PlayerPrefs.GetInt("MAX_WORLD"));
		Assert.Equal(135, PlayerPrefs.GetInt("NB_STAR_TO_UNLOCK"));
	}

	[Fact]
	public void BannerIsShownOnlyOnceCreatedAndCreatedOnce()
	{
		Game.Start();
		Player.log.Clear();
		ZaltevikAdManager ads = ZaltevikAdManager.instance;
		// Show and hide log nothing before any banner exists. Two generates create it once, then
		// one show and one hide log once each.
		ads.ShowAd();
		ads.HideAd();
		Assert.False(Game.Logged("Banner()"));
		ads.GenerateAd();
		ads.GenerateAd();
		ads.ShowAd();
		ads.HideAd();
		Assert.Equal(1, Game.CountLogged("android: postCreateBanner(1, 49)"));
		Assert.Equal(1, Game.CountLogged("android: postShowBanner()"));
		Assert.Equal(1, Game.CountLogged("android: postHideBanner()"));
	}

	[Fact]
	public void BannerIsNeverCreatedNorShownOnceAdsAreBought()
	{
		Game.Start();
		// Once ads are bought nothing is created or shown, including the timed ad over 6 s.
		CalnelixUnityPlayerActivity.SetBannerRemovedForTest(true);
		Player.log.Clear();
		ZaltevikAdManager ads = ZaltevikAdManager.instance;
		ads.GenerateAd();
		ads.ShowAd();
		ads.ShowTimedAd();
		Game.Wait(6f);
		Assert.False(Game.Logged("postCreateBanner"));
		Assert.False(Game.Logged("postShowBanner"));
	}

	[Fact]
	public void TimedBannerHidesAfterFiveSecondsOnlyOnSmallScreens()
	{
		// On an 800 by 480 screen the timed banner is still up at 4.9 s and hidden by 5.1 s; at
		// the default size it is still up after 6 s.
		Game.Start(width: 800, height: 480);
		ZaltevikAdManager.instance.GenerateAd();
		Player.log.Clear();
		ZaltevikAdManager.instance.ShowTimedAd();
		Game.Wait(4.9f);
		Assert.True(Game.Logged("android: postShowBanner()"));
		Assert.False(Game.Logged("postHideBanner"));
		Game.Wait(0.2f);
		Assert.True(Game.Logged("android: postHideBanner()"));

		Game.Start();
		ZaltevikAdManager.instance.GenerateAd();
		Player.log.Clear();
		ZaltevikAdManager.instance.ShowTimedAd();
		Game.Wait(6f);
		Assert.True(Game.Logged("android: postShowBanner()"));
		Assert.False(Game.Logged("postHideBanner"));
	}

	[Fact]
	public void PauseMutesAllSoundsAndResumeRestoresThemByTypeAndSwitch()
	{
		Game.Start();
		Game.Wait(2.5f);
		// Sound is turned off before take_off starts, so after resume take_off plays muted while
		// the music, whose switch is still on, plays unmuted.
		ZaltevikAudioManager.instance.onSoundButtonPressed();
		ZaltevikAudioManager.instance.PlaySound("take_off", ZaltevikAudioManager.SOUND_TYPE.NORMAL);
		ZaltevikAdManager.instance.GenerateAd();
		Player.log.Clear();
		// Pausing mutes every source, the intro loop included, and shows the banner.
		ZaltevikPauseManager.instance.PauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Empty(Player.Sounds());
		Assert.True(Source("intro_loop_sound_loop").mute);
		Assert.True(Game.Logged("android: postShowBanner()"));

		Game.Wait(2f);
		ZaltevikPauseManager.instance.UnPauseGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("muted=False", Game.Playing("intro_loop"));
		Assert.Contains("muted=True", Game.Playing("take_off"));
		// At the default size resume leaves the banner up; the next test shows an 800 by 480
		// screen hiding it.
		Assert.False(Game.Logged("postHideBanner"));
	}

	[Fact]
	public void ResumeHidesTheBannerOnNarrowScreens()
	{
		Game.Start(width: 800, height: 480);
		ZaltevikAdManager.instance.GenerateAd();
		ZaltevikPauseManager.instance.PauseGame();
		ZaltevikPauseManager.instance.UnPauseGame();
		Assert.True(Game.Logged("android: postHideBanner()"));
	}

	[Fact]
	public void AllStarsEventIsSentOnlyOnce()
	{
		Game.Level(1, 1);
		ZaltevikAnalyticsManager analytics = ZaltevikAnalyticsManager.instance;
		// At 44 stars nothing is sent; at 45 WAllStar is sent once, even when asked twice.
		PlayerPrefs.SetInt("WORLD1_NB_STAR", 44);
		analytics.sendWorldAllStarUnique(1);
		Assert.False(Game.Logged("WAllStar"));
		PlayerPrefs.SetInt("WORLD1_NB_STAR", 45);
		analytics.sendWorldAllStarUnique(1);
		analytics.sendWorldAllStarUnique(1);
		Assert.Equal(1, Game.CountLogged("android: trackEvent(\"CrazyShuttle\", \"WAllStar\", \"W1\", 0)"));
	}
}
