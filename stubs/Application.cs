// Stand-in for Unity's player services: Input/KeyCode, Time, Application (scenes, dataPath), Screen,
// Resources (text assets; a picture is a blank texture of its name), PlayerPrefs (kept in a text file), Debug and LayerMask.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		Tab, Space, Alpha0, Alpha1, Alpha2, Alpha3, G, L, M, N, Q, R, S, T, U, W, X, Y,
		UpArrow, DownArrow, RightArrow, LeftArrow, F12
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
		/// <summary>
		/// Screen size is fixed at 1024 by 768 in this stub, while Unity reports the real window or
		/// display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static void LoadLevel(string name) { EngineHost.pending_load = name; }
		/// <summary>
		/// Writes no file in this stub, while Unity saves a screenshot.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Any texture path gives a blank texture here, even one with no asset behind it, where
			// Unity returns null.
			if (typeof(T) == typeof(Texture2D)) return (T)(Object)new Texture2D { name = Path.GetFileName(path) };   // the art is gone
			// Every type other than textures and text assets gives null in this stub, while Unity
			// loads other asset types too.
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
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				string path = EngineHost.PrefsPath;
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length == 2) prefs[Unescape(p[0])] = Unescape(p[1]);
					}
				return prefs;
			}
		}

		internal static void Drop() { prefs = null; }

		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static string GetString(string key) { return Prefs.TryGetValue(key, out string v) ? v : ""; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void Save()
		{
			string path = EngineHost.PrefsPath;
			if (path == null) return;
			var sb = new StringBuilder();
			foreach (var kv in Prefs) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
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
		// the project's one layer of its own, HUD, is the first user layer; other names are no layer
		public static int NameToLayer(string layerName) { return layerName == "HUD" ? 8 : -1; }
	}
}
