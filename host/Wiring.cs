// The inspector's part: what a scene or prefab file held and the code does not make itself.
// Generic rules (Fill), applied to every game component the host builds:
//  - a null serialized string gets "" (as Unity serializes it, [HideInInspector] too);
//  - a null serialized GameObject field named pref_* (or listed in Scenes.prefab_fields) gets that prefab;
//  - any other null serialized GameObject field gets a child named after the field, with a tk2dSprite
//    (a field named btn_* also gets a ButtonBase); a Transform field gets an empty child;
//  - a null ButtonListener field (a button's listener) gets the nearest ButtonListener on or above it,
//    else the scene's manager (none inside a prefab); a Camera field gets the scene's camera;
//  - a null field of another game component type gets that component on or above it if there is one,
//    else a child named after the field carrying it (filled by these rules in turn);
//  - other component fields (tk2d sprites and text meshes, AudioSource...) get a child carrying it;
//  - empty lists/arrays get the children Scenes.ListNames gives (existing children of those names are reused).
// Other [HideInInspector], static and non-serialized fields are left alone, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Wire
{
	public static readonly Assembly game = typeof(Level).Assembly;
	public static ButtonListener scene_listener;
	public static Camera camera;
	static List<Component> made = new List<Component>();
	static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static void Forget() { prefabs.Clear(); made = new List<Component>(); }

	public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

	public static Component Add(GameObject go, Type t)
	{
		Component c = go.AddComponent(t);
		made.Add(c);
		return c;
	}

	public static tk2dSprite Sprite(GameObject go, string sprite)
	{
		var s = go.GetComponent<tk2dSprite>() ?? Add<tk2dSprite>(go);
		s.SetSprite(sprite);
		return s;
	}

	public static GameObject Spr(string name, GameObject parent, float x = 0, float y = 0, float z = 0, string sprite = null)
	{
		var go = Go(name, parent, x, y, z);
		Sprite(go, sprite ?? name);
		return go;
	}

	public static GameObject Btn(string name, GameObject parent, float x = 0, float y = 0)
	{
		var go = Spr(name, parent, x, y);
		Add<ButtonBase>(go);
		return go;
	}

	public static void Set(object o, string field, object v)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, ALL);
			if (f != null) { f.SetValue(o, v); return; }
		}
		throw new ArgumentException(o.GetType().Name + " has no field " + field);
	}

	public static object Value(object o, string field)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, ALL);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}

	// A prefab (an asset, never updated) built once per engine reset.
	public static GameObject Prefab(string name, Action<GameObject> build)
	{
		if (prefabs.TryGetValue(name, out GameObject p) && p && EngineHost.IsPrefab(p)) return p;
		List<Component> outer = made;
		ButtonListener outer_listener = scene_listener;
		made = new List<Component>();
		scene_listener = null;
		p = EngineHost.MakePrefab(name);
		prefabs[name] = p;
		build(p);
		FillAll();
		made = outer;
		scene_listener = outer_listener;
		return p;
	}

	// A prefab whose root carries component t, filled by the rules.
	public static GameObject Prefab(string name, Type t, Action<GameObject, Component> build = null)
	{
		return Prefab(name, root => { Component c = Add(root, t); build?.Invoke(root, c); });
	}

	public static void FillAll()
	{
		for (int i = 0; i < made.Count; i++) Fill(made[i]);
		made.Clear();
	}

	static bool Serialized(FieldInfo f, bool hidden = false)
	{
		if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || (!hidden && f.IsDefined(typeof(HideInInspector)))) return false;
		return f.IsPublic || f.IsDefined(typeof(SerializeField));
	}

	static bool IsNull(object v) { return v == null || (v is UnityEngine.Object o && !o); }

	static void Fill(Component c)
	{
		if (c.GetType().Assembly != game) return;
		Scenes.Extras(c);
		var types = new List<Type>();
		for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType) types.Insert(0, t);
		var lists = new List<FieldInfo>();
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(ALL))
			{
				if (f.FieldType == typeof(string) && Serialized(f, true) && f.GetValue(c) == null) f.SetValue(c, "");
				if (!Serialized(f)) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (IsRef(ft)) { if (IsNull(v)) { object r = MakeRef(c, f.Name, ft); if (r != null) f.SetValue(c, r); } }
				else if (Element(ft) != null) lists.Add(f);
			}
		foreach (FieldInfo f in lists)
		{
			var v = f.GetValue(c) as IList;
			if (v != null && v.Count > 0) continue;
			string[] names = Scenes.ListNames(c, f.Name);
			if (names == null) { if (v == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(Element(f.FieldType), 0)); continue; }
			Type et = Element(f.FieldType);
			var items = new List<object>();
			foreach (string n in names)
			{
				Transform old = Child(c.transform, n);
				if (old == null)
				{
					object o = MakeChild(c, n, et);
					Transform ot = o is GameObject g ? g.transform : ((Component)o).transform;
					ot.localPosition = new Vector3((items.Count - (names.Length - 1) / 2f) * 60, 0, 0);
					items.Add(o);
				}
				else if (et == typeof(GameObject)) items.Add(old.gameObject);
				else items.Add(old.gameObject.GetComponent(Concrete(et)) ?? Add(old.gameObject, Concrete(et)));
			}
			if (f.FieldType.IsArray)
			{
				Array a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				f.SetValue(c, a);
			}
			else
			{
				if (v == null) { v = (IList)Activator.CreateInstance(f.FieldType); f.SetValue(c, v); }
				foreach (object o in items) v.Add(o);
			}
		}
	}

	static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

	static Type Element(Type t)
	{
		Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		return e != null && IsRef(e) ? e : null;
	}

	static Type Concrete(Type t) { return t == typeof(tk2dBaseSprite) ? typeof(tk2dSprite) : t; }

	static Transform Child(Transform t, string name)
	{
		foreach (Transform c in Children(t))
		{
			if (c.name == name) return c;
			Transform d = Child(c, name);
			if (d != null) return d;
		}
		return null;
	}

	public static IEnumerable<Transform> Children(Transform t)
	{
		for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
	}

	public static ButtonListener Listener(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			var l = t.GetComponent<ButtonListener>();
			if (l) return l;
		}
		return EngineHost.IsPrefab(go) ? null : scene_listener;
	}

	static object MakeRef(Component owner, string name, Type t)
	{
		if (t == typeof(GameObject))
		{
			GameObject p = Scenes.PrefabField(name);
			return p != null ? p : MakeChild(owner, name, t);
		}
		if (t.IsAssignableFrom(typeof(ButtonListener))) return Listener(owner.gameObject);
		if (t == typeof(Camera)) return camera;
		if (t.Assembly == game)
			for (Transform a = owner.transform; a != null; a = a.parent)
			{
				Component c = a.gameObject.GetComponent(t);
				if (c && c != owner) return c;
			}
		return MakeChild(owner, name, t);
	}

	static object MakeChild(Component owner, string name, Type t)
	{
		foreach (Transform old in Children(owner.transform))
			if (old.name == name)
			{
				if (t == typeof(GameObject)) return old.gameObject;
				if (t == typeof(Transform)) return old;
				return old.gameObject.GetComponent(Concrete(t)) ?? Add(old.gameObject, Concrete(t));
			}
		GameObject go = Go(name, owner.gameObject);
		if (t == typeof(Transform)) return go.transform;
		if (t == typeof(GameObject) || t == typeof(ButtonBase)) Sprite(go, name);
		if (t == typeof(GameObject))
		{
			if (name.StartsWith("btn_")) Add<ButtonBase>(go);
			return go;
		}
		Component c = Add(go, Concrete(t));
		if (c is tk2dBaseSprite s) s.SetSprite(name);
		return c;
	}
}
