// Test helper: starts the game afresh through the host's scenes, as the start does, and reads what
// the player would see. Tests run one at a time: the engine and the game keep global state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	/// <summary>
	/// Each writable static field of the game with the value it held before any test, written back
	/// by every Start.
	/// </summary>
	private static List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();

	// The game's static fields as a fresh start has them, read before any test runs.
	[ModuleInitializer]
	internal static void ReadStatics()
	{
		Player.output = line => { };
		// A type with open generic parameters cannot be initialised or have its static fields
		// read.
		foreach (Type type in typeof(ZaltevikGameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			// Running the static constructor first makes the snapshot hold initialised values, not
			// the type's defaults.
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Constants have no storage to write back, and readonly fields cannot be set once
				// the type is initialised.
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					// For a reference type this keeps the object itself, so a collection the game
					// fills in place is not emptied by Start.
					statics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
				}
			}
		}
	}

	/// A new start of the player and the game, on the given scene.
	public static void Start(string scene = "MainMenu", string prefs = null, int width = 1280, int height = 800)
	{
		foreach (KeyValuePair<FieldInfo, object> field in statics)
		{
			field.Key.SetValue(null, field.Value);
		}
		Player.Reset();
		Player.output = line => { };
		Player.SetScreenSize(width, height);
		Player.SetPrefsFile(prefs);
		Scenes.Register();
		Scenes.Load(scene);
	}

	/// A level started as the start starts it: as if the level screen had chosen it.
	public static void Level(int world, int level, string prefs = null)
	{
		// The scene name joins the two numbers: world 2, level 5 gives "World2Level5".
		Start("World" + world + "Level" + level, prefs);
	}

	public static void Wait(float seconds) { Player.RunSeconds(seconds); }

	/// A tap, then the time an image button needs before it takes another one.
	public static void Tap(float x, float y)
	{
		Player.Tap(x, y);
		Player.RunSeconds(0.15f);
	}

	/// Draws of the last frame with that texture name (or quoted text), seen (alpha above 0).
	public static List<Player.Draw> Drawn(string name)
	{
		return Player.Draws().Where(d => d.name == name && d.alpha > 0f).ToList();
	}

	public static bool Shows(string name) { return Drawn(name).Count > 0; }

	public static bool Logged(string text) { return Player.log.Any(l => l.Contains(text)); }

	public static int CountLogged(string text) { return Player.log.Count(l => l.Contains(text)); }

	/// The sound line of a playing sound whose object name contains the given name, or null.
	public static string Playing(string sound) { return Player.Sounds().FirstOrDefault(s => s.Contains(sound)); }

	public static GameManager Manager { get { return (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager)); } }

	/// In a level: waits until the shuttle is on the planet it is heading for, then taps the play area.
	public static void TapOnPlanet()
	{
		GameManager game = Manager;
		TimeMode time = game.GetComponent<TimeMode>();
		// At most 1200 frames (20 s at 60 a second); after that the tap comes anyway.
		for (int i = 0; i < 1200; i++)
		{
			int target = time.enabled ? time.mCurrentBase : game.GetComponent<ComboMode>().mCurrentBase;
			// Being within 80% of the planet's radius counts as landed.
			if (Vector2.Distance(game.mBall.transform.position, game.mBases[target].transform.position) < game.mRadius[target] * 0.8f)
			{
				break;
			}
			Player.RunFrames(1);
		}
		// The centre of the default 1280x800 screen.
		Player.Tap(640, 400);
	}

	/// In a level just started: taps on each planet until the level is won (5 laps, or the full combo).
	public static void PlayToWin()
	{
		Wait(3f);
		int planets = Manager.mBases.Length;
		// With 3 planets this is 16 taps (5 × 3 + 1) in time mode and 6 in combo mode.
		for (int i = 0; i < (Manager.GetComponent<TimeMode>().enabled ? 5 * planets + 1 : 2 * planets); i++)
		{
			TapOnPlanet();
		}
		Wait(4f);
	}

	/// A saved-progress file holding the given int entries (JSON members), for Start's prefs.
	public static string PrefsFile(string ints)
	{
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		// The argument goes in as raw JSON members, such as "\"WORLD1MAX_LEVEL\":3".
		File.WriteAllText(path, "{\"ints\":{" + ints + "},\"strings\":{}}");
		return path;
	}

	/// Distinct draws of that texture inside the cell of level n on the level screen (which draws its panel twice).
	public static int InLevelCell(string name, int n)
	{
		// Five cells to a row: level 7 is column 1, row 1, at x 332.8, y 299.2.
		Rect cell = new Rect(128 + 204.8f * ((n - 1) % 5), 120 + 179.2f * ((n - 1) / 5), 179, 179);
		// A draw belongs to the cell holding its centre; the panel's second draw has the same rect
		// and is counted once.
		return Drawn(name).Where(d => cell.Contains(new Vector2(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2))).Select(d => d.rect.ToString()).Distinct().Count();
	}
}
