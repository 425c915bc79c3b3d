// Part of the stand-in for the Unity engine: Animator and legacy Animation. Nothing moves: they keep the parameters,
// triggers and state names the game sets, and report the state that was last played.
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
		public float speed { get; set; } = 1f;
		internal readonly Dictionary<string, (string method, float seconds)> clipEvents = new Dictionary<string, (string, float)>();
		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
			if (value && clipEvents.TryGetValue(name, out var e)) EngineHost.AnimationEvent(gameObject, e.method, e.seconds);
		}
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
		public void Play(string stateName) => Play(stateName, -1);
		public void Play(string stateName, int layer) { state = stateName; stateStart = Time.time; }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName, layer); stateStart = Time.time - normalizedTime; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { state = state, normalized = (Time.time - stateStart) * speed };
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
		public bool isPlaying => playing != null;
		public AnimationState this[string name] => State(name);
		AnimationState State(string name) => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
		public bool Play() { playing = states.Keys.FirstOrDefault() ?? ""; return true; }
		public bool Play(string name) { State(name).enabled = true; playing = name; return true; }
		public void Stop() { playing = null; foreach (var s in states.Values) s.enabled = false; }
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
	}
}
