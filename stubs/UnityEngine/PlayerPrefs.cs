// Stand-in for the game engine's PlayerPrefs (see DESIGN.md): kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Read again whenever the player points persistentDataPath elsewhere.
		static Store Data {
			get {
				string path = FilePath;
				if (store == null || loadedFrom != path) {
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
					loadedFrom = path;
				}
				return store;
			}
		}

		public static bool HasKey(string key) {
			return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static int GetInt(string key) {
			int v;
			return Data.ints.TryGetValue(key, out v) ? v : 0;
		}

		public static void SetInt(string key, int value) {
			Data.strings.Remove(key);
			Data.ints[key] = value;
			Save();
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue) {
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) {
			Data.ints.Remove(key);
			Data.strings[key] = value;
			Save();
		}

		// Each change is written at once, so the file always holds what the game has set.
		public static void Save() {
			Store d = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(d));
		}
	}
}
