using System;
using System.Linq;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The runner levels as the player plays them: from the menu into RunnerScene, the run to its win or death, the
	// power-ups and items, the power-ups offered before a run, the dialogs of the run and the way out.
	public class RunnerTests : PlayerTest
	{
		static RunnerGameController Runner => (RunnerGameController)GUIController.Instance;
		static CharacterBehaviourScript Dino => UnityEngine.Object.FindObjectOfType<CharacterBehaviourScript>();
		static bool Open(string dialog) => GameObject.Find("GUI").transform.Find(dialog).gameObject.activeSelf;
		static GameLevel Level(int number) => GameManagerScript.Instance.gameLevels.gameLevelsArray[number - 1];

		// From the main menu into a level of the first stage: the levels before it completed, and the save as arranged.
		static void StartLevel(int number, Action<HeroGameState> arrange = null)
		{
			StartToMainMenu();
			for (int i = 1; i < number; i++) Level(i).LevelStatus = LevelStatuses.Completed;
			arrange?.Invoke(Hero);
			GameManagerScript.Instance.SaveGame();
			Run("click Play");
			Run("click Stage_1");
			Run("click Level_1_" + number);
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_RUN && Dino);
		}

		// Steps the run until the condition holds; with jumps, the dino jumps each thorn bush it comes to.
		static void Until(Func<bool> done, bool jumps = false, int frames = 5000)
		{
			for (int frame = 0; frame < frames && !done(); frame++)
			{
				if (jumps && Dino && Dino.GetComponent<PlatformerCharacter2D>().grounded && EngineHost.Objects.Any(g => g.name == "Thorns(Clone)"
					&& g.activeInHierarchy && g.transform.position.x - Dino.transform.position.x is > 1f and < 4f))
					EngineHost.Key(KeyCode.Space);
				EngineHost.Step();
			}
			Assert.True(done());
		}

		[Fact]
		public void JumpingTheThornsWinsTheLevelAndOpensTheNextOneForGood()
		{
			StartLevel(1);
			Assert.Equal(Model.GameStates.State_Standard, Model.GAME_STATE);
			Until(() => Hero.currentState == HeroGameState.HeroStates.win, jumps: true);
			Until(() => Open("WinDialog"));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Hero.levelMeatsCollected > 5);
			Assert.Equal(LevelStatuses.Completed, Level(1).LevelStatus);
			Assert.Equal(LevelStatuses.Unlocked, Level(2).LevelStatus);
			float best = Level(1).bestScore;
			Assert.True(best > 1000);

			StartLevel(2);
			Until(() => Open("WinDialog"), jumps: true);
			StartToMainMenu();
			Assert.Equal(best, Level(1).bestScore);
			Assert.Equal(LevelStatuses.Completed, Level(2).LevelStatus);
			Assert.Equal(LevelStatuses.Unlocked, Level(3).LevelStatus);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARunLeftAloneLosesALifeAtEachThornBushUntilTheResurrectionDialogTimesOutToGameOver()
		{
			StartLevel(2);
			Until(() => Hero.currentLifePoints == 2);
			Assert.Equal(HeroGameState.HeroStates.alive, Hero.currentState);
			Until(() => Open("ResurrectionDialog"));
			Assert.Equal(HeroGameState.HeroStates.dead, Hero.currentState);
			Assert.Equal(0f, Time.timeScale);
			Until(() => Open("GameOverDialog"), frames: 400);
			Assert.False(Open("ResurrectionDialog"));
			int meats = Hero.currentMeatsCollected;
			Assert.True(meats > 0);
			StartToMainMenu();
			Assert.Equal(meats, Hero.currentMeatsCollected);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
