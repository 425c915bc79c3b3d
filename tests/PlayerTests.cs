using System;
using System.IO;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The start as the player does it: its scene loader, the splash screen, the loading scene and the main menu.
	public class PlayerTests : IDisposable
	{
		readonly string saveFolder = Path.Combine(Path.GetTempPath(), "dino-player-" + Guid.NewGuid());

		public PlayerTests()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			EngineHost.Log = TextWriter.Null;
			Player.SceneLoader.Register();
		}

		public void Dispose()
		{
			EngineHost.Reset();
			EngineHost.Log = Console.Out;
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			Directory.Delete(saveFolder, true);
		}

		// Starts the game from its first scene and steps until the main menu has run its Start.
		static void StartToMainMenu()
		{
			EngineHost.Reset();
			EngineHost.LoadScene(Constants.GAME_SCENE_SPLASHSCREEN);
			for (int frame = 0; frame < 1000 && Application.loadedLevelName != Constants.GAME_SCENE_MAINMENU; frame++) EngineHost.Step();
			EngineHost.Step(5);
		}

		[Fact]
		public void TheSplashScreenLeadsThroughTheLoadingSceneToTheMainMenu()
		{
			StartToMainMenu();
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
			Assert.Empty(EngineHost.Exceptions);
			Assert.True(GameManagerScript.Instance.soundsLoaded);
			Assert.Same(GUIController.Instance, UnityEngine.Object.FindObjectOfType<MainMenuGUIController>());
			Assert.Equal(LevelStatuses.Unlocked, GameManagerScript.Instance.gameLevels.gameLevelsArray[0].LevelStatus);
		}

		[Fact]
		public void WhatTheGameSavedIsReadBackOnTheNextStart()
		{
			StartToMainMenu();
			GameManagerScript.Instance.heroGameState.AddSlotMeats(2500);
			GameManagerScript.Instance.SaveHero();

			StartToMainMenu();
			Assert.Equal(2500, GameManagerScript.Instance.heroGameState.currentMeatsCollected);
			Assert.Equal(2, GameManagerScript.Instance.heroGameState.gameStartsCounter);
		}
	}
}
