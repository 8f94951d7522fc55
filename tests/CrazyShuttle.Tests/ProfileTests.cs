/*
 * Starts a ProfileServerProcess and points the game at it through the UNITY_WWW_HOST environment
 * variable. Each test checks both sides: the synced prefs and labels in the game, and the request
 * lines and data file on the server. With sets a variable only for its body and restores the
 * previous value afterwards, even when an assertion throws. Server-side checks run after With
 * returns, while the server is still running inside the using block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void LevelScreenSyncsServerStarsOnceAccountIsOpened()
	{
		// The server holds 3, 2 and 1 stars for levels 1 to 3 of world 1; local prefs have only 1
		// star on level 1.
		using (ProfileServerProcess server = new ProfileServerProcess("{\"device-1\":{\"1\":{\"1\":3,\"2\":2,\"3\":1}}}"))
		{
			With("UNITY_WWW_HOST", server.Url, () =>
			{
				Game.Start("MainMenu", Game.PrefsFile("\"WORLD1LEVEL1_NB_STAR\":1,\"WORLD1_NB_STAR\":1,\"GAME_NB_STAR\":1,\"WORLD1MAX_LEVEL\":1"));
				Game.Wait(2.5f);
				Game.Tap(300, 350);
				Game.Wait(2f);
				Game.Tap(400, 300);
				Game.Wait(2f);
				// Before the account is opened, the level screen shows "No account"; the taps that
				// follow go back to the menu.
				Assert.True(Game.Shows("\"No account\""));
				Game.Tap(350, 750);
				Game.Wait(2f);
				Game.Tap(430, 700);
				Game.Wait(2f);
				OpenLevelScreenAfterAccount();
				Assert.True(Game.Logged("android: startSocialActivity()"));
				Assert.True(Game.Shows("\"Synchronizing...\""));
				Game.Wait(2f);
				Assert.True(Game.Shows("\"Synchronized\""));
				Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(l => PlayerPrefs.GetInt("WORLD1LEVEL" + l + "_NB_STAR")));
				// Worked case: the synced levels give 3 + 2 + 1 = 6 stars for both the world and
				// the game, and the highest level becomes 3.
				Assert.Equal(new[] { 6, 6, 3 }, new[] { "WORLD1_NB_STAR", "GAME_NB_STAR", "WORLD1MAX_LEVEL" }.Select(k => PlayerPrefs.GetInt(k)));
				Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(n => Game.InLevelCell("img_level_star", n)));
				Assert.True(Game.Shows("\"6/60\""));
				Game.Tap(350, 750);
				Game.Wait(2f);
				Assert.True(Game.Shows("\"Total: 6\""));
			});
		}
	}

	[Fact]
	public void BetterLocalLevelIsSentToServer()
	{
		// Level 2 has 1 star on the server and 3 locally, so only it is sent; level 1 is equal at
		// 3 and is not sent.
		using (ProfileServerProcess server = new ProfileServerProcess("{\"device-1\":{\"1\":{\"1\":3,\"2\":1}}}"))
		{
			With("UNITY_WWW_HOST", server.Url, () =>
			{
				Game.Start("MainMenu", Game.PrefsFile("\"WORLD1LEVEL1_NB_STAR\":3,\"WORLD1LEVEL2_NB_STAR\":3,\"WORLD1_NB_STAR\":6,\"GAME_NB_STAR\":6,\"WORLD1MAX_LEVEL\":2"));
				Game.Wait(2.5f);
				OpenLevelScreenAfterAccount();
				Game.Wait(2f);
			});
			Assert.True(server.WaitFor("/crazyshuttle/update/profile?udid=device-1&update=1,2,3"));
			Assert.DoesNotContain("update=1,1,", server.Output);
			JsonElement levels = JsonDocument.Parse(File.ReadAllText(server.DataFile)).RootElement.GetProperty("device-1").GetProperty("1");
			Assert.Equal(3, levels.GetProperty("2").GetInt32());
			Assert.Equal(6, PlayerPrefs.GetInt("WORLD1_NB_STAR"));
		}
	}

	[Fact]
	public void UnknownDeviceShowsNoAccountAndUnreachableServerShowsError()
	{
		using (ProfileServerProcess server = new ProfileServerProcess())
		{
			// Nested With calls set the device id and host together and restore both.
			With("UNITY_DEVICE_ID", "device-unseen", () => With("UNITY_WWW_HOST", server.Url, () =>
			{
				Game.Start();
				Game.Wait(2.5f);
				OpenLevelScreenAfterAccount();
				Game.Wait(2f);
				Assert.True(server.WaitFor("/crazyshuttle/profile?udid=device-unseen"));
				Assert.True(Game.Shows("\"No account\""));
			}));
		}
		// Nothing listens on a freshly freed port, so the profile request fails and the level
		// screen shows "Error".
		With("UNITY_WWW_HOST", "http://127.0.0.1:" + ProfileServerProcess.FreePort(), () =>
		{
			Game.Start();
			Game.Wait(2.5f);
			OpenLevelScreenAfterAccount();
			Game.Wait(2f);
			Assert.True(Game.Shows("\"Error\""));
		});
	}

	[Fact]
	public void LevelAndLaunchStatsReachServer()
	{
		using (ProfileServerProcess server = new ProfileServerProcess())
		{
			With("UNITY_WWW_HOST", server.Url, () =>
			{
				Game.Start();
				Game.Wait(2.5f);
				ZaltevikStatsManager.instance.StartSendLevelData(1, 2, 3, 12.5f, 1);
				ZaltevikStatsManager.instance.StartSendApplicationData();
				Game.Wait(1.5f);
			});
			// The query carries the arguments in order: world 1, level 2, 3 stars, 12.5 s and
			// state 1.
			Assert.True(server.WaitFor("stats: /update/game/level?world=1&level=2&star=3&time=12.5&state=1&udid=device-1&"));
			Assert.True(server.WaitFor("stats: /update/application/launch?package="));
			Assert.Contains("&udid=device-1&", server.Output.Split('\n').First(l => l.Contains("launch?")));
		}
	}

	[Fact]
	public void StatForUnresolvableHostIsKeptAndSentLater()
	{
		using (ProfileServerProcess server = new ProfileServerProcess())
		{
			// Passing null removes the variable, so the stat cannot be sent and is saved in
			// SEND_LEVEL_STAT instead.
			With("UNITY_WWW_HOST", null, () =>
			{
				Game.Start();
				Game.Wait(2.5f);
				ZaltevikStatsManager.instance.StartSendLevelData(1, 4, 2, 30f, 0);
				Game.Wait(1.5f);
			});
			Assert.StartsWith("http://stats-api.example/update/game/level?world=1&level=4&star=2&", PlayerPrefs.GetString("SEND_LEVEL_STAT"));
			With("UNITY_WWW_HOST", server.Url, () =>
			{
				// With the host pointing at the server, sendAllSavedData delivers the saved stat
				// and empties the pref.
				ZaltevikStatsManager.instance.sendAllSavedData();
				Game.Wait(1.5f);
			});
			Assert.True(server.WaitFor("stats: /update/game/level?world=1&level=4&star=2&"));
			Assert.Equal(string.Empty, PlayerPrefs.GetString("SEND_LEVEL_STAT"));
		}
	}

	// From the main menu: Account, Play, then Time, which asks for the profile again.
	private static void OpenLevelScreenAfterAccount()
	{
		Game.Tap(650, 320);
		Game.Wait(1f);
		Game.Tap(300, 350);
		Game.Wait(2f);
		Game.Tap(400, 300);
	}

	private static void With(string variable, string value, Action body)
	{
		// The previous value, possibly null, is put back in finally.
		string old = Environment.GetEnvironmentVariable(variable);
		Environment.SetEnvironmentVariable(variable, value);
		try
		{
			body();
		}
		finally
		{
			Environment.SetEnvironmentVariable(variable, old);
		}
	}
}
