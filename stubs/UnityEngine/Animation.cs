// Part of the stand-in for the Unity engine: Animator and legacy Animation. Nothing is drawn: they keep the parameters,
// triggers and state names the game sets, and report the state that was last played. The clips of the unwritten scene
// that the game's logic rests on are put in by the host (EngineHost.AnimatorClip, EngineHost.AnimationClip): an Animator
// clip (a state played, a trigger or a bool parameter set) sends its events (by default one at its end) when it has played
// to them, unless another state or clip was started before; a state the host names (EngineHost.AnimatorState) is reported
// while its bool parameter is true; a legacy clip moves its object there and back between two local positions while it
// plays.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;
		internal float normalized;
		public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
		public float normalizedTime => normalized;
		public float length => 1f;
	}

	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal string state = "";
		float stateStart;
		internal readonly Dictionary<string, (float length, (float time, string method, object value)[] events)> clips = new Dictionary<string, (float, (float, string, object)[])>();
		// states that the unwritten controller is in while a bool parameter is true (EngineHost.AnimatorState)
		internal readonly Dictionary<string, string> boolStates = new Dictionary<string, string>();
		int played;
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) { parameters[name] = value; if (value && clips.ContainsKey(name)) Begin(name); }
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetTrigger(string name) { parameters[name] = true; if (clips.ContainsKey(name)) Begin(name); }
		public void Play(string stateName) => Play(stateName, -1);
		public void Play(string stateName, int layer) { state = stateName; stateStart = Time.time; Begin(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName, layer); stateStart = Time.time - normalizedTime; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { state = boolStates.FirstOrDefault(b => parameters.TryGetValue(b.Key, out var on) && on is true).Value ?? state, normalized = (Time.time - stateStart) * speed / (clips.TryGetValue(state, out var c) ? c.length : 1f) };
		void Begin(string name)
		{
			int n = ++played;
			if (clips.TryGetValue(name, out var clip))
				foreach (var e in clip.events) EngineHost.AnimationEvent(gameObject, e.method, e.time, () => played == n, e.value);
		}
	}

	public class AnimationState
	{
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		internal Vector3 from, to;
		internal float length;
		public bool isPlaying => playing != null;
		public AnimationState this[string name] => State(name);
		AnimationState State(string name) => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
		internal static readonly HashSet<Animation> moving = new HashSet<Animation>();
		public bool Play() { playing = states.Keys.FirstOrDefault() ?? ""; if (length > 0f) moving.Add(this); return true; }
		public bool Play(string name) { State(name).enabled = true; playing = name; if (length > 0f) moving.Add(this); return true; }
		public void Stop() { playing = null; moving.Remove(this); foreach (var s in states.Values) { s.enabled = false; s.time = 0f; } }
		internal AnimationState Clip(string name, float seconds, Vector3 start, Vector3 end) { length = seconds; from = start; to = end; return State(name); }
		internal void Sample(float delta)
		{
			if (destroyed) { moving.Remove(this); return; }
			if (!gameObject.activeInHierarchy) return;
			var s = State(playing);
			s.time += delta * s.speed;
			float t = s.time / length % 2f;
			transform.localPosition = from + (to - from) * (t <= 1f ? t : 2f - t);
		}
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
	}
}
