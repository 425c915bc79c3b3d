/*
 * Handles the prize button on an achievement row. Outside the main menu it claims the prize: it
 * marks the entry obtained and shown, logs an analytics event, adds the reward meats, saves, and
 * then blinks and rebuilds the table after 0.2 seconds. It also switches the attention marker to
 * match whether any prize is still waiting. On the main menu the button instead opens the scores
 * scene.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class GetPrize : MonoBehaviour {

	public BlinksManager blinkMan;

	private AchievementRow orig;

	public bool isMainMenu;
	private ScreenFaderController screenFader;
	
	void Start() {
		screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
		orig = gameObject.GetComponentInParent<AchievementRow>();

	}

	public void GetPrizeClick()
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		if(isMainMenu == false) 
		{
			// The rank is raised before cor reads it, so the blink matches the new rank.
			orig.rank = orig.rank + 1;
			int originalAchievIndex = orig.originalAchievIndex;
			
			//load the data
			GameManagerScript gms = GameManagerScript.Instance;
			Achievement achiev = gms.achievementsData.structure[originalAchievIndex];
			//and notify the user that it's achievement was obtained
			achiev.Obtained = true;
			achiev.wasShownToUser = true;
			//remove from structure and add it
			gms.achievementsData.structure.RemoveAt(originalAchievIndex);
			// Putting the entry back at the same index keeps the order, and so the row indexes, of
			// every other entry unchanged.
			gms.achievementsData.structure.Insert(originalAchievIndex, achiev);

			//send google analytics event
			if((GameManagerScript.Instance) != null) 
			{
				GameManagerScript.Instance.googleAnalytics.LogEvent("Achievement", 
				                                                    "Prize recived", 
				                                                    achiev.title, 
				                                                    achiev.rank);
			}
			
			//update the slot meats here
			gms.heroGameState.AddSlotMeats(achiev.reward_count);
			gms.SaveGame();
			StartCoroutine(cor());
			// anyPrizeToObtain also adds newly completed entries to the list of unlocked
			// achievements.
			if(GameManagerScript.Instance.achievementsData.anyPrizeToObtain()) {
				GameObject.Find("attention").SetActive(true);
			} else {
				GameObject.Find("attention").SetActive(false);
			}


		} else {
			TableSlider.isMainMenu = true;
			GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
			screenFader.goToNextScene("ScoresScene");
		}
	}
	
	private IEnumerator cor()
	{
		// Ranks of 3 or more play no blink.
		if(orig.rank < 3)
			blinkMan.Blink(orig.rank);
		yield return new WaitForSeconds(0.2f);
		// The rebuild destroys this row as well, so nothing after this step may rely on orig.
		GameObject.FindObjectOfType<AchievementsTableGenerator>().tableGenerator();
	}
	public void blink(int rank)
	{
		if(rank < 3)
			blinkMan.Blink(rank);
		
	}
}
