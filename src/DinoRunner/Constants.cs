/*
 * Holds the game's shared tuning values as statics, so any script can read them without an
 * instance. These cover scene names, save-file names, resource load paths, starting positions, bar
 * values, and power-up timings and drop chances. Two lookups turn an obstacle or pickup tag into
 * how much it changes the rage bar or the chase bar. A third lookup picks a random start marker
 * for one of two music tracks.
 */
namespace DinoRunner{
	public class Constants 
	{
		public const string GAME_SCENE_RUN = "RunnerScene";
		public const string GAME_SCENE_VS = "VSScene";
		public const string GAME_SCENE_MAINMENU = "MainMenuScene";
		public const string GAME_SCENE_INTRO = "IntroGameScene";
		public const string GAME_SCENE_OUTRO = "OutroGameScene";
		public const string GAME_SCENE_TUTORIALS = "TutorialsScene";
		public const string GAME_SCENE_CAVE = "CaveScene";
		public const string GAME_SCENE_SCORES = "ScoresScene";
		public const string GAME_SCENE_STORE = "StoreScene";
		public const string GAME_SCENE_SLOTMACHINE = "SlotMachine";
		public const string GAME_SCENE_LOADING = "LoadScene";
		public const string GAME_SCENE_SPLASHSCREEN = "SplashScreenScene";

		public const int VS_TYPE_POWER_BAR = 1;
		public const int VS_TYPE_CENTER_BAR = 2;

		/// <summary>
		/// Each file name begins with a slash, so it can be appended straight onto a directory path
		/// string with no separator added.
		/// </summary>
		public const string settingsFileName = "/settings.gd";
		public const string levelsFileName = "/levels.gd";
		public const string achievementsFileName = "/achievements.gd";
		
		public const float backgroundTileWidth = 20.48f;		
		public const float GameButtonSize = 1.5f;
		public const float GameButtonClickableWidth = 2.5f;
		public const float OutsidePlatformWidth = 0.7225f;
		public const float MiddlePlatformWidth = 1.5325f;
		public const float DestroyBoundaryX = 20.0f;

		/// <summary>
		/// Holds nine level numbers, the same count as the members of collectionObjects below.
		/// </summary>
		public static int[] collectionObjectsLevels = {3, 7,11,15,21,25,32,38,44};

		/// <summary>
		/// The two-argument Vector3 constructor leaves z at 0 in all of these positions.
		/// </summary>
		public static UnityEngine.Vector3 enemyChasingInitialPosition = new UnityEngine.Vector3(-15f, -2f);
		public static UnityEngine.Vector3 enemyChasingCutScene1Init = new UnityEngine.Vector3(-30f, -2f);

		public static UnityEngine.Vector3 enemyEscapingInitialPosition = new UnityEngine.Vector3(1f, -2f);

		public static UnityEngine.Vector3 heroStandardInitialPosition = new UnityEngine.Vector3(-9.5f, -2.5f);
		public static UnityEngine.Vector3 heroEscapeInitialPosition = new UnityEngine.Vector3(-6f, -2.5f);

		
		public const float MaxY = 40f;
		public const int maxLevelCount = 100;
		public const int EscapePlatfromLength = 30;
		public const float pixelToUnits = 100f;

		public const float initialRageBarValue = 0.0f;
		public const float initialRunBarValue = 30f;
		/// <summary>
		/// Unlike its neighbours this is a mutable static rather than a const, so it can be changed
		/// at runtime. Both tag lookups return its current value for "BoneCollect".
		/// </summary>
		public static float BONE_COLLECT_VALUE = 5f;
		public const int initialLifePoints = 3;
		
		/// <summary>
		/// Only the save path includes the Assets/Resources prefix. The load paths are relative to
		/// a Resources folder, which is the form Resources.Load expects.
		/// </summary>
		public const string SaveLevelsPath = "Assets/Resources/Levels/Level";
		public const string LoadLevelsPath = "Levels/Level";
		public const string LoadHeroesPath = "HeroStates/HeroState";
		public const string LoadPatternsCollectMeat = "PatternsCollectMeat/PatternCollectMeat";
		public const string LoadPatternsFearlessKiller = "PatternsFearlessKiller";
		public const string saveFileName = "/save_state.gd";

		public const string LoadVSEnemiesPath = "VSEnemies/";
		public const string LoadVSHeroPath = "HeroStates/VS_HeroState";
		
		public const float distanceRageBarChangeFactor = 0.05f;
		public const float distanceRunBarChangeFactor = 0.05f;
		public const float meatPoints = 10f;
		public const float bonusSecondsCount = 60f;
		public const float maxTimeBonus = 1000f;
		public const float MiddleScoreLimit = 0.6f;

		public static float[] bonusPrefabTimes = {20f, 60f};
		/// <summary>
		/// Read only by GetRandomSoundMarkerTime; one of these values is returned as the marker for
		/// the matching track.
		/// </summary>
		private static float[] musicMarkers1 = {0f, 16.251f, 31.232f, 48.715f, 69.1f, 90f, 140.2f, 130f, 150f};
		private static float[] musicMarkers2 = {0f, 10.56f, 17.632f, 24.68f, 33.504f, 37.4f, 47.623f, 61.776f, 68.805f, 75.923f};

		public const float SlowTimeLength = 10.0f;
		public const float SlowTimeRechargeTime = 15.0f;
		public const float ToughSkinRechargeTime = 15.0f;
		public const int maxLifePoints = 10;
		public const string game_icon = "https://fbcdn-photos-c-a.akamaihd.net/hphotos-ak-xaf1/t39.2081-0/p128x128/11057043_1549919775270201_1628860505_n.png";

		//heroState of PlatformerCharacter2D: prefab HeroStates/HeroState1..5
		public static class CharaterState
		{
			/// <summary>
			/// Integer codes for the hero's state; Normal starts at 1, not 0.
			/// </summary>
			public const int Normal = 1;
			public const int Fire = 2;
			public const int Poisoned = 3;
			public const int Bighead = 4;
			public const int Bumblebee = 5;
		}

		public const int SingleUsePowerUpPrizeInMeats = 1000;
		public const float FastFinishedLevelTime = 100f;
		
		//probabilities paraa powerups
		public const float magnetProbability = 0.01f;
		public const float scoreBoosterProbability = 0.01f;
		public const float fearlessKillerProbability = 0.01f;
		public const float unbeatableSprinterProbability = 0.01f;
		public const float lifePointProbability = 0.02f;
		
		/// <summary>
		/// Durations and recharge values are kept as floats so they combine directly with float
		/// timers.
		/// </summary>
		public const float boostersBaseDuration = 6f;
		public const float indestructibilityDuration = 15f;
		public const float timeBetweenAds = 1f;
		
		
		/// <summary>
		/// Returns the rage-bar change for a collided object's tag. Bones add BONE_COLLECT_VALUE,
		/// hazards subtract, and "Swamp" changes nothing. For example, "LavaStone" gives -50. An
		/// unlisted tag logs an error and returns 0, so the game keeps running with the bar
		/// unchanged.
		/// </summary>
		public static float getRageChangeValue(string tag){
			
			switch (tag) 
			{
				case "BoneCollect" : return BONE_COLLECT_VALUE;
				case "Ptero" :  return -5f;
				case "Stone" :  return -5f;
				case "Thorns" :  return -5f;
				case "BoneTunnel" :  return -5f;
				case "Geiser" :  return -2f;
				case "LavaGeiser" : return -50f;
				case "LavaStone" : return -50f;
				case "Swamp" :  return .0f;
				default: UnityEngine.Debug.LogError(tag + " not found in list of objects");return 0;
			}
		}

		/// <summary>
		/// Uses the same tags as getRageChangeValue but with different costs: "Geiser" is -5 here
		/// instead of -2, and "Swamp" is -2 instead of 0. An unlisted tag also logs an error and
		/// returns 0.
		/// </summary>
		public static float getChaseBarChangeValue(string tag){

			switch (tag) 
			{
			case "BoneCollect" : return BONE_COLLECT_VALUE;
			case "Ptero" :  return -5f;
			case "Stone" :  return -5f;
			case "Thorns" :  return -5f;
			case "BoneTunnel" :  return -5f;
			case "Geiser" :  return -5f;
			case "LavaGeiser" : return -50f;
			case "LavaStone" : return -50f;
			case "Swamp" :  return -2f;
			
			default: UnityEngine.Debug.LogError(tag + " not found in list of objects");return 0;
			}
		}
		
		
		/// <summary>
		/// Members take the default values 0 through 8 in the order listed.
		/// </summary>
		public enum collectionObjects
		{
			COLLECTION_EGG,       	
			COLLECTION_DIAMOND, 	
			COLLECTION_BIG_BONE, 	
			COLLECTION_FANG, 		
			COLLECTION_FEATHER,
			COLLECTION_LEAFS,			
			COLLECTION_AMMONITE,
			COLLECTION_SHELL,
			COLLECTION_RUBY		
		}
		
		//GET RANDOM SOUND TIME
		public static float GetRandomSoundMarkerTime(SoundNames soundName) {
			// Only the two listed tracks have markers; every other sound name returns 0.
			switch(soundName){
			case SoundNames.menuMusic_1: 
			// Random.Range with two int arguments excludes the upper bound, so the index is always
			// between 0 and Length-1. With nine markers that is 0 to 8, and the modulo then leaves
			// the index unchanged.
			return musicMarkers1[UnityEngine.Random.Range(0, musicMarkers1.Length) % musicMarkers1.Length];
			case SoundNames.runnerSceneMusic_1: 
			return musicMarkers2[UnityEngine.Random.Range(0, musicMarkers2.Length) % musicMarkers2.Length];
			
			default:
			return 0;
			}
		}
	}
}
