/*
 * Each test enters the cave and plays it as a player would, through Run commands (click, call,
 * tap, drag, key) and EngineHost.Step frames. It then checks the UI and the Hero, and uses
 * StartToMainMenu to restart from the save files and see what was kept. Row finds a list row by
 * its NameText label, and Price and Tap read or press children of that row. Unibiller.storePays
 * decides whether a money purchase is paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DinoRunner.Tests
{
	// The cave (CaveScene) from the menu's Cave button: abilities, items and power-ups bought for meats or money, the
	// collection and the dinos, no connection; and the meat dialog of PointsManager.
	public class CaveTests : PlayerTest
	{
		public override void Dispose()
		{
			// storePays is static, so a paying store set by one test would carry into the next one
			// unless it is put back here.
			Unibiller.storePays = item => false;
			// Null removes the variable that the offline test sets.
			Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", null);
			base.Dispose();
		}

		// Starts the game with the given meats (and what setup sets) saved, and goes from the menu into the cave.
		static void ToTheCave(int meats, Action<HeroGameState> setup = null)
		{
			StartToMainMenu();
			Hero.AddSlotMeats(meats);
			setup?.Invoke(Hero);
			// Saved before the scene change, so the save file already holds the meats and setup's
			// changes when the cave opens.
			GameManagerScript.Instance.SaveHero();
			Run("click CaveButton");
			// Sixty frames let the cave scene load before the first command.
			EngineHost.Step(60);
		}

		// The row of the open lists whose name reads so.
		static Transform Row(string name) => UnityEngine.Object.FindObjectsOfType<Text>()
			.First(t => t.name == "NameText" && t.text == name && t.transform.parent.parent.parent.name.StartsWith("ListContainer")).transform.parent.parent;

		/// <summary>
		/// Prices read with a thousands comma, as "1,700", or "MAX" once no level is left.
		/// </summary>
		static string Price(string row) => Row(row).Find("buyMeat/CanvasText/buyText").GetComponent<Text>().text;

		// A tap on a row's button (showInfo, buyMeat, buyMoney), on its part that the screen shows.
		static void Tap(string row, string button)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(Row(row).Find(button).position);
			// Keeps x; a y below 10 becomes 10 and a y above Screen.height - 10 becomes that
			// value.
			Run("tap " + p.x + " " + Mathf.Clamp(p.y, 10, Screen.height - 10));
		}

		// Scrolls the open list up to its end.
		static void ScrollDown()
		{
			// Drags from y 100 to y 600; the 200 frames let the list come to rest before rows are
			// located by position.
			Run("drag 200 100 200 600");
			EngineHost.Step(200);
		}

		/// <summary>
		/// Plays after a purchase the meats cannot pay for and not after one they can, as the tests
		/// below check.
		/// </summary>
		static bool NoMoneyShown => GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>().Points.transform.Find("GuiText/PointsAmount").GetComponent<Animation>().isPlaying;

		static void AssertNoExceptions() => Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions));

		[Fact]
		public void AbilitiesAreRaisedForMeatsLevelByLevelAndSaved()
		{
			// Ability levels cost 200 for level 1 and 700 for level 2. So 1900 meats pay for
			// Magnet 1 and 2, Sprinter 1 and Killer 1 (200 + 700 + 200 + 200), which leaves 600.
			// That is short of Killer 2 at 700, and the no-money animation shows. After two levels
			// the Magnet price is that of level 3, 1,700.
			ToTheCave(1900);
			Run("call GUICave AbilitiesButton");
			Assert.Equal("LV 0", Row("Meat Magnet").Find("CanvasText/LevelName").GetComponent<Text>().text);
			Tap("Meat Magnet", "buyMeat");
			Tap("Meat Magnet", "buyMeat");
			Assert.Equal("1,700", Price("Meat Magnet"));
			ScrollDown();
			Tap("Unbeatable Sprinter", "buyMeat");
			Tap("Fearless Killer", "buyMeat");
			Assert.False(NoMoneyShown);
			Tap("Fearless Killer", "buyMeat");
			Assert.True(NoMoneyShown);
			AssertNoExceptions();

			// The checks after the restart pass only if the cave saved its purchases.
			StartToMainMenu();
			Assert.Equal(new[] { 2, 0, 0, 1, 1 }, new[] { Hero.magnetLevel, Hero.scoreBoosterLevel, Hero.vsPowerLevel, Hero.fearlessKillerLevel, Hero.unbeatableSprinterLevel });
			Assert.Equal(600, Hero.currentMeatsCollected);
		}

		[Fact]
		public void ItemsAndMultipacksAreBoughtForMeatsAndSaved()
		{
			// 20000 meats end at 1000. The no-money animation after Super Attack shows that its
			// price was more than the meats left.
			ToTheCave(20000);
			Run("call GUICave ItemsButton");
			Tap("Power Pack", "buyMeat");
			ScrollDown();
			Tap("Indestructibility", "buyMeat");
			Tap("Extra Life", "buyMeat");
			// The left list's first counter reads 10, the indestructibility count checked after
			// the restart.
			Assert.Equal("10", GameObject.Find("ItemsLeftList").transform.GetChild(0).Find("CanvasText/Counter").GetComponent<Text>().text);
			Tap("Super Attack", "buyMeat");
			Assert.True(NoMoneyShown);
			AssertNoExceptions();

			StartToMainMenu();
			Assert.Equal(new[] { 10, 6, 4 }, new[] { Hero.indestructibilityCount, Hero.superAttackCount, Hero.extraLifeCount });
			Assert.Equal(1000, Hero.currentMeatsCollected);
		}

		[Fact]
		public void PowerupsAreBoughtOnceForMeatsAndSaved()
		{
			// The two Double Jump taps take 45000 in all, so it is bought once. Slow Motion then
			// takes 25000 and leaves 10000, and Tough Skin, never tapped, does not become
			// unlimited.
			ToTheCave(80000);
			Run("call GUICave PowerupsButton");
			Tap("Double Jump", "buyMeat");
			Tap("Double Jump", "buyMeat");
			Assert.Equal(35000, Hero.currentMeatsCollected);
			ScrollDown();
			Tap("Slow Motion", "buyMeat");
			AssertNoExceptions();

			StartToMainMenu();
			Assert.Equal(HeroGameState.PowerUpState.unlimited, Hero.doubleJumpState);
			Assert.Equal(HeroGameState.PowerUpState.unlimited, Hero.timeSlowState);
			Assert.NotEqual(HeroGameState.PowerUpState.unlimited, Hero.toughSkinState);
			Assert.Equal(10000, Hero.currentMeatsCollected);
		}

		[Fact]
		public void ARowsInfoShowsItsTitleAndEscapeOrTheExitButtonHidesIt()
		{
			ToTheCave(0);
			// InfoDialog itself stays active so that GameObject.Find can reach it; its first child
			// is the popup that shows and hides.
			var popup = GameObject.Find("InfoDialog").transform.GetChild(0).gameObject;
			Assert.False(popup.activeSelf);
			Run("call GUICave AbilitiesButton");
			Tap("Meat Magnet", "showInfo");
			// When the popup is closed the check reads "hidden", so a failure reports that instead
			// of throwing on a missing title.
			Assert.Equal("Meat Magnet", popup.activeSelf ? popup.transform.Find("Texts/TitleText").GetComponent<TypogenicText>().Text : "hidden");
			Run("key Escape");
			Assert.False(popup.activeSelf);
			Run("call GUICave ItemsButton");
			Tap("Power Pack", "showInfo");
			Assert.Equal("Power Pack", popup.activeSelf ? popup.transform.Find("Texts/TitleText").GetComponent<TypogenicText>().Text : "hidden");
			Run("tap 1000 576");
			Assert.False(popup.activeSelf);
			Assert.False(Camera.main.GetComponent<CaveCameraScript>().lockUI);
			AssertNoExceptions();
		}

		// A swipe that begins on the house button and slides over the open list leaves the list where it is.
		[Fact]
		public void ASwipeBegunOffTheListDoesNotMoveIt()
		{
			ToTheCave(0);
			Run("call GUICave AbilitiesButton");
			var list = GameObject.Find("ListContainerAbilities").transform;
			float y = list.position.y;
			Run("tap 640 144");
			// The drag starts at 1180 648, where the house button sits in the tab test below, and
			// ends over the list.
			Run("drag 1180 648 640 648");
			// Exact equality, so any movement of the list fails.
			Assert.Equal(y, list.position.y);
			AssertNoExceptions();
		}

		[Fact]
		public void TheCollectionTabMarksTheNewFindSeenAndANewDinoIsUnlockedOnce()
		{
			StartToMainMenu();
			// With the first nine levels completed, the cave opens on HeroStateCave2 as unlocked,
			// and entering it clears newDinoUnlocked so the unlock shows only once.
			foreach (var level in GameManagerScript.Instance.gameLevels.gameLevelsArray.Take(9)) level.LevelStatus = LevelStatuses.Completed;
			// The caught fang is the new find. Its badge, the first child of collection_btn, shows
			// until the collection tab is opened, and afterwards lastCollectionObjectUnlocked is
			// saved as -1.
			Hero.catchCollectionObject(Constants.collectionObjects.COLLECTION_FANG);
			Hero.setNewDinoUnlocked(true);
			GameManagerScript.Instance.SaveGame();
			GameManagerScript.Instance.SaveHero();
			Run("click CaveButton");
			EngineHost.Step(60);
			var cave = Camera.main.GetComponent<CaveCameraScript>();
			Assert.Equal("HeroStateCave2", cave.actualHero.name);
			Assert.Equal(PlatformerController2dCave.ActveStatus.UNLOCKED, cave.actualHero.GetComponent<PlatformerController2dCave>().stateLocked);
			Assert.False(Hero.newDinoUnlocked);
			Assert.True(GameObject.Find("collection_btn").transform.GetChild(0).gameObject.activeSelf);
			Run("call GUICave CollectionButton");
			Assert.False(GameObject.Find("collection_btn").transform.GetChild(0).gameObject.activeSelf);
			AssertNoExceptions();

			StartToMainMenu();
			Assert.False(Hero.newDinoUnlocked);
			Assert.Equal(-1, Hero.lastCollectionObjectUnlocked);
		}

		[Fact]
		public void TheArrowsSwitchTheDinoShown()
		{
			ToTheCave(0);
			var cave = Camera.main.GetComponent<CaveCameraScript>();
			// The right arrow goes from dino 1 to 2 to 3 and the left arrow goes back. actualHero
			// names the new dino right after the tap, before any Step, and the 400 frames let each
			// switch finish.
			Run("call GUICave RightArrowButton");
			EngineHost.Step(400);
			Run("call GUICave RightArrowButton");
			Assert.Equal("HeroStateCave3", cave.actualHero.name);
			EngineHost.Step(400);
			Run("call GUICave LeftArrowButton");
			EngineHost.Step(400);
			Assert.Equal("HeroStateCave2", cave.actualHero.name);
			Assert.Equal(new[] { "HeroStateCave2" }, cave.dinos.Where(d => d.activeSelf).Select(d => d.name));
			AssertNoExceptions();
		}

		// The scene's buttons where README puts them: a tab opens its list, another switches, a second tap closes, the house
		// closes what is open, the items' left list opens the items, the arrows switch the dino.
		[Fact]
		public void TapsOnTheTabsOpenSwitchAndCloseTheListsAndTheArrowsSwitchTheDino()
		{
			ToTheCave(0);
			var gui = GameObject.Find("GUICave").GetComponent<GUICave>();
			bool[] Open() => new[] { gui.buttonAbilities, gui.buttonCollection, gui.buttonItems, gui.buttonPowerups };
			// The right column holds abilities at y 576, collection at 432, the right arrow at
			// 360, powerups at 144 and the house at 648. At x 100 sit the items' left list at 216
			// and the left arrow at 360.
			Run("tap 1180 576");
			Assert.Equal(new[] { true, false, false, false }, Open());
			Run("tap 1180 144");
			Assert.Equal(new[] { false, false, false, true }, Open());
			// A second tap closes the open powerups, so the left-list tap opens only the items.
			Run("tap 1180 144");
			Run("tap 100 216");
			Assert.Equal(new[] { false, false, true, false }, Open());
			Run("tap 1180 648");
			Run("tap 1180 432");
			Assert.Equal(new[] { false, true, false, false }, Open());
			Run("tap 1180 432");
			EngineHost.Step(400);
			Run("tap 1180 360");
			EngineHost.Step(400);
			Assert.Equal("HeroStateCave2", Camera.main.GetComponent<CaveCameraScript>().actualHero.name);
			Run("tap 100 360");
			EngineHost.Step(400);
			Assert.Equal("HeroStateCave1", Camera.main.GetComponent<CaveCameraScript>().actualHero.name);
			AssertNoExceptions();
		}

		/// <summary>
		/// The two taps are the store link and a second way back; 100 frames let the fade and the
		/// scene load end.
		/// </summary>
		[Theory]
		[InlineData("call GUICave BackButton", Constants.GAME_SCENE_MAINMENU)]
		[InlineData("tap 136 648", Constants.GAME_SCENE_STORE)]
		[InlineData("tap 100 72", Constants.GAME_SCENE_MAINMENU)]
		public void TheCaveLeadsBackToTheMenuOrOnToTheStore(string command, string scene)
		{
			ToTheCave(0);
			Run(command);
			EngineHost.Step(100);
			Assert.Equal(scene, Application.loadedLevelName);
		}

		[Fact]
		public void WithoutAConnectionAndStoreTheCaveShowsTheErrorAndDisablesItsShopTabs()
		{
			// Stays NotReachable for the whole test and is cleared in Dispose. With isStoreLoaded
			// false too, the cave has neither a connection nor a store.
			Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABILITY", "NotReachable");
			GameManagerScript.isStoreLoaded = false;
			ToTheCave(0);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<ErrorDialogScript>());
			var tabs = new[] { "abilities_btn", "items_btn", "powerups_btn", "collection_btn" }.Select(b => GameObject.Find(b).GetComponent<GUIManager>().state);
			Assert.Equal(new[] { GUIManager.BUTTON_STATE.DISABLE, GUIManager.BUTTON_STATE.DISABLE, GUIManager.BUTTON_STATE.DISABLE, GUIManager.BUTTON_STATE.NORMAL }, tabs);
			// a tap on a shop tab or the items' left list does nothing; the collection tab opens
			var gui = GameObject.Find("GUICave").GetComponent<GUICave>();
			// The abilities, 1180 288, powerups and left-list taps; none of them may open a list.
			foreach (var tap in new[] { "tap 1180 576", "tap 1180 288", "tap 1180 144", "tap 100 216" }) Run(tap);
			Assert.False(gui.buttonAbilities || gui.buttonItems || gui.buttonPowerups);
			Run("tap 1180 432");
			Assert.True(gui.buttonCollection);
		}

		[Theory]
		[InlineData(0, "200", "700")]
		[InlineData(4, "15,000", "35,000")]
		[InlineData(7, "120,000", "MAX")]
		[InlineData(8, "MAX", "MAX")]
		public void AnAbilityLevelCostsItsPriceUpToLevelEight(int level, string price, string nextPrice)
		{
			// setup writes the level before the save. Level 4 shows 15,000 and then 35,000, level
			// 7 shows 120,000 and then MAX, and at level 8 the tap leaves the level at 8.
			ToTheCave(200000, hero => hero.magnetLevel = level);
			Run("call GUICave AbilitiesButton");
			Assert.Equal(price, Price("Meat Magnet"));
			Tap("Meat Magnet", "buyMeat");
			Assert.Equal(nextPrice, Price("Meat Magnet"));
			Assert.Equal(Math.Min(level + 1, 8), Hero.magnetLevel);
			// abilitiesListLevelCost is indexed by the level before the buy.
			Assert.Equal(200000 - CaveManager.abilitiesListLevelCost[level], Hero.currentMeatsCollected);
		}

		// What a row of each tab grants: an ability's level, super attacks, power-ups owned for ever.
		static int Granted(string tab) => tab == "AbilitiesButton" ? Hero.magnetLevel : tab == "ItemsButton" ? Hero.superAttackCount
			: new[] { Hero.doubleJumpState, Hero.toughSkinState, Hero.timeSlowState }.Count(s => s == HeroGameState.PowerUpState.unlimited);

		[Theory]
		[InlineData("AbilitiesButton", "Meat Magnet", "dino.abilites.meatmagnet.lvl1", 1)]
		[InlineData("ItemsButton", "Mega Power Pack", "dino.cave.item.megapowerspack", 15)]
		[InlineData("PowerupsButton", "Power Multipack", "dino.cave.powerups.power_multipack", 3)]
		public void BuyingForMoneyGrantsOnlyWhatTheStorePays(string tab, string row, string id, int granted)
		{
			ToTheCave(0);
			var asked = new List<string>();
			// The first tap meets a store that refuses: the item is asked for, nothing is granted
			// and lockUI is off again.
			Unibiller.storePays = item => { asked.Add(item.Id); return false; };
			Run("call GUICave " + tab);
			Tap(row, "buyMoney");
			Assert.False(Camera.main.GetComponent<CaveCameraScript>().lockUI);
			Assert.Equal(0, Granted(tab));
			Unibiller.storePays = item => { asked.Add(item.Id); return true; };
			Tap(row, "buyMoney");
			// Each tap asks for the same product id once, and neither charges meats.
			Assert.Equal(new[] { id, id }, asked);
			Assert.Equal(granted, Granted(tab));
			Assert.Equal(0, Hero.meatsSpent);
		}

		[Fact]
		public void TheMeatDialogBuysUnpaidClosesAndLeadsToTheStore()
		{
			// The store refuses all three packs, which it is asked for in order, so the 500 meats
			// stay.
			ToTheCave(500);
			var asked = new List<string>();
			Unibiller.storePays = item => { asked.Add(item.Id); return false; };
			Run("call PointsFieldsManager pointsClicked");
			var points = UnityEngine.Object.FindObjectOfType<PointsManager>();
			Assert.Equal(PointsManager.guiStates.buyMeatsDialog, points.GetCurrentState());
			Run("call PointsFieldsManager BuyMeat3k");
			Run("call PointsFieldsManager BuyMeat12k");
			Run("call PointsFieldsManager BuyMeat200k");
			Assert.Equal(new[] { "dino.shop.meat3000", "dino.shop.meat12000", "dino.shop.meat200000" }, asked);
			Assert.Equal(500, Hero.currentMeatsCollected);
			Run("call PointsFieldsManager closeMeatDialog");
			// Closing sets the dialog state back to none; it then has to be opened again before
			// goToShop.
			Assert.Equal(PointsManager.guiStates.none, points.GetCurrentState());
			Run("call PointsFieldsManager pointsClicked");
			Run("call PointsFieldsManager goToShop");
			EngineHost.Step(100);
			Assert.Equal(Constants.GAME_SCENE_STORE, Application.loadedLevelName);
		}

		[Theory]
		[InlineData("BuyMeat3k", 3000)]
		[InlineData("BuyMeat12k", 12000)]
		[InlineData("BuyMeat200k", 200000)]
		public void APaidMeatPackIsCredited(string button, int meats)
		{
			ToTheCave(0);
			// A paying store credits the pack's size to 0 meats, for example 3000 for BuyMeat3k.
			Unibiller.storePays = item => true;
			Run("call PointsFieldsManager pointsClicked");
			Run("call PointsFieldsManager " + button);
			Assert.Equal(meats, Hero.currentMeatsCollected);
		}
	}
}
