// The host example: plays the part of the Unity player. It builds the first scene, runs frames in
// real time, and takes commands on standard input, one a line:
//   tap <object name or path>, type <object> <text>, key <KeyCode>, wait <seconds>, screen, quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args) {
		Host.PlayerPrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		Scenes.Register();
		Host.LoadScene("UpdatePage");

		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (!Host.QuitRequested) {
			string command;
			if (commands.TryTake(out command)) {
				if (!Run(command.Trim(), ref last, clock)) break;
			}
			Step(ref last, clock);
			Thread.Sleep(15);
		}
		Host.Quit();
	}

	static void Step(ref double last, Stopwatch clock) {
		double now = clock.Elapsed.TotalSeconds;
		Host.Frame((float)Math.Min(now - last, 0.1));
		last = now;
	}

	/// <summary>Runs a command; false ends the Player.</summary>
	static bool Run(string command, ref double last, Stopwatch clock) {
		string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return true;
		switch (parts[0]) {
			case "tap":
				if (parts.Length < 2 || !Host.Tap(command.Substring(4).Trim())) Console.WriteLine("no active object " + command.Substring(3).Trim());
				break;
			case "type":
				if (parts.Length < 3 || !Host.Type(parts[1], parts[2].Replace("\\n", "\n"))) Console.WriteLine("no active object to type into");
				break;
			case "key":
				KeyCode key;
				if (parts.Length > 1 && Enum.TryParse(parts[1], out key)) Host.PressKey(key);
				else Console.WriteLine("no key " + (parts.Length > 1 ? parts[1] : string.Empty));
				break;
			case "wait":
				double until = clock.Elapsed.TotalSeconds + (parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1);
				while (clock.Elapsed.TotalSeconds < until && !Host.QuitRequested) {
					Step(ref last, clock);
					Thread.Sleep(15);
				}
				break;
			case "screen":
				Console.WriteLine("---- screen ----");
				Console.Write(Host.Dump());
				Console.WriteLine("----------------");
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: tap <object>, type <object> <text>, key <KeyCode>, wait <seconds>, screen, quit");
				break;
		}
		return true;
	}
}
