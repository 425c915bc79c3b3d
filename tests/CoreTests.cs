/*
 * Each test has its own temp save folder, set through UNITY_PERSISTENT_DATA_PATH, and an emptied
 * EngineHost whose scene loader records every scene name and builds only the objects the intro and
 * loading scenes need. StartGame stands for a relaunch: it empties the world and instantiates the
 * manager prefab again, and the checks then read what the manager loaded from the folder. Dispose
 * empties the host, unsets the variable and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The GameManager's save files, level unlocking and the scene change through the fader.
	public class CoreTests : IDisposable
	{
		/// <summary>
		/// The Guid keeps each test's saves apart, since the folder is deleted with all its
		/// contents in Dispose.
		/// </summary>
		readonly string saveFolder = Path.Combine(Path.GetTempPath(), "dino-core-" + Guid.NewGuid());
		readonly List<string> loadedScenes = new List<string>();
		readonly GameObject prefab;

		public CoreTests()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			EngineHost.Reset();
			// Every scene load passes through LoadScene, and other scenes stay empty.
			EngineHost.SceneLoader = LoadScene;
			prefab = EngineHost.Prefab("GameManager", typeof(GameManagerScript), typeof(AchievementData), typeof(GoogleAnalyticsV3));
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			Directory.Delete(saveFolder, true);
		}

		void LoadScene(string name)
		{
			loadedScenes.Add(name);
			if (name == Constants.GAME_SCENE_LOADING)
				EngineHost.SceneObject("LoadAsync", typeof(LoadAsyncController));
			if (name == Constants.GAME_SCENE_INTRO)
			{
				// The intro controller gets the manager prefab, so the manager can be made from
				// the intro.
				EngineHost.SceneObject("Main Camera", typeof(Camera), typeof(IntroGameController)).GetComponent<IntroGameController>().gameManagerPrefab = prefab;
				EngineHost.SceneObject("ScreenFader", typeof(ScreenFaderController));
			}
		}

		// A new start of the game: the world is emptied and the manager made again from its prefab.
		GameManagerScript StartGame()
		{
			EngineHost.Reset();
			UnityEngine.Object.Instantiate(prefab);
			return GameManagerScript.Instance;
		}

		[Fact]
		public void ANewGameStartsWithDefaultsAndASavedOneComesBack()
		{
			GameManagerScript manager = StartGame();
			Assert.Equal(45, manager.gameLevels.gameLevelsArray.Length);
			Assert.Equal(LevelStatuses.Unlocked, manager.gameLevels.gameLevelsArray[0].LevelStatus);
			Assert.Equal(LevelStatuses.Locked, manager.gameLevels.gameLevelsArray[1].LevelStatus);
			Assert.Equal(0.5f, manager.settings.MusicVolume);
			// Counts game starts: 1 on a new game, and 2 once the saved game is started again
			// below.
			Assert.Equal(1, manager.heroGameState.gameStartsCounter);
			Assert.Contains(manager.achievementsData.structure, a => a.goal_id == Goal.TIME);

			manager.heroGameState.AddSlotMeats(1234);
			manager.settings.MusicVolume = 0.2f;
			manager.SaveSettings();
			// as GetPrize does: the achievement is a struct, written back into the list
			Achievement achievement = manager.achievementsData.structure[0];
			achievement.Obtained = true;
			manager.achievementsData.structure[0] = achievement;
			manager.gameLevels.gameLevelsArray[0].bestScore = 777f;
			manager.SaveGame();

			manager = StartGame();
			Assert.Equal(1234, manager.heroGameState.currentMeatsCollected);
			Assert.Equal(0.2f, manager.settings.MusicVolume);
			Assert.True(manager.achievementsData.structure[0].Obtained);
			Assert.False(manager.achievementsData.structure[1].Obtained);
			Assert.Equal(777f, manager.gameLevels.gameLevelsArray[0].bestScore);
			Assert.Equal(2, manager.heroGameState.gameStartsCounter);
		}

		[Fact]
		public void WinningALevelOpensTheNextOneAfterTheSave()
		{
			GameManagerScript manager = StartGame();
			// Level number 1 is gameLevelsArray[0]; ResetLevel prepares the run before Win scores
			// it.
			GameManagerScript.CurrentLevelNumber = 1;
			manager.heroGameState.ResetLevel();

			// finished within the time limit: the full time bonus, short of three canines for level 1
			Assert.Equal(LevelProgress.TwoCanine, manager.heroGameState.Win(50f));
			// Only after this save does the restart find level 1 completed and level 2 unlocked;
			// level 3 stays locked.
			manager.SaveGame();

			manager = StartGame();
			GameLevel[] levels = manager.gameLevels.gameLevelsArray;
			Assert.Equal(LevelStatuses.Completed, levels[0].LevelStatus);
			Assert.Equal(LevelStatuses.Unlocked, levels[1].LevelStatus);
			Assert.Equal(LevelStatuses.Locked, levels[2].LevelStatus);
		}

		[Theory]
		[InlineData(false, Constants.GAME_SCENE_RUN)]
		[InlineData(true, Constants.GAME_SCENE_MAINMENU)]
		public void TheIntroGoesThroughTheLoadingSceneToTheLevelOrBackToTheMenu(bool fromMedia, string expected)
		{
			// playNextScene makes the intro load the loading scene, which goes on to the run or,
			// when the intro was opened from the media menu, back to the main menu. 120 frames
			// cover the fade and both loads.
			EngineHost.LoadScene(Constants.GAME_SCENE_INTRO);
			GameManagerScript.Instance.isMediaOpened = fromMedia;

			// what the intro animation does when it ends
			GameObject.Find("Main Camera").SendMessage("playNextScene");
			EngineHost.Step(120);

			Assert.Equal(new[] { Constants.GAME_SCENE_INTRO, Constants.GAME_SCENE_LOADING, expected }, loadedScenes.ToArray());
			Assert.Equal(expected, GameManagerScript.Instance.nextLoadedScene);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
