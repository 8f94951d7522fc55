// The start: plays the Unity player's part. It builds the scenes, runs the frames and feeds the
// touches and keys read from standard input, one command a line.
//   dotnet run --project host -- [--size WxH] [--prefs FILE] [SCENE]
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int width = 1280;
		int height = 800;
		string prefs = null;
		string scene = "MainMenu";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--size")
			{
				string[] size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else if (args[i] == "--prefs")
			{
				prefs = args[++i];
			}
			else
			{
				scene = args[i];
			}
		}

		Player.SetScreenSize(width, height);
		Player.SetPrefsFile(prefs);
		Scenes.Register();
		// a level started directly is played as if the level screen had chosen it: the game always
		// starts on its main menu (its managers stay for the levels), which shows for 2.5 s, then
		// the UI manager ends the menu's music and fades to the level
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

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			int comment = line.IndexOf('#');
			string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + string.Join(" ", words));
			Run(words);
		}
		Player.Quit();
	}

	private static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Player.RunSeconds(float.Parse(words[1]));
				break;
			case "tap":
				Player.Tap(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "escape":
				Player.ReleaseKey(KeyCode.Escape);
				break;
			case "pause":
				Player.SendToBackground();
				break;
			case "screen":
				Player.RunFrames(1);
				foreach (Player.Draw draw in Player.Draws())
				{
					Console.WriteLine(draw);
				}
				Player.Renderers().ForEach(Console.WriteLine);
				Player.Sounds().ForEach(Console.WriteLine);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0] + " (wait S, tap X Y, escape, pause, screen)");
				break;
		}
	}
}
