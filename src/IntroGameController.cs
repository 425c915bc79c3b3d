using UnityEngine;
using DinoRunner;

/// <summary>
/// The intro scene's controller, on "Main Camera": when the intro animation ends (AnimationIntroController sends
/// playNextScene) it goes back to the menu if the intro was opened there, else on to the first level.
/// </summary>
public class IntroGameController : GUIController {
	private ScreenFaderController fader;

	private void Awake()
	{
		Instance = this;
		if (!GameManagerScript.Instance){
			Instantiate(gameManagerPrefab);
		}
		fader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
	}

	public void playNextScene()
	{
		if (GameManagerScript.Instance.isMediaOpened) {
			fader.goToNextScene(Constants.GAME_SCENE_MAINMENU);
		} else {
			fader.goToNextScene(Constants.GAME_SCENE_RUN);
		}
	}
}
