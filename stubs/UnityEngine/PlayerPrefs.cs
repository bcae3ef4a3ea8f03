// Stand-in for the engine: PlayerPrefs, kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedPath;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		/// <summary>The values of the current data folder, read once per folder; each prefixed with its kind.</summary>
		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedPath != FilePath)
				{
					loadedPath = FilePath;
					values = File.Exists(loadedPath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedPath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static string Get(string key, string kind)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(kind.Length) : null;
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
			// Every Set rewrites the whole JSON file at once, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or a normal quit writes them out.
			File.WriteAllText(loadedPath, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, "f:");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }

		public static void SetString(string key, string value) { Set(key, "s:" + value); }
	}
}
