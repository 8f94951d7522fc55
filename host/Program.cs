// The start: plays the Unity player's part. It builds the scenes, runs the frames and feeds the
// touches and keys read from standard input, one command a line.
//   dotnet run --project host -- [--size WxH] [--prefs FILE] [SCENE]
using System;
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
		Scenes.Load(scene);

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
