/*
 * Builds the scrolling list of achievement rows. Awake loads the row prefab from Resources and
 * calls tableGenerator, which destroys every AchievementRow in the scene and walks the shared
 * achievement list in order. For each selected entry it creates a row, works out its progress as a
 * percentage from the hero game state, switches the bar, prize and complete child objects, and
 * stacks the row below the previous one. One frame later assingChild records the first and last
 * rows. GetPrize calls tableGenerator again after a prize is taken, so the whole table is rebuilt
 * each time.
 */
using UnityEngine;
using System.Collections;

public class AchievementsTableGenerator : TableGenerator<AchievementRow> {

	// Use this for initialization
	void Awake () {
		rowPrefab = (AchievementRow)Resources.Load("Scores/achievement_row", typeof(AchievementRow));
		tableGenerator();
	}

	public void tableGenerator()
	{
		//remove old achievements
		AchievementRow[] achievements = GameObject.FindObjectsOfType<AchievementRow>();
		for(int i=0;i<achievements.Length;++i)
		{
			Destroy(achievements[i].gameObject);
		}

		GameManagerScript gms = GameManagerScript.Instance;

		//generate the new achievements
		Goal goal = Goal.NO_COLLISION;
		int childCount = 0;
		int tableOriginalIndex = 0;
		
		foreach(Achievement ach in gms.achievementsData.structure) 
		{
			// goal is updated only when a row is made, so a run of unobtained entries with the
			// same goal shows only its first entry; obtained entries appear only at rank 3.
			// Because goal starts as NO_COLLISION, an unobtained NO_COLLISION entry is skipped if
			// no row with another goal was shown before it.
			if((ach.Obtained == false && ach.goal_id != goal) || (ach.Obtained == true && ach.rank == 3)) {
				var go = GameObject.Instantiate(rowPrefab) as AchievementRow;
				go.achList = gms.achievementsData.structure;
				// tableOriginalIndex counts skipped entries too, so it is the entry's index in
				// structure; GetPrize uses it to find and update that entry.
				go.originalAchievIndex = tableOriginalIndex;
				go.original = ach;
				go.title = ach.title;
				go.name = ach.description;
				go.category = ach.type;
				// The row rank is one lower than the achievement rank; it is raised back for
				// obtained rows below.
				go.rank = ach.rank - 1;
				
				switch (ach.goal_id) {
				case Goal.MEAT:
					// Example: 30 meats collected against a goal_count of 60 gives 30 / 60 * 100 =
					// 50. A goal_count of 0 makes float division give infinity or NaN rather than
					// throw.
					go.progress = (float)gms.heroGameState.totalMeatsCollected / (float)ach.goal_count * 100f;
					break;
				case Goal.FRIEND:
					go.progress = (float)gms.heroGameState.friendsInvited / (float)ach.goal_count * 100f;
					break;
				case Goal.TROPHY:
					go.progress = (float)gms.heroGameState.trophiesCollected / (float)ach.goal_count * 100f;
					break;
				case Goal.ENEMY:
					go.progress = (float)gms.heroGameState.vsEnemiesKilled / (float)ach.goal_count * 100f;
					break;
				case Goal.NO_COLLISION:
					go.progress = (float)gms.heroGameState.perfectLevels / (float)ach.goal_count * 100f;
					break;
				case Goal.BOSS:
					go.progress = (float)gms.heroGameState.bossesKilled / (float)ach.goal_count * 100f;
					break;
				case Goal.SPEND:
					go.progress = (float)gms.heroGameState.meatsSpent / (float)ach.goal_count * 100f;
					break;
				case Goal.PASS_LVL:
					go.progress = (float)gms.heroGameState.levelsFinished / (float)ach.goal_count * 100f;
					break;
				case Goal.METERS:
					go.progress = gms.heroGameState.totalDistance / (float)ach.goal_count * 100f;
					break;
				case Goal.TIME:
					go.progress = (float)gms.heroGameState.fastFinishedLevels / (float)ach.goal_count * 100f;
					break;
				default:
					break;
				}
				
				//if progress is 100% turn off the progress bar
				if(go.progress >= 100f)
				{
					go.gameObject.transform.FindChild("bar/BackTexture").gameObject.SetActive(false);
					go.gameObject.transform.FindChild("bar/BarTexture").gameObject.SetActive(false);
					//if not obtained, turn on the get prize button
					if(ach.Obtained == false)
					{
						go.gameObject.transform.FindChild("bar/GetPrize").gameObject.SetActive(true);
					}
					//if obtained turn on complete texture
					if(ach.Obtained == true)
					{
						//increment the fang number for completed row
						go.rank = go.rank + 1;
						go.gameObject.transform.FindChild("bar/Complete").gameObject.SetActive(true);
					}
				}
			
				go.gameObject.transform.parent = gameObject.transform;
				// childCount is incremented after use, so with the default 3.5 and 2.5 the rows
				// sit at y 3.5, 1.0, -1.5 and so on.
				go.gameObject.transform.localPosition = new Vector2(0, zeroPosition - childCount++ * distance);
				go.GetComponent<AchievementRow>().Refresh();

				goal = ach.goal_id;
			}
			++tableOriginalIndex;
		}

		StartCoroutine(AssignCoroutine());
		
	}
	
	IEnumerator AssignCoroutine () {
		// Destroy only takes effect at the end of the frame, so waiting one frame keeps destroyed
		// rows out of the child count that assingChild reads.
		yield return 0; //wait one frame for Destroy completition
		assingChild();
	}
}
