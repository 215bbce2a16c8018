using System;
using System.IO;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the Player does (the UpdatePage scene, with the game's statics new), against
/// the game server stand-in on the port of the game's settings, reset to its seed for each test.
/// </summary>
public abstract class GameTest
{
	protected static readonly GameServer Server = StartServer();

	static GameServer StartServer() {
		GameServer server = new GameServer(18080, Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
		server.Start();
		return server;
	}

	protected GameTest() {
		Server.Reset();
		Host.Reset();
		foreach (Type t in new[] { typeof(GameApp), typeof(CommonData), typeof(CrossSceneDataModel), typeof(CourseManager), typeof(Main) })
			t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		foreach (string p in new[] { "IsLoggedIn", "UserId", "AccessToken" })
			typeof(FB).GetProperty(p).SetValue(null, p == "IsLoggedIn" ? (object)false : null);
		LogoPage.NeverDisplay = true;
		CWebCommon.ClearCookies();
		Scenes.Register();
		Host.LoadScene("UpdatePage");
	}

	/// <summary>Runs frames until the condition holds; fails after the given game time.</summary>
	protected static void RunUntil(Func<bool> condition, float seconds = 10f) {
		for (int frames = (int)(seconds * 60); !condition(); --frames) {
			Assert.True(frames > 0, "timed out; screen:\n" + Host.Dump() + "\nlog:\n" + string.Join("\n", Host.Log));
			Host.Frame();
		}
	}

	protected static bool Shows(string text) {
		return Host.Dump().Contains(text);
	}

	protected static bool Logged(string text) {
		return Host.Log.Exists(l => l.Contains(text));
	}

	protected static void Tap(string target) {
		Assert.True(Host.Tap(target), "no " + target + " on the screen:\n" + Host.Dump());
		Host.Frame();
	}

	/// <summary>Sets an operator flag as a build with other settings has it.</summary>
	protected static void SetFlag(string name, bool value) {
		typeof(GameApp).GetProperty(name).SetValue(GameApp.Instance, value);
	}

	/// <summary>From the boot to the tap on the start button.</summary>
	protected static void TapStart() {
		RunUntil(() => Shows("StartButton"));
		Tap("StartButton");
	}

	/// <summary>The data load has ended in the main scene.</summary>
	protected static bool InMainScene() {
		return Main.Instance != null;
	}

	/// <summary>The name of the main scene's top page.</summary>
	protected static string MainTopPage() {
		return Main.Instance.PageManager.Peek().Name;
	}

	/// <summary>Signs in, enters the main scene and taps a tab's bottom button until its page is on top, showing the object.</summary>
	protected static void OpenTab(string button, string page, string shown) {
		TapStart();
		RunUntil(() => InMainScene());
		Host.Frame();
		Tap(button);
		RunUntil(() => MainTopPage() == page && Shows(shown));
	}
}
