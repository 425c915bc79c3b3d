using UnityEngine;

/// <summary>
/// The dino of the main menu (DinoContainer): comes in with show, leaves with its exit
/// animation on hide, and is gone at once with none.
/// </summary>
public class MainMenuDinoController : MonoBehaviour {

	public void show()
	{
		gameObject.SetActive(true);
		GetComponent<Animator>().SetTrigger("show");
	}

	public void hide()
	{
		GetComponent<Animator>().SetTrigger("hide");
	}

	public void none()
	{
		gameObject.SetActive(false);
	}
}
