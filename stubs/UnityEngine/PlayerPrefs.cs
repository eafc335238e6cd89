// Stand-in for UnityEngine.PlayerPrefs: strings and ints kept in one JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
						prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
				return prefs;
			}
		}
		// Forgets the cache: the next read loads the file again.
		internal static void Reload() { prefs = null; }
		/// <summary>
		/// Every set and delete writes the whole file at once, unlike Unity, which writes prefs to
		/// disk on quit or on PlayerPrefs.Save.
		/// </summary>
		static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
		public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
	}
}
