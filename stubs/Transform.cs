// Stand-in for UnityEngine.Transform: the object tree and positions (2D use: rotation is kept as
// euler angles only and does not turn positions; world position = parent position + parent scale x local).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parent_t;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 local_euler;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Vector3 WorldScale
		{
			get { return parent_t is null ? localScale : Vector3.Scale(parent_t.WorldScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent_t is null ? localPosition : parent_t.position + Vector3.Scale(parent_t.WorldScale, localPosition); }
			set { localPosition = parent_t is null ? value : Div(value - parent_t.position, parent_t.WorldScale); }
		}

		public Vector3 eulerAngles
		{
			get { return parent_t is null ? local_euler : parent_t.eulerAngles + local_euler; }
			set { local_euler = parent_t is null ? value : value - parent_t.eulerAngles; }
		}

		public Transform parent { get { return parent_t; } set { SetParent(value); } }

		public void SetParent(Transform p)
		{
			if (p is not null && p.destroyed) p = null;
			Vector3 pos = position, scale = WorldScale, euler = eulerAngles;
			bool was = go.activeInHierarchy;
			parent_t?.children.Remove(this);
			parent_t = p;
			p?.children.Add(this);
			position = pos;
			eulerAngles = euler;
			localScale = p is null ? scale : Div(scale, p.WorldScale);
			if (!was && go.activeInHierarchy) EngineHost.Activated(go);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Rotate(Vector3 eulers) { local_euler += eulers; }
		/// <summary>
		/// Moves along the world axes here, while Unity's Translate moves along the object's own
		/// rotated axes by default.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
		}
	}
}
