using UnityEngine;

/// <summary>
/// A spinner shown while something loads: turns while it is enabled.
/// </summary>
public class LoadingIndicator : MonoBehaviour {

	public float degreesPerSecond = 360f;

	void Update() {
		transform.Rotate(new Vector3(0f, 0f, -degreesPerSecond * IndependentTime.deltaTime));
	}
}
