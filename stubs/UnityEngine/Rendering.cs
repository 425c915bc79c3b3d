// Part of the stand-in for the Unity engine: cameras, renderers, sprites, textures, materials and particles.
// Nothing is drawn: they keep the state the game sets and reads back (sprite, color, sorting, bounds, emission).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w = 100, h = 100;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
		/// <summary>
		/// Unlike Unity, which decodes PNG or JPG data and resizes the texture to the image, this
		/// stub only reports whether the array is non-empty, and width and height keep their old
		/// values.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
		public void Apply() { }
	}

	public class Sprite : Object
	{
		internal Texture2D tex = new Texture2D(100, 100);
		internal Rect spriteRect = new Rect(0, 0, 100, 100);
		internal Vector2 spritePivot = new Vector2(0.5f, 0.5f);
		internal float ppu = 100f;
		public Rect rect => spriteRect;
		public Texture2D texture => tex;
		public Vector2 pivot => new Vector2(spriteRect.width * spritePivot.x, spriteRect.height * spritePivot.y);
		public float pixelsPerUnit => ppu;
		public Bounds bounds => new Bounds(new Vector3((0.5f - spritePivot.x) * spriteRect.width / ppu, (0.5f - spritePivot.y) * spriteRect.height / ppu),
			new Vector3(spriteRect.width / ppu, spriteRect.height / ppu, 0.2f));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { tex = texture, spriteRect = rect, spritePivot = pivot, ppu = pixelsPerUnit, name = texture != null ? texture.name : "" };
	}

	public class Material : Object
	{
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color { get; set; } = Color.white;
		public void SetFloat(string property, float value) => floats[property] = value;
	}

	public class Renderer : Component
	{
		internal bool rendererEnabled = true;
		internal Material mat;
		public bool enabled { get => rendererEnabled; set => rendererEnabled = value; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
		internal virtual Vector3 LocalSize => Vector3.one;
		internal virtual Vector3 LocalCenter => Vector3.zero;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, size = LocalSize;
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		internal override Vector3 LocalSize => sprite != null ? sprite.bounds.size : Vector3.zero;
		internal override Vector3 LocalCenter => sprite != null ? sprite.bounds.center : Vector3.zero;
		internal override void FillBlank() { if (sprite == null) sprite = new Sprite { name = name }; }
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		/// <summary>
		/// Fixed at five seconds in this stub, whereas Unity returns the duration set on the
		/// system.
		/// </summary>
		public float duration => 5f;
		public bool loop { get; set; } = true;
		public float time { get; set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in Children()) p.playing = true; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
		public bool IsAlive() => IsAlive(true);
		/// <summary>
		/// The argument is ignored and the result only mirrors Play, Stop and Pause; in Unity a
		/// stopped system stays alive while its particles last.
		/// </summary>
		public bool IsAlive(bool withChildren) => playing;
		IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		/// <summary>
		/// Both conversions assume an orthographic camera and ignore its rotation, unlike Unity,
		/// which also handles perspective and rotated cameras.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / pixelHeight - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * pixelWidth,
				((p.y - c.y) / (2f * orthographicSize) + 0.5f) * pixelHeight, p.z - c.z);
		}
	}

	public class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}
}
