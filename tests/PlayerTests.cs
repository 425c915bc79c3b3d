using System;
using System.IO;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The start as the player does it: its scene loader, the splash screen, the loading scene and the main menu.
	public class PlayerTests : PlayerTest
	{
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
