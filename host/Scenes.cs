// The scenes of the game, built as Unity's scene files would build them: objects, their components
// in the order given, and the fields set in the inspector. No scene file is written.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] SoundNames = {
		"intro_loop", "ambiance_loop", "bt_up", "bt_back", "select_level", "take_off", "touch_fail",
		"perfect_take_off", "popup_win", "popup_fail", "star_1", "star_2", "star_3", "game_star" };

	// a level started directly is played as if the level screen had chosen it: the game always
	// starts on its main menu (its managers stay for the levels), which shows for 2.5 s, then
	// the UI manager ends the menu's music and fades to the level
	public static void Load(string scene)
	{
		Match level = Regex.Match(scene, "^World(\\d+)Level(\\d+)$", RegexOptions.IgnoreCase);
		Player.LoadScene(level.Success ? "MainMenu" : scene);
		if (level.Success)
		{
			Player.RunSeconds(2.5f);
			ZaltevikGameManager.CURRENT_WORLD = int.Parse(level.Groups[1].Value);
			ZaltevikGameManager.CURRENT_LEVEL = int.Parse(level.Groups[2].Value);
			ZaltevikUIManager.instance.startLoadLevel(scene);
			Player.RunSeconds(1f);
		}
	}

	public static void Register()
	{
		Player.RegisterScene("MainMenu", MainMenu);
		for (int world = 1; world <= 2; world++)
		{
			for (int level = 1; level <= 15; level++)
			{
				int l = level;
				Player.RegisterScene("World" + world + "Level" + level, () => Level(l));
			}
		}
	}

	private static Texture2D Blank(string name)
	{
		Texture2D texture = new Texture2D(4, 4);
		texture.name = name;
		return texture;
	}

	private static void MainMenu()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject ui = new GameObject("UIManager");
		ui.AddComponent<ZaltevikUIManager>();
		ZaltevikAudioManager audio = ui.AddComponent<ZaltevikAudioManager>();
		audio.sounds = Array.ConvertAll(SoundNames, n => AudioClip.Create(n, 44100, 1, 44100, false, false));

		GameObject menu = new GameObject("Menu");
		menu.AddComponent<ZaltevikGUIMenu>().background = Blank("menu_background");
		menu.AddComponent<MenuTutoriel>();
		menu.AddComponent<MenuLevel>();
		menu.AddComponent<MenuWorld>();
		menu.AddComponent<MenuCenter>();
	}

	/// 3 to 7 planets round the centre, the shuttle on the first one, and a time limit within which
	/// the level is won by tapping each time the shuttle is on its planet.
	private static void Level(int level)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -9f);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraPlatformSpecific>();
		camera.AddComponent<SmoothFollow>().enabled = false;

		GameObject background = new GameObject("Background");
		background.transform.position = new Vector3(0f, 0f, 5f);
		background.transform.localScale = new Vector3(40f, 25f, 1f);
		background.AddComponent<BackgroundPlatformSpecific>();
		background.AddComponent<Renderer>().material.mainTexture = Blank("background");

		int count = 3 + (level - 1) / 3;
		float distance = 4f / (2f * (float)Math.Sin(Math.PI / count));
		GameObject[] planets = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			double angle = Math.PI / 2 - 2 * Math.PI * i / count;
			planets[i] = new GameObject("Planet" + (i + 1));
			planets[i].transform.position = new Vector3(distance * (float)Math.Cos(angle), distance * (float)Math.Sin(angle), 0f);
			planets[i].transform.localScale = new Vector3(3f, 3f, 3f);
			planets[i].AddComponent<AnimateBases>();
			planets[i].AddComponent<SphereCollider>().radius = 0.25f;
			planets[i].AddComponent<Renderer>().material.mainTexture = Blank("planet");
		}

		GameObject cross = Player.CreatePrefab("Cross");
		cross.AddComponent<Renderer>().material.mainTexture = Blank("cross");
		GameObject path = Player.CreatePrefab("Path");
		path.AddComponent<Renderer>().material.mainTexture = Blank("path");

		GameObject ball = new GameObject("Ball");
		ball.tag = "Ball";
		ball.transform.position = planets[0].transform.position + new Vector3(0f, 0f, -0.5f);
		ball.transform.localScale = new Vector3(5f, 5f, 0.1f);
		ball.AddComponent<MoveTo>().mCrossPfb = cross;
		foreach (ImageSequencePlayer.NAME name in Enum.GetValues(typeof(ImageSequencePlayer.NAME)))
		{
			ImageSequencePlayer sequence = ball.AddComponent<ImageSequencePlayer>();
			sequence.mName = name;
			sequence.animationDuration = 0.5f;
			sequence.playAtStart = name == ImageSequencePlayer.NAME.INIT;
			sequence.loop = name == ImageSequencePlayer.NAME.RUN;
			sequence.images = new Texture[] { Blank("shuttle_" + name.ToString().ToLower() + "_1"), Blank("shuttle_" + name.ToString().ToLower() + "_2") };
		}
		ball.AddComponent<Renderer>().material.mainTexture = Blank("shuttle");
		ball.AddComponent<SphereCollider>().radius = 0.05f;

		GameObject[] anchors = new GameObject[0];
		if (level > 3)
		{
			GameObject anchor = new GameObject("CameraAnchor");
			anchor.transform.position = new Vector3(planets[0].transform.position.x, planets[0].transform.position.y, -9f);
			BoxCollider box = anchor.AddComponent<BoxCollider>();
			box.size = new Vector3(3f, 3f, 20f);
			box.isTrigger = true;
			anchor.AddComponent<ObjectFollow>();
			anchors = new GameObject[] { anchor };
		}

		GameObject manager = new GameObject("GameManager");
		GameManager game = manager.AddComponent<GameManager>();
		game.mBases = planets;
		game.mBall = ball;
		game.mEmptyGameObjects = anchors;
		game.mTimes = 18 * count;
		manager.AddComponent<GameGUIManager>();
		manager.AddComponent<TimeMode>();
		manager.AddComponent<ComboMode>();
		CreatePath createPath = manager.AddComponent<CreatePath>();
		createPath.mPathPfb = path;
		createPath.mCam = camera;
		manager.AddComponent<AutomaticMode>().enabled = false;
	}
}
