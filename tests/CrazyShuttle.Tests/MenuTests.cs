/*
 * Drives the main menu scene through the Game and Player helpers. Each test taps screen points,
 * then checks drawn names, playing sounds, logged platform calls and the loaded scene. StartOnMenu
 * and TapAndSettle follow each action with a fixed wait so transitions finish before the next
 * assertion. Fader and NamesOverFrames instead inspect single frames. Tests that seed saved
 * progress write a prefs file with Game.PrefsFile, pass it to every StartOnMenu in the test and
 * delete it in a finally block, so settings carry over from one start to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Starts MainMenu, optionally from a prefs file, and waits 2.5 s, the span the first test
	/// shows the opening fade needs to clear.
	/// </summary>
	private static void StartOnMenu(string prefs = null)
	{
		Game.Start("MainMenu", prefs);
		Game.Wait(2.5f);
	}

	/// <summary>
	/// Waits 2 s after the tap so assertions see the screen the tap leads to.
	/// </summary>
	private static void TapAndSettle(float x, float y)
	{
		Game.Tap(x, y);
		Game.Wait(2f);
	}

	/// <summary>
	/// True while a nearly opaque texture (alpha above 0.9) other than menu_background covers the
	/// full 1280 by 800 frame, which the first test reads as the fade overlay.
	/// </summary>
	private static bool Fader()
	{
		return Player.Draws().Any(d => d.kind == "texture" && d.name != "menu_background" && d.rect.width == 1280 && d.rect.height == 800 && d.alpha > 0.9f);
	}

	/// <summary>
	/// Runs one frame at a time and unions each frame's visible names with the prefix, so images
	/// that never show together are still all collected.
	/// </summary>
	private static HashSet<string> NamesOverFrames(string prefix, int frames)
	{
		HashSet<string> names = new HashSet<string>();
		for (int i = 0; i < frames; i++)
		{
			Player.RunFrames(1);
			names.UnionWith(Player.Draws().Where(d => d.name.StartsWith(prefix) && d.alpha > 0f).Select(d => d.name));
		}
		return names;
	}

	[Fact]
	public void MainMenuFadesInWithIntroMusicAndAllButtons()
	{
		Game.Start();
		Assert.True(Fader());
		Assert.Contains("loop=True", Game.Playing("intro_loop"));
		Game.Wait(2.5f);
		Assert.False(Fader());
		foreach (string button in new[] { "btn_play", "btn_tutoriel", "btn_account", "btn_other_games", "btn_NoMoreAds", "btn_facebook", "btn_twitter", "img_icon_sound", "btn_melody" })
		{
			Assert.True(Game.Shows(button), button);
		}
		// Both the plain and the highlighted promo image must appear somewhere within 70 frames.
		HashSet<string> promo = NamesOverFrames("heavenhell_promo", 70);
		Assert.Contains("heavenhell_promo", promo);
		Assert.Contains("heavenhell_promo_highlight", promo);
	}

	[Fact]
	public void SoundAndMusicSwitchesMuteSwitchArtAndAreRemembered()
	{
		string prefs = Game.PrefsFile("");
		try
		{
			StartOnMenu(prefs);
			// 1171,104 is the music switch: the intro loop becomes muted and the switch art
			// changes to its off image.
			Game.Tap(1171, 104);
			Assert.Contains("muted=True", Game.Playing("intro_loop"));
			Assert.True(Game.Shows("btn_melody_off"));
			// the global mute holds for new sounds, and lifting it keeps the music switched off
			ZaltevikAudioManager.instance.setMute(true);
			ZaltevikAudioManager.instance.PlaySound("bt_back");
			Assert.Contains("muted=True", Game.Playing("bt_back"));
			ZaltevikAudioManager.instance.setMute(false);
			Assert.Contains("muted=False", Game.Playing("bt_back"));
			Assert.Contains("muted=True", Game.Playing("intro_loop"));
			// 1037,104 is the sound switch; afterwards the bt_up click of the share button at
			// 122,653 must play muted.
			Game.Tap(1037, 104);
			Assert.True(Game.Shows("img_icon_sound_mute"));
			Game.Tap(122, 653);
			Assert.Contains("muted=True", Game.Playing("bt_up"));

			// Restarting from the same prefs file must bring back both switch states and the muted
			// music.
			StartOnMenu(prefs);
			Assert.True(Game.Shows("btn_melody_off"));
			Assert.True(Game.Shows("img_icon_sound_mute"));
			Assert.Contains("muted=True", Game.Playing("intro_loop"));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void TutorialAnimatesHelpSequenceShowsHintAndGoesBack()
	{
		StartOnMenu();
		// 950,330 opens the tutorial; both help frames show within 20 frames, along with the hint
		// text.
		TapAndSettle(950, 330);
		HashSet<string> frames = NamesOverFrames("help_sequence", 20);
		Assert.Contains("help_sequence_01", frames);
		Assert.Contains("help_sequence_02", frames);
		Assert.True(Game.Shows("\"Tap anywhere on the screen when the shuttle is on the planet!\""));
		TapAndSettle(300, 700);
		Assert.True(Game.Shows("btn_play"));
		Assert.False(Game.Shows("help_sequence_01") || Game.Shows("help_sequence_02"));
	}

	[Fact]
	public void WorldScreenShowsModesAndTotalAndGoesBackByButtonOrEscape()
	{
		// A GAME_NB_STAR of 7 is what the world screen's "Total: 7" label must show.
		string prefs = Game.PrefsFile("\"GAME_NB_STAR\":7");
		try
		{
			StartOnMenu(prefs);
			// 300,350 is the play button, leading to the world screen; 430,700 is that screen's
			// back button.
			TapAndSettle(300, 350);
			Assert.True(Game.Shows("btn_time"));
			Assert.True(Game.Shows("btn_combo"));
			Assert.True(Game.Shows("\"Total: 7\""));
			TapAndSettle(430, 700);
			Assert.True(Game.Shows("btn_play"));
			Assert.False(Game.Shows("btn_time"));

			TapAndSettle(300, 350);
			// Escape on the world screen returns to the menu without the exit popup; only a second
			// Escape, on the menu, logs startExitPopUp, with no wait before the check.
			Player.ReleaseKey(KeyCode.Escape);
			Game.Wait(2f);
			Assert.True(Game.Shows("btn_play"));
			Assert.False(Game.Shows("btn_time"));
			Assert.False(Game.Logged("android: startExitPopUp()"));
			Player.ReleaseKey(KeyCode.Escape);
			Assert.True(Game.Logged("android: startExitPopUp()"));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void LevelScreenShowsLocksStarsCountAndModeTitleFromSavedProgress()
	{
		// Worked case: WORLD1MAX_LEVEL 2 unlocks cells 1 to 3 and locks 4 to 15; 3 stars on level
		// 1 plus 1 on level 2 give the 4 in WORLD1_NB_STAR.
		string prefs = Game.PrefsFile("\"WORLD1MAX_LEVEL\":2,\"WORLD1LEVEL1_NB_STAR\":3,\"WORLD1LEVEL2_NB_STAR\":1,\"WORLD1_NB_STAR\":4");
		try
		{
			StartOnMenu(prefs);
			TapAndSettle(300, 350);
			TapAndSettle(400, 300);
			for (int n = 1; n <= 15; n++)
			{
				Assert.Equal(n <= 3 ? 1 : 0, Game.InLevelCell("btn_level", n));
				Assert.Equal(n <= 3 ? 0 : 1, Game.InLevelCell("btn_level_disabled", n));
			}
			// Each cell has three star slots: level 1 has 3 filled and 0 empty, level 2 has 1 and
			// 2, unplayed level 3 has 0 and 3, and locked level 4 shows none.
			Assert.Equal(new[] { 3, 1, 0, 0 }, new[] { 1, 2, 3, 4 }.Select(n => Game.InLevelCell("img_level_star", n)));
			Assert.Equal(new[] { 0, 2, 3, 0 }, new[] { 1, 2, 3, 4 }.Select(n => Game.InLevelCell("img_level_star_disabled", n)));
			Assert.True(Game.Shows("\"4/60\""));
			Assert.True(Game.Shows("img_mode_time"));

			// Back at 350,750, then 820,700 opens combo mode; it has no saved progress, so only
			// cell 1 is unlocked and the count reads 0/60.
			TapAndSettle(350, 750);
			TapAndSettle(820, 700);
			Assert.True(Game.Shows("img_mode_combo"));
			Assert.False(Game.Shows("img_mode_time"));
			Assert.True(Game.Shows("\"0/60\""));
			Assert.Equal(1, Game.InLevelCell("btn_level", 1));
			Assert.Equal(1, Game.InLevelCell("btn_level_disabled", 2));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void LevelOneOpensHelpPopupWhoseOkStartsItAndAnotherLevelStartsDirectly()
	{
		string prefs = Game.PrefsFile("\"WORLD1MAX_LEVEL\":2");
		try
		{
			StartOnMenu(prefs);
			TapAndSettle(300, 350);
			TapAndSettle(400, 300);
			// 218,210 is the first cell; level 1 opens the help popup instead of loading, and the
			// popup's OK at 885,638 loads World1Level1.
			Game.Tap(218, 210);
			Assert.True(Game.Shows("popup_help"));
			Assert.Equal("MainMenu", Player.loadedScene);
			Game.Tap(885, 638);
			Game.Wait(1.5f);
			Assert.Equal("World1Level1", Player.loadedScene);

			StartOnMenu(prefs);
			TapAndSettle(300, 350);
			TapAndSettle(400, 300);
			// Cells are 204.8 px apart, so 218 + 409.6 = 627.6 hits the third cell, which loads
			// World1Level3 with no popup.
			Game.Tap(218 + 204.8f * 2, 210);
			Assert.False(Game.Shows("popup_help"));
			Game.Wait(1.5f);
			Assert.Equal("World1Level3", Player.loadedScene);

			StartOnMenu(prefs);
			TapAndSettle(300, 350);
			// Combo mode's level 1 also goes through the popup and loads World2Level1, so combo
			// mode is world 2.
			TapAndSettle(820, 700);
			Game.Tap(218, 210);
			Game.Tap(885, 638);
			Game.Wait(1.5f);
			Assert.Equal("World2Level1", Player.loadedScene);
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void MenuSharesOnFacebookAndTwitterWithLinkAndMessage()
	{
		StartOnMenu();
		Game.Tap(122, 653);
		// 122,653 shares on Facebook with the menu message and records a ShareFacebookMenu event;
		// 224,653 posts the Twitter text.
		Assert.True(Game.Logged("android: shareOnFacebook(\"facebook_image\", \"http://s.example/craf\", \"CrazyShuttle is a speed game where you need to be fast, very fast!\", \"You should try CrazyShuttle on the Android Market!\")"));
		Assert.True(Game.Logged("android: trackEvent(\"CrazyShuttle\", \"ShareFacebookMenu\""));
		Game.Tap(224, 653);
		Assert.True(Game.Logged("android: shareOnTwitter(\"You should try CrazyShuttle on the Android Market! http://s.example/crat\")"));
	}

	[Fact]
	public void MoreGamesPromoAndUnpaidNoMoreAdsOffer()
	{
		string prefs = Game.PrefsFile("");
		try
		{
			StartOnMenu(prefs);
			// 90,90 opens the other-games list, 1000,700 searches the market for the promoted
			// game, and 640,40 opens the no-more-ads offer.
			Game.Tap(90, 90);
			Assert.True(Game.Logged("android: displayZaltevikReferenceList()"));
			Game.Tap(1000, 700);
			Assert.True(Game.Logged("android: searchMarketForApplication(\"com.bradero.android.heavenhell\")"));
			Game.Tap(640, 40);
			Assert.True(Game.Logged("android: postShowPopupDisableBanner("));
			// Opening the offer does not buy it: the banner is not removed and the button stays,
			// also after a restart.
			Assert.False(zaltevik.ZaltevikWrapper.getInstance().isBannerRemoved());
			Assert.True(Game.Shows("btn_NoMoreAds"));

			StartOnMenu(prefs);
			Assert.True(Game.Shows("btn_NoMoreAds"));
		}
		finally
		{
			File.Delete(prefs);
		}
	}

	[Fact]
	public void MenuHidesTheBannerShownByALevel()
	{
		// The level shows its banner during 58 s of play; leaving through 784,675 for MainMenu
		// must then log a hide.
		Game.Level(1, 1);
		Game.Wait(2.5f);
		Game.Tap(640, 400);
		Game.Wait(58f);
		Assert.True(Game.Logged("android: postShowBanner()"));
		Assert.False(Game.Logged("android: postHideBanner()"));
		Game.Tap(784, 675);
		Game.Wait(2f);
		Assert.Equal("MainMenu", Player.loadedScene);
		Assert.True(Game.Logged("android: postHideBanner()"));
	}

	[Fact]
	public void BackgroundShowsResumeOverlayThatBlocksMenuAndPausesMusic()
	{
		StartOnMenu();
		// Going to the background on the menu draws exactly one resume overlay and stops the intro
		// music.
		Player.SendToBackground();
		Game.Wait(0.2f);
		Player.Draw resume = Game.Drawn("resume").Single();
		Assert.Null(Game.Playing("intro_loop"));
		// A tap on the other-games button under the overlay must not reach the button.
		Game.Tap(90, 90);
		Assert.False(Game.Logged("displayZaltevikReferenceList"));
		Assert.True(Game.Shows("resume"));

		// Tapping the overlay's centre removes it, restarts the music unmuted and lets the same
		// button work again.
		Game.Tap(resume.rect.x + resume.rect.width / 2, resume.rect.y + resume.rect.height / 2);
		Assert.False(Game.Shows("resume"));
		Assert.Contains("muted=False", Game.Playing("intro_loop"));
		Game.Tap(90, 90);
		Assert.True(Game.Logged("displayZaltevikReferenceList"));
	}

	[Fact]
	public void AudioManagerSoundTypesEndDoNotDoubleOrReplaceTheirTwin()
	{
		StartOnMenu();
		ZaltevikAudioManager audio = ZaltevikAudioManager.instance;
		// With no type given, PlaySound uses the normal type: its object is named with
		// _sound_normal and is destroyed once the sound ends, here within 1.05 s.
		audio.PlaySound("bt_back");
		Player.RunFrames(1);
		Assert.NotNull(Game.Playing("bt_back_sound_normal"));
		Game.Wait(1.05f);
		Assert.Null(Game.Playing("bt_back"));
		Assert.Null(GameObject.Find("Audio: bt_back_sound_normal"));

		// The intro loop is already playing on the menu, so asking for it again must not add a
		// second source.
		audio.PlaySound("intro_loop", ZaltevikAudioManager.SOUND_TYPE.LOOP);
		Player.RunFrames(1);
		Assert.Single(Player.Sounds(), s => s.Contains("intro_loop"));

		// The second interruptible request, 0.5 s after the first, still leaves a single source,
		// and that source is still playing 1.25 s after the first call.
		audio.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE);
		Game.Wait(0.5f);
		audio.PlaySound("bt_up", ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE);
		Player.RunFrames(1);
		Assert.Single(Player.Sounds(), s => s.Contains("bt_up_sound_interruptable"));
		Game.Wait(0.75f);
		Assert.NotNull(Game.Playing("bt_up_sound_interruptable"));
	}

	[Fact]
	public void BackAndEscapeFromLevelScreenGoToWorldScreen()
	{
		StartOnMenu();
		// On the level screen, both the back button at 350,750 and Escape lead to the world
		// screen, and Escape there opens no exit popup.
		TapAndSettle(300, 350);
		TapAndSettle(400, 300);
		Assert.True(Game.Shows("btn_level"));
		TapAndSettle(350, 750);
		Assert.True(Game.Shows("btn_time"));
		Assert.False(Game.Shows("btn_level"));

		TapAndSettle(400, 300);
		Player.ReleaseKey(KeyCode.Escape);
		Game.Wait(2f);
		Assert.True(Game.Shows("btn_time"));
		Assert.False(Game.Shows("btn_level"));
		Assert.False(Game.Logged("startExitPopUp"));
	}

	[Fact]
	public void JumpFlagsOpenLevelOrWorldScreenOnMenuLoad()
	{
		StartOnMenu();
		// The prefs and static flags set before reloading MainMenu choose its first screen;
		// CURRENT_WORLD 2 selects combo mode, and WORLD2_NB_STAR 5 supplies its 5/60 count.
		PlayerPrefs.SetInt("WORLD2_NB_STAR", 5);
		PlayerPrefs.SetInt("GAME_NB_STAR", 9);
		ZaltevikGameManager.CURRENT_WORLD = 2;
		ZaltevikMenuLevel.jumpToLevel = true;
		Player.LoadScene("MainMenu");
		Game.Wait(2.5f);
		Assert.True(Game.Shows("btn_level"));
		Assert.True(Game.Shows("\"5/60\""));
		Assert.True(Game.Shows("img_mode_combo"));
		Assert.False(Game.Shows("btn_play"));
		// Each flag is cleared once used, so the next menu load opens normally.
		Assert.False(ZaltevikMenuLevel.jumpToLevel);

		ZaltevikMenuWorld.jumpToWorld = true;
		Player.LoadScene("MainMenu");
		Game.Wait(2.5f);
		Assert.True(Game.Shows("btn_time"));
		Assert.True(Game.Shows("\"Total: 9\""));
		Assert.False(Game.Shows("btn_level"));
		Assert.False(Game.Shows("btn_play"));
		Assert.False(ZaltevikMenuWorld.jumpToWorld);
	}
}
