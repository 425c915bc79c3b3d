using UnityEngine;
using System.Collections;

public class OutroGameController : GUIController {
	private GameObject credits;
	private ScreenFaderController fader;
	private bool isSkipActive = true;

    private void Awake()
    {
        Instance = this;
        if (!GameManagerScript.Instance){
            Instantiate(gameManagerPrefab);
        }

		GameManagerScript.Instance.StopMusic ();
		credits = GameObject.Find("CreditsObject");
		credits.SetActive(false);
		fader = transform.FindChild ("ScreenFader").GetComponent<ScreenFaderController>();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public override void ButtonClick(string name)
    {
		if(name.Equals("BtnSkip") && isSkipActive){
			isSkipActive = false;
			
			//Allow the screen to dim and go to sleep
			Screen.sleepTimeout = SleepTimeout.SystemSetting;

			//check if the previous scene is menu
			if(GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene"){
				GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
			}
			fader.goToNextScene("MainMenuScene");
		}
    }

	public void StartCredits(){
		credits.SetActive (true);
	}

	public void EndCredits(){
	}

    IEnumerator PlayRoarSound(float wait)
    {
        yield return new WaitForSeconds(wait);
    }

    IEnumerator LoadMainMenu(float wait)
    {
        yield return new WaitForSeconds(wait);
		
		//Allow the screen to dim and go to sleep
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		//check if the previous scene is menu
		if(GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene"){
			GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
		}
		fader.goToNextScene("MainMenuScene");
    }
}
