/*
 * Plays levels through the Game helper and checks what the player sees, hears and saves: the intro
 * slide-in, the hint, taps and brakes, winning and losing in time and combo modes, the win popup's
 * buttons, and the star and time-bonus rules. Objects turns the player's renderer lines into
 * position and scale, Heard gathers sound names frame by frame, and Labels picks drawn text by
 * pattern. Each test begins with Game.Level, which restarts the game from its saved statics, so no
 * test depends on another. The star tests set the mode and the time fields directly, then call
 * gameUpdate to reach the rule without playing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Drawn text is named in draws with its quotes around it, so the hint is matched with them.
	/// </summary>
	private const string Hint = "\"Tap anywhere on the screen to start\"";
	/// <summary>
	/// Matches a line of the form `object Name (x, y, z) (sx, sy, sz)`: group 1 is the name, groups
	/// 2-4 the position and 5-7 the scale; numbers in exponent form or lines of another shape fail
	/// the match and are dropped by Objects.
	/// </summary>
	private static readonly Regex ObjectLine = new Regex(@"^object (\S+) \(([-\d.]+), ([-\d.]+), ([-\d.]+)\) \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");

	private static Vector3 Vector(Match m, int first)
	{
		// Parses with the invariant culture so a decimal point reads the same on any machine;
		// groups first, first+1 and first+2 give x, y and z.
		Func<int, float> f = i => float.Parse(m.Groups[first + i].Value, CultureInfo.InvariantCulture);
		return new Vector3(f(0), f(1), f(2));
	}

	/// Position and scale of each rendered object with that name.
	private static List<Vector3[]> Objects(string name)
	{
		return Player.Renderers().Select(l => ObjectLine.Match(l)).Where(m => m.Success && m.Groups[1].Value == name)
			.Select(m => new Vector3[] { Vector(m, 2), Vector(m, 5) }).ToList();
	}

	/// <summary>
	/// The first rendered "Ball"; this throws if none is drawn.
	/// </summary>
	private static Vector3 Ball { get { return Objects("Ball")[0][0]; } }

	/// <summary>
	/// Measures in the plane only: converting to Vector2 drops z, so objects at different depths
	/// can still be close.
	/// </summary>
	private static float Distance(Vector3 a, Vector3 b) { return Vector2.Distance(a, b); }

	/// The names of the sounds that play during the next seconds.
	private static HashSet<string> Heard(float seconds)
	{
		HashSet<string> names = new HashSet<string>();
		// At 60 frames a second, e.g. 3 seconds gives 180 frames, each followed by a read of the
		// playing sounds.
		for (int i = 0; i < seconds * 60; i++)
		{
			Player.RunFrames(1);
			foreach (string line in Player.Sounds())
			{
				// Takes the text between "Audio: " and the first "_sound_"; a line without them
				// adds an empty name. The set keeps a sound that plays over many frames only once.
				names.Add(Regex.Match(line, "Audio: (.+?)_sound_").Groups[1].Value);
			}
		}
		return names;
	}

	private static List<string> Labels(string pattern)
	{
		// Only draws with alpha above zero count, so faded labels are skipped; the pattern tests
		// the name, quotes included for text.
		return Player.Draws().Where(d => d.alpha > 0f && Regex.IsMatch(d.name, pattern)).Select(d => d.name).ToList();
	}

	private static void TapsOnPlanets(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Game.TapOnPlanet();
		}
	}

	/// <summary>
	/// Either win state is accepted, so the helper serves any level.
	/// </summary>
	private static void WinLevel(int world, int level)
	{
		Game.Level(world, level);
		Game.PlayToWin();
		Assert.Contains(ZaltevikGameManager.gameState, new[] { ZaltevikGameManager.GAME_STATE.WON, ZaltevikGameManager.GAME_STATE.WON_WORLD });
	}

	[Fact]
	public void TimeLevelDrawsThePathGrowsThePlanetsAndSlidesThePanelsIn()
	{
		Game.Level(1, 1);
		Assert.Empty(Objects("Path(Clone)"));
		Assert.All(new[] { "Planet1", "Planet2", "Planet3" }, p => Assert.Equal(3f, Objects(p)[0][1].x));
		// Waits at most 300 frames for the top bar to be drawn for the first time, when the panels
		// are still off screen.
		for (int i = 0; i < 300 && !Game.Shows("img_top_bar"); i++)
		{
			Player.RunFrames(1);
		}
		Rect top = Game.Drawn("img_top_bar")[0].rect;
		Rect bottom = Game.Drawn("img_bottom_bar")[0].rect;
		Rect lap = Game.Drawn("\"Lap 1 : 00:00\"")[0].rect;
		Assert.True(top.y < 0f && bottom.y >= 800f && lap.x + lap.width <= 0f);

		Game.Wait(1.5f);
		// By now the path has been drawn and each planet's scale has changed from its starting 3.
		Assert.Equal(3, Objects("Path(Clone)").Count);
		Assert.All(new[] { "Planet1", "Planet2", "Planet3" }, p => Assert.NotEqual(3f, Objects(p)[0][1].x));
		Assert.True(Game.Drawn("img_top_bar")[0].rect.y >= 0f);
		Assert.True(Game.Drawn("img_bottom_bar")[0].rect.y < 800f);
		// The lap label has come in from the left to within 5% of the width, 64 of 1280 pixels.
		Assert.True(Game.Drawn("\"Lap 1 : 00:00\"")[0].rect.x > -0.05f * 1280);
		Assert.True(Game.Shows(Hint));
	}

	[Fact]
	public void HintShowsOnTheFirstTwoLevelsOnly()
	{
		Game.Level(1, 2);
		Game.Wait(3f);
		Assert.True(Game.Shows(Hint));
		Game.Level(1, 3);
		Game.Wait(3f);
		// Waiting until the top bar shows makes the hint's absence mean something, not just a
		// screen not yet drawn.
		Assert.True(Game.Shows("img_top_bar"));
		Assert.False(Game.Shows(Hint));
	}

	[Fact]
	public void TapOnThePlanetSendsTheShuttleOnAndATapInFlightBrakesIt()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		Vector3 next = Objects("Planet2")[0][0];
		float before = Distance(Ball, next);
		Game.TapOnPlanet();
		Assert.NotNull(Game.Playing("take_off"));
		Game.Wait(0.3f);
		// The shuttle has closed in on Planet2 by more than half a unit within 0.3 seconds of the
		// take-off.
		Assert.True(Distance(Ball, next) < before - 0.5f);

		Vector3 ball = Ball;
		// A bare tap, without Game.Tap's pause, so the sound is checked on the frame it starts.
		Player.Tap(640, 400);
		Assert.NotNull(Game.Playing("touch_fail"));
		// A cross is left within 0.2 of where the shuttle was braked.
		Assert.Contains(Objects("Cross(Clone)"), c => Distance(c[0], ball) < 0.2f);
	}

	[Fact]
	public void TimeLevelIsWonInFiveLapsWithTheLapTimesShown()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		// With three planets the first tap leaves the start and each three more close a lap: 4
		// taps end lap 1, whose time must lie between 5 and 8.99 seconds.
		TapsOnPlanets(4);
		Game.Wait(0.1f);
		Assert.Single(Labels("^\"Lap 1 : 0[5-8]\\.\\d\\d\"$"));
		// 15 taps in all leave the level one tap short of its win; the 16th wins it.
		TapsOnPlanets(11);
		Game.Wait(1f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		Game.TapOnPlanet();
		Game.Wait(0.5f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.WON, ZaltevikGameManager.gameState);
		Assert.Equal(5, Labels("^\"Lap [1-5] : 0[5-8]\\.\\d\\d\"$").Count);
	}

	[Fact]
	public void TimeLevelIsLostWhenTheTimeLimitRunsOut()
	{
		Game.Level(1, 1);
		Game.Wait(10f);
		Game.TapOnPlanet();
		// 63 seconds after the start the level is still on; within the next three it is lost.
		Game.Wait(53f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		// Sounds are gathered over the frames the loss happens in, so a popup sound is caught
		// while it plays.
		HashSet<string> heard = Heard(3f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.LOST, ZaltevikGameManager.gameState);
		Assert.True(Game.Shows("img_sprite_mission_failed"));
		Assert.False(Game.Shows("img_sprite_congratulation"));
		Assert.Contains("popup_fail", heard);
		Assert.DoesNotContain("popup_win", heard);
		Assert.DoesNotContain("intro_loop", heard);
		Assert.Equal(0, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
	}

	[Fact]
	public void ComboLevelLightsAStarPerGoodTapAMissPutsThemOutAndTheFullComboWins()
	{
		// World 2 is the combo mode.
		Game.Level(2, 1);
		Game.Wait(3.5f);
		Assert.True(Game.Shows("\"infinity\""));
		Assert.True(Game.Shows("\"0.00\""));
		Game.TapOnPlanet();
		Game.Wait(1f);
		Assert.Single(Labels("^\"1\\.0\\d\"$"));
		Game.TapOnPlanet();
		Game.Wait(0.6f);
		Assert.Equal(2, Game.Drawn("game_star").Count);
		Assert.Equal(4, Game.Drawn("game_star_disabled").Count);

		// A tap in flight is a miss: all six stars go out.
		Game.Tap(640, 400);
		Game.Wait(0.7f);
		Assert.Empty(Game.Drawn("game_star"));
		Assert.Equal(6, Game.Drawn("game_star_disabled").Count);
		// After the miss, five good taps light five stars without winning; the sixth tap wins.
		TapsOnPlanets(5);
		Game.Wait(0.6f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		Assert.Equal(5, Game.Drawn("game_star").Count);
		Game.TapOnPlanet();
		Game.Wait(0.5f);
		Assert.Equal(ZaltevikGameManager.GAME_STATE.WON, ZaltevikGameManager.gameState);
	}

	[Fact]
	public void WinShowsThePopupWithItsStarsSavesProgressAndTheShuttleCirclesOn()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		TapsOnPlanets(16);
		// 16 taps win level 1-1; the sounds are gathered over the next 4 seconds, during the
		// popup.
		HashSet<string> heard = Heard(4f);
		Assert.True(Game.Shows("img_sprite_congratulation"));
		Assert.Equal(3, Game.Drawn("img_level_star").Count);
		Assert.Superset(new HashSet<string> { "popup_win", "star_1", "star_2", "star_3" }, heard);
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD1LEVEL1_NB_STAR"));
		Assert.Equal(1, PlayerPrefs.GetInt("WORLD1MAX_LEVEL"));
		Assert.Equal(3, PlayerPrefs.GetInt("GAME_NB_STAR"));

		List<Vector3> planets = new[] { "Planet1", "Planet2", "Planet3" }.Select(p => Objects(p)[0][0]).ToList();
		List<int> visits = new List<int>();
		// For 600 frames each planet the shuttle comes within one unit of is recorded, without
		// repeating the last one, so at least four entries mean it keeps circling after the win.
		for (int i = 0; i < 600; i++)
		{
			Player.RunFrames(1);
			int at = planets.FindIndex(p => Distance(p, Ball) < 1f);
			if (at >= 0 && (visits.Count == 0 || visits[visits.Count - 1] != at))
			{
				visits.Add(at);
			}
		}
		Assert.True(visits.Count >= 4, string.Join(",", visits));
	}

	[Fact]
	public void RatePopupFollowsAWinOnLevelSixNotOnLevelFive()
	{
		WinLevel(2, 5);
		Assert.False(Game.Logged("android: postShowRatePopup()"));
		WinLevel(2, 6);
		Assert.True(Game.Logged("android: postShowRatePopup()"));
	}

	[Fact]
	public void PopupNextOpensTheNextLevelAndAfterAWorldsLastLevelTheWorldScreen()
	{
		WinLevel(1, 1);
		// the win popup's next button
		Game.Tap(909, 515);
		Game.Wait(2f);
		Assert.Equal("World1Level2", Player.loadedScene);
		Assert.True(Game.Shows("\"Time Mode - Level 2\""));

		WinLevel(2, 15);
		Game.Tap(909, 515);
		Game.Wait(3f);
		Assert.Equal("MainMenu", Player.loadedScene);
		Assert.True(Game.Shows("btn_time"));
	}

	[Fact]
	public void PopupReplayRestartsTheLevelAndHomeOpensTheLevelScreenWithItsStars()
	{
		WinLevel(2, 1);
		// the win popup's replay, then its home button
		Game.Tap(899, 637);
		Game.Wait(2f);
		Assert.Equal("world2level1", Player.loadedScene.ToLower());
		Assert.Equal(ZaltevikGameManager.GAME_STATE.NONE, ZaltevikGameManager.gameState);
		Assert.False(Game.Shows("img_sprite_congratulation"));

		Game.Wait(1f);
		TapsOnPlanets(6);
		Game.Wait(3f);
		Game.Tap(784, 675);
		Game.Wait(3f);
		Assert.Equal("MainMenu", Player.loadedScene);
		Assert.True(Game.Shows("btn_level"));
		// the stars on level 1's button (the screen draws its panel twice, at the same place)
		Assert.Equal(3, Game.Drawn("img_level_star").Where(d => d.rect.y > 120 && d.rect.y < 300).Select(d => d.rect).Distinct().Count());
	}

	[Fact]
	public void TimeStarsFollowTheShareOfTheLimitUsed()
	{
		Game.Level(1, 1);
		Game.Wait(2.5f);
		TimeMode time = Game.Manager.GetComponent<TimeMode>();
		// mTimeLeft is set to the given share of mTimes, and one gameUpdate in BEFORE_END works
		// out the stars into NB_STAR_TAKEN.
		Func<float, int> stars = used =>
		{
			ZaltevikGameManager.gameMode = ZaltevikGameManager.GAME_MODE.BEFORE_END;
			time.mTimeLeft = used * time.mTimes;
			Game.Manager.gameUpdate();
			return ZaltevikGameManager.NB_STAR_TAKEN;
		};
		// just under and over 70% and 85% of the limit
		Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { stars(0.699f), stars(0.701f), stars(0.849f), stars(0.851f) });
	}

	[Fact]
	public void ComboStarsFollowTheTimeSinceTheFirstTap()
	{
		Game.Level(2, 1);
		Game.Wait(3f);
		// Six taps five seconds apart make a slow full combo: one star of three, saved and shown
		// in the popup.
		for (int i = 0; i < 6; i++)
		{
			Game.TapOnPlanet();
			Game.Wait(5f);
		}
		Assert.Equal(1, PlayerPrefs.GetInt("WORLD2LEVEL1_NB_STAR"));
		Assert.Single(Game.Drawn("img_level_star"));
		Assert.Equal(2, Game.Drawn("img_level_star_disabled").Count);

		ComboMode combo = Game.Manager.GetComponent<ComboMode>();
		float limit = Game.Manager.mTimes;
		Func<float, int> stars = used =>
		{
			ZaltevikGameManager.gameMode = ZaltevikGameManager.GAME_MODE.BEFORE_END;
			combo.mTimeLeft = used * limit;
			Game.Manager.gameUpdate();
			return ZaltevikGameManager.NB_STAR_TAKEN;
		};
		// just under and over 36% and 40% of the limit
		Assert.Equal(new[] { 3, 2, 2, 1 }, new[] { stars(0.359f), stars(0.361f), stars(0.399f), stars(0.401f) });
	}

	/// <summary>
	/// Plays the first lap, planets + 1 taps, and returns how much mTimes grew; the "+bonus" label
	/// and the new limit must be drawn as the float's text, e.g. "+2". The level keeps running for
	/// the caller.
	/// </summary>
	private static float FirstLapBonus(int level)
	{
		Game.Level(1, level);
		Game.Wait(3f);
		TimeMode time = Game.Manager.GetComponent<TimeMode>();
		float limit = time.mTimes;
		TapsOnPlanets(Game.Manager.mBases.Length + 1);
		Game.Wait(0.3f);
		float bonus = time.mTimes - limit;
		Assert.True(Game.Shows("\"+" + bonus + "\""));
		Assert.True(Game.Shows("\"" + time.mTimes + "\""));
		return bonus;
	}

	[Fact]
	public void PerfectLapAddsTimeByLevelBandAndALapWithAMissAddsNone()
	{
		Assert.Equal(2f, FirstLapBonus(5));
		float limit = Game.Manager.GetComponent<TimeMode>().mTimes;
		Game.Wait(0.3f);
		// A miss in the second lap; that lap then brings no time, so the limit stays where the
		// first lap left it.
		Player.Tap(640, 400);
		Assert.NotNull(Game.Playing("touch_fail"));
		TapsOnPlanets(4);
		Game.Wait(0.3f);
		Assert.Single(Labels("^\"Lap 3 : "));
		Assert.Equal(limit, Game.Manager.GetComponent<TimeMode>().mTimes);
		Assert.True(Game.Shows("\"" + limit + "\""));

		// Levels 6 and 10 give 3 seconds, level 11 gives 5.
		Assert.Equal(3f, FirstLapBonus(6));
		Assert.Equal(3f, FirstLapBonus(10));
		Assert.Equal(5f, FirstLapBonus(11));
	}
}
