// Stand-in for the Unity player itself: what it does that Unity has no API for (the frame loop, scene
// loading through the host's scene builder, prefab assets, input from the host, Instantiate's copying,
// message sending by reflection, coroutines, Invoke timers, deferred Destroy). The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> SceneBuilder;
		public static Vector3 MousePosition;
		public static List<string> GuiText = new List<string>();
		public static string PrefsPath;
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static TextWriter Log = Console.Error;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<AudioSource> sources = new List<AudioSource>();
		internal static string pending_load;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Object> destroy_queue = new List<Object>();
		static List<Component> pending_wake = new List<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building, frame;
		static GameObject mouse_down_on;
		const double eps = 1e-6;

		// ---- the frame loop ----

		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt;
			Time.clock += dt;
			if (pending_load != null) LoadPending();
			StartPending();
			// No LateUpdate is sent in this stub, while Unity calls it after Update every frame.
			SendToRunning("Update");
			foreach (AudioSource s in sources.ToArray())
				if (s.isPlaying && Runs(s)) s.Advance(dt);
			StepCoroutines();
			RunInvokes();
			// FixedUpdate runs exactly once per frame here, after Update and coroutines, whereas
			// Unity calls it on a fixed timestep before Update, zero or more times per frame.
			SendToRunning("FixedUpdate");
			GuiText.Clear();
			GUI.field_index = 0;
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, so at least
			// for layout and for repaint.
			SendToRunning("OnGUI");
			if (GUI.field_index > 0) GUI.typed.Clear();
			DestroyQueued();
			if (pending_load != null) LoadPending();
			Input.Clear();
		}

		public static void Run(float seconds, float dt = 1 / 30f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < n; i++) Frame(dt);
		}

		static void StartPending()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.awoken && !b.started && Runs(b)) { b.started = any = true; Send(b, "Start"); }
			}
		}

		static void SendToRunning(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Send(b, message);
		}

		static bool Runs(Component c) { return !c.destroyed && c.go.activeInHierarchy && !IsPrefab(c.go); }

		// ---- scenes, prefabs, objects ----

		static void LoadPending()
		{
			string name = pending_load;
			pending_load = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent_t is null && !go.is_prefab && !go.dont_destroy) Kill(go);
			Prune();
			building++;
			try { SceneBuilder?.Invoke(name); }
			finally { building--; }
			Application.loadedLevelName = name;
			FlushWake();
		}

		public static GameObject MakePrefab(string name) { return new GameObject(name) { is_prefab = true }; }
		public static bool IsPrefab(GameObject go) { return Root(go).is_prefab; }

		internal static GameObject Root(GameObject go)
		{
			Transform t = go.transform;
			while (t.parent_t is not null) t = t.parent_t;
			return t.go;
		}

		public static IEnumerable<GameObject> RootObjects()
		{
			return objects.Where(g => !g.destroyed && g.transform.parent_t is null && !g.is_prefab).ToList();
		}

		// Awake (then OnEnable) once the object is active, not under a prefab, and no tree is being built.
		internal static void Added(Component c)
		{
			if (building > 0) pending_wake.Add(c);
			else TryWake(c);
		}

		static void TryWake(Component c)
		{
			if (c.awoken || building > 0 || !Runs(c)) return;
			c.awoken = true;
			Send(c, "Awake");
			if (Runs(c)) Send(c, "OnEnable");
		}

		static void FlushWake()
		{
			while (building == 0 && pending_wake.Count > 0)
			{
				List<Component> list = pending_wake;
				pending_wake = new List<Component>();
				foreach (Component c in list) TryWake(c);
			}
		}

		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (building > 0) pending_wake.Add(c);
				else if (!c.awoken) TryWake(c);
				else if (Runs(c)) Send(c, "OnEnable");
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.go.activeInHierarchy) Activated(t.go);
		}

		internal static void QueueDestroy(Object o)
		{
			if (o is null || o.destroyed || o.destroy_queued || o is Transform) return;
			o.destroy_queued = true;
			destroy_queue.Add(o);
		}

		static void DestroyQueued()
		{
			for (int i = 0; i < destroy_queue.Count; i++) Kill(destroy_queue[i]);
			destroy_queue.Clear();
			Prune();
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				go.transform.parent_t?.children.Remove(go.transform);
			}
			else if (o is Component c)
			{
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.go, tree);
		}

		static void Prune()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			sources.RemoveAll(s => s.destroyed);
		}

		// ---- Instantiate: deep copy of the tree, serialized fields copied, inner references remapped ----

		internal static Object Copy(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			// Only GameObjects can be instantiated in this stub, while Unity also clones a
			// component together with its object.
			if (src is null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			building++;
			try
			{
				GameObject root = CopyTree(src, null, map, pairs);
				root.name = src.name + " (Clone)";
				foreach (var (s, d) in pairs) CopyFields(s, d, map, 0);
				root.transform.position = position;
				// The rotation argument is ignored here, while Unity gives the clone that
				// rotation.
				root.transform.local_euler = Vector3.zero;
			}
			finally { building--; }
			FlushWake();
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var d = new GameObject(s.name) { layer = s.layer, active_self = s.active_self };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localScale = s.transform.localScale;
			d.transform.local_euler = s.transform.local_euler;
			if (parent is not null) { d.transform.parent_t = parent; parent.children.Add(d.transform); }
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = d.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = n;
				pairs.Add((c, n));
				pending_wake.Add(n);
			}
			foreach (Transform t in s.transform.children)
				if (!t.destroyed) CopyTree(t.go, d.transform, map, pairs);
			return d;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
		{
			for (Type t = s.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			Type t = f.FieldType;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializedElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializedElement(t.GetGenericArguments()[0]);
			return SerializedElement(t);
		}

		// Unity serializes primitives, enums, strings, engine objects and the project's [Serializable] classes/structs.
		static bool SerializedElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsGenericType && !t.IsArray
					&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (v is IList list)
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in list) r.Add(CopyValue(e, map, depth));
				return r;
			}
			if (depth >= 7) return null;
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}

		// ---- messages, coroutines, Invoke ----

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}

		static void Send(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m != null) Call(c, m);
		}

		static void Call(Component c, MethodInfo m)
		{
			try
			{
				if (m.Invoke(c, null) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
		}

		static void Report(Exception e) { Log.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (routine == null || !Runs(owner))
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.last_step_frame = frame;
			try
			{
				// The value the routine yields is ignored, and the routine resumes on the next
				// frame. Unity waits on what was yielded, such as a WaitForSeconds or a nested
				// coroutine.
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Report(e); return; }
		}

		static void StepCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!Runs(co.owner)) { co.done = true; continue; }
				if (co.last_step_frame == frame) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add((owner, method, Time.clock + delay));
		}

		static void RunInvokes()
		{
			double now = Time.clock + eps;
			var due = invokes.FindAll(i => now >= i.due).OrderBy(i => i.due).ToList();
			invokes.RemoveAll(i => now >= i.due);
			foreach (var i in due)
			{
				if (i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method);
				if (m == null) Debug.Log("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, m);
			}
		}

		// ---- input from the host ----

		public static void PressKey(KeyCode key) { Input.keys_down.Add(key); }
		public static void MouseButtonUp(int button) { Input.buttons_up.Add(button); }
		public static void TypeText(int field, string text) { GUI.typed[field] = text; }
		public static void TurnWheel(float delta) { Input.wheel = delta; }

		public static void MouseDown(GameObject go)
		{
			mouse_down_on = go;
			SendMouse(go, "OnMouseDown");
		}

		public static void MouseUp(GameObject go)
		{
			SendMouse(go, "OnMouseUp");
			if (ReferenceEquals(mouse_down_on, go)) SendMouse(go, "OnMouseUpAsButton");
			mouse_down_on = null;
		}

		public static void Click(GameObject go) { MouseDown(go); MouseUp(go); }
		public static void MouseOver(GameObject go) { SendMouse(go, "OnMouseOver"); }
		public static void MouseDrag(GameObject go) { SendMouse(go, "OnMouseDrag"); }

		static void SendMouse(GameObject go, string message)
		{
			if (go is null) return;
			foreach (Component c in go.components.ToArray())
				if (c.awoken && Runs(c)) Send(c, message);
		}

		// OnApplicationQuit to every running behaviour (the player quitting).
		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && Runs(b)) Send(b, "OnApplicationQuit");
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			sources.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroy_queue.Clear();
			pending_wake.Clear();
			pending_load = null;
			building = frame = 0;
			mouse_down_on = null;
			MousePosition = Vector3.zero;
			Input.Clear();
			GUI.typed.Clear();
			GuiText.Clear();
			Time.clock = 0;
			Time.deltaTime = 0;
			Application.loadedLevelName = "";
			PlayerPrefs.Drop();
			Kongregate.Reset();
		}
	}
}
