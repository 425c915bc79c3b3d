/*
 * Switches between the highscore, leaderboard and achievement tables. Each tab method disables its
 * own button, resets the other two, shows only its table through TableAnimator.active and plays a
 * click. isGuiActive gates these methods and is cleared once back starts loading the main menu.
 * Escape closes the meat dialog when it is open and otherwise goes back.
 */
using UnityEngine;
using DinoRunner;

public class ScoreGUI : MonoBehaviour {

	private FacebookManager facebook = null;

	public TableAnimator highscoreObj;
	public TableAnimator leaderboardObj;
	public TableAnimator achievementsObj;

	public GUIManager highscoreButton;
	public GUIManager leaderboardButton;
	public GUIManager achievementButton;

	public string message;
	public string title;
	
	private bool isGuiActive = true;

	public void Awake() {
		facebook = FindObjectOfType<FacebookManager>();
		// Both branches call achievements, so the scene always opens on the achievements tab.
		if(TableSlider.isMainMenu){
			achievements();
		} else {
			achievements();
		}
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	public void scores() {
		if(isGuiActive) {
			highscoreButton.state = GUIManager.BUTTON_STATE.DISABLE;
			achievementButton.state = GUIManager.BUTTON_STATE.NORMAL;
			leaderboardButton.state = GUIManager.BUTTON_STATE.NORMAL;
			highscoreObj.active = true;
			leaderboardObj.active = false;
			achievementsObj.active = false;
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		}
	}
	
	public void leaderboard() {
		if(isGuiActive) {
			leaderboardButton.state = GUIManager.BUTTON_STATE.DISABLE;
			achievementButton.state = GUIManager.BUTTON_STATE.NORMAL;
			highscoreButton.state = GUIManager.BUTTON_STATE.NORMAL;
			highscoreObj.active = false;
			leaderboardObj.active = true;
			achievementsObj.active = false;
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		}
	}
	
	public void achievements() {
		if(isGuiActive) {
			achievementButton.state = GUIManager.BUTTON_STATE.DISABLE;
			leaderboardButton.state = GUIManager.BUTTON_STATE.NORMAL;
			highscoreButton.state = GUIManager.BUTTON_STATE.NORMAL;
			highscoreObj.active = false;
			leaderboardObj.active = false;
			achievementsObj.active = true;
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		}
	}

	/// <summary>
	/// Each click moves one step further: init, then login, then the invite.
	/// </summary>
	public void addFriend() {
		if	(!FB.IsInitialized) {
			facebook.FacebookInit();
		}else if (!FB.IsLoggedIn) {
			facebook.logUser();
		} else {
			facebook.inviteFriends();
		}
	}

	public void back() {
		if(isGuiActive) {
			//set the GUI to be inactive
			isGuiActive = false;
			//Load the main menu scene
			GameManagerScript.Instance.previouslyLoadedScene = "ScoresScene";
			FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");

		}
		// The click sound plays even when the GUI is inactive.
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);

	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			BackAction();
			return;
		}
	}
	
	void BackAction()
	{
		if(FindObjectOfType<PointsManager>().GetCurrentState() == PointsManager.guiStates.buyMeatsDialog)
		{
			FindObjectOfType<PointsManager>().closeMeatDialog();
		}
		else 
		{
			back();
		}
	}
}
