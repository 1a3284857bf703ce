// Stand-in for Unity's PlayerPrefs: int, float and string values kept in a JSON file under
// Application.persistentDataPath, written on every change and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.json";

		// Each value is an int, a float or a string.
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
			{
				foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					foreach (JsonProperty p in section.Value.EnumerateObject())
					{
						if (section.Name == "int") values[p.Name] = p.Value.GetInt32();
						else if (section.Name == "float") values[p.Name] = p.Value.GetSingle();
						else values[p.Name] = p.Value.GetString();
					}
			}
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
			Dictionary<string, Dictionary<string, object>> file = new Dictionary<string, Dictionary<string, object>>
			{
				{ "int", new Dictionary<string, object>() },
				{ "float", new Dictionary<string, object>() },
				{ "string", new Dictionary<string, object>() },
			};
			foreach (KeyValuePair<string, object> kv in values)
				file[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
			Directory.CreateDirectory(Application.persistentDataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, FilePath, true);
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			// In this stub every Set writes the whole file straight away. Unity keeps changes in
			// memory and writes them to disk on Save or when the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }

		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}
}
