/*
 * Makes sure a game manager exists by instantiating its prefab when none is present, hides the
 * loading indicator, and shows the achievements table on start.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour {
	public HighscoreTableGenerator highscoreObj;
	public LeaderboardTableGenerator leaderboardObj;
	public AchievementsTableGenerator achievementsObj;
	public LoadingIndicator indicator;
	public GameObject gameManagerPrefab;

	void Awake() {
		if(GameManagerScript.Instance == false)
		{
			GameObject.Instantiate(gameManagerPrefab);
		}
		indicator.enabled = false;
	}

	void Start() {
		achievementsObj.active = true;
	}

}
