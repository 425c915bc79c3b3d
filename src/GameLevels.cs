using System;
using DinoRunner;

/// <summary>
/// All levels of the game: 5 stages of 9 levels, only the first one open at first.
/// </summary>
[Serializable]
public class GameLevels
{
	public GameLevel[] gameLevelsArray;

	public GameLevels()
	{
		gameLevelsArray = new GameLevel[45];
		for (int i = 0; i < gameLevelsArray.Length; i++)
		{
			gameLevelsArray[i] = new GameLevel(i + 1);
		}
	}
}
