// Stand-in for Unity's player services: Input/KeyCode, Time, Application (scenes, dataPath), Screen,
// Resources (text assets; a picture is a blank texture of its name), PlayerPrefs (kept in a text file), Debug and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
		internal static readonly HashSet<int> buttons_up = new HashSet<int>();

		public static bool GetKeyDown(KeyCode key) { return keys_down.Contains(key); }
		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static bool GetMouseButtonUp(int button) { return buttons_up.Contains(button); }
		internal static float wheel;
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0; }

		internal static void Clear() { keys_down.Clear(); buttons_up.Clear(); wheel = 0; }
	}

	public static class Time
	{
		internal static double clock;
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static void LoadLevel(string name) { EngineHost.pending_load = name; }
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Texture2D)) return (T)(Object)new Texture2D { name = Path.GetFileName(path) };   // the art is gone
			if (typeof(T) != typeof(TextAsset)) return null;
			string file = Path.Combine(EngineHost.DataPath, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
				if (Path.GetExtension(f) != ".meta") return (T)(Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
			return null;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				string path = EngineHost.PrefsPath;
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Unescape(p[2]);
						prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
							: p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}

		internal static void Drop() { prefs = null; }

		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void Save()
		{
			string path = EngineHost.PrefsPath;
			if (path == null) return;
			var sb = new StringBuilder();
			foreach (var kv in Prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log.WriteLine(message); }
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// Built-in layers keep Unity's numbers; a project layer gets the next free user layer (8...).
		public static int NameToLayer(string layerName)
		{
			int i = layers.IndexOf(layerName);
			if (i < 0) { layers.Add(layerName); i = layers.Count - 1; }
			return i;
		}
	}
}
