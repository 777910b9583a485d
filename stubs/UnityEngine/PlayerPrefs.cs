// Stand-in for the Unity engine's PlayerPrefs: a key/value store kept in the JSON file
// Application.persistentDataPath/PlayerPrefs.json (read when the path is first used, written by Save()).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, string> Prefs
		{
			get
			{
				// A new persistentDataPath drops unsaved values; Unity's store does not follow
				// that path.
				if (prefs == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					prefs = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		// values are kept with their kind: "i:12", "s:text"
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		public static void SetInt(string key, int value) => Prefs[key] = "i:" + value;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		public static void SetString(string key, string value) => Prefs[key] = "s:" + value;
		public static void DeleteKey(string key) => Prefs.Remove(key);

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
