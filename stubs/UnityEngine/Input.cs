// Part of the stand-in for the Unity engine: Input. The host queues what a finger, the mouse or a key does, one frame each
// (a key held for several frames is down on the first and up on the last).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal class FrameInput
		{
			public TouchPhase? touchPhase;
			public Vector2 position;
			public bool mouseDown, mouseUp;
			public KeyCode key;
			public bool keyDown = true, keyUp = true;
		}
		static readonly Queue<FrameInput> queue = new Queue<FrameInput>();
		static FrameInput current = new FrameInput();
		static bool mouseHeld;
		static Vector3 mouse;

		internal static void Queue(FrameInput f) => queue.Enqueue(f);
		internal static void Reset() { queue.Clear(); current = new FrameInput(); mouseHeld = false; mouse = Vector3.zero; }
		internal static void NextFrame()
		{
			current = queue.Count > 0 ? queue.Dequeue() : new FrameInput();
			if (current.touchPhase.HasValue) mouse = current.position;
			if (current.mouseDown) mouseHeld = true;
			if (current.mouseUp) mouseHeld = false;
		}

		// a device without a touch screen (keys, mouse) unless UNITY_TOUCH_SUPPORTED=1 plays a touch device
		public static bool touchSupported => Environment.GetEnvironmentVariable("UNITY_TOUCH_SUPPORTED") == "1";
		/// <summary>
		/// At most one touch is reported per frame here, while Unity counts every finger on the
		/// screen.
		/// </summary>
		public static int touchCount => current.touchPhase.HasValue ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch { position = current.position, phase = current.touchPhase.Value };
		}
		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 is ever held in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && current.mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && current.mouseUp;
		/// <summary>
		/// Only one key per frame can be down here, unlike Unity.
		/// </summary>
		public static bool GetKey(KeyCode key) => key != KeyCode.None && current.key == key;
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && current.keyDown;
		public static bool GetKeyUp(KeyCode key) => GetKey(key) && current.keyUp;
		public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
		public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
		public static bool GetKeyUp(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k);
	}
}
