/*
 * Every test starts the game through PlayerTest, changes levels or the Hero, saves, and starts
 * again, then drives the menu with Run commands and checks which objects are active, the manager's
 * state and the loaded scene. CurrentLevelNumber is static, so Dispose sets it back to 1 for the
 * next test.
 */
using System;
using System.Linq;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The main menu's jobs as the player does them: stages and levels, settings, the exit dialog, the achievement,
	// promotion and rate popups, and the way to the other scenes.
	public class MainMenuTests : PlayerTest
	{
		// From the start to the main menu, with the ads-button tutorial (which takes the first Back) closed.
		static void StartToMenu()
		{
			StartToMainMenu();
			// 120 frames let the tutorial appear before its close button is clicked.
			EngineHost.Step(120);
			Run("click CloseAdsButtonTutorial");
		}

		// Completes the first levels as won runs would, saves, and starts the game again.
		static void StartWithCompletedLevels(int count)
		{
			StartToMainMenu();
			// For example, count 9 marks gameLevelsArray[0] to [8] completed, the nine levels of
			// stage 1.
			for (int i = 0; i < count; i++) GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
			GameManagerScript.Instance.SaveGame();
			StartToMenu();
		}

		public override void Dispose()
		{
			GameManagerScript.CurrentLevelNumber = 1;
			base.Dispose();
		}

		/// <summary>
		/// transform.Find also reaches inactive children, so a hidden menu can still be checked.
		/// </summary>
		static GameObject Menu(string path) => GameObject.Find("GUI").transform.Find(path).gameObject;
		/// <summary>
		/// The named holder stays findable while its first child, the popup, is shown or hidden.
		/// </summary>
		static GameObject Popup(string name) => GameObject.Find(name).transform.GetChild(0).gameObject;
		static bool InScene(string name) => EngineHost.Objects.Any(go => go.name == name);

		[Fact]
		public void PlayOpensTheStagesAndTheArrowsStopAtTheEndsAndAtALockedStage()
		{
			// Nine completed levels open stage 2 and no more, so next stops at the locked stage 3
			// and prev stops at stage 1. The first Back closes the stage and the second leaves the
			// play menu for MenuStart.
			StartWithCompletedLevels(9);
			Run("click Play");
			Assert.True(Menu("MenuPlay/StagesLayout").activeSelf);
			Run("click Stage_2");
			Assert.Equal(stagesEnum.second, GameManagerScript.Instance.openStage);
			Assert.True(Menu("MenuPlay/LevelsLayout/Level_2_10").activeSelf);
			Run("click nextStageButton");
			Assert.Equal(stagesEnum.second, GameManagerScript.Instance.openStage);
			Run("click prevStageButton");
			Run("click prevStageButton");
			Assert.Equal(stagesEnum.first, GameManagerScript.Instance.openStage);
			Assert.True(Menu("MenuPlay/LevelsLayout/Level_1_1").activeSelf);
			Assert.False(Menu("MenuPlay/LevelsLayout/Level_2_10").activeSelf);
			Run("click Back");
			Assert.Equal(stagesEnum.none, GameManagerScript.Instance.openStage);
			Run("click Back");
			Assert.True(Menu("MenuStart").activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Theory]
		[InlineData(8, "Stage_2", stagesEnum.none)]
		[InlineData(9, "Stage_2", stagesEnum.second)]
		[InlineData(9, "Stage_3", stagesEnum.none)]
		[InlineData(45, "Stage_5", stagesEnum.fifth)]
		public void AStageOpensOnlyWhenTheLevelsBeforeItAreCompleted(int completed, string stage, stagesEnum opened)
		{
			// 8 completed levels leave stage 2 closed, 9 open it but not stage 3, and all 45 open
			// stage 5. LevelsLayout is active only while a stage is open.
			StartWithCompletedLevels(completed);
			Run("click Play");
			Run("click " + stage);
			Assert.Equal(opened, GameManagerScript.Instance.openStage);
			Assert.Equal(opened != stagesEnum.none, Menu("MenuPlay/LevelsLayout").activeSelf);
		}

		[Fact]
		public void AboutMediaAndTheExitDialogOpenAndBackOrExitNoCloseThem()
		{
			StartToMenu();
			Run("click About");
			Assert.True(Menu("AboutObject").activeSelf);
			Run("click Back");
			Assert.False(Menu("AboutObject").activeSelf);
			Run("click MediaButton");
			Assert.True(Menu("MediaButtons").activeSelf);
			Run("click Back");
			Assert.False(Menu("MediaButtons").activeSelf);
			Run("click NoSuchButton");
			Run("key Escape");
			Assert.True(Menu("ExitDialog").activeSelf);
			// The exit dialog pauses with timeScale 0, and ExitNo must set it back to 1.
			Assert.Equal(0, Time.timeScale);
			Run("click ExitNo");
			Assert.False(Menu("ExitDialog").activeSelf);
			Assert.Equal(1, Time.timeScale);
			Run("click Back");
			Run("click ExitYes");
			Assert.True(EngineHost.QuitRequested);
		}

		[Theory]
		[InlineData(0, "Level_1_1", Constants.GAME_SCENE_INTRO)]
		[InlineData(1, "Level_1_2", Constants.GAME_SCENE_RUN)]
		[InlineData(0, "Level_1_2", Constants.GAME_SCENE_MAINMENU)]
		public void AnUnlockedLevelStartsAndALockedOneDoesNothing(int completed, string level, string scene)
		{
			StartWithCompletedLevels(completed);
			// Set to 1 so that a refused click can be seen: the number stays 1 for the locked
			// Level_1_2, but becomes 1 or 2 when the clicked level is unlocked.
			GameManagerScript.CurrentLevelNumber = 1;
			Run("click Play");
			Run("click Stage_1");
			GUIController.Instance.ButtonClick(level);
			Assert.Equal(completed + 1, GameManagerScript.CurrentLevelNumber);
			// Level 1 first plays its intro, level 2 goes to the run, and the refused click stays
			// on the menu.
			Run("frames 90");
			Assert.Equal(scene, Application.loadedLevelName);
		}

		// The outro refused (levels incomplete) leaves the menu where it is, so level 1's intro still goes on to the run.
		[Fact]
		public void AfterARefusedOutroLevel1sIntroGoesOnToTheRun()
		{
			StartToMenu();
			Run("click MediaButton");
			Run("click m_OutroButton");
			Run("click Back");
			Run("click Play");
			Run("click Stage_1");
			Run("click Level_1_1");
			Run("frames 90");
			Assert.Equal(Constants.GAME_SCENE_INTRO, Application.loadedLevelName);
			// 700 frames let the intro end and move on to the run.
			EngineHost.Step(700);
			Assert.Equal(Constants.GAME_SCENE_RUN, Application.loadedLevelName);
		}

		[Fact]
		public void LeavingTheSettingsMenuSavesTheSettingsWhichTheNextStartReadsAndUses()
		{
			StartToMenu();
			Run("click Play");
			Run("click Settings");
			// Settings pressed in the play menu does not open the settings menu.
			Assert.False(Menu("MenuSettings").activeSelf);
			Run("click Back");
			var settings = GameManagerScript.Instance.settings;
			settings.MusicVolume = 0.2f;
			settings.EffectsVolume = 0.3f;
			settings.VibrationsEnabled = true;
			settings.CameraShakeEnabled = false;
			Run("click Settings");
			Assert.True(Menu("MenuSettings").activeSelf);
			// The 1500 frames let the menu's opening and closing finish; leaving saves the values
			// set directly above.
			Run("frames 1500");
			Run("click Back");
			Run("frames 1500");
			Assert.False(Menu("MenuSettings").activeSelf);

			StartToMainMenu();
			settings = GameManagerScript.Instance.settings;
			Assert.Equal((0.2f, 0.3f, true, false), (settings.MusicVolume, settings.EffectsVolume, settings.VibrationsEnabled, settings.CameraShakeEnabled));
			// The manager's first AudioSource takes the loaded music volume.
			Assert.Equal(0.2f, GameManagerScript.Instance.GetComponents<AudioSource>()[0].volume);
		}

		[Fact]
		public void NewAchievementsArePoppedUpOnceAndOkClosesThePopup()
		{
			StartToMainMenu();
			Hero.AddSlotMeats(2500);
			GameManagerScript.Instance.SaveHero();
			StartToMainMenu();
			Assert.True(Popup("AchievementsObject").activeSelf);
			Assert.Equal(new[] { "Meat Eater I", "Meat Eater II" }, UnityEngine.Object.FindObjectsOfType<AchievementRow>().Select(row => row.title).OrderBy(t => t));
			Run("click btnOk");
			Assert.False(Popup("AchievementsObject").activeSelf);
			Assert.Empty(EngineHost.Exceptions);

			StartToMainMenu();
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<AchievementRow>());
			Assert.Equal(2, GameManagerScript.Instance.achievementsData.structure.Count(a => a.wasShownToUser));
		}

		[Theory]
		[InlineData(600, 1, 1)]
		[InlineData(12000, 2, 3)]
		public void ThePopupListsAtMostTwoRowsButMarksEveryNewAchievementShown(int meats, int rows, int shown)
		{
			StartToMainMenu();
			Hero.AddSlotMeats(meats);
			GameManagerScript.Instance.SaveHero();
			StartToMainMenu();
			Assert.Equal(rows, UnityEngine.Object.FindObjectsOfType<AchievementRow>().Length);
			Assert.Equal(shown, GameManagerScript.Instance.achievementsData.structure.Count(a => a.wasShownToUser));
		}

		// The fifth game start with five levels completed: the popup offers a promo pack.
		static void StartToPromotion(int completed, int startsBefore, int lastPopupDay)
		{
			StartWithCompletedLevels(completed);
			// Written before the restart, which counts as the fifth start; -1 matches no day of
			// the month.
			Hero.gameStartsCounter = startsBefore;
			Hero.lastPopupDisplayDay = lastPopupDay;
			GameManagerScript.Instance.SaveHero();
			StartToMainMenu();
			Run("frames 60");
		}

		[Theory]
		[InlineData("btnBuyPromotion")]
		[InlineData("close_button")]
		public void ThePromotionPopupOffersAPackThatTheUnpaidBillerDoesNotGrant(string button)
		{
			// With the store unpaid, neither button grants meats or items.
			StartToPromotion(5, 4, -1);
			Assert.True(Popup("PromotionObject").activeSelf);
			string title = Popup("PromotionObject").transform.Find("TitleMain1").GetComponent<TypogenicText>().Text;
			Assert.Contains(title, new[] { "Starter Pack", "Medium Pack", "Mega Pack", "Power Pack", "Mega Power Pack" });
			Run("click " + button);
			Assert.False(Popup("PromotionObject").activeSelf);
			Assert.Equal((0, 0, 0, 0), (Hero.currentMeatsCollected, Hero.indestructibilityCount, Hero.superAttackCount, Hero.extraLifeCount));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Theory]
		[InlineData(5, 4, false, true)]
		[InlineData(4, 4, false, false)]
		[InlineData(5, 3, false, false)]
		[InlineData(5, 4, true, false)]
		public void ThePromotionComesOnTheFifthStartAfterFiveLevelsOnceADay(int completed, int startsBefore, bool shownToday, bool shown)
		{
			// It fails to show with only four levels completed, after only three earlier starts,
			// or when the popup already showed on today's day of the month.
			StartToPromotion(completed, startsBefore, shownToday ? DateTime.Now.Day : -1);
			Assert.Equal(shown, Popup("PromotionObject").activeSelf);
		}

		// Back on the menu after the given level.
		static void ReturnToMenuAfterLevel(int level)
		{
			// The main menu loads as if the player came back from this level.
			GameManagerScript.CurrentLevelNumber = level;
			Run("load " + Constants.GAME_SCENE_MAINMENU);
		}

		[Theory]
		[InlineData("RateUsYes", true, true)]
		[InlineData("RateUsNo", false, true)]
		[InlineData("DontShowRate", false, false)]
		public void TheRateDialogComesEveryThirdLevelUntilDontShowRate(string button, bool opensStore, bool comesAgain)
		{
			StartToMenu();
			ReturnToMenuAfterLevel(3);
			Assert.True(InScene("RateUsDialog(Clone)"));
			Run("click " + button);
			Assert.False(InScene("RateUsDialog(Clone)"));
			Assert.Equal(opensStore, EngineHost.OpenedUrls.Any(url => url.StartsWith("market://")));

			StartToMainMenu();
			ReturnToMenuAfterLevel(4);
			Assert.False(InScene("RateUsDialog(Clone)"));
			ReturnToMenuAfterLevel(6);
			Assert.Equal(comesAgain, InScene("RateUsDialog(Clone)"));
		}

		[Theory]
		[InlineData("CaveButton", Constants.GAME_SCENE_CAVE)]
		[InlineData("StoreButton", Constants.GAME_SCENE_STORE)]
		[InlineData("ScoreButton", Constants.GAME_SCENE_SCORES)]
		public void TheCaveStoreAndScoreButtonsLeaveForTheirScenes(string button, string scene)
		{
			StartToMenu();
			Run("click " + button);
			// 60 frames let the fade and the scene load finish.
			Run("frames 60");
			Assert.Equal(scene, Application.loadedLevelName);
		}

		[Theory]
		[InlineData(199, false)]
		[InlineData(200, true)]
		public void TheCaveBadgesShowWhenTheMeatsPayForSomething(int meats, bool shown)
		{
			// 200 meats pay for the first level of an ability, so 199 shows neither badge and 200
			// shows both.
			StartToMainMenu();
			Hero.AddSlotMeats(meats);
			GameManagerScript.Instance.SaveHero();
			StartToMainMenu();
			Assert.Equal(shown, Menu("Buttons_right/CaveButton/attention_1").activeSelf);
			Assert.Equal(shown, Menu("Btns/Buttons/CaveButton/attention_2").activeSelf);
		}
	}
}
