using UnityEngine;

/// <summary>
/// Base of each scene's GUI controller: the scene's buttons report their clicks to the current one.
/// </summary>
public class GUIController : MonoBehaviour {

	public static GUIController Instance;

	//made when a scene starts without the GameManager (started directly)
	public GameObject gameManagerPrefab;

	public static GUIController getInstance() {
		return Instance;
	}

	public virtual void ButtonClick(string name) {
	}

	//a rewarded ad for a resurrection was watched
	public virtual void CloseResurrectAds() {
	}

	public virtual void CloseResurrectAdsFailed() {
	}
}
