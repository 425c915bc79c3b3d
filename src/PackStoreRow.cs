using UnityEngine;
using System;

/// <summary>
/// A store row for a pack: the fields say what one pack holds. Bought for money it starts the
/// purchase (loadingAction tells the list to wait for the answer); bought for meats it pays
/// itemPriceMeat and credits the pack at once, or shows that the meats are too few.
/// </summary>
public class PackStoreRow : StoreRow {

	public int meat;
	public int immortality;
	public int VSPower;
	public int extraLife;
	public int tough_skin;
	public int slow_motion;
	public int double_jump;

	public override event Action loadingAction;

	public override void payment(){
		loadingAction();
		base.payment();
	}

	public override void paymentMeat(){
		HeroGameState hero = GameManagerScript.Instance.heroGameState;

		if(hero.buyForTheMeats(int.Parse(itemPriceMeat))){
			hero.AddSlotMeats(meat);
			hero.AddSlotIndestructibility(immortality);
			hero.AddSlotSuperAttack(VSPower);
			hero.AddSlotExtraLife(extraLife);
			if(tough_skin > 0)
				hero.enableToughSkin();
			if(slow_motion > 0)
				hero.enableTimeSlow();
			if(double_jump > 0)
				hero.enableDoubleJump();
			GameManagerScript.Instance.SaveHero();
		} else {
			GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>().tooFewMeat();
		}
	}
}
