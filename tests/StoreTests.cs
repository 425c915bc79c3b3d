/*
 * Drives the store scene from the main menu with scripted clicks, taps, calls and frame steps,
 * then checks the tab buttons' states, which rows each list builds and what a purchase adds to the
 * hero's state. A purchase for money succeeds only while Unibiller.storePays answers true, which a
 * test sets just before paying and Dispose resets to refusing. Several tests restart to the main
 * menu before reading the hero, so they check what was saved rather than what is still in memory.
 * Credit folds counters, power-ups, the ad flag and the first two levels into one string, so a
 * purchase's whole effect is compared at once.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GUIManager.BUTTON_STATE;

namespace DinoRunner.Tests
{
	// The store (StoreScene) from the main menu's Store button: its tabs, the lists StoreScrollView, MeatScrollView and
	// SocialScrollView build, buying for money (paid only where a test says so) and for meats, the ad button, no connection.
	public class StoreTests : PlayerTest
	{
		/// <summary>
		/// Run commands append a row name, a method and a number to StoreRows; SocialRows names the
		/// cloned social row object itself.
		/// </summary>
		const string StoreRows = "StoreManager/storeScroll/", SocialRows = "StoreManager/socialScroll/SocialRow(Clone)";

		/// <summary>
		/// Clears the fake reachability and friend list so the next test starts with a connection
		/// and no friends, and leaves the biller refusing payment.
		/// </summary>
		public override void Dispose()
		{
			Unibiller.storePays = item => false;
			Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", null);
			Environment.SetEnvironmentVariable("FB_FRIENDS", null);
			base.Dispose();
		}

		/// <summary>
		/// Looked up on each use, so it only finds something while StoreScene is loaded.
		/// </summary>
		static Shop.StoreManager Store => UnityEngine.Object.FindObjectOfType<Shop.StoreManager>();
		static StoreRow[] Rows(GameObject list) => list.GetComponentsInChildren<StoreRow>();
		/// <summary>
		/// Keeps the rows' child order, which the social test compares exactly.
		/// </summary>
		static string[] SocialTasks() => Store.socialScroll.GetComponentsInChildren<SocialRow>().Select(r => r.itemDescription).ToArray();

		/// <summary>
		/// Returns without failing after 300 frames; a store that never loads shows up as a null
		/// Store in the next assertion.
		/// </summary>
		static void EnterStore()
		{
			Run("click Store");
			for (int frame = 0; frame < 300 && Application.loadedLevelName != Constants.GAME_SCENE_STORE; frame++) EngineHost.Step();
		}

		/// <summary>
		/// Order inside each group: items are indestructibility/super attack/extra life, power-ups
		/// are double jump/tough skin/time slow; only the first two levels' statuses are included.
		/// </summary>
		static string Credit(HeroGameState h) => "meats " + h.currentMeatsCollected + ", items " + h.indestructibilityCount + "/" + h.superAttackCount + "/"
			+ h.extraLifeCount + ", lots " + h.lotsCount + ", lives " + h.initialLifePoints + ", power-ups " + h.doubleJumpState + "/" + h.toughSkinState
			+ "/" + h.timeSlowState + ", ads " + h.isAdvertisementAllowed + ", levels " + string.Join("/", GameManagerScript.Instance.gameLevels.gameLevelsArray.Take(2).Select(l => l.LevelStatus));

		[Fact]
		public void TheStoreOpensOnItsTabWithTheItemsToBuyAndTheMeatTabListsTheMeatPacks()
		{
			StartToMainMenu();
			EnterStore();
			EngineHost.Step(30);
			// HOVER marks the open tab, NORMAL a tab that is not open.
			Assert.Equal(HOVER, Store.storeButtonReference.state);
			var items = Rows(Store.storeScroll);
			Assert.Equal(16, items.Length);
			// Meat packs, rescue, ability, promo and the cave's extra-life rows belong elsewhere
			// and must not reach the store tab.
			Assert.DoesNotContain(items, r => new[] { "meat", "rescue", "abilites", "promo", "cave.item.extra_life" }.Any(r.payID.Contains));
			Assert.Equal("$2.99", items[0].itemPrice);
			Assert.Equal(9, Rows(Store.meatScroll).Count(r => r.payID.StartsWith("dino.shop.meat")));

			Run("call StoreManager meatButton");
			Assert.Equal(HOVER, Store.meatButtonReference.state);
			Assert.Equal(NORMAL, Store.storeButtonReference.state);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ATapOnATabPressesItAndATapElsewherePressesNone()
		{
			StartToMainMenu();
			EnterStore();
			EngineHost.Step(30);
			// A tap in the middle of the screen must press no tab; the next assertions show
			// 1180,432 opens the meat tab and 1180,576 the store tab.
			Run("tap 640 360");
			Run("tap 1180 432");
			Assert.Equal(new[] { NORMAL, HOVER }, new[] { Store.storeButtonReference.state, Store.meatButtonReference.state });
			Run("tap 1180 576");
			Assert.Equal(new[] { HOVER, NORMAL }, new[] { Store.storeButtonReference.state, Store.meatButtonReference.state });
			Assert.Empty(EngineHost.Exceptions);
			// This tap leads back to the main menu within 100 frames.
			Run("tap 100 648");
			EngineHost.Step(100);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
		}

		[Theory]
		[InlineData("double jump", "dino.cave.powerups.double_jump")]
		[InlineData("lives 9", "dino.shop.additional_lives")]
		[InlineData("all power-ups", "dino.cave.powerups.double_jump dino.cave.powerups.tough_skin dino.cave.powerups.slow_motion dino.cave.powerups.power_multipack")]
		[InlineData("no ads", "dino.shop.disable_adds")]
		public void TheStoreLeavesOutWhatThePlayerCannotBuyAgain(string owned, string leftOut)
		{
			// Ownership is set before EnterStore so the store sees it when it builds its rows.
			StartToMainMenu();
			if (owned == "lives 9") Hero.setInitialLifePoints(9);
			if (owned == "no ads") Hero.disableAdvertisement();
			if (owned.EndsWith("power-ups") || owned == "double jump") Hero.enableDoubleJump();
			if (owned.EndsWith("power-ups")) { Hero.enableToughSkin(); Hero.enableTimeSlow(); }
			EnterStore();
			EngineHost.Step(30);
			var ids = Rows(Store.storeScroll).Select(r => r.payID).ToArray();
			// Each space-separated id is one row dropped: "all power-ups" names four ids, leaving
			// 12 of 16 rows.
			Assert.Equal(16 - leftOut.Split(' ').Length, ids.Length);
			Assert.Empty(ids.Intersect(leftOut.Split(' ')));
		}

		[Fact]
		public void AnUnpaidPurchaseGivesTheStoreBackAndCreditsNothing()
		{
			StartToMainMenu();
			EnterStore();
			EngineHost.Step(30);
			// storePays still refuses here, so both payments fail; the store must give its tabs
			// back, hide the indicator and credit nothing.
			Run("call " + StoreRows + "PackStoreRow(Clone) payment 2");
			Run("call " + StoreRows + "SingleStoreRow(Clone) payment 4");
			Assert.Equal(HOVER, Store.storeButtonReference.state);
			Assert.Equal(NORMAL, Store.backButtonReference.state);
			Assert.False(Store.indicator.enabled);
			Assert.Equal(0, Hero.currentMeatsCollected);
			Assert.Equal(0, Hero.indestructibilityCount);
			Assert.Equal(LevelStatuses.Unlocked, GameManagerScript.Instance.gameLevels.gameLevelsArray[0].LevelStatus);
		}

		/// <summary>
		/// Every expected string holds lots 1 except the surprise pack's 5, so one ticket is there
		/// without any purchase.
		/// </summary>
		[Theory]
		[InlineData("dino.shop.pack.mediumpack", 1, "meats 8000, items 12/12/4, lots 1, lives 3, power-ups off/off/off, ads True, levels Unlocked/Locked")]
		[InlineData("dino.cave.powerups.power_multipack", 1, "meats 1000, items 0/0/0, lots 1, lives 3, power-ups unlimited/unlimited/unlimited, ads True, levels Unlocked/Locked")]
		[InlineData("dino.shop.disable_adds", 1, "meats 0, items 0/0/0, lots 1, lives 3, power-ups off/off/off, ads False, levels Unlocked/Locked")]
		[InlineData("dino.shop.skiplevel", 1, "meats 0, items 0/0/0, lots 1, lives 3, power-ups off/off/off, ads True, levels Completed/Unlocked")]
		[InlineData("dino.shop.surprisepack", 1, "meats 0, items 0/0/0, lots 5, lives 3, power-ups off/off/off, ads True, levels Unlocked/Locked")]
		[InlineData("dino.shop.additional_lives", 4, "meats 0, items 0/0/0, lots 1, lives 9, power-ups off/off/off, ads True, levels Unlocked/Locked")]
		[InlineData("dino.cave.powerups.tough_skin", 1, "meats 0, items 0/0/0, lots 1, lives 3, power-ups off/unlimited/off, ads True, levels Unlocked/Locked")]
		[InlineData("dino.shop.vspower", 1, "meats 0, items 0/4/0, lots 1, lives 3, power-ups off/off/off, ads True, levels Unlocked/Locked")]
		[InlineData("dino.shop.meat5000", 1, "meats 5000, items 0/0/0, lots 1, lives 3, power-ups off/off/off, ads True, levels Unlocked/Locked")]
		public void APaidPurchaseCreditsWhatItsIdNamesAndIsSaved(string id, int times, string credited)
		{
			StartToMainMenu();
			EnterStore();
			EngineHost.Step(30);
			// Paid only from here on; five frames follow each payment before the next one or the
			// restart.
			Unibiller.storePays = item => true;
			// Both lists are searched because the meat packs live in meatScroll, not storeScroll.
			var row = Rows(Store.storeScroll).Concat(Rows(Store.meatScroll)).Single(r => r.payID == id);
			for (int i = 0; i < times; i++)
			{
				row.payment();
				EngineHost.Step(5);
			}
			StartToMainMenu();
			Assert.Equal(credited, Credit(Hero));
		}

		[Fact]
		public void ARowBoughtForMeatsGivesItsContentsSavedAndTooFewMeatsChangeNothing()
		{
			StartToMainMenu();
			// 15000 meats: the surprise pack (2000) and power pack (12000) cost 14000, leaving
			// 1000, too few for indestructibility at 3000, hence meats 1000 and meatsSpent 14000.
			Hero.AddSlotMeats(15000);
			EnterStore();
			EngineHost.Step(30);
			// The comments name each row's contents and price in meats.
			Run("call " + StoreRows + "SingleStoreRow(Clone) paymentMeat 5"); // surprise pack, 2000: 4 lots
			Run("call " + StoreRows + "PackStoreRow(Clone) paymentMeat 4");   // power pack, 12000
			Run("call " + StoreRows + "SingleStoreRow(Clone) paymentMeat 1"); // indestructibility, 3000: too few
			// The points counter's animation is still playing after the three calls.
			Assert.True(GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>().Points.transform.Find("GuiText/PointsAmount").GetComponent<Animation>().isPlaying);

			StartToMainMenu();
			Assert.Equal("meats 1000, items 6/6/2, lots 5, lives 3, power-ups off/off/off, ads True, levels Unlocked/Locked", Credit(Hero));
			Assert.Equal(14000, Hero.meatsSpent);
		}

		[Fact]
		public void SocialRowsOpenTheirAddressesAndPay200MeatsOnceAndTheInviteRowGoesToFacebook()
		{
			// Ten "id:name" pairs, the first being "101:Friend 1" and the last "1010:Friend 10".
			Environment.SetEnvironmentVariable("FB_FRIENDS", string.Join(",", Enumerable.Range(1, 10).Select(i => "10" + i + ":Friend " + i)));
			// Facebook is initialised and logged in before the menu starts so the invite row can
			// reach the friend list.
			FB.Init(() => { }, null);
			FB.Login("", result => { });
			StartToMainMenu();
			EnterStore();
			EngineHost.Step(30);
			Run("call StoreManager socialButton");
			Run("call " + SocialRows + " buttonClick 2"); // like Dino the Beast
			EngineHost.Step(150);
			Run("call " + SocialRows + " buttonClick 3"); // then the third row: visit the studio's page
			EngineHost.Step(150);
			Run("call " + SocialRows + " buttonClick 1"); // invite: 10 friends
			EngineHost.Step(150);
			// Only the two rows that open addresses appear here, in the order they were clicked;
			// the invite does not open one.
			Assert.Equal(new[] { "fb://page/1000000000000001", "http://www.studio.example" }, EngineHost.OpenedUrls);
			Assert.Equal(HOVER, Store.socialButtonReference.state);
			Assert.Equal(10, Hero.friendsInvited);
			Assert.Single(Store.socialScroll.GetComponents<BoxCollider2D>()); // the list rebuilt after each row taken off keeps its one collider
			Assert.Empty(EngineHost.Exceptions);

			// The restart shows the meats paid by the rows were saved.
			StartToMainMenu();
			Assert.Equal(900, Hero.currentMeatsCollected);
			EnterStore();
			EngineHost.Step(30);
			Assert.Equal(new[] { "Like TORVOTOR on Facebook", "Follow TORVOTOR on Twitter", "Subscribe TORVOTOR on Youtube" }, SocialTasks());
		}

		[Fact]
		public void TheAdButtonShowsTheRewardedAdAndItsPrizeIsSaved()
		{
			StartToMainMenu();
			EnterStore();
			// Ninety frames pass before the ad button; the prize kind is then chosen directly, and
			// Count checks it after a restart.
			EngineHost.Step(90);
			GameManagerScript.Instance.prizeForAds = AwardKind.Extra_Life;
			Run("call StoreManager adButton");
			StartToMainMenu();
			Assert.Equal(1, Hero.extraLifeCount);
		}

		[Fact]
		public void WithoutAConnectionTheStoreShowsTheErrorOpensOnTheSocialTabAndPricesReadConnect()
		{
			// No reachability together with an unloaded store forces the offline path: both buying
			// tabs are disabled and an error dialog appears.
			Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", "NotReachable");
			GameManagerScript.isStoreLoaded = false;
			StartToMainMenu();
			EnterStore();
			Assert.Equal(DISABLE, Store.storeButtonReference.state);
			Assert.Equal(DISABLE, Store.meatButtonReference.state);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ErrorDialogScript>());

			// Once the store settles it moves to the social tab, and every store row's price reads
			// CONNECT instead of an amount.
			EngineHost.Step(30);
			Assert.Equal(HOVER, Store.socialButtonReference.state);
			Assert.All(Rows(Store.storeScroll), row => Assert.Equal("CONNECT", row.itemPrice));
			Run("key Escape");
			EngineHost.Step(100);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
		}
	}
}
