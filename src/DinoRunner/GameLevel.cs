using System;

namespace DinoRunner
{
	/// <summary>
	/// One level's state and results, saved with the levels file.
	/// </summary>
	[Serializable]
	public class GameLevel
	{
		public int LevelNumber;
		public LevelStatuses LevelStatus;
		public LevelProgress levelProgress;
		public float bestScore;
		public float bestTime;
		public float scoreLimit;
		public float timeLimit;
		public bool perfectLevel;
		public bool tutorialShowed;

		public GameLevel(int number)
		{
			LevelNumber = number;
			LevelStatus = number == 1 ? LevelStatuses.Unlocked : LevelStatuses.Locked;
			//three canines from this score (two from 60% of it); later levels ask for more
			scoreLimit = 1000f + 50f * number;
			//finishing within this many seconds gives the full time bonus
			timeLimit = 120f;
		}
	}
}
