using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// A store row for itemCount of one kind (itemType). Bought for money it starts the purchase
/// (loadingAction tells the list to wait for the answer); bought for meats it pays itemPriceMeat
/// and credits the items at once, or shows that the meats are too few.
/// </summary>
public class SingleStoreRow : StoreRow {

	public int itemCount;
	public BUY_ITEM itemType;

	public override event Action loadingAction;

	public string itemDescription{
		get{ return transform.Find("Canvas/Description").GetComponent<Text>().text; }
		set{ transform.Find("Canvas/Description").GetComponent<Text>().text = value; }
	}

	public override void payment(){
		loadingAction();
		base.payment();
	}

	public override void paymentMeat(){
		HeroGameState hero = GameManagerScript.Instance.heroGameState;
		PointsManager points = GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>();

		if(hero.buyForTheMeats(int.Parse(itemPriceMeat))){
			switch(itemType){
				case BUY_ITEM.IMMORTALITY:
					hero.AddSlotIndestructibility(itemCount);
					break;
				case BUY_ITEM.POWER:
					hero.AddSlotSuperAttack(itemCount);
					break;
				case BUY_ITEM.LIFE:
					hero.AddSlotExtraLife(itemCount);
					break;
				case BUY_ITEM.MACHINE:
					hero.AddLots(itemCount);
					points.refreshLotsCount();
					break;
				case BUY_ITEM.ADDITIONALLIFE:
					hero.addInitialLifePoint(itemCount);
					break;
				case BUY_ITEM.DOUBLE_JUMP:
					hero.enableDoubleJump();
					break;
				case BUY_ITEM.TOUGH_SKIN:
					hero.enableToughSkin();
					break;
				case BUY_ITEM.SLOW_MONTION:
					hero.enableTimeSlow();
					break;
			}
			GameManagerScript.Instance.SaveHero();
		} else {
			points.tooFewMeat();
		}
	}
}
