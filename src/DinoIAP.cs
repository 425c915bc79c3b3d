/*
 * The game's link to the Unibill biller. The first DinoIAP to wake starts the biller; every DinoIAP
 * passes the biller's state on through shopReady in its Start, after the scene's listeners have
 * attached in Awake. Purchase outcomes reach the listeners of every DinoIAP alive. The item lists
 * pick the biller's catalogue by id prefix.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class DinoIAP : MonoBehaviour
{
	public event Action<UnibillState> shopReady;
	public event Action<PurchaseEvent> itemPurchaseSuccess;
	public event Action<PurchasableItem> itemPurchaseCanceled;
	public event Action itemPurchaseFailed;

	private static bool billerStarted;
	private static UnibillState billerState;

	public IEnumerable<PurchasableItem> abilitesItems
	{
		get { return itemsWithPrefix("dino.abilites."); }
	}

	public IEnumerable<PurchasableItem> caveItems
	{
		get { return itemsWithPrefix("dino.cave."); }
	}

	public IEnumerable<PurchasableItem> promotionItems
	{
		get { return itemsWithPrefix("dino.promo."); }
	}

	void Awake()
	{
		Unibiller.onPurchaseCompleteEvent += purchaseCompleted;
		Unibiller.onPurchaseCancelled += purchaseCancelled;
		Unibiller.onPurchaseFailed += purchaseFailed;
		if (!billerStarted)
		{
			billerStarted = true;
			Unibiller.onBillerReady += billerReady;
			Unibiller.Initialise();
		}
	}

	void Start()
	{
		if (shopReady != null)
			shopReady(billerState);
	}

	void OnDestroy()
	{
		Unibiller.onPurchaseCompleteEvent -= purchaseCompleted;
		Unibiller.onPurchaseCancelled -= purchaseCancelled;
		Unibiller.onPurchaseFailed -= purchaseFailed;
	}

	private static void billerReady(UnibillState state)
	{
		billerState = state;
	}

	private IEnumerable<PurchasableItem> itemsWithPrefix(string prefix)
	{
		return Unibiller.AllConsumablePurchasableItems.Where(item => item.Id.StartsWith(prefix));
	}

	private void purchaseCompleted(PurchaseEvent e)
	{
		if (itemPurchaseSuccess != null)
			itemPurchaseSuccess(e);
	}

	private void purchaseCancelled(PurchasableItem item)
	{
		if (itemPurchaseCanceled != null)
			itemPurchaseCanceled(item);
	}

	private void purchaseFailed(PurchasableItem item)
	{
		if (itemPurchaseFailed != null)
			itemPurchaseFailed();
	}
}
