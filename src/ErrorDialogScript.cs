using UnityEngine;

/// <summary>
/// The "no connection" popup, shown when the store or Facebook can't be reached. A tap closes it.
/// </summary>
public class ErrorDialogScript : MonoBehaviour {

	public static void ShowErrorDialog() {
		Instantiate(Resources.Load<ErrorDialogScript>("ErrorDialog"));
	}

	void Update() {
		if (Finger.state == Finger.State.BEGAN) {
			Destroy(gameObject);
		}
	}
}
