using UnityEngine;

/// <summary>
/// Frame time that does not depend on Time.timeScale, for what moves while the game is paused.
/// </summary>
public static class IndependentTime {

	private static int frame = -1;
	private static float lastTime;
	private static float delta;

	public static float deltaTime {
		get {
			if (frame != Time.frameCount) {
				float now = Time.realtimeSinceStartup;
				//counted from the previous frame only; a first use after a gap starts from zero
				delta = frame == Time.frameCount - 1 ? now - lastTime : 0f;
				frame = Time.frameCount;
				lastTime = now;
			}
			return delta;
		}
	}
}
