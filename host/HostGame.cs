// The player's part: starts the engine stand-in on a scene, runs frames and plays typed commands.
// Commands (one a line): scene NAME | wait SECONDS | click PATH [X Y] | down/over/up PATH [X Y] | key NAME |
// wheel DELTA | button OBJECT NAME | type N TEXT | tree [PATH] | quit.  PATH: names joined by '/', the first one a root
// object or any name found in the scene; "name[i]" takes the i-th object of that name, "#i" the i-th child
// (0-based). X Y: world position of the mouse (default: the object's position).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public static class HostGame
{
	public static bool Quitted { get; private set; }
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static string DefaultSavePath
	{
		get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mazelord.prefs"); }
	}

	// A fresh engine and fresh game statics (as a new process has them), then the scene, started.
	public static void Start(string scene = "Logo", string save_path = null, string data_path = null)
	{
		EngineHost.Reset();
		ResetStatics();
		Wire.Forget();
		EngineHost.DataPath = data_path ?? Path.Combine(AppContext.BaseDirectory, "Assets");
		EngineHost.PrefsPath = save_path ?? DefaultSavePath;
		EngineHost.SceneBuilder = Scenes.Build;
		EngineHost.Log = new LogWriter();
		errors.Clear();
		Quitted = false;
		held = null;
		Application.LoadLevel(scene);
		EngineHost.Run(0.1f);
	}

	// The game's static fields as the host found them first (the type initializers run once per process):
	// Start puts them back, lists copied, as a new process would have them.
	static List<(FieldInfo f, object v)> statics;

	static void ResetStatics()
	{
		if (statics == null)
		{
			statics = new List<(FieldInfo, object)>();
			foreach (Type t in Wire.game.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, Copy(f.GetValue(null))));
			}
		}
		foreach (var (f, v) in statics) f.SetValue(null, Copy(v));
	}

	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (v is System.Collections.IList l && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), l);
		return v;
	}

	// One command; returns what it prints ("" for nothing).
	public static string Do(string line) { return Errors(Command(line)); }

	static string Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		string rest = string.Join(" ", w.Skip(1));
		try
		{
			switch (w[0])
			{
			case "scene":
				if (!Scenes.names.Contains(rest)) return "error: no scene '" + rest + "' (" + string.Join(", ", Scenes.names) + ")";
				Application.LoadLevel(rest);
				return Frames();
			case "wait":
				EngineHost.Run(float.Parse(rest, inv));
				return "";
			case "click": case "down": case "over": case "up":
				return Mouse(w[0], w.Skip(1).ToArray());
			case "key":
				if (!Enum.TryParse(rest, true, out KeyCode key)) return "error: no key '" + rest + "'";
				EngineHost.PressKey(key);
				return Frames();
			case "wheel":
				EngineHost.TurnWheel(float.Parse(rest, inv));
				return Frames();
			case "button":
				return Button(w.Length < 3 ? "" : string.Join(" ", w.Skip(1).Take(w.Length - 2)), w[w.Length - 1]);
			case "type":
				if (w.Length < 2 || !int.TryParse(w[1], out int n)) return "error: type N TEXT";
				EngineHost.TypeText(n, string.Join(" ", w.Skip(2)));
				return Frames();
			case "tree":
				return Tree(rest);
			case "quit":
				Quit();
				return "";
			}
			return "error: unknown command '" + w[0] + "' (scene, wait, click, down, over, up, key, wheel, button, type, tree, quit)";
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string at = e.StackTrace?.Split('\n').FirstOrDefault(s => s.Contains(" in ") || s.Contains(" at "))?.Trim() ?? "";
			return "error: " + e.GetType().Name + ": " + e.Message + " " + at;
		}
	}

	static string Frames()
	{
		EngineHost.Run(0.1f);
		return "";
	}

	// ---- finding objects
	public static GameObject Find(string path)
	{
		string[] segs = path.Trim().Trim('/').Split('/');
		List<GameObject> found = Pick(EngineHost.RootObjects().ToList(), segs[0]);
		if (found.Count == 0 && !segs[0].StartsWith("#")) found = Pick(All().ToList(), segs[0]);
		GameObject go = found.FirstOrDefault();
		for (int i = 1; i < segs.Length && go != null; i++)
			go = Pick(Wire.Children(go.transform).Select(t => t.gameObject).ToList(), segs[i]).FirstOrDefault();
		return go;
	}

	static List<GameObject> Pick(List<GameObject> list, string seg)
	{
		if (seg.StartsWith("#")) return int.TryParse(seg.Substring(1), out int k) && k >= 0 && k < list.Count ? new List<GameObject> { list[k] } : new List<GameObject>();
		int b = seg.EndsWith("]") ? seg.LastIndexOf('[') : -1;
		if (b > 0 && int.TryParse(seg.Substring(b + 1, seg.Length - b - 2), out int i))
		{
			List<GameObject> all = list.Where(g => g.name == seg.Substring(0, b)).ToList();
			return i >= 0 && i < all.Count ? new List<GameObject> { all[i] } : new List<GameObject>();
		}
		return list.Where(g => g.name == seg).ToList();
	}

	// every scene object, breadth first, active first
	static IEnumerable<GameObject> All()
	{
		var queue = new List<Transform>(EngineHost.RootObjects().Select(g => g.transform));
		for (int i = 0; i < queue.Count; i++) queue.AddRange(Wire.Children(queue[i]));
		return queue.Select(t => t.gameObject).OrderBy(g => g.activeInHierarchy ? 0 : 1);
	}

	// ---- input
	static Vector3 ToScreen(Vector3 world)
	{
		Camera cam = MainCamera.Instance ? MainCamera.Instance : Wire.camera;
		if (!cam) return world;
		float unit = 2 * cam.orthographicSize / Screen.height;
		Vector3 c = cam.transform.position;
		return new Vector3((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f, 0);
	}

	static GameObject held;   // the object the mouse went down on

	// click = down + up (up-as-button when down was on the same object); over also drags what the mouse holds
	static string Mouse(string what, string[] a)
	{
		bool at = a.Length >= 3 && float.TryParse(a[a.Length - 2], NumberStyles.Float, inv, out float x) & float.TryParse(a[a.Length - 1], NumberStyles.Float, inv, out float y);
		string path = string.Join(" ", at ? a.Take(a.Length - 2) : a);
		GameObject go = Find(path);
		if (go == null) return "error: no object '" + path + "'";
		if (!go.activeInHierarchy) return "error: '" + path + "' is not active";
		Vector3 pos = at ? new Vector3(float.Parse(a[a.Length - 2], inv), float.Parse(a[a.Length - 1], inv)) : go.transform.position;
		EngineHost.MousePosition = ToScreen(pos);
		if (what == "click" || what == "down") { EngineHost.MouseDown(go); held = go; }
		if (what == "over") { EngineHost.MouseOver(go); if (held) EngineHost.MouseDrag(held); }
		if (what == "click" || what == "up") { EngineHost.MouseUp(go); held = null; EngineHost.MouseButtonUp(0); }
		return Frames();
	}

	// the button NAME whose listener is OBJECT's ButtonListener (ButtonBase, EdButton, EdInsetButton)
	static string Button(string path, string name)
	{
		GameObject owner = Find(path);
		ButtonListener l = owner ? owner.GetComponent<ButtonListener>() : null;
		if (l == null) return "error: no listener '" + path + "'";
		foreach (GameObject go in All().Where(g => g.name == name && g.activeInHierarchy))
		{
			object c = (object)go.GetComponent<ButtonBase>() ?? (object)go.GetComponent<EdButton>() ?? go.GetComponent<EdInsetButton>();
			if (c != null && Wire.Value(c, "listener") as ButtonListener == l)
			{
				EngineHost.MousePosition = ToScreen(go.transform.position);
				EngineHost.Click(go);
				return Frames();
			}
		}
		return "error: no active button '" + name + "' of " + path;
	}

	// ---- the screen
	static string Tree(string path)
	{
		var sb = new StringBuilder();
		if (path != "")
		{
			GameObject go = Find(path);
			if (go == null) return "error: no object '" + path + "'";
			Line(sb, go, "");
		}
		else
		{
			foreach (GameObject go in EngineHost.RootObjects()) Line(sb, go, "");
			foreach (string g in EngineHost.GuiText) sb.Append("gui ").Append(g).Append('\n');
		}
		return sb.ToString().TrimEnd('\n');
	}

	static string F(float v) { return (Math.Round(v, 2) + 0.0).ToString(inv); }

	static void Line(StringBuilder sb, GameObject go, string indent)
	{
		if (!go.activeSelf) return;
		Vector3 p = go.transform.position, s = go.transform.localScale;
		sb.Append(indent).Append(go.name).Append(' ').Append(F(p.x)).Append(',').Append(F(p.y));
		if (F(s.x) != "1" || F(s.y) != "1") sb.Append(" s=").Append(F(s.x)).Append(F(s.y) != F(s.x) ? "," + F(s.y) : "");
		float a = 1;
		var spr = go.GetComponent<tk2dBaseSprite>();
		if (spr) { sb.Append(" [").Append(spr.CurrentSpriteName).Append(']'); a = spr.color.a; }
		var sr = go.GetComponent<SpriteRenderer>();
		if (sr && sr.sprite) sb.Append(" [").Append(sr.sprite.name).Append(']');
		var txt = go.GetComponent<tk2dTextMesh>();
		if (txt) { sb.Append(" \"").Append(txt.text).Append('"'); a = txt.color.a; }
		var tm = go.GetComponent<TextMesh>();
		if (tm) sb.Append(" \"").Append(tm.text).Append('"');
		var ut = go.GetComponent<UnityEngine.UI.Text>();
		if (ut) sb.Append(" \"").Append(ut.text).Append('"');
		var snd = go.GetComponent<AudioSource>();
		if (snd) sb.Append(" <").Append(snd.clip ? snd.clip.name : "-").Append(" v=").Append(F(snd.volume)).Append(snd.isPlaying ? " playing>" : " stopped>");
		var ui = go.GetComponent<UnityEngine.UI.Graphic>();
		if (ui) a = ui.color.a;
		if (F(a) != "1") sb.Append(" a=").Append(F(a));
		sb.Append('\n');
		foreach (Transform c in Wire.Children(go.transform)) Line(sb, c.gameObject, indent + "  ");
	}

	// ---- the end: Unity sends OnApplicationQuit to every running behaviour (the save is written)
	public static void Quit()
	{
		if (Quitted) return;
		Quitted = true;
		EngineHost.Quit();
	}

	// ---- the log: the engine reports exceptions of the game's code there; Do returns them with its output,
	// other messages go to LogOut (none by default: GlobalMap.Update logs every frame)
	public static TextWriter LogOut;
	static readonly StringBuilder errors = new StringBuilder();

	class LogWriter : TextWriter
	{
		public override Encoding Encoding { get { return Encoding.UTF8; } }
		public override void WriteLine(string s)
		{
			string first = (s ?? "").Split('\n')[0];
			if (first.Contains("Exception: "))
			{
				string at = (s ?? "").Split('\n').Skip(1).Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ") && !l.Contains("System.Reflection")) ?? "";
				errors.Append("exception: ").Append(first).Append(at == "" ? "" : " (" + at + ")").Append('\n');
			}
			else if (first.Contains("couldn't")) errors.Append("log: ").Append(first).Append('\n');
			LogOut?.WriteLine(s);
		}
		public override void WriteLine(object o) { WriteLine(o?.ToString()); }
		public override void Write(char c) { LogOut?.Write(c); }
	}

	static string Errors(string output)
	{
		string e = errors.ToString().TrimEnd('\n');
		errors.Clear();
		return e == "" ? output : output == "" ? e : output + "\n" + e;
	}
}
