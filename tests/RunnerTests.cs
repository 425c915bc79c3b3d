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

		public override void Dispose()
		{
			Unibiller.storePays = item => false;
			GameManagerScript.IsResumedOrRessurect = false;
			GameManagerScript.BOSS_VS = 0;
			var ex = EngineHost.Exceptions.ToList();
			base.Dispose();
			Assert.Empty(ex.Select(e => e.ToString()));
		}

		// From the main menu into a level: the levels before it completed, and the save as arranged.
		static void StartLevel(int number, Action<HeroGameState> arrange = null, int seed = 1)
		{
			StartToMainMenu();
			for (int i = 1; i < number; i++) Level(i).LevelStatus = LevelStatuses.Completed;
			arrange?.Invoke(Hero);
			GameManagerScript.Instance.SaveGame();
			UnityEngine.Random.seed = seed;
			Run("click Play");
			Run("click Stage_" + ((number - 1) / 9 + 1));
			Run("click Level_" + ((number - 1) / 9 + 1) + "_" + number);
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_RUN && Dino);
			EngineHost.Step();
		}

		// Steps the run until the condition holds; with jumps, the dino jumps each thorn bush it comes to, eats each runner
		// enemy and crouches under each pterodactyl; with hops, it jumps again each time it lands.
		static void Until(Func<bool> done, bool jumps = false, int frames = 5000, bool hops = false)
		{
			for (int frame = 0; frame < frames && !done(); frame++)
			{
				if (Dino && Dino.GetComponent<PlatformerCharacter2D>().grounded && (hops || jumps && Near("Thorns", 1f, 4f)))
					EngineHost.Key(KeyCode.Space);
				else if (jumps && Dino && Near("EnemyRunner", 0f, 1.5f)) EngineHost.Key(KeyCode.Z);
				else if (jumps && Dino && Near("Pterodactyl", -1f, 6f)) EngineHost.Key(KeyCode.C);
				EngineHost.Step();
			}
			Assert.True(done());
		}

		static void Die() => Until(() => Open("ResurrectionDialog"));
		// Whether an object of the pool (a thorn bush, a runner enemy, a pterodactyl) is between min and max ahead of the dino.
		static bool Near(string name, float min, float max) => EngineHost.Objects.Any(g => g.name == name + "(Clone)" && g.activeInHierarchy
			&& g.transform.position.x - Dino.transform.position.x > min && g.transform.position.x - Dino.transform.position.x < max);

		[Fact]
		public void JumpingTheThornsWinsTheLevelAndOpensTheNextOneForGood()
		{
			StartLevel(1);
			Until(() => Hero.currentState == HeroGameState.HeroStates.win, jumps: true);
			Assert.Equal(100f, GameObject.Find("RageBar").GetComponent<BarScript>().CurrentValue);
			Until(() => Open("WinDialog"));
			Assert.Equal(0f, Time.timeScale);
			var dialog = GameObject.Find("WinDialog").GetComponent<ScoreDialogScript>();
			Until(() => dialog.teeths.Cast<Transform>().Count(t => t.GetComponent<SpriteRenderer>().sprite == dialog.toothOn) == (int)Level(1).levelProgress);
			Assert.Equal("Score " + Hero.currentScore, dialog.scoreText.Text);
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
		}

		[Fact]
		public void ARunLeftAloneLosesALifeAtEachThornBushUntilTheResurrectionDialogTimesOutToGameOver()
		{
			StartLevel(2);
			Until(() => Hero.currentLifePoints == 2);
			Assert.Equal(HeroGameState.HeroStates.alive, Hero.currentState);
			Die();
			Assert.Equal(HeroGameState.HeroStates.dead, Hero.currentState);
			Assert.Equal(0f, Time.timeScale);
			Until(() => Open("GameOverDialog"), frames: 400);
			Assert.False(Open("ResurrectionDialog"));
			int meats = Hero.currentMeatsCollected;
			Assert.True(meats > 0);
			StartToMainMenu();
			Assert.Equal(meats, Hero.currentMeatsCollected);
		}

		// On a touch device the screen's left edge is the jump zone; the middle of the screen controls nothing.
		[Theory]
		[InlineData(40f, true)]
		[InlineData(640f, false)]
		public void OnATouchDeviceATapInTheJumpZoneJumps(float x, bool jumps)
		{
			StartLevel(2);
			var body = Dino.GetComponent<PlatformerCharacter2D>();
			Until(() => body.grounded);
			Environment.SetEnvironmentVariable("UNITY_TOUCH_SUPPORTED", "1");
			try
			{
				EngineHost.Tap(x, 360f);
				EngineHost.Step(5);
				Assert.Equal(jumps, !body.grounded);
			}
			finally { Environment.SetEnvironmentVariable("UNITY_TOUCH_SUPPORTED", null); }
		}

		[Fact]
		public void TimeSlowSlowsTheRunForTenSecondsOnlyWhenChargedThenRecharges()
		{
			StartLevel(2, hero => hero.enableTimeSlow());
			Run("click ButtonTimeSlow");
			Assert.Equal(1f, Time.timeScale);
			var button = Runner.timeSlowPowerUp;
			Until(() => button.currentValue == button.maxValue, jumps: true);
			float slowedAt = Time.time;
			Run("click ButtonTimeSlow");
			Assert.Equal(0.5f, Time.timeScale);
			Until(() => Time.timeScale == 1f, jumps: true);
			Assert.Equal(10f, Time.time - slowedAt, 1);
			Assert.True(button.currentValue < button.maxValue);
		}

		// A power-up bar unloaded (as the lobby shows it) stops at its end and shows the power-up available again.
		[Fact]
		public void AnUnloadedPowerUpBarStopsAtItsEnd()
		{
			StartLevel(2, hero => hero.enableTimeSlow());
			var button = Runner.timeSlowPowerUp;
			button.startUnloading(1f);
			Until(() => button.transform.Find("Symbol").GetComponent<SpriteRenderer>().color == Color.white, frames: 120);
			Assert.InRange(button.currentValue, 0f, button.maxValue);
		}

		[Fact]
		public void ATapOnImmortalityUsesAnItemAndTheDinoRunsThroughTheThornsWhileNoItemLeftRefusesIt()
		{
			StartLevel(2);
			Run("tap 1202 641");
			Assert.False(Hero.isIndestructibilityWorking());

			StartLevel(2, hero => hero.AddSlotIndestructibility(2));
			Run("tap 1202 641");
			Assert.True(Hero.isIndestructibilityWorking());
			Assert.Equal(1, Hero.indestructibilityCount);
			Until(() => Dino.transform.position.x > 62f);
			Assert.Equal(3, Hero.currentLifePoints);
		}

		// A hit costs a life point, unless indestructibility is on or the tough skin is charged; lava kills at once.
		[Theory]
		[InlineData("Thorns", false, 0, 2)]
		[InlineData("Thorns", true, 0, 3)]
		[InlineData("Thorns", false, 1, 3)]
		[InlineData("Lava", false, 0, 0)]
		public void HitsCostLifePoints(string tag, bool indestructible, int toughSkin, int lives)
		{
			StartLevel(2, hero => hero.AddSlotIndestructibility(1));
			Hero.SetIndestructibility(indestructible);
			Hero.hitsToAvoid = toughSkin;
			Hero.GetHit(tag);
			Assert.Equal(lives, Hero.currentLifePoints);
			Assert.Equal(0, Hero.hitsToAvoid);
			Assert.Equal(lives == 0, Hero.currentState == HeroGameState.HeroStates.dead);
		}

		[Fact]
		public void TheToughSkinIsChargedForAHitFifteenSecondsAfterTheStart()
		{
			StartLevel(2, hero => hero.enableToughSkin());
			float start = Time.time;
			Until(() => Hero.hitsToAvoid == 1, jumps: true);
			Assert.Equal(15f, Time.time - start, 0);
		}

		[Theory]
		[InlineData(BonusCollectScript.Bonuses.Magnet)]
		[InlineData(BonusCollectScript.Bonuses.ScoreBooster)]
		[InlineData(BonusCollectScript.Bonuses.FearlessKiller)]
		[InlineData(BonusCollectScript.Bonuses.LifePoint)]
		public void ABonusEatenTakesEffect(BonusCollectScript.Bonuses bonus)
		{
			StartLevel(2);
			Runner.EatBonus(bonus);
			EngineHost.Step();
			Hero.collectMeats();
			Assert.Equal(bonus == BonusCollectScript.Bonuses.ScoreBooster ? 2 : 1, Hero.levelMeatsCollected);
			Assert.Equal(bonus == BonusCollectScript.Bonuses.LifePoint ? 4 : 3, Hero.currentLifePoints);
			Assert.Equal(bonus == BonusCollectScript.Bonuses.Magnet, UnityEngine.Object.FindObjectOfType<MagnetScript>() != null);
			Assert.Equal(bonus == BonusCollectScript.Bonuses.FearlessKiller, Runner.specialPlatfrom);
		}

		[Fact]
		public void BeforeARunThePowerUpsAreOfferedForMeatsOrMoney()
		{
			StartLevel(4, hero => hero.AddSlotMeats(2500));
			Assert.True(Open("PowerUpBuyDialoginGame"));
			Assert.Equal(0f, Time.timeScale);
			Run("call PowerUpBuyDialoginGame BuyForMeatDoubleJumpClick");
			Run("call PowerUpBuyDialoginGame BuyForMeatDoubleJumpClick");
			Assert.Equal((2, HeroGameState.PowerUpState.limited, 500), (Hero.doubleJumpCount, Hero.doubleJumpState, Hero.currentMeatsCollected));
			Run("call PowerUpBuyDialoginGame BuyForMeatDoubleJumpClick");
			Assert.Equal((2, 500), (Hero.doubleJumpCount, Hero.currentMeatsCollected));

			Run("call PowerUpBuyDialoginGame BuyForMoneyDoubleJumpClick");
			Assert.True(Open("PowerUpBuyDialoginGame"));
			Assert.Equal(HeroGameState.PowerUpState.limited, Hero.doubleJumpState);

			Run("click backFromPowerUps");
			Assert.False(Open("PowerUpBuyDialoginGame"));
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Runner.doubleJumpPowerUp.gameObject.activeSelf);
		}

		// The run asks for the dialog only when the dialog has a power-up to show: double jump from level 4, tough skin
		// from level 8, time slow from level 18, each while it is not unlimited.
		[Theory]
		[InlineData(7, false, true, true)]
		[InlineData(7, true, false, false)]
		[InlineData(16, true, true, false)]
		public void ThePowerUpDialogComesOnlyWithAPowerUpToOffer(int level, bool doubleJumpOwned, bool toughSkinOwned, bool offered)
		{
			StartLevel(level, hero => { if (doubleJumpOwned) hero.enableDoubleJump(); if (toughSkinOwned) hero.enableToughSkin(); });
			Assert.Equal(offered, Open("PowerUpBuyDialoginGame"));
			Assert.Equal(offered ? 0f : 1f, Time.timeScale);
		}

		[Fact]
		public void AfterDeathAnExtraLifeOrAnAdResurrectsWhileTheUnpaidRescueLeavesTheDialog()
		{
			StartLevel(2, hero => hero.AddSlotExtraLife(1));
			Die();
			Run("click BtnResDialogExtraLife");
			Assert.Equal((HeroGameState.HeroStates.alive, 3, 0, 1f), (Hero.currentState, Hero.currentLifePoints, Hero.extraLifeCount, Time.timeScale));

			Hero.GetHit("Lava");
			Die();
			Assert.True(GameObject.Find("BtnResDialogResurrection").activeSelf);
			Run("click BtnResDialogResurrection");
			Assert.True(Open("ResurrectionDialog"));
			Assert.True(GameObject.Find("BtnResDialogGetFree").activeSelf);
			Run("click BtnResDialogGetFree");
			Assert.Equal((HeroGameState.HeroStates.alive, 1), (Hero.currentState, GameManagerScript.Instance.resurrectAdsCounter));
		}

		[Fact]
		public void PauseStopsTheRunAndItsSoundsAndTheSettingsChosenThereAreSaved()
		{
			StartLevel(2);
			Run("click ButtonPause");
			Assert.Equal((0f, true), (Time.timeScale, Open("PauseDialog")));
			Assert.DoesNotContain(GameManagerScript.Instance.GetComponents<AudioSource>(), source => source.isPlaying);
			Run("click Settings");
			Assert.True(Open("SettingsDialog"));
			GameManagerScript.Instance.settings.MusicVolume = 0.2f;
			Run("click OKSettings");
			Assert.True(Open("PauseDialog"));
			Run("click ResumeGame");
			Assert.Equal((1f, false), (Time.timeScale, Open("PauseDialog")));
			Assert.True(GameManagerScript.Instance.GetComponents<AudioSource>()[0].isPlaying);

			Until(() => Hero.rageBarValue > 10f);
			Run("click RepeatLevel");
			Assert.True(Hero.rageBarValue < 1f);
			StartToMainMenu();
			Assert.Equal(0.2f, GameManagerScript.Instance.settings.MusicVolume);
		}

		// Leaving the run: to the Cave while a new dino waits there, else to the levels in the main menu.
		[Theory]
		[InlineData(false, Constants.GAME_SCENE_MAINMENU)]
		[InlineData(true, Constants.GAME_SCENE_CAVE)]
		public void MenuLevelsLeavesForTheMenuOrForTheCaveWhereANewDinoWaits(bool newDino, string scene)
		{
			StartLevel(2, hero => hero.setNewDinoUnlocked(newDino));
			Run("click ButtonPause");
			Run("click MenuLevels");
			Until(() => Application.loadedLevelName == scene);
			Assert.Equal(Constants.GAME_SCENE_RUN, GameManagerScript.Instance.previouslyLoadedScene);
		}

		// A win completes the level and rates it by its score (the time bonus and 10 a bone) against the level's limit;
		// only a better score replaces the best one.
		[Theory]
		[InlineData(100f, 10, LevelProgress.ThreeCanine)]
		[InlineData(100f, 0, LevelProgress.TwoCanine)]
		[InlineData(200f, 5, LevelProgress.OneCanine)]
		public void AWinIsRatedByItsScoreAndKeepsTheBestScore(float seconds, int bones, LevelProgress canines)
		{
			StartToMainMenu();
			GameManagerScript.CurrentLevelNumber = 2;
			Hero.ResetLevel();
			Hero.collectMeats(1);
			Hero.Win(50f);
			float best = Level(2).bestScore;
			Hero.ResetLevel();
			for (int i = 0; i < bones; i++) Hero.collectMeats(1);
			Assert.Equal(canines, Hero.Win(seconds));
			Assert.Equal(Math.Max(best, Hero.currentScore), Level(2).bestScore);
			Assert.Equal((LevelStatuses.Completed, 1), (Level(2).LevelStatus, Hero.levelsFinished));
		}

		// Escape (Android's back key) does what the open dialog's way out does.
		[Theory]
		[InlineData(null, "PauseDialog")]
		[InlineData("ButtonPause", null)]
		[InlineData("Settings", "PauseDialog")]
		[InlineData("death", "GameOverDialog")]
		public void EscapeGoesOneStepBack(string before, string open)
		{
			StartLevel(2);
			if (before == "Settings") Run("click ButtonPause");
			if (before == "death") Die();
			else if (before != null) Run("click " + before);
			Run("key Escape");
			Assert.Equal(open != null, open != null && Open(open));
			Assert.Equal(open != null ? 0f : 1f, Time.timeScale);
		}

		// A level's random spawners of obstacles and collectibles spawn on its platforms, again and again, as the spawn mode
		// lets them: everything in the default mode, collectibles but no obstacles with the ornaments.
		[Theory]
		[InlineData(SpawnerScript.SpawnType.PlatformObstacle, RandomObjectsSpawner.SpawnModes.All, true)]
		[InlineData(SpawnerScript.SpawnType.Collectible, RandomObjectsSpawner.SpawnModes.OrnamentsAndCollectibles, true)]
		[InlineData(SpawnerScript.SpawnType.PlatformObstacle, RandomObjectsSpawner.SpawnModes.OrnamentsAndCollectibles, false)]
		public void ARandomSpawnerSpawnsWhatTheSpawnModeLets(SpawnerScript.SpawnType type, RandomObjectsSpawner.SpawnModes mode, bool spawns)
		{
			StartLevel(2);
			var spawner = UnityEngine.Object.FindObjectOfType<RandomObjectsSpawner>();
			spawner.SpawnerObjectsArray.Add(new SpawnerScript { type = type, gameObject = EngineHost.Prefab("Rock", typeof(SpriteRenderer)), minTime = 0.2f, maxTime = 0.2f });
			spawner.StartSpawning(mode);
			EngineHost.Step(30);
			Assert.Equal(spawns ? 2 : 0, EngineHost.Objects.Count(g => g.name == "Rock(Clone)"));
		}

		// From level 10 the run meets an ordinary enemy: the fight won, the run goes on from where it was to its win.
		[Fact]
		public void AnOrdinaryEnemyMetInTheRunIsFoughtAndTheRunGoesOnAfterTheWin()
		{
			StartLevel(10, hero => { hero.AddSlotSuperAttack(1); hero.vsTutorialShownFirstTime = false; });
			Run("click backFromPowerUps");
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_VS, jumps: true);
			Assert.Equal((6, 0), (GameManagerScript.CURRENT_VS_ENEMY, GameManagerScript.BOSS_VS));
			float rage = Hero.rageBarValue;
			Run("frames 30");
			Run("click CloseButtonTutorial");
			Run("click BtnVSPower");
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_RUN && Dino);
			Assert.Equal((1, false, rage), (Hero.vsEnemiesKilled, Open("PowerUpBuyDialoginGame"), Hero.rageBarValue));
			Until(() => Open("WinDialog"), jumps: true);
			Assert.Equal(LevelStatuses.Completed, Level(10).LevelStatus);
		}

		// The VS dialog zooms the camera in over its 0.05 s (three frames) in unscaled time, then the fight comes.
		[Fact]
		public void TheBossAtTheEndOfTheNinthLevelOpensTheVSDialogZoomingInThenTheFight()
		{
			StartLevel(9);
			Run("click backFromPowerUps");
			Until(() => Open("VSDialog"), jumps: true);
			Assert.Equal((true, 1), (GameManagerScript.IsResumedOrRessurect, GameManagerScript.BOSS_VS));
			var sizes = Enumerable.Range(0, 10).Select(frame => { EngineHost.Step(); return Camera.main.orthographicSize; }).ToList();
			Assert.Equal((2, 3.5f), (sizes.Count(size => size > 3.5f && size < 5.12f), sizes.Last()));
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_VS);
		}

		// Level 45's boss, after its ordinary enemy, is the final boss (enemy 11) in its own fight.
		[Fact]
		public void LevelFortyFiveEndsInTheFinalBossFight()
		{
			StartLevel(45, hero => { hero.AddSlotSuperAttack(1); hero.vsTutorialShownFirstTime = false; });
			Run("click backFromPowerUps");
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_VS, jumps: true);
			Run("frames 30");
			Run("click CloseButtonTutorial");
			Run("click BtnVSPower");
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_RUN && Dino);
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_VS, jumps: true);
			Run("frames 1");
			Assert.Equal((11, true), (GameManagerScript.BOSS_VS, UnityEngine.Object.FindObjectOfType<GameVSController>().isFinalBossFight));
		}

		// Level 3's find (with this seed, before the level's end): saved, counted by the collector's goal, shown big in the
		// cave's collection, and not met again.
		[Fact]
		public void AFindMetInARunIsSavedShownInTheCaveAndComesOnce()
		{
			StartLevel(3, hero => Level(3).tutorialShowed = true, seed: 5);
			Until(() => Open("WinDialog"), jumps: true);
			StartToMainMenu();
			Assert.Equal((true, 1), (Hero.collectionObject[0], Hero.trophiesCollected));
			Run("click Score");
			Run("frames 60");
			Assert.Equal(100f / 3, UnityEngine.Object.FindObjectsOfType<AchievementRow>().Single(r => r.title == "Collector I").progress, 2);
			StartToMainMenu();
			Run("click CaveButton");
			EngineHost.Step(60);
			Assert.True(GameObject.Find("collection_btn").transform.GetChild(0).gameObject.activeSelf);
			Assert.Equal((1.5f, 1f), (GameObject.Find("Collection1").transform.localScale.x, GameObject.Find("Collection2").transform.localScale.x));

			StartLevel(3, seed: 5);
			Run("click backFromPowerUps");
			Until(() => Open("WinDialog"), jumps: true);
			Assert.Equal(1, Hero.trophiesCollected);
		}

		// From level 19 a runner enemy: the attack (Z) as the dino reaches it eats it for 20 meats; after the eat effect has gone
		// back to the pool and the level is restarted, the pool's same enemy eaten again shows the pool's same eat effect.
		[Fact]
		public void AnAttackEatsARunnerEnemyForTwentyMeatsAgainAfterARestart()
		{
			StartLevel(20);
			Run("click backFromPowerUps");
			Until(() => Near("EnemyRunner", 0f, 1.5f));
			int meats = Hero.levelMeatsCollected;
			EngineHost.Key(KeyCode.Z);
			Until(() => UnityEngine.Object.FindObjectOfType<EatEnemyScript>(), frames: 30);
			Assert.InRange(Hero.levelMeatsCollected - meats, 20, 21);
			var effect = UnityEngine.Object.FindObjectOfType<EatEnemyScript>().gameObject;
			Until(() => !effect.activeSelf, frames: 300);

			Run("click ButtonPause");
			Run("click RepeatLevel");
			Run("click backFromPowerUps");
			Until(() => Near("EnemyRunner", 0f, 1.5f));
			EngineHost.Key(KeyCode.Z);
			Until(() => UnityEngine.Object.FindObjectOfType<EatEnemyScript>(), frames: 30);
			Assert.Same(effect, UnityEngine.Object.FindObjectOfType<EatEnemyScript>().gameObject);
		}

		// From level 19 a pterodactyl swoops at the dino: crouching (C held) it passes under, standing it is hit.
		[Theory]
		[InlineData(true, 3)]
		[InlineData(false, 2)]
		public void ACrouchPassesUnderAPterodactylThatHitsAStandingDino(bool crouch, int lives)
		{
			StartLevel(20);
			Run("click backFromPowerUps");
			Until(() => Near("Pterodactyl", 0f, 6f));
			if (crouch) EngineHost.Key(KeyCode.C, 60);
			Until(() => Near("Pterodactyl", -20f, -1f));
			Assert.Equal(lives, Hero.currentLifePoints);
		}

		// Level 19: the chasing enemy behind, the run bar up (an immortal run at full speed) wins; the bar drained by a dino
		// long in the air lets the chaser catch it.
		[Fact]
		public void AnEscapeIsWonByKeepingTheRunBarUpAndLostWhenItEmpties()
		{
			StartLevel(19, hero => hero.AddSlotIndestructibility(1));
			Run("click backFromPowerUps");
			Run("tap 1202 641");
			Assert.True(GameObject.Find("SliderRunner").activeSelf);
			Until(() => Open("WinDialog"));
			Assert.Equal((100f, LevelStatuses.Completed), (Hero.runBarValue, Level(19).LevelStatus));

			StartLevel(19);
			Run("click backFromPowerUps");
			Until(() => Hero.currentState == HeroGameState.HeroStates.deadRun, hops: true);
			Until(() => Open("ResurrectionDialog"));
			var chaser = UnityEngine.Object.FindObjectOfType<EnemyChasingController>().transform.position;
			Assert.InRange(chaser.x - Dino.transform.position.x, -6.5f, 3f);
		}

		// Level 27: the chase's full run bar brings the boss's VS trigger, and the fight with it.
		[Fact]
		public void AChaseWithTheRunBarFilledLeadsToItsBossFight()
		{
			StartLevel(27, hero => hero.AddSlotIndestructibility(1));
			Run("click backFromPowerUps");
			Run("tap 1202 641");
			Until(() => Application.loadedLevelName == Constants.GAME_SCENE_VS);
			Assert.Equal((3, 100f), (GameManagerScript.BOSS_VS, Hero.runBarValue));
		}
	}
}
