using UnityEngine;
using System.Collections.Generic;
using DinoRunner;

/// <summary>
/// Holds the level buttons of the play menu: one object "Level_stage_number" a level (number
/// counts from 1 over all stages, nine levels a stage), children of LevelsLayout, hidden until
/// the menu shows their stage.
/// </summary>
public class LevelsWidgetScript : MonoBehaviour {

	private Dictionary<string, GameObject> levels = new Dictionary<string, GameObject>();

	public Dictionary<string, GameObject> getLevels()
	{
		return levels;
	}

	public void loadLevels()
	{
		GameLevel[] levelsArr = GameManagerScript.Instance.gameLevels.gameLevelsArray;
		Transform levelsLayout = transform.Find("LevelsLayout");

		levels.Clear();
		for (int i = 0; i < levelsArr.Length; i++)
		{
			string levelName = "Level_" + (i / 9 + 1) + "_" + (i + 1);
			Transform level = levelsLayout.Find(levelName);

			if (level == null)
			{
				level = new GameObject(levelName).transform;
				level.parent = levelsLayout;
			}

			level.gameObject.SetActive(false);
			levels[levelName] = level.gameObject;
		}
	}
}
