// Stands in for UnityEngine.PlayerPrefs: key/value settings kept in PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> [type letter i/f/s, value]
		static Dictionary<string, string[]> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return prefs;
			}
		}

		// Forgets what is in memory; the next use reads the file again.
		internal static void Reload()
		{
			prefs = null;
		}

		static string Get(string key, string type)
		{
			return Prefs.TryGetValue(key, out string[] v) && v[0] == type ? v[1] : null;
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static void SetInt(string key, int value) { Prefs[key] = new[] { "i", value.ToString() }; }
		public static void SetString(string key, string value) { Prefs[key] = new[] { "s", value ?? "" }; }
		public static void DeleteKey(string key) { Prefs.Remove(key); }

		public static void Save()
		{
			// Unlike Unity, which also writes prefs when the application quits, this stub writes
			// the file only when Save is called, and only after something has been read or set.
			if (prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}
	}
}
