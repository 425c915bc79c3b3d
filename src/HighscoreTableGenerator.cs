/*
 * Lays out one row for each completed level in a two-column grid and keeps the attention marker in
 * step with whether any achievement prize is waiting. Rows are built in Start, after Awake has
 * loaded the prefab and found the marker.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class HighscoreTableGenerator : TableGenerator<HighscoreRow> {

	public int unlockedLevels = 0;
	GameObject attention;

	void Awake() {
		rowPrefab = (HighscoreRow)Resources.Load("Scores/higscore_row", typeof(HighscoreRow));
		attention = GameObject.Find("attention");

	}

	void Start () {
		tableGenerator();
	}

	public void checkForPrizes()
	{
		if(GameManagerScript.Instance.achievementsData.anyPrizeToObtain()) {
			attention.SetActive(true);
		} else {
			attention.SetActive(false);
		}
	}

	void Update() {
		// While S is held, the prize check runs every frame.
		if(Input.GetKey ("s")) {
			checkForPrizes();
		}
	}
	
	public void tableGenerator() {
		GameManagerScript gm = GameManagerScript.Instance;
		int counter = 0;
		int childCount = -1;
		for (; counter < gm.gameLevels.gameLevelsArray.Length; counter++)
		{
			// The loop stops at the first level that is not completed, so later completed levels
			// are not listed.
			if (gm.gameLevels.gameLevelsArray[counter].LevelStatus == LevelStatuses.Completed) {
				var go = GameObject.Instantiate(rowPrefab) as HighscoreRow;

				go.level = gm.gameLevels.gameLevelsArray[counter].LevelNumber;
				go.score = (int)gm.gameLevels.gameLevelsArray[counter].bestScore;
				go.time = (int) gm.gameLevels.gameLevelsArray[counter].bestTime;

				// Any other progress value leaves the rank the prefab had.
				switch (gm.gameLevels.gameLevelsArray[counter].levelProgress) {
				case LevelProgress.None:
					go.rank = 0;
					break;
				case LevelProgress.OneCanine:
					go.rank = 1;
					break;
				case LevelProgress.TwoCanine:
					go.rank = 2;
					break;
				case LevelProgress.ThreeCanine:
					go.rank = 3;
					break;
				default:
					break;
				}
				// Fangs.Awake has already run when the row was instantiated, so the rank is set
				// and refreshed here directly.
				go.gameObject.transform.FindChild("fangs").gameObject.GetComponent<Fangs>().rank = go.rank;
				go.gameObject.transform.FindChild("fangs").gameObject.GetComponent<Fangs>().RefreshFangs();

				float posx = 1.96f;
				if(counter % 2 == 0){
					++childCount;
					posx = -posx;
				}

				go.gameObject.transform.parent = gameObject.transform;
				go.gameObject.transform.localPosition = new Vector2(posx, zeroPosition - childCount * distance);
			} else {
				break;
			}
		}

		StartCoroutine(AssignCoroutine());
	}

	IEnumerator AssignCoroutine () {
		yield return 0; //wait one frame for Destroy completition
		assingChild();
	}
}
