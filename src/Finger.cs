using UnityEngine;

/// <summary>
/// The one pointer the game reads: the first touch, or the mouse where there is no touch. It is read once a frame,
/// so every script sees the same state in a frame. With nothing pressed the state is ENDED.
/// </summary>
public static class Finger {

	public static class State {
		public const TouchPhase BEGAN = TouchPhase.Began;
		public const TouchPhase MOVED = TouchPhase.Moved;
		public const TouchPhase STATIONARY = TouchPhase.Stationary;
		public const TouchPhase ENDED = TouchPhase.Ended;
		public const TouchPhase CANCELED = TouchPhase.Canceled;
	}

	private static int frame = -1;
	private static TouchPhase _state = State.ENDED;
	private static Vector3 _position;

	public static TouchPhase state {
		get { Read(); return _state; }
	}

	//screen point
	public static Vector3 position {
		get { Read(); return _position; }
	}

	//world point
	public static Vector3 realPosition {
		get { return Camera.main.ScreenToWorldPoint(position); }
	}

	private static void Read() {
		if (frame == Time.frameCount) return;
		frame = Time.frameCount;
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			_state = touch.phase;
			_position = touch.position;
			return;
		}
		Vector3 mouse = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) _state = State.BEGAN;
		else if (Input.GetMouseButtonUp(0)) _state = State.ENDED;
		else if (Input.GetMouseButton(0)) _state = mouse == _position ? State.STATIONARY : State.MOVED;
		else _state = State.ENDED;
		_position = mouse;
	}
}
