// Stand-in for Unity's PlayerPrefs: values in memory, written to a JSON file (Host.PlayerPrefsPath) on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
		}

		static Store store = new Store();
		internal static string path;

		internal static void Read() {
			store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
		}

		/// <summary>
		/// Prefs reach the file only through this call and only when path is set; Unity also writes
		/// them when the application quits.
		/// </summary>
		public static void Save() {
			if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store));
		}

		public static string GetString(string key) {
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue) {
			string value;
			return store.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) {
			store.ints.Remove(key);
			store.strings[key] = value;
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			int value;
			return store.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			store.strings.Remove(key);
			store.ints[key] = value;
		}

		public static bool HasKey(string key) {
			return store.strings.ContainsKey(key) || store.ints.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			store.strings.Remove(key);
			store.ints.Remove(key);
		}

		public static void DeleteAll() {
			store = new Store();
		}
	}
}
