// Part of the stand-in for the Unity engine: the host's side of it. The player (stubs/Player) and the tests drive the
// engine through this class, as the Unity player would:
//   EngineHost.SceneLoader = name => { ... };   builds a scene's root objects and scripts (see SceneObject / Prefab)
//   EngineHost.LoadScene("SplashScreenScene");  loads a scene now (Application.LoadLevel does it at the end of the frame)
//   EngineHost.Step(n);                          runs n frames: Start, FixedUpdate + physics, Update, coroutines, Invoke, LateUpdate
//   EngineHost.Tap(x, y) / Drag(...) / Key(KeyCode)  input for the next frames
//   EngineHost.Reset();                          forgets every object, the time and the input (tests call it first)
// Logs go to EngineHost.Log (the console by default); exceptions thrown by scripts are logged and kept in Exceptions,
// as Unity logs them and goes on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> SceneLoader;
		public static TextWriter Log = Console.Out;
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static int Vibrations;
		public const float FrameTime = 1f / 60f;

		// A blank object of the scene: it stands for what the unwritten scene holds, so components asked of it are attached blank.
		public static GameObject SceneObject(string name, params Type[] components)
		{
			var go = new GameObject(name) { blank = true };
			foreach (var t in components) go.AddComponent(t);
			return go;
		}
		public static GameObject SceneObject(string name, Transform parent, params Type[] components)
		{
			var go = SceneObject(name);
			go.transform.SetParent(parent, false);
			foreach (var t in components) go.AddComponent(t);
			return go;
		}
		// A prefab: kept outside the scene, its scripts run only in the copies that Instantiate makes.
		public static GameObject Prefab(string name, params Type[] components)
		{
			Runtime.creatingAssets++;
			try
			{
				var go = new GameObject(name);
				foreach (var t in components) go.AddComponent(t);
				return go;
			}
			finally { Runtime.creatingAssets--; }
		}

		// An asset of the project at a Resources path (a prefab made with Prefab, a TextAsset): Resources.Load(path) gives it.
		public static void Resource(string path, Object asset) => Resources.assets[path] = asset;

		public static IEnumerable<GameObject> Objects => Runtime.SceneObjects();

		// An event of an animation clip that the unwritten scene holds: after the given seconds of game time the message
		// goes to the scripts on target, as Unity's animation events do.
		public static void AnimationEvent(GameObject target, string method, float seconds) => AnimationEvent(target, method, seconds, () => true);
		internal static void AnimationEvent(GameObject target, string method, float seconds, Func<bool> stillPlaying, object value = null) =>
			animationEvents.Add((target, method, Time.time + seconds, stillPlaying, value));
		static readonly List<(GameObject target, string method, float time, Func<bool> stillPlaying, object value)> animationEvents = new List<(GameObject, string, float, Func<bool>, object)>();
		// A clip of the Animator on target (a prefab's or a scene object's): played as the state or set as the trigger name,
		// after its length in seconds it sends its event method to the scripts on target.
		public static void AnimatorClip(GameObject target, string name, float seconds, string method) => AnimatorClip(target, name, seconds, (seconds, method, null));
		// A clip whose events come at the given seconds from its start, each with its parameter (null: none).
		public static void AnimatorClip(GameObject target, string name, float seconds, params (float time, string method, object value)[] events) =>
			target.GetComponent<Animator>().clips[name] = (seconds, events);
		// A state of the Animator on target that its controller is in while the bool parameter is true.
		public static void AnimatorState(GameObject target, string boolParameter, string state) =>
			target.GetComponent<Animator>().boolStates[boolParameter] = state;
		// The clip of the legacy Animation on target: while it plays, it moves target between two local positions and back,
		// one way in the given seconds.
		public static void AnimationClip(GameObject target, string name, float seconds, Vector3 from, Vector3 to) =>
			target.GetComponent<Animation>().Clip(name, seconds, from, to);
		public static void LoadScene(string name) => Runtime.LoadScene(name);

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}
		static float fixedAccumulator;
		static void Frame()
		{
			Time.frame++;
			Time.unscaled = FrameTime;
			Time.realtime += FrameTime;
			Time.delta = FrameTime * Time.timeScale;
			Time.scaledTime += Time.delta;
			Input.NextFrame();
			var behaviours = Behaviours();
			foreach (var mb in behaviours) if (!mb.started && Live(mb)) { mb.started = true; Runtime.Call(mb, "Start"); }
			fixedAccumulator += Time.delta;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Runtime.Call(mb, "FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
			}
			foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Runtime.Call(mb, "Update");
			Runtime.RunCoroutines(false);
			Runtime.RunInvokes();
			foreach (var e in animationEvents.Where(e => Time.time >= e.time).ToList())
			{
				animationEvents.Remove(e);
				if (e.target && e.target.activeInHierarchy && e.stillPlaying()) Runtime.Send(e.target, e.method, e.value);
			}
			foreach (var a in Animation.moving.ToList()) a.Sample(Time.delta);
			foreach (var mb in Behaviours()) if (mb.started && Live(mb)) Runtime.Call(mb, "LateUpdate");
			Runtime.RunCoroutines(true);
			foreach (var d in Runtime.toDestroy.ToList())
				if (Time.time >= d.time) { Runtime.toDestroy.Remove(d); Runtime.DestroyNow(d.obj); }
			if (Runtime.pendingScene != null)
			{
				string scene = Runtime.pendingScene;
				var op = Runtime.pendingOperation;
				Runtime.pendingScene = null; Runtime.pendingOperation = null;
				Runtime.LoadScene(scene);
				if (op != null) op.done = true;
			}
		}
		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabledFlag && mb.onEnabledSent && mb.gameObject.activeInHierarchy;
		static List<MonoBehaviour> Behaviours() =>
			Runtime.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// Input for the coming frames, as a finger or the mouse would give it (screen pixels).
		public static void Tap(float x, float y)
		{
			var p = new Vector2(x, y);
			Input.Queue(new Input.FrameInput { touchPhase = TouchPhase.Began, position = p, mouseDown = true });
			Input.Queue(new Input.FrameInput { touchPhase = TouchPhase.Ended, position = p, mouseUp = true });
		}
		// A finger pressed at x1 y1, moved to x2 y2 over the given frames and lifted there (screen pixels).
		public static void Drag(float x1, float y1, float x2, float y2, int frames) =>
			Drag(Enumerable.Range(0, frames + 2).Select(i => Math.Min(i, frames) / (float)frames)
				.Select(k => new Vector2(x1 + (x2 - x1) * k, y1 + (y2 - y1) * k)).ToArray());
		// A finger put down on the first point, moved through the others a frame each, and lifted on the last.
		public static void Drag(params Vector2[] points)
		{
			for (int i = 0; i < points.Length; i++)
				Input.Queue(new Input.FrameInput { touchPhase = i == 0 ? TouchPhase.Began : i < points.Length - 1 ? TouchPhase.Moved : TouchPhase.Ended,
					position = points[i], mouseDown = i == 0, mouseUp = i == points.Length - 1 });
		}
		// A key held for the given frames (pressed on the first, released on the last).
		public static void Key(KeyCode key, int frames = 1)
		{
			for (int i = 0; i < frames; i++) Input.Queue(new Input.FrameInput { key = key, keyDown = i == 0, keyUp = i == frames - 1 });
		}

		public static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		public static void Reset()
		{
			foreach (var go in Runtime.sceneObjects.Where(g => g.transformComponent.parentTransform == null).ToList()) Runtime.DestroyNow(go);
			Runtime.sceneObjects.Clear();
			Runtime.coroutines.Clear();
			Runtime.invokes.Clear();
			animationEvents.Clear();
			Animation.moving.Clear();
			Runtime.toDestroy.Clear();
			Runtime.pendingFill.Clear();
			Runtime.pendingScene = null;
			Runtime.pendingOperation = null;
			Resources.cache.Clear();
			Input.Reset();
			Physics2D.contacts.Clear();
			Time.Reset();
			fixedAccumulator = 0;
			Exceptions.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Vibrations = 0;
			Application.loadedLevel = "";
		}
	}
}
