// Stand-in for Unity's static engine services: Time, Input, Application, Screen, Debug, and the
// attributes and enums the scripts name. Time advances by the frames the host runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get { return Host.deltaTime; } }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
	}

	/// <summary>Keys come from the host: a pressed key is down for the next frame.</summary>
	public static class Input
	{
		static readonly List<KeyCode> queued = new List<KeyCode>();
		static readonly List<KeyCode> down = new List<KeyCode>();

		internal static void Press(KeyCode key) {
			queued.Add(key);
		}

		internal static void BeginFrame() {
			down.Clear();
			down.AddRange(queued);
			queued.Clear();
		}

		internal static void Clear() {
			queued.Clear();
			down.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		/// <summary>This is the Android player build.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static int targetFrameRate = -1;

		public static void LoadLevel(string name) {
			RequestLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			return RequestLevel(name);
		}

		/// <summary>The scene is built at the end of the frame; a scene the host does not hold is reported and nothing changes.</summary>
		static AsyncOperation RequestLevel(string name) {
			if (!Host.HasScene(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\n"
					+ "To add a level to the build settings use the menu File->Build Settings...");
				return null;
			}
			return Host.RequestScene(name);
		}

		/// <summary>What the host reports (Host.Reachability).</summary>
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }

		public static void Quit() {
			Host.QuitRequested = true;
		}

		/// <summary>There is no browser here: the URL is logged.</summary>
		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	/// <summary>The machine the host runs on.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	/// <summary>Writes to the console and keeps every line in Host.Log.</summary>
	public static class Debug
	{
		static void Write(string kind, object message) {
			string line = kind + (message == null ? "Null" : message.ToString());
			Host.Log.Add(line);
			Console.Error.WriteLine(line);
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
