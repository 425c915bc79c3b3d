// Part of the stand-in for the Unity engine: the life cycle of scripts, messages by name, coroutines, Invoke,
// Instantiate's cloning, Destroy, scene loading through the host's loader, and the blank-scene rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static int creatingAssets, suspended;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
		internal static readonly List<Component> pendingFill = new List<Component>();
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		internal static IEnumerable<GameObject> SceneObjects() => sceneObjects.Where(g => !g.destroyed).ToList();
		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (var child in root.transformComponent.children.ToList())
				foreach (var go in Tree(child.gameObject)) yield return go;
		}

		// ---- messages by name (private and base-class methods too; the most derived declaration wins) ----
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(AnyInstance).Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) break;
			}
			methods[(type, name)] = m;
			return m;
		}
		internal static object Invoke(Component target, string name, object value, out bool found)
		{
			var m = FindMethod(target.GetType(), name);
			found = m != null;
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { EngineHost.ReportException(e.InnerException); return null; }
			catch (ArgumentException e) { EngineHost.ReportException(e); return null; }
		}
		internal static void Call(MonoBehaviour target, string name) => Invoke(target, name, null, out _);
		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (c.destroyed) continue;
				Invoke(c, name, value, out bool found);
				received |= found;
			}
			return received;
		}

		// ---- components and the life cycle ----
		internal static Component Attach(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponents<Component>().All(c => !req.m_Type0.IsInstanceOfType(c))) Attach(go, req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is ParticleSystem && !go.components.OfType<ParticleSystemRenderer>().Any()) Attach(go, typeof(ParticleSystemRenderer));
			if (go.blank)
			{
				if (suspended > 0) pendingFill.Add(c);
				else Fill(c, 0);
			}
			Refresh(go);
			return c;
		}
		static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
		{
			{ typeof(Renderer), typeof(SpriteRenderer) }, { typeof(Collider2D), typeof(BoxCollider2D) },
			{ typeof(Component), null }, { typeof(Behaviour), null }, { typeof(MonoBehaviour), null },
		};
		internal static Component AttachBlank(GameObject go, Type type)
		{
			if (concrete.TryGetValue(type, out var c)) type = c;
			if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform)) return null;
			// one script of a kind an object: none is attached beside a script that shares a game base class with it
			// (a scene's GUI holding RunnerGameController holds no other GUIController)
			if (go.components.Any(c => GameBases(c.GetType()).Any(b => b.IsAssignableFrom(type)))) return null;
			return Attach(go, type);
		}
		static IEnumerable<Type> GameBases(Type type)
		{
			for (Type t = type.BaseType; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) yield return t;
		}
		internal static Transform Placeholder(Transform parent, string name)
		{
			var go = new GameObject(name) { blank = true };
			go.transform.SetParent(parent, false);
			return go.transform;
		}

		static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		static IEnumerable<FieldInfo> GameFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(AnyInstance)) yield return f;
		}

		// A blank component gets what the unwritten scene would have given it: empty arrays and lists, blank references.
		internal static void Fill(Component c, int depth)
		{
			// Unity leaves an unassigned reference null, but here every serialized field that is
			// still null gets an empty value. Placeholder objects and components are made only
			// while depth is below 3, so chains of blank references stop after three levels. Asset
			// fields get a blank asset at any depth.
			c.FillBlank();
			foreach (var f in GameFields(c.GetType()).Where(Serialized))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t == typeof(string)) value = "";
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (t == typeof(GameObject)) value = depth < 3 ? Placeholder(c.transform, f.Name).gameObject : null;
				else if (typeof(Component).IsAssignableFrom(t)) value = depth < 3 ? BlankComponent(Placeholder(c.transform, f.Name).gameObject, t, depth + 1) : null;
				else if (typeof(Object).IsAssignableFrom(t)) value = BlankAsset(t, f.Name);
				else if (t.IsClass && !t.IsAbstract && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) value = Activator.CreateInstance(t);
				if (value != null) f.SetValue(c, value);
			}
		}
		static Component BlankComponent(GameObject go, Type type, int depth)
		{
			if (type == typeof(Transform)) return go.transform;
			if (concrete.TryGetValue(type, out var c)) type = c;
			if (type == null || type.IsAbstract) return null;
			go.blank = false;
			var comp = Attach(go, type);
			go.blank = true;
			Fill(comp, depth);
			return comp;
		}
		internal static Object BlankAsset(Type t, string name)
		{
			if (t == typeof(Sprite)) return new Sprite { name = name };
			if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(100, 100) { name = name };
			if (t == typeof(AudioClip)) return new AudioClip { name = name };
			if (t == typeof(Material)) return new Material { name = name };
			return null;
		}

		// Awake/OnEnable/OnDisable for every script below go, as their object and they become active or inactive.
		internal static void Refresh(GameObject go)
		{
			if (suspended > 0 || go.isAsset) return;
			foreach (var obj in Tree(go).ToList())
			{
				bool active = obj.activeInHierarchy;
				foreach (var mb in obj.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					if (active && !mb.awoken) { mb.awoken = mb.awaking = true; Call(mb, "Awake"); mb.awaking = false; }
					if (!obj.activeInHierarchy || mb.destroyed) { active = false; }
					// OnEnable follows the script's own Awake, also when that Awake adds a component
					if (active && mb.enabledFlag && !mb.onEnabledSent && !mb.awaking) { mb.onEnabledSent = true; Call(mb, "OnEnable"); }
					else if ((!active || !mb.enabledFlag) && mb.onEnabledSent)
					{
						mb.onEnabledSent = false;
						Call(mb, "OnDisable");
						if (!active) StopCoroutines(mb, c => true);
					}
				}
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				suspended++;
				GameObject copy;
				try
				{
					copy = CloneTree(source, null, map);
					copy.name = source.name + "(Clone)";
					if (position.HasValue) copy.transform.position = position.Value;
					if (rotation.HasValue) copy.transform.rotation = rotation.Value;
					foreach (var pair in map.ToList())
						if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				}
				finally { suspended--; }
				Refresh(copy);
				return map[original];
			}
			// MemberwiseClone makes a shallow copy, so a cloned Material shares its floats
			// dictionary with the original; Unity's Instantiate gives an independent copy.
			var clone = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			return clone;
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { blank = source.blank, activeFlag = source.activeFlag, tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(AnyInstance))
					if (!f.IsStatic && !f.IsLiteral && (engine || Serialized(f))) f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (value is Array a && !a.GetType().GetElementType().IsPrimitive)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is Array p) return p.Clone();
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Objects of serializable classes are returned as they are, so clone and original
			// share one instance, also inside copied lists. Unity gives the clone its own copy of
			// such fields.
			return value;
		}
		internal static void SetAsset(GameObject go, bool asset)
		{
			foreach (var g in Tree(go))
			{
				g.isAsset = asset;
				if (asset) sceneObjects.Remove(g); else if (!sceneObjects.Contains(g)) sceneObjects.Add(g);
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object obj, float delay = 0f) => toDestroy.Add((obj, Time.time + delay));
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// Unlike Unity, which refuses to destroy a Transform and logs an error, this stub lets
			// a Transform pass both branches below, so it is only marked destroyed.
			if (obj is GameObject go)
			{
				var all = Tree(go).ToList();
				go.activeFlag = false;
				Refresh(go);
				foreach (var g in all)
				{
					foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken) Call(mb, "OnDestroy");
					foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) Forget(m); }
					g.destroyed = true;
					sceneObjects.Remove(g);
				}
				go.transform.parentTransform?.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnabledSent) { mb.onEnabledSent = false; Call(mb, "OnDisable"); }
					if (mb.awoken) Call(mb, "OnDestroy");
					Forget(mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void Forget(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
			}
			if (routine == null || co.done) { co.done = true; return co; }
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { co.done = true; coroutines.Remove(co); }
		}
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineHost.ReportException(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingOn = y;
				co.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) return false;
			switch (co.waitingOn)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeTime;
				case Coroutine other: return !endOfFrame && other.done;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				case WWW www: return !endOfFrame && www.isDone;
				default: return !endOfFrame && Time.frameCount >= co.resumeFrame;
			}
		}
		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToList()) if (Ready(co, endOfFrame)) Advance(co);
		}
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		internal static void CancelInvokes(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		internal static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				// The found flag from Call is discarded, so a method name that does not exist is
				// skipped without a message; Unity logs an error for it.
				if (!i.owner.destroyed) Call(i.owner, i.method);
			}
		}

		// ---- scenes ----
		internal static void LoadScene(string name)
		{
			foreach (var go in SceneObjects().Where(g => g.transformComponent.parentTransform == null && !g.persistent).ToList()) DestroyNow(go);
			toDestroy.RemoveAll(d => d.obj.destroyed);
			Application.loadedLevel = name;
			Debug.Log("[scene] " + name);
			suspended++;
			try
			{
				if (EngineHost.SceneLoader == null) Debug.LogError("No scene loader is registered");
				else EngineHost.SceneLoader(name);
				foreach (var c in pendingFill.ToList()) if (!c.destroyed) Fill(c, 0);
				pendingFill.Clear();
			}
			finally { suspended--; }
			foreach (var go in SceneObjects().Where(g => g.transformComponent.parentTransform == null).ToList()) Refresh(go);
		}
	}
}
