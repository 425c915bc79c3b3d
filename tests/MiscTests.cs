/*
 * Tests spending meats against a GameManager prefab built in a freshly reset engine host, with the
 * persistent data path pointed at a temporary folder of its own. The badge check is a new
 * EnoughMeatsToBuy after each change to the hero, so each assertion sees the price boundary at the
 * hero's current state. Purchases are checked both on the live hero and on the save file read back
 * with BinaryFormatter, so the paid items must have reached the save.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// Spending meats: the menu's "something to buy in the Cave" badge and the store rows' buy-for-meats button.
	public class MiscTests : IDisposable
	{
		/// <summary>
		/// A new GUID for each test instance keeps one test's save file out of the next test's
		/// folder.
		/// </summary>
		readonly string saveFolder = Path.Combine(Path.GetTempPath(), "dino-misc-" + Guid.NewGuid());
		readonly HeroGameState hero;

		public MiscTests()
		{
			// This is set before the GameManager prefab is created, so the save that SavedHero
			// reads back lands under saveFolder.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			EngineHost.Reset();
			UnityEngine.Object.Instantiate(EngineHost.Prefab("GameManager", typeof(GameManagerScript), typeof(AchievementData), typeof(GoogleAnalyticsV3)));
			hero = GameManagerScript.Instance.heroGameState;
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			Directory.Delete(saveFolder, true);
		}

		HeroGameState SavedHero()
		{
			// The save file holds a serialized HeroSerializer whose hero field is the saved hero
			// state.
			using (var file = File.OpenRead(saveFolder + Constants.saveFileName))
				return ((HeroGameState.HeroSerializer)new BinaryFormatter().Deserialize(file)).hero;
		}

		[Fact]
		public void TheCaveBadgeShowsWhenTheMeatsPayForTheCheapestThingLeft()
		{
			// a new hero: the first level of an ability costs 200
			hero.currentMeatsCollected = 199;
			Assert.False(new EnoughMeatsToBuy().checkForAll());
			hero.currentMeatsCollected = 200;
			Assert.True(new EnoughMeatsToBuy().checkForAll());

			// abilities at their last level and power-ups bought for good: only items are left, from 3000
			hero.magnetLevel = hero.scoreBoosterLevel = hero.vsPowerLevel = hero.fearlessKillerLevel = hero.unbeatableSprinterLevel = 8;
			// With every ability at level 8 and the three power-ups enabled, only the items are
			// left, so the boundary moves from 200 to 3000.
			hero.enableDoubleJump();
			hero.enableToughSkin();
			hero.enableTimeSlow();
			hero.currentMeatsCollected = 2999;
			Assert.False(new EnoughMeatsToBuy().checkForAll());
			hero.currentMeatsCollected = 3000;
			Assert.True(new EnoughMeatsToBuy().checkForAll());
		}

		[Fact]
		public void AStoreRowBoughtForMeatsCreditsAndSavesOrShowsTooFewMeats()
		{
			var points = EngineHost.SceneObject("PointsFieldsManager", typeof(PointsManager)).GetComponent<PointsManager>();
			var single = EngineHost.SceneObject("Row", typeof(SingleStoreRow)).GetComponent<SingleStoreRow>();
			single.itemType = BUY_ITEM.IMMORTALITY;
			single.itemCount = 4;
			single.itemPriceMeat = "3000";
			var pack = EngineHost.SceneObject("Pack", typeof(PackStoreRow)).GetComponent<PackStoreRow>();
			pack.immortality = 6;
			pack.VSPower = 6;
			pack.extraLife = 2;
			pack.itemPriceMeat = "12000";

			// 15000 is exactly 3000 for the row plus 12000 for the pack, so both payments go
			// through and leave 0; immortality adds 4 + 6 = 10, and the pack's VSPower becomes
			// superAttackCount.
			hero.currentMeatsCollected = 15000;
			single.paymentMeat();
			pack.paymentMeat();
			Assert.Equal(0, hero.currentMeatsCollected);
			Assert.Equal(10, SavedHero().indestructibilityCount);
			Assert.Equal(6, SavedHero().superAttackCount);
			Assert.Equal(2, SavedHero().extraLifeCount);

			// 2999 is one short of the row's 3000: nothing is taken or credited, and the points
			// field's animation plays instead.
			hero.currentMeatsCollected = 2999;
			single.paymentMeat();
			Assert.Equal(2999, hero.currentMeatsCollected);
			Assert.Equal(10, hero.indestructibilityCount);
			Assert.True(points.Points.transform.Find("GuiText/PointsAmount").GetComponent<Animation>().isPlaying);
		}
	}
}
