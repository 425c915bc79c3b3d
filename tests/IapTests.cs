/*
 * Subscribes to DinoIAP's four events and steps one frame so the shop reports SUCCESS and fills
 * its lists. It then makes three purchases: a known item the store does not pay comes back
 * cancelled, an unknown id comes back failed, and the same item comes back paid once storePays
 * returns true. Two frames let each outcome arrive.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// DinoIAP, the game's link to the biller: the shop's state, its item lists and the outcome of a purchase.
	public class IapTests : IDisposable
	{
		public IapTests() { EngineHost.Reset(); }
		public void Dispose() { Unibiller.storePays = item => false; EngineHost.Reset(); }

		[Fact]
		public void APurchaseComesBackCancelledFailedOrPaidOnlyWhereTheStorePays()
		{
			var iap = EngineHost.SceneObject("IAP", typeof(DinoIAP)).GetComponent<DinoIAP>();
			UnibillState? state = null;
			PurchasableItem cancelled = null;
			PurchaseEvent paid = null;
			bool failed = false;
			iap.shopReady += s => state = s;
			iap.itemPurchaseCanceled += item => cancelled = item;
			iap.itemPurchaseSuccess += e => paid = e;
			iap.itemPurchaseFailed += () => failed = true;
			EngineHost.Step();
			Assert.Equal(UnibillState.SUCCESS, state);
			Assert.Equal(40, iap.abilitesItems.Count());
			Assert.All(iap.caveItems, item => Assert.StartsWith("dino.cave.", item.Id));
			Assert.Equal(5, iap.promotionItems.Count());

			Unibiller.initiatePurchase("dino.rescue");
			EngineHost.Step(2);
			Assert.Equal("dino.rescue", cancelled.Id);
			Assert.Null(paid);

			Unibiller.initiatePurchase("dino.no.such.item", string.Empty);
			EngineHost.Step(2);
			Assert.True(failed);

			Unibiller.storePays = item => true;
			Unibiller.initiatePurchase("dino.rescue");
			EngineHost.Step(2);
			Assert.Equal("dino.rescue", paid.PurchasedItem.Id);
		}
	}
}
