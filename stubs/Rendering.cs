// Stand-in for Unity's drawing, sound and immediate GUI: Camera, Renderer/MeshRenderer/SpriteRenderer,
// Material, Sprite, Texture/Texture2D, TextMesh, TextAsset, AudioSource/AudioClip, ParticleSystem, GUI.
// Nothing is drawn or heard: the values are kept so the host can show them; a playing source's time runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		/// <summary>
		/// This stub ignores shader properties; in Unity, SetFloat sets the named float on the
		/// material's shader.
		/// </summary>
		public void SetFloat(string name, float value) { }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material m_material;
		public Material material { get { return m_material ??= new Material { name = name + " (Instance)" }; } }
		public string sortingLayerName { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_sprite;
		public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
	}

	public class Texture : Object
	{
		/// <summary>
		/// Always 0 in this stub, while Unity gives the texture's real size in pixels.
		/// </summary>
		public int width { get { return 0; } }
		public int height { get { return 0; } }
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { name = texture is null ? "" : texture.name };
		}
	}

	public class TextMesh : Component
	{
		[SerializeField] string m_text = "";
		public string text { get { return m_text; } set { m_text = value; } }
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		[SerializeField] AudioClip m_clip;
		[SerializeField] float m_volume = 1;
		[NonSerialized] bool one_shot;
		public AudioClip clip { get { return m_clip; } set { if (value != m_clip) { time = 0; isPlaying = false; } m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = m_clip is not null; }

		public void Pause() { isPlaying = false; }

		// An object at the point holding a source of the clip, gone when the clip ends (a blank clip is 1 s long).
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.one_shot = true;
			s.Play();
		}

		// a frame of playing
		internal void Advance(float dt)
		{
			time += dt;
			if (one_shot && time >= 1) Object.Destroy(gameObject);
		}
	}

	public class ParticleSystem : Component
	{
		[SerializeField] bool m_emission = true;
		public bool enableEmission { get { return m_emission; } set { m_emission = value; } }
	}

	public static class GUI
	{
		internal static int field_index;
		internal static readonly Dictionary<int, string> typed = new Dictionary<int, string>();

		public static void Label(Rect position, string text) { EngineHost.GuiText.Add("label: " + text); }

		public static string TextField(Rect position, string text, int maxLength)
		{
			int i = field_index++;
			if (typed.Remove(i, out string t)) text = t.Length > maxLength ? t.Substring(0, maxLength) : t;
			EngineHost.GuiText.Add("field " + i + ": " + text);
			return text;
		}
	}
}
