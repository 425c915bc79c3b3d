using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;

public class AchievementData : MonoBehaviour {

	public List<Achievement> structure;
	
	[System.Serializable]
	public class Serializer : ISerializable {
		public List<Achievement> structure;
		//a shortcat for us which makes us use List only
		public Achievement[] achievementsArray;
		
		//we implement two constructors
		//one used when deserializing stored data
		public Serializer(SerializationInfo info, StreamingContext ctxt) {
			achievementsArray = (Achievement[])info.GetValue("B", typeof(Achievement[]));
			structure = new List<Achievement> (achievementsArray);
		}
		
		//the other when we want it to serialize and store data
		public Serializer(AchievementData data) {
			structure = data.structure;
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext context) {
			achievementsArray = structure.ToArray ();
			info.AddValue ("B", achievementsArray);
		}
	}
	
	//this holds the new unlocked achievements
	public List<Achievement> newUnlockedAchievment = new List<Achievement>();
	public bool anyPrizeToObtain()
	{
		//load the user data
		HeroGameState heroGameState = GameManagerScript.Instance.heroGameState;
		bool anyPrize = false;

		//for every achievement
		foreach(Achievement ach in structure) {
			float progress = 0;
			//calculate it's progress
			switch(ach.goal_id) {
			case Goal.MEAT:
				progress = (float)heroGameState.totalMeatsCollected / (float)ach.goal_count * 100f;
				break;
			case Goal.FRIEND:
				progress = (float)heroGameState.friendsInvited / (float)ach.goal_count * 100f;
				break;
			case Goal.TROPHY:
				progress = (float)heroGameState.trophiesCollected / (float)ach.goal_count * 100f;
				break;
			case Goal.ENEMY:
				progress = (float)heroGameState.vsEnemiesKilled / (float)ach.goal_count * 100f;
				break;
			case Goal.NO_COLLISION:
				progress = (float)heroGameState.perfectLevels / (float)ach.goal_count * 100f;
				break;
			case Goal.BOSS:
				progress = (float)heroGameState.bossesKilled / (float)ach.goal_count * 100f;
				break;
			case Goal.SPEND:
				progress = (float)heroGameState.meatsSpent / (float)ach.goal_count * 100f;
				break;
			case Goal.PASS_LVL:
				progress = (float)heroGameState.levelsFinished / (float)ach.goal_count * 100f;
				break;
			case Goal.METERS:
				progress = heroGameState.totalDistance / (float)ach.goal_count * 100f;
				break;
			case Goal.TIME:
				progress = (float)heroGameState.fastFinishedLevels / (float)ach.goal_count * 100f;
				break;
			default:
				break;
			}
			//if it was not shown to the user 
			//it's progress is 100f 
			//and the user didn't obtained it's prize store it to another list for GUI display
			if(ach.wasShownToUser == false && ach.Obtained == false && progress >= 100f) 
			{
				if(!newUnlockedAchievment.Contains(ach))
				{
					newUnlockedAchievment.Add(ach);
				}
			}
			
			//if the achievement is not obtained and it's progress is 100f return true
			if(ach.Obtained == false && progress >= 100f)
			{
				anyPrize = true;
			}
		}
		return anyPrize;
	}
	
	/**
	 * This method Returns a list with all unlocked achievements the user should see at GUI
	 **/
	public List<Achievement> getListWithUnlockedAchievements()
	{
		return newUnlockedAchievment;
	}
	
	/*
	 * This should be called when the user was informed about the new achievements
	 * */
	public void clearUnlockedAchievementsList()
	{
		newUnlockedAchievment.Clear();
	}
}
