// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, the Unity 4 shortcuts).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transformComponent;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.CompareTag(t);
		[Obsolete] public bool active { get => go.activeInHierarchy; set => go.SetActive(value); }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

		public Renderer renderer => go.renderer;
		public Rigidbody2D rigidbody2D => go.rigidbody2D;
		public Collider2D collider2D => go.collider2D;
		public AudioSource audio => go.audio;
		public Camera camera => go.camera;
		public Animation animation => go.animation;
		public ParticleSystem particleSystem => go.particleSystem;

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);

		internal virtual void FillBlank() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get => enabledFlag;
			set { if (enabledFlag == value) return; enabledFlag = value; if (this is MonoBehaviour) Runtime.Refresh(go); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, awaking, started, onEnabledSent;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Runtime.Invoke(this, methodName, value, out bool found) as IEnumerator;
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Runtime.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.root == routine);
		public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => c == routine);
		public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Runtime.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Runtime.CancelInvokes(this, methodName);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitingOn;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone => done;
		/// <summary>
		/// Only 0 or 1 in this stub, whereas Unity reports partial progress while an operation
		/// runs.
		/// </summary>
		public float progress => done ? 1f : 0f;
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset => loaded;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	/// <summary>
	/// Takes one type only in this stub; Unity's RequireComponent also has constructors for two and
	/// three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
