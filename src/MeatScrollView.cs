using UnityEngine;
using System;

/// <summary>
/// The store's list of meat packs (dino.shop.meatN, N meats each), which StoreScrollView leaves
/// out. listLoading(false) while a purchase started from this list runs and true when it has ended
/// (StoreManager then shows the meat tab); a bought pack credits its meats here (PointsManager does
/// it outside the store).
/// </summary>
public class MeatScrollView : UIScrollView<StoreRow> {

	private const string meatPackPrefix = "dino.shop.meat";

	public SingleStoreRow prefab;

	public DinoIAP purchaseData;

	public event Action<bool> listLoading;

	private bool buying;

	private void Awake(){
		purchaseData.shopReady += generateList;
		purchaseData.itemPurchaseSuccess += succes;
		purchaseData.itemPurchaseCanceled += canceled;
		purchaseData.itemPurchaseFailed += failed;
	}

	private void generateList(UnibillState state){
		foreach (PurchasableItem item in Unibiller.AllConsumablePurchasableItems){
			if(!item.Id.StartsWith(meatPackPrefix))
				continue;

			SingleStoreRow row = Instantiate(prefab) as SingleStoreRow;

			row.itemTitle = item.name;
			row.itemPrice = item.localizedPriceString;
			row.payID = item.Id;
			row.itemDescription = item.description;
			row.itemCount = meatCount(item.Id);
			row.itemType = BUY_ITEM.MEAT;
			row.itemPriceMeat = "0";

			row.loadingAction += startLoading;

			addItemToList(row.gameObject);
		}

		createScrollCollider();
	}

	private int meatCount(string id){
		return int.Parse(id.Substring(meatPackPrefix.Length));
	}

	private void startLoading(){
		buying = true;
		listLoading(false);
	}

	private void succes(PurchaseEvent e){
		if(e.PurchasedItem.Id.StartsWith(meatPackPrefix)){
			GameManagerScript.Instance.heroGameState.AddSlotMeats(meatCount(e.PurchasedItem.Id));
			GameManagerScript.Instance.SaveHero();
		}
		ended();
	}

	private void canceled(PurchasableItem item){
		ended();
	}

	private void failed(){
		ended();
	}

	private void ended(){
		if(buying){
			buying = false;
			listLoading(true);
		}
	}
}
