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

		// On an Android device whose expansion file fails to load, the splash shows the download button, which tries again.
		[Fact]
		public void AFailedExpansionLoadShowsTheDownloadButtonWhichTriesAgain()
		{
			var log = new StringWriter();
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
			Directory.CreateDirectory(Path.Combine(saveFolder, "obb"));
			File.WriteAllText(Path.Combine(saveFolder, "obb", "main.1.com.example.dino.obb"), "data");
			try
			{
				EngineHost.Reset();
				EngineHost.Log = log;
				EngineHost.LoadScene(Constants.GAME_SCENE_SPLASHSCREEN);
				EngineHost.Step(120);
				Assert.True(GameObject.Find("DownloadButton").activeSelf);
				Run("click DownloadButton");
				EngineHost.Step(60);
				Assert.Equal(2, log.ToString().Split("MYLOG downloading").Length - 1);
				Assert.Equal(Constants.GAME_SCENE_SPLASHSCREEN, Application.loadedLevelName);
			}
			finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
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
