// Part of the stand-in for the Unity engine: GameObject (components, activation, tags, messages, Find with blank placeholders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeFlag = true;
		internal bool blank;      // a placeholder or scene content: a component asked of it is attached blank
		internal bool isAsset;    // a prefab or resource: outside the scene, its scripts don't run
		internal bool persistent; // DontDestroyOnLoad
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transformComponent = new Transform();
			transformComponent.go = this;
			components.Add(transformComponent);
			isAsset = Runtime.creatingAssets > 0;
			if (!isAsset) Runtime.sceneObjects.Add(this);
		}

		public Transform transform => transformComponent;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws a UnityException for a tag that
		/// is not defined in its tag list.
		/// </summary>
		public string tag { get => tagName; set => tagName = value; }
		public int layer { get; set; }
		public bool CompareTag(string t) => tagName == t;

		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => !destroyed && !isAsset && activeFlag && (transformComponent.parentTransform == null || transformComponent.parentTransform.gameObject.activeInHierarchy);
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Runtime.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Runtime.Attach(this, type);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return blank ? Runtime.AttachBlank(this, type) : null;
		}
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>()
		{
			foreach (var go in Runtime.Tree(this))
				if (go.activeInHierarchy || go == this)
					foreach (var c in go.components) if (!c.destroyed && c is T t) return t;
			return blank ? (T)(object)Runtime.AttachBlank(this, typeof(T)) : default(T);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Runtime.Tree(this)
			.Where(go => includeInactive || go.activeInHierarchy || go == this)
			.SelectMany(go => go.components).Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
				foreach (var c in t.gameObject.components) if (!c.destroyed && c is T r) return r;
			return blank ? (T)(object)Runtime.AttachBlank(this, typeof(T)) : default(T);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			if (!Runtime.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		// Finds a scene object by name or path; where the unwritten scene would hold it, a blank placeholder is made once.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			var objects = Runtime.SceneObjects().Where(g => g.transformComponent.parentTransform == null || parts.Length == 1).ToList();
			// If no active object has the name, an inactive one is returned here, while Unity's
			// Find sees only active objects.
			GameObject found = objects.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy) ?? objects.FirstOrDefault(g => g.name == parts[0]);
			if (found == null) found = new GameObject(parts[0]) { blank = true };
			return parts.Length == 1 ? found : found.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			var found = Runtime.SceneObjects().FirstOrDefault(g => g.tagName == tag && g.activeInHierarchy)
				?? Runtime.SceneObjects().FirstOrDefault(g => g.tagName == tag);
			// With no active match this returns an inactive object or a new blank one, while Unity
			// returns only active objects and gives null when none has the tag.
			return found ?? new GameObject(tag == "MainCamera" ? "Main Camera" : tag) { blank = true, tagName = tag };
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Runtime.SceneObjects().Where(g => g.tagName == tag && g.activeInHierarchy).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
