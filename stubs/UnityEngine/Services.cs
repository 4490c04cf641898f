// Stand-in for the Unity engine (UnityEngine): Debug, Screen, Gizmos, HideInInspector, TextAsset, Resources, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	// Both go to the standard error stream, as Unity's log is apart from a program's own output.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static bool showCursor { get; set; } = true;
	}

	// Editor drawing: does nothing here.
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Reads Resources/<path>.<any extension> under AppContext.BaseDirectory as a TextAsset (the only type asked for); null when absent.
		public static Object Load(string path, Type type)
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			if (file == null)
				return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	// Kept in memory; Save writes them to PlayerPrefs.json in AppContext.BaseDirectory, read back at first use.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		static string FilePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
		}

		static Dictionary<string, object> Store
		{
			get {
				if (store == null) {
					store = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
							store[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
				}
				return store;
			}
		}

		public static int GetInt(string key)
		{
			return Store.TryGetValue(key, out object value) && value is int i ? i : 0;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Store.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Store[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Store[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Store.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Store.Clear();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
		}
	}

	// Scenes are not part of this project: loading a level just records its name.
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
		}

		public static void LoadLevelAsync(string name)
		{
			loadedLevelName = name;
		}
	}
}
