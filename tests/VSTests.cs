using System;
using System.Linq;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The VS fight (VSScene) as the player's scene loader sets it up: the mini-games, VS power, resurrection, pause and
	// leave, and the first fight's tutorials.
	public class VSTests : PlayerTest
	{
		public override void Dispose()
		{
			GameManagerScript.CurrentLevelNumber = GameManagerScript.CURRENT_VS_ENEMY = 1;
			GameManagerScript.BOSS_VS = 0;
			GameManagerScript.IsResumedOrRessurect = false;
			Unibiller.storePays = item => false;
			base.Dispose();
		}

		// From the main menu into a fight as the runner's VS trigger starts it: the level, the enemy, a boss or not.
		static GameVSController Fight(int level = 1, int enemy = 1, bool boss = false, Action<HeroGameState> hero = null)
		{
			StartToMainMenu();
			UnityEngine.Random.seed = 3; // the same mini-games and odds each run
			Hero.vsTutorialShownFirstTime = false;
			hero?.Invoke(Hero);
			GameManagerScript.CurrentLevelNumber = level;
			GameManagerScript.IsResumedOrRessurect = true;
			GameManagerScript.CURRENT_VS_ENEMY = enemy;
			GameManagerScript.BOSS_VS = boss ? enemy : 0;
			Run("load VSScene");
			return UnityEngine.Object.FindObjectOfType<GameVSController>();
		}

		static bool Shown(string name) => GameObject.Find("GUI").transform.Find(name).gameObject.activeSelf;
		static bool Popup(string name) => GameObject.Find(name).GetComponent<RandomPopup>().effects[0].activeSelf;
		static void StepUntil(Func<bool> done, int frames = 3000)
		{
			for (int i = 0; i < frames && !done(); i++) EngineHost.Step();
			Assert.True(done());
		}

		// Waits for the next mini-game and plays it, well (the touches that hit) or badly (none, or one too early);
		// returns once it has ended and the hero has attacked.
		static int PlayRound(GameVSController vs, bool well)
		{
			StepUntil(() => vs.gamesArray.Any(g => g.activeSelf));
			var game = vs.gamesArray.First(g => g.activeSelf).GetComponent<Game>();
			EngineHost.Step(31);
			if (game is GamePowerBarController) // tap fast
				for (int i = 0; well && i < 12; i++) { EngineHost.Tap(640, 360); EngineHost.Step(10); }
			if (game is GameQuickTap quickTap) // tap each point shown
				for (int i = 0; well && i < quickTap.pointsArray.Length; i++)
					if (quickTap.pointsArray[i].activeSelf) { EngineHost.Tap(208 + 144 * i, 360); EngineHost.Step(3); }
			if (game is GameSliderTimingController) // tap when the arrow is in the middle, or at once
			{
				if (well) EngineHost.Step(29);
				EngineHost.Tap(640, 360);
			}
			if (game is GameSpinController && well) // circles clockwise around the spinner
				Circle(60, 90, 45);
			StepUntil(() => !game.gameObject.activeSelf);
			return Array.IndexOf(vs.gamesArray, game.gameObject);
		}

		// A finger circling clockwise around the spinner (100 px from the screen's middle): the points, degrees apart from the
		// first one's angle.
		static void Circle(int points, double degrees, double first = 0) =>
			EngineHost.Drag(Enumerable.Range(0, points).Select(k => (first + k * degrees) * Math.PI / 180)
				.Select(angle => new Vector2(640 + 100 * (float)Math.Sin(angle), 360 + 100 * (float)Math.Cos(angle))).ToArray());

		// Plays badly until the hero has died and the dialog that comes then is shown.
		static void Lose(GameVSController vs, string dialog = "ResurrectionDialog")
		{
			while (!Shown(dialog)) { PlayRound(vs, false); EngineHost.Step(200); }
		}

		[Fact]
		public void AFightWonRoundByRoundCountsTheKillPaysMeatsSavesAndGoesBackToTheRun()
		{
			var vs = Fight(level: 5);
			var enemyBar = GameObject.Find("VS_enemyLifeBar/BarTexture").GetComponent<SpriteRenderer>();
			float life = VSModel.LIFE_ENEMY;
			var games = new System.Collections.Generic.HashSet<int>(); // the mini-games played
			while (Hero.vsEnemiesKilled == 0)
			{
				games.Add(PlayRound(vs, true));
				EngineHost.Step(60);
				Assert.Equal(Mathf.Max(0f, 100f * VSModel.LIFE_ENEMY / life), enemyBar.sprite.rect.width, 1);
			}
			Assert.True(games.Count >= 2);
			Assert.Empty(EngineHost.Exceptions);
			StepUntil(() => Application.loadedLevelName == Constants.GAME_SCENE_RUN);
			Assert.True(Hero.currentMeatsCollected >= 10);
			Assert.True(Hero.levelMeatsCollected >= 10); // the run resumed: a fresh one would start from none

			StartToMainMenu();
			Assert.Equal(1, Hero.vsEnemiesKilled);
		}

		// Each mini-game's touch at the right or the wrong moment, and what the hero's attack then is (the spin game left
		// alone ends at its time limit, before its bar has drained out).
		[Theory]
		[InlineData(0, true, "SuperAttackTextContainer")]
		[InlineData(0, false, null)]
		[InlineData(1, true, null)]
		[InlineData(1, false, "MissTextContainer")]
		[InlineData(2, true, "SuperAttackTextContainer")]
		[InlineData(2, false, "MissTextContainer")]
		[InlineData(3, true, "SuperAttackTextContainer")]
		[InlineData(3, false, null)]
		public void EachMiniGameEndsInAnAttackASuperAttackOrAMiss(int game, bool well, string popup)
		{
			var vs = Fight();
			vs.gamesArray = new[] { vs.gamesArray[game] };
			VSModel.MISS_CHANCE_HERO = 0f;
			float life = VSModel.LIFE_ENEMY;
			PlayRound(vs, well);
			foreach (var text in new[] { "SuperAttackTextContainer", "MissTextContainer" }) Assert.Equal(text == popup, Popup(text));
			if (popup == null) Assert.True(VSModel.LIFE_ENEMY < life);
			if (popup == "MissTextContainer") Assert.Equal(life, VSModel.LIFE_ENEMY);
		}

		// The spin game's time limit (4 s at level 1 without VS power) counts from its start, once it has been shown; its
		// attack is the round's only one, also when the finger goes on circling (10 degrees a frame: the bar near full at 4 s).
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheSpinGameEndsAtItsTimeLimit(bool spinning)
		{
			var vs = Fight();
			vs.gamesArray = new[] { vs.gamesArray[3] };
			VSModel.MISS_CHANCE_HERO = 0f;
			float life = VSModel.LIFE_ENEMY;
			StepUntil(() => vs.gamesArray[0].activeSelf);
			EngineHost.Step(31);
			if (spinning)
				Circle(400, 10);
			EngineHost.Step(233); // just short of 4 s
			Assert.Equal(life, VSModel.LIFE_ENEMY);
			StepUntil(() => VSModel.LIFE_ENEMY < life, 18);
			life = VSModel.LIFE_ENEMY;
			StepUntil(() => !vs.gamesArray[0].activeSelf, 120);
			Assert.Equal(life, VSModel.LIFE_ENEMY);
			foreach (var text in new[] { "MissTextContainer", "SuperAttackTextContainer" }) Assert.False(Popup(text));
		}

		// The spin game's bar is drawn again only when its value changes: not while it stays full after a super attack.
		[Fact]
		public void TheSpinBarIsRedrawnOnlyWhenItsValueChanges()
		{
			var vs = Fight();
			vs.gamesArray = new[] { vs.gamesArray[3] };
			StepUntil(() => vs.gamesArray[0].activeSelf);
			EngineHost.Step(31);
			Circle(60, 90, 45);
			StepUntil(() => Popup("SuperAttackTextContainer"), 60);
			var bar = GameObject.Find("PowerBarSpinGame/BarTexture").GetComponent<SpriteRenderer>();
			EngineHost.Step(12);
			var sprite = bar.sprite;
			EngineHost.Step(24);
			Assert.True(vs.gamesArray[0].activeSelf);
			Assert.Same(sprite, bar.sprite);
		}

		// Lost: the resurrection dialog, then Continue (or its clock running out) records the death.
		[Theory]
		[InlineData("click BtnResDialogContinue")]
		[InlineData("call ResurrectionDialog EndTime")]
		public void AFightLostOffersResurrectionThenRecordsTheDeathAndSaves(string goOn)
		{
			Lose(Fight(level: 5));
			Assert.Equal(0, Hero.vsEnemiesKilled);
			Run(goOn);
			StepUntil(() => Shown("GameOverDialog"));
			Assert.Equal(1, Hero.totalDeaths);
			Assert.Empty(EngineHost.Exceptions);
			Run("click MenuLevels");
			StepUntil(() => Application.loadedLevelName == Constants.GAME_SCENE_MAINMENU);
			Assert.False(GameManagerScript.IsResumedOrRessurect);

			StartToMainMenu();
			Assert.Equal(1, Hero.totalDeaths);
		}

		[Fact]
		public void LeftAloneTheResurrectionClockRunsOutToGameOver()
		{
			Lose(Fight(level: 5));
			StepUntil(() => Shown("GameOverDialog"), 600);
			Assert.Equal(1, Hero.totalDeaths);
		}

		// A boss won ends the level: the win dialog, the level completed and saved; NextLevel goes on from there.
		[Theory]
		[InlineData(45, 11, Constants.GAME_SCENE_OUTRO)]
		[InlineData(9, 3, Constants.GAME_SCENE_CAVE)]
		[InlineData(5, 2, Constants.GAME_SCENE_MAINMENU)]
		public void ABossWonShowsTheWinDialogCompletesTheLevelAndNextLevelGoesOn(int level, int boss, string next)
		{
			Fight(level, boss, true, hero => hero.AddSlotSuperAttack(1));
			Run("click CloseButtonTutorial");
			Run("click BtnVSPower");
			StepUntil(() => Shown("WinDialog"));
			Assert.Equal(LevelStatuses.Completed, GameManagerScript.Instance.gameLevels.gameLevelsArray[level - 1].LevelStatus);
			Run("click NextLevel");
			StepUntil(() => Application.loadedLevelName == next);

			StartToMainMenu();
			Assert.Equal(LevelStatuses.Completed, GameManagerScript.Instance.gameLevels.gameLevelsArray[level - 1].LevelStatus);
			Assert.Equal(1, Hero.bossesKilled);
		}

		// VS power: with some left, one is used (and saved) and the enemy falls at once; with none, the button does nothing.
		[Theory]
		[InlineData(2, 1)]
		[InlineData(0, 0)]
		public void VSPowerWinsAtOnceWhileThereIsSomeLeft(int power, int killed)
		{
			var vs = Fight(hero: hero => hero.AddSlotSuperAttack(power));
			if (power > 0) Run("click CloseButtonTutorial");
			StepUntil(() => vs.gamesArray.Any(g => g.activeSelf));
			Run("click BtnVSPower");
			EngineHost.Step(120);
			Assert.Equal(killed, Hero.vsEnemiesKilled);
			Assert.Equal(Math.Max(0, power - 1), Hero.superAttackCount);

			StartToMainMenu();
			Assert.Equal(Math.Max(0, power - 1), Hero.superAttackCount);
		}

		// Lost: an extra life or a rescue paid for starts the fight again; a rescue not paid brings the dialog back.
		[Theory]
		[InlineData(1, false)]
		[InlineData(0, false)]
		[InlineData(0, true)]
		public void ALostFightStartsAgainWithAnExtraLifeOrAPaidRescue(int extraLives, bool pays)
		{
			var vs = Fight(level: 5, hero: hero => hero.AddSlotExtraLife(extraLives));
			Lose(vs);
			Assert.Equal(extraLives > 0, GameObject.Find("Main Camera/GUI/ResurrectionDialog/BtnResDialogExtraLife").activeSelf);
			Unibiller.storePays = item => pays;
			Run(extraLives > 0 ? "click BtnResDialogExtraLife" : "click BtnResDialogResurrection");
			EngineHost.Step(120);
			bool again = extraLives > 0 || pays;
			Assert.Equal(again, UnityEngine.Object.FindObjectOfType<GameVSController>() != vs);
			Assert.Equal(!again, Shown("ResurrectionDialog"));
			Assert.Equal(0, Hero.extraLifeCount);
			Assert.Equal(Constants.GAME_SCENE_VS, Application.loadedLevelName);
		}

		// On the hardest levels a lost fight first offers more VS power in the Cave; closing that offer goes on to resurrection.
		[Theory]
		[InlineData("BtnLowVSPowerDialog", Constants.GAME_SCENE_CAVE)]
		[InlineData("BtnCloseLowVSPowerDialog", Constants.GAME_SCENE_VS)]
		public void AFightLostOnAHardLevelFirstOffersVSPowerInTheCave(string button, string scene)
		{
			Lose(Fight(level: 20), "LowVSPowerDialog");
			Assert.False(Shown("ResurrectionDialog"));
			Run("click " + button);
			StepUntil(() => Application.loadedLevelName == scene);
			if (scene == Constants.GAME_SCENE_VS) Assert.True(Shown("ResurrectionDialog"));
		}

		[Fact]
		public void PauseStopsTheFightUntilResumedAndSettingsGoBackToThePause()
		{
			var vs = Fight();
			Run("click ButtonPause");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("PauseDialog"));
			EngineHost.Step(600);
			Assert.DoesNotContain(vs.gamesArray, g => g.activeSelf);
			Run("click Settings");
			Assert.True(Shown("SettingsDialog"));
			Run("key Escape");
			Assert.True(Shown("PauseDialog"));
			Run("key Escape");
			Assert.False(Shown("PauseDialog"));
			Assert.Equal(1f, Time.timeScale);
			StepUntil(() => vs.gamesArray.Any(g => g.activeSelf));
		}

		// Leaving from the pause: the level again (the run from its start), or the menu.
		[Theory]
		[InlineData("RepeatLevel", Constants.GAME_SCENE_RUN)]
		[InlineData("MenuLevels", Constants.GAME_SCENE_MAINMENU)]
		public void RepeatOrMenuLeavesTheFight(string button, string scene)
		{
			Fight();
			Run("click ButtonPause");
			Run("click " + button);
			StepUntil(() => Application.loadedLevelName == scene);
			Assert.False(GameManagerScript.IsResumedOrRessurect);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheFirstFightShowsItsFourTutorialsAndTheVSPowerOneOnceEach()
		{
			StartToMainMenu();
			Hero.AddSlotSuperAttack(1);
			Run("load VSScene");
			var shown = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 5; i++)
			{
				shown.Add(GameObject.Find("TutorialObject").transform.GetChild(0).name);
				Run("click CloseButtonTutorial");
			}
			Assert.Equal(new[] { "Tutorial3VSGameSpin", "Tutorial3VSPowerBar", "Tutorial3VSSlider", "Tutorial3VSTouchPoint", "Tutorial17VsPower" },
				shown.Select(name => name.Replace("(Clone)", "")));
			var vs = UnityEngine.Object.FindObjectOfType<GameVSController>();
			StepUntil(() => vs.gamesArray.Any(g => g.activeSelf));

			StartToMainMenu();
			Run("load VSScene");
			Assert.Equal(0, GameObject.Find("TutorialObject").transform.childCount);
		}

		// The fight's difficulty: from the level against the VS power ability; it sets both lives, doubled for a boss.
		[Theory]
		[InlineData(1, 3, false, VSDifficultLevel.gamesDifficultLevel.veryEasy)]
		[InlineData(1, 1, false, VSDifficultLevel.gamesDifficultLevel.easy)]
		[InlineData(13, 2, false, VSDifficultLevel.gamesDifficultLevel.normal)]
		[InlineData(11, 0, false, VSDifficultLevel.gamesDifficultLevel.hard)]
		[InlineData(14, 0, false, VSDifficultLevel.gamesDifficultLevel.veryHard)]
		[InlineData(25, 1, false, VSDifficultLevel.gamesDifficultLevel.impossible)]
		[InlineData(9, 0, true, VSDifficultLevel.gamesDifficultLevel.normal)]
		public void TheDifficultyComesFromTheLevelAgainstVSPower(int level, int power, bool boss, VSDifficultLevel.gamesDifficultLevel tier)
		{
			StartToMainMenu();
			Hero.vsPowerLevel = power;
			GameManagerScript.CurrentLevelNumber = level;
			GameManagerScript.BOSS_VS = boss ? 1 : 0;
			EngineHost.SceneObject("Main Camera", typeof(VSDifficultLevel));
			Assert.Equal(tier, VSDifficultLevel.VS_DIFFICULT_LVL);
			Assert.Equal((20f + level / 45f * 40f) * (boss ? 2 : 1), VSModel.LIFE_ENEMY, 3);
			Assert.True(VSModel.LIFE_HERO <= VSModel.LIFE_ENEMY);
		}

		// The hero's attack: a miss does no harm, a critical hit adds the critical power, as VSModel's odds fall.
		[Theory]
		[InlineData(1f, 0f, 0f, "MissTextContainer")]
		[InlineData(0f, 1f, 12f, "CriticTextContainer")]
		[InlineData(0f, 0f, 10f, null)]
		public void TheHerosAttackMissesOrHitsHardAsVSModelsOddsFall(float miss, float critic, float damage, string popup)
		{
			var vs = Fight();
			VSModel.MISS_CHANCE_HERO = miss;
			VSModel.CRITIC_CHANCE_HERO = critic;
			VSModel.ATTACK_EFFECTIVNESS_HERO = 1f;
			float life = VSModel.LIFE_ENEMY;
			vs.Attack(true);
			Assert.Equal(life - damage, VSModel.LIFE_ENEMY, 3);
			foreach (var text in new[] { "MissTextContainer", "CriticTextContainer" }) Assert.Equal(text == popup, Popup(text));
		}

		// The enemy's attack hits with the enemy's attack power (with the difficulty's boosts), weakened by the hero's mini-game.
		[Fact]
		public void TheEnemysAttackHitsWithItsOwnAttackPower()
		{
			var vs = Fight();
			VSModel.MISS_CHANCE_ENEMY = VSModel.CRITIC_CHANCE_ENEMY = 0f;
			VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
			VSModel.ATTACK_POWER_ENEMY = 14f;
			float life = VSModel.LIFE_HERO;
			vs.SecondAttack(true);
			Assert.Equal(life - 7f, VSModel.LIFE_HERO, 3);
		}

		// A bar drawn by SpriteMaskAnimation: reset again (at a new round) it stays in place; shown again after it has
		// faded out, it is seen again.
		[Fact]
		public void AMaskBarResetAgainStaysInPlaceAndShownAgainAfterItsFadeIsSeen()
		{
			StartToMainMenu();
			var bar = EngineHost.SceneObject("MaskBar", typeof(SpriteRenderer), typeof(SpriteMaskAnimation)).GetComponent<SpriteMaskAnimation>();
			var renderer = bar.GetComponent<SpriteRenderer>();
			EngineHost.Step();
			bar.ResetBar(100, 0);
			var place = bar.transform.position;
			bar.ResetBar(100, 50);
			Assert.Equal(place, bar.transform.position);
			bar.ShowSprite(SpriteMaskAnimation.AnimationType.LeftToRight, 1f, 1f);
			EngineHost.Step(480); // hidden after 1 s, then faded out in about 6 s
			Assert.Equal(Color.clear, renderer.color);
			bar.ShowSprite(SpriteMaskAnimation.AnimationType.LeftToRight, 1f, 1f);
			EngineHost.Step();
			Assert.Equal(Color.white, renderer.color);
		}
	}
}
