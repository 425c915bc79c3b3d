using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The slot machine (tickets, the lottery, awards, the ticket clock, buying tickets), the rewarded ad's prize and
	// the interstitial ads after a VS fight, played through the player.
	public class SlotAdsTests : PlayerTest
	{
		readonly StringWriter log = new StringWriter();

		// The ad gift's next time lives in a static, which a new start of the game clears.
		static readonly FieldInfo nextAdShowTime = typeof(RewardAds).GetField("nextAdShowTime", BindingFlags.NonPublic | BindingFlags.Static);

		public SlotAdsTests()
		{
			EngineHost.Log = log;
			nextAdShowTime.SetValue(null, default(DateTime));
		}

		public override void Dispose()
		{
			nextAdShowTime.SetValue(null, default(DateTime));
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
			Unibiller.storePays = item => false;
			GameManagerScript.CurrentLevelNumber = 1;
			base.Dispose();
		}

		static void StepUntil(string scene)
		{
			for (int frame = 0; frame < 1000 && Application.loadedLevelName != scene; frame++) EngineHost.Step();
			EngineHost.Step(5);
		}

		static void ToSlotMachine()
		{
			Run("call PointsFieldsManager slotMachineClicked");
			StepUntil(Constants.GAME_SCENE_SLOTMACHINE);
		}

		static Transform Slot => UnityEngine.Object.FindObjectOfType<SlotMachineController>().transform;

		// From a new start to the slot machine, back, and to it again: with no ticket it offers tickets.
		static void ToTheTicketOffer()
		{
			StartToMainMenu();
			ToSlotMachine();
			Run("click backButton");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			ToSlotMachine();
			Assert.True(Slot.Find("BuyLots").gameObject.activeSelf);
		}

		// The award the slot machine shows: its kind (by its icon) and number.
		static (AwardKind kind, int number) ShownAward()
		{
			var shown = Slot.Find("award");
			var kinds = new[] { AwardKind.Meat, AwardKind.VS_Power, AwardKind.Indestructibility, AwardKind.Extra_Life, AwardKind.Lots };
			return (kinds[Array.IndexOf(Slot.GetComponent<SlotMachineController>().awardSprite, shown.GetComponentsInChildren<SpriteRenderer>()[1].sprite)],
				int.Parse(shown.GetComponentsInChildren<TypogenicText>()[1].Text));
		}

		static int Count(AwardKind kind) => kind switch
		{
			AwardKind.Meat => Hero.currentMeatsCollected,
			AwardKind.VS_Power => Hero.superAttackCount,
			AwardKind.Extra_Life => Hero.extraLifeCount,
			AwardKind.Indestructibility => Hero.indestructibilityCount,
			_ => Hero.lotsCount,
		};

		[Fact]
		public void TheEggSpendsATicketATapWinsAnAwardThatIsShownSavedAndTheGameGoesBack()
		{
			StartToMainMenu();
			EngineHost.Step(10);
			StartToMainMenu();
			EngineHost.Step(10);
			Assert.Equal(1, Hero.lotsCount); // the first countdown's one ticket, also over a new start
			ToSlotMachine();
			Assert.Equal(0, Hero.lotsCount);

			Run("tap 640 360");
			EngineHost.Step(60);
			var (kind, number) = ShownAward();
			Assert.Contains(Slot.Find("eggs").GetComponent<lotteryController>().eggs, egg => egg.transform.GetChild(0).gameObject.activeSelf);
			int before = Count(kind);

			StepUntil(Constants.GAME_SCENE_MAINMENU);
			Assert.Equal(before + number, Count(kind));
			int won = Count(kind);
			StartToMainMenu();
			Assert.Equal(won, Count(kind));
		}

		// Escape pressed while the lottery's own way back is still due: the award is credited once.
		[Fact]
		public void EscapeWhileTheWayBackIsDueCreditsTheAwardOnce()
		{
			StartToMainMenu();
			ToSlotMachine();
			Run("tap 640 360");
			EngineHost.Step(60);
			var (kind, number) = ShownAward();
			int before = Count(kind);
			EngineHost.Step(210);
			Run("key Escape");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			Assert.Equal(before + number, Count(kind));
		}

		// Not where a way back to the menu last pointed (the runner's sets it to the runner), and the lottery's time runs
		// after a run, which stops time at its end.
		[Theory]
		[InlineData(Constants.GAME_SCENE_MAINMENU, "MenuLevels")]
		[InlineData(Constants.GAME_SCENE_STORE, "Store")]
		[InlineData(Constants.GAME_SCENE_CAVE, "CaveButton")]
		public void TheSlotMachineGoesBackToTheSceneWhereTheEggWasTapped(string scene, string button)
		{
			StartToMainMenu();
			GameManagerScript.Instance.gameLevels.gameLevelsArray[0].LevelStatus = LevelStatuses.Completed;
			GameManagerScript.Instance.gameLevels.gameLevelsArray[1].LevelStatus = LevelStatuses.Unlocked;
			Run("click Play");
			Run("click Stage_1");
			Run("click Level_1_2");
			StepUntil(Constants.GAME_SCENE_RUN);
			Run("call GUI LevelWin");
			Run("click MenuLevels");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			if (scene != Constants.GAME_SCENE_MAINMENU)
			{
				Run("click " + button);
				StepUntil(scene);
			}
			ToSlotMachine();
			Run("tap 640 360");
			StepUntil(scene);
			Assert.Equal(scene, Application.loadedLevelName);
		}

		// The draw over the lottery's weights (5 meats 22, 50-200 meats 18 each, 300 meats 15, 400-2000 meats 1 each,
		// 1 super attack / extra life / indestructibility / 2 tickets 8 each, 2 super attacks / 2 indestructibility /
		// 4 tickets 4 each: 161 in all).
		[Fact]
		public void TheAwardIsDrawnByItsWeight()
		{
			StartToMainMenu();
			ToSlotMachine();
			var slot = Slot.GetComponent<SlotMachineController>();
			var awards = typeof(SlotMachineController).GetField("awards", BindingFlags.NonPublic | BindingFlags.Instance);
			UnityEngine.Random.seed = 13;
			var drawn = Enumerable.Range(0, 16100).Select(i =>
			{
				awards.SetValue(slot, new System.Collections.Generic.List<Award>());
				typeof(SlotMachineController).GetMethod("initAwards", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(slot, null);
				var award = (Award)typeof(SlotMachineController).GetMethod("getAward", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(slot, null);
				return award.getKind() + " " + award.getNumber();
			}).GroupBy(a => a).ToDictionary(g => g.Key, g => g.Count());
			Assert.Equal(21, drawn.Count);
			Assert.InRange(drawn["Meat 5"], 2000, 2400);
			Assert.InRange(drawn["Meat 2000"], 60, 140);
			Assert.InRange(drawn["Lots 2"], 700, 900);
			Assert.InRange(drawn["Indestructibility 2"], 320, 480);
		}

		[Theory]
		[InlineData(AwardKind.Meat, 300, 300)]
		[InlineData(AwardKind.VS_Power, 2, 2)]
		[InlineData(AwardKind.Extra_Life, 1, 1)]
		[InlineData(AwardKind.Indestructibility, 2, 2)]
		[InlineData(AwardKind.Lots, 4, 4)]
		public void EachKindOfAwardIsCreditedOnTheWayBack(AwardKind kind, int number, int credited)
		{
			StartToMainMenu();
			ToSlotMachine();
			int before = Count(kind);
			var slot = Slot.GetComponent<SlotMachineController>();
			typeof(SlotMachineController).GetField("wonAward", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(slot, new Award(kind, number, 1));
			Run("click backButton");
			Assert.Equal(before + credited, Count(kind));
			StepUntil(Constants.GAME_SCENE_MAINMENU);
		}

		// Each lottery that starts a countdown starts a longer one, up to four hours; the ticket comes when it runs out.
		[Theory]
		[InlineData(0, 600, 1)]
		[InlineData(1, 3600, 2)]
		[InlineData(2, 7200, 3)]
		[InlineData(3, 14400, 4)]
		[InlineData(6, 14400, 6)]
		public void EachLotteryStartsALongerWaitForTheNextFreeTicket(int started, int seconds, int startedAfter)
		{
			StartToMainMenu();
			Hero.startedSlotMachine = started;
			ToSlotMachine();
			Assert.Equal(seconds, Hero.initSecondsLeft);
			Assert.Equal(startedAfter, Hero.startedSlotMachine);

			Run("click backButton");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			Assert.Equal(0, Hero.lotsCount);
			Hero.beginTime -= seconds;
			EngineHost.Step(30);
			Assert.Equal(1, Hero.lotsCount);
			StartToMainMenu();
			Assert.Equal(1, Hero.lotsCount);
		}

		// A four-hour countdown saved at 20:00 on the last day of last month (in the clock's seconds) ran out at the
		// month's end: its ticket comes.
		[Fact]
		public void ACountdownRunsOnAcrossTheMonthsEnd()
		{
			StartToMainMenu();
			Hero.startedSlotMachine = 4;
			ToSlotMachine();
			Run("click backButton");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			Assert.Equal(14400, Hero.initSecondsLeft);
			Hero.beginTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddHours(-4).Ticks / TimeSpan.TicksPerSecond;
			EngineHost.Step(30);
			Assert.Equal(1, Hero.lotsCount);
		}

		// With no ticket the egg opens the ticket offer; the biller's answer decides.
		[Theory]
		[InlineData(false, 0)]
		[InlineData(true, 4)]
		public void WithNoTicketTheSlotMachineSellsFourAndAnUnpaidPurchaseShowsTheErrorAndGoesBack(bool paid, int lots)
		{
			ToTheTicketOffer();
			Assert.False(Slot.GetComponent<ScreenTap>().enabled);

			Unibiller.storePays = item => paid;
			Run("click BuyButton");
			Assert.Equal(lots, Hero.lotsCount);
			Assert.Equal(!paid, Slot.Find("BuyLots/ErrorTable").gameObject.activeSelf);
			EngineHost.Step(150);
			Assert.Equal(paid, Application.loadedLevelName == Constants.GAME_SCENE_SLOTMACHINE);
		}

		// The egg on the slot machine's own points bar keeps the way back to where the slot machine was opened.
		[Fact]
		public void TheEggInTheSlotMachineKeepsTheWayBack()
		{
			ToTheTicketOffer();
			Run("call PointsFieldsManager slotMachineClicked");
			EngineHost.Step(90);
			Run("key Escape");
			StepUntil(Constants.GAME_SCENE_MAINMENU);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
		}

		[Fact]
		public void OnAnIosDeviceTheAdsStartWithTheIosGameId()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
			StartToMainMenu();
			Assert.Contains("GAME_ID: YOUR_IOS_GAME_ID", log.ToString());
		}

		// The ad service is ready a moment after the menu starts it: the first menu shows one ads-button tip, and its
		// close button removes it for good.
		[Fact]
		public void TheFirstMenuShowsOneAdsButtonTipWhichCloseRemovesForGood()
		{
			StartToMainMenu();
			EngineHost.Step(150);
			Assert.Single(EngineHost.Objects, go => go.name == "AdsButtonTutorial(Clone)");
			Run("click CloseAdsButtonTutorial");
			Assert.DoesNotContain(EngineHost.Objects, go => go.name == "AdsButtonTutorial(Clone)");
			StartToMainMenu();
			Assert.True(GameManagerScript.Instance.settings.isAdsButtonTutorialShow);
		}

		[Fact]
		public void TheMenusFreeGiftShowsAnAdAndGivesThePrizeWhichIsShownAndSaved()
		{
			StartToMainMenu();
			EngineHost.Step(150);
			Assert.Contains(EngineHost.Objects, go => go.name == "AdsButtonTutorial(Clone)");

			Run("click getFreeTutorial");
			Assert.Equal(1000, Hero.currentMeatsCollected);
			Assert.True(RewardAds.instance.transform.Find("RewardInfo").gameObject.activeSelf);

			StartToMainMenu();
			EngineHost.Step(150);
			Assert.Equal(1000, Hero.currentMeatsCollected);
			Assert.True(GameManagerScript.Instance.settings.isAdsButtonTutorialShow);
			Assert.DoesNotContain(EngineHost.Objects, go => go.name == "AdsButtonTutorial(Clone)");
		}

		[Theory]
		[InlineData(AwardKind.VS_Power)]
		[InlineData(AwardKind.Extra_Life)]
		[InlineData(AwardKind.Indestructibility)]
		[InlineData(AwardKind.Meat)]
		public void AWatchedAdGivesItsPrize(AwardKind prize)
		{
			StartToMainMenu();
			EngineHost.Step(90);
			GameManagerScript.Instance.prizeForAds = prize;
			Run("click getFree");
			Assert.Equal(prize == AwardKind.Meat ? 1000 : 1, Count(prize));
		}

		// The ad service answers a skipped or failed ad: no prize, and the gift waits out its interval again.
		[Theory]
		[InlineData("adSkipped")]
		[InlineData("adShownFailed")]
		public void ASkippedOrFailedAdGivesNothing(string answer)
		{
			StartToMainMenu();
			EngineHost.Step(150);
			var icon = RewardAds.instance.iconObject;
			Assert.True(icon.activeSelf);
			typeof(RewardAds).GetMethod(answer).Invoke(RewardAds.instance, null);
			Assert.Equal(0, Hero.currentMeatsCollected);
			Assert.False(icon.activeSelf);

			RewardAds.instance.CheckIsMenuAdsReady();
			EngineHost.Step(60 * 60 * 5 - 120);
			Assert.False(icon.activeSelf);
			EngineHost.Step(180);
			Assert.True(icon.activeSelf);
		}

		// The interstitial comes at a VS game over when the fight starts on an ad count that the interval divides:
		// never on level 1; the interval is 5 up to the third world and 4 from the fourth (read off the first
		// level still to win).
		[Theory]
		[InlineData(1, 5, false)]
		[InlineData(2, 5, true)]
		[InlineData(2, 4, false)]
		[InlineData(19, 10, true)]
		[InlineData(28, 8, true)]
		[InlineData(28, 10, false)]
		public void AVsGameOverShowsAnInterstitialEveryFewFights(int level, int adCount, bool shown)
		{
			StartToMainMenu();
			for (int i = 0; i < level - 1; i++) GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
			GameManagerScript.Instance.gameLevels.gameLevelsArray[level - 1].LevelStatus = LevelStatuses.Unlocked;
			GameManagerScript.CurrentLevelNumber = level;
			while (Hero.currentAdCounter < adCount) Hero.increaseAdCounter();

			Run("load VSScene");
			Assert.Equal(adCount + 1, Hero.currentAdCounter);
			Run("click BtnResDialogContinue");
			EngineHost.Step(150);
			Assert.Equal(shown, log.ToString().Contains("Interstitial ad"));
		}

		// A run started on an ad count of five shows its interstitial at its end, won or lost; the next run (the sixth)
		// shows none.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ARunnersWinOrGameOverShowsTheInterstitialOfAnAllowedRunOnce(bool win)
		{
			StartToMainMenu();
			GameManagerScript.Instance.gameLevels.gameLevelsArray[0].LevelStatus = LevelStatuses.Completed;
			GameManagerScript.Instance.gameLevels.gameLevelsArray[1].LevelStatus = LevelStatuses.Unlocked;
			while (Hero.currentAdCounter < 5) Hero.increaseAdCounter();
			Run("click Play");
			Run("click Stage_1");
			Run("click Level_1_2");
			StepUntil(Constants.GAME_SCENE_RUN);
			for (int run = 0; run < 2; run++)
			{
				if (run > 0) Run("click RepeatLevel");
				if (win) Run("call GUI LevelWin");
				else
				{
					((RunnerGameController)GUIController.Instance).GameOver();
					Run("click BtnResDialogContinue");
				}
				Assert.Equal(1, log.ToString().Split("Interstitial ad").Length - 1);
			}
		}

		// Removing the ads in the store (paid only where a test makes the store pay) stops them for good.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NoInterstitialOnceTheAdsAreBoughtAway(bool paid)
		{
			StartToMainMenu();
			Run("click *Store*");
			StepUntil(Constants.GAME_SCENE_STORE);
			Unibiller.storePays = item => paid;
			UnityEngine.Object.FindObjectsOfType<StoreRow>().Single(row => row.payID == "dino.shop.disable_adds").payment();
			EngineHost.Step(5);

			StartToMainMenu();
			Assert.Equal(!paid, Hero.isAdvertisementAllowed);
			GameManagerScript.Instance.gameLevels.gameLevelsArray[1].LevelStatus = LevelStatuses.Unlocked;
			GameManagerScript.CurrentLevelNumber = 2;
			while (Hero.currentAdCounter < 5) Hero.increaseAdCounter();
			Run("load VSScene");
			Run("click BtnResDialogContinue");
			EngineHost.Step(150);
			Assert.Equal(!paid, log.ToString().Contains("Interstitial ad"));
			Assert.Equal(paid ? 5 : 6, Hero.currentAdCounter);
		}
	}
}
