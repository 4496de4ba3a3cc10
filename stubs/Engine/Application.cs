// Stand-in for the Unity engine (UnityEngine): Application, Screen, PlayerPrefs, attributes and small enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		internal static readonly List<string> s_levels = new List<string>();
		public static bool isPlaying => true;
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "es": return SystemLanguage.Spanish;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		public static string loadedLevelName => EngineHost.LoadedLevel;
		/// <summary>
		/// The index is the name's place in the order levels were first loaded, not Unity's
		/// build-settings index, and a name never loaded gives 0.
		/// </summary>
		public static int loadedLevel => Math.Max(0, s_levels.IndexOf(EngineHost.LoadedLevel));
		/// <summary>
		/// Only logs the address, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void LoadLevel(string name) { if (!s_levels.Contains(name)) s_levels.Add(name); EngineHost.s_pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return EngineHost.s_pendingOp = new AsyncOperation();
		}
		/// <summary>
		/// Unlike Unity's Quit in a player, the process keeps running: the call only sends
		/// OnApplicationQuit and raises EngineHost.QuitRequested for the host.
		/// </summary>
		public static void Quit()
		{
			foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) EngineHost.Call(mb, "OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}
	}

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_data;
		static string FilePath => Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") is string p && p != "" ? p : "playerprefs.json";
		static Dictionary<string, object> Data
		{
			get
			{
				if (s_data != null) return s_data;
				s_data = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var kind in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						foreach (var e in kind.Value.EnumerateObject())
							s_data[e.Name] = kind.Name == "int" ? e.Value.GetInt32() : kind.Name == "float" ? e.Value.GetSingle() : (object)e.Value.GetString();
				return s_data;
			}
		}
		static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;
		/// <summary>
		/// Values go to a JSON file (GAME_PLAYERPREFS or playerprefs.json), not Unity's platform
		/// store, and each Set rewrites that file at once.
		/// </summary>
		static void Set(string key, object v) { Data[key] = v; Save(); }
		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void Save()
		{
			var o = new Dictionary<string, Dictionary<string, object>> { ["int"] = new(), ["float"] = new(), ["string"] = new() };
			foreach (var kv in Data) o[kv.Value is int ? "int" : kv.Value is float ? "float" : "string"][kv.Key] = kv.Value;
			var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(o));
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name) => Array.IndexOf(s_names, name);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
}
