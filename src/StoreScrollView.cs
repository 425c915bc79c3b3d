/*
 * Builds the paid store list once the purchase data raises shopReady. Each allowed consumable item
 * from Unibiller becomes either a pack row or a single-item row with a money price and a meat
 * price. Rows raise loadingAction when a purchase starts, which becomes listLoading(false).
 * Success, cancel and failure each end with listLoading(true), so the shop screen locks and
 * unlocks around every purchase. On success, done grants the bought contents to the hero state and
 * saves the game. Ids are matched by exact string in the switch tables and by substring in the
 * filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoreScrollView : UIScrollView<StoreRow> {

	public PackStoreRow prefab;
	
	public SingleStoreRow secondPrefab;
	
	public DinoIAP purchaseData;
	
	public event Action<bool> listLoading;
	
	
	private void Awake(){
		purchaseData.shopReady += generateList;
		purchaseData.itemPurchaseSuccess += succes;
		purchaseData.itemPurchaseCanceled += canceled;
		purchaseData.itemPurchaseFailed += failed;
	}
	
	private void Update () {
	
		base.Update();
		
	}
	
	/// <summary>
	/// These are substrings, not whole ids. Any id that contains one of them is hidden, not just an
	/// exact match.
	/// </summary>
	private string[] disalowedIds(){
		return new string[] {
			"meat",
			"rescue",
			"abilites",
			"dino.cave.item.indestructibility",
			"dino.cave.item.super_attack",
			"dino.cave.item.extra_life",
			"promo"
		};
	}
	
	private bool allowToShowPayment(string id){
		foreach(string disallowed in disalowedIds()){
			Debug.Log(disallowed);
			if(id.Contains(disallowed)){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// The state argument is not read. Rows come from AllConsumablePurchasableItems, filtered in
	/// this order: the blocked substrings, the hero's current state, then the pack or ad rules.
	/// </summary>
	private void generateList(UnibillState state){
		PurchasableItem packRow;
		
        var items = Unibiller.AllConsumablePurchasableItems;
        foreach (PurchasableItem curItem in items)
        {
            // items from disalowedIds shouldn't ever be printed to dialog
            if (!allowToShowPayment(curItem.Id))
                continue;

            // Permanent power-ups that are already unlimited are not offered again.
            if (curItem.Id == "dino.cave.powerups.double_jump" && GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
            {
                continue;
            }

            if (curItem.Id == "dino.cave.powerups.slow_motion" && GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited)
            {
                continue;
            }

            if (curItem.Id == "dino.cave.powerups.tough_skin" && GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
            {
                continue;
            }

            // Extra starting lives stop being offered once the hero starts with 9 or more life
            // points.
            if (curItem.Id == "dino.shop.additional_lives" && GameManagerScript.Instance.heroGameState.initialLifePoints >= 9)
            {
                print("GameManagerScript.Instance.heroGameState.initialLifePoints: " + GameManagerScript.Instance.heroGameState.initialLifePoints);
                print("Constants.maxLifePoints: " + DinoRunner.Constants.maxLifePoints);
                continue;
            }

            // The multipack is hidden only when all three power-ups are unlimited. With any one of
            // them still limited, it is offered.
            if (curItem.Id == "dino.cave.powerups.power_multipack" && GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited
                && GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited
                && GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited)
            {
                continue;
            }


            // Any id containing "pack" gets a pack row unless it contains "surprise".
            // dino.cave.powerups.power_multipack becomes a pack row, while dino.shop.surprisepack
            // falls through to the single-row branch.
            if(isPack(curItem.Id) && !curItem.Id.Contains("surprise")){
				packRow = curItem;

				PackStoreRow row = Instantiate(prefab) as PackStoreRow;

				row.itemTitle = packRow.name;
				row.itemPrice = packRow.localizedPriceString;
				// Packs other than the three priced in setPackMeatPrice get "0", which hides their
				// meat button in StoreRow.
				row.itemPriceMeat = setPackMeatPrice(packRow.Id).ToString();
				row.payID = packRow.Id;

				// Fills in the contents shown on the pack row. The counts match what done grants
				// for the same id.
				chooseItemInPack(packRow.Id, row);

				row.loadingAction += startLoading;

				addItemToList(row.gameObject);
            
			} else {
				// Ad-related ids, such as dino.shop.disable_adds, are listed only while the hero
				// state still allows advertisements. Apart from that check, this branch builds the
				// same row as the plain else branch.
				if(curItem.Id.Contains("adds")){
					if(GameManagerScript.Instance.heroGameState.isAdvertisementAllowed){
						SingleStoreRow row = Instantiate(secondPrefab) as SingleStoreRow;
						
            			row.itemTitle = curItem.name;
            			row.itemPrice = curItem.localizedPriceString;
						row.payID = curItem.Id;
						row.itemDescription = curItem.description;
						row.itemCount = chooseSingleCount(curItem.Id);
						row.itemType = chooseSingleType(curItem.Id);
						row.itemPriceMeat = setMeatPrice(curItem.Id).ToString();
						
						row.loadingAction += startLoading;
            			
            			addItemToList(row.gameObject);
					}
				}
				else
				{
					SingleStoreRow row = Instantiate(secondPrefab) as SingleStoreRow;
						
            		row.itemTitle = curItem.name;
            		row.itemPrice = curItem.localizedPriceString;
					row.payID = curItem.Id;
					row.itemDescription = curItem.description;
					row.itemCount = chooseSingleCount(curItem.Id);
					row.itemType = chooseSingleType(curItem.Id);
					row.itemPriceMeat = setMeatPrice(curItem.Id).ToString();
					
					row.loadingAction += startLoading;
            		
            		addItemToList(row.gameObject);
				}           
			}
        
        }
		
		// Unlocks the shop screen, which through its handler also reopens the remembered tab.
		listLoading(true);
		
		createScrollCollider();
	}
	
	
	private bool isPack(string itemId){
		return itemId.Contains("pack");
	}
	
	/// <summary>
	/// Hooked to every row's loadingAction. Locks the shop screen while a purchase is under way.
	/// </summary>
	private void startLoading(){
		listLoading(false);
	}
	
	
	private void succes(PurchaseEvent e){
		done(e.PurchasedItem.Id);
	}
	
	/// <summary>
	/// Applies a successful purchase: packs add meat and item slots, and power-ups are switched on.
	/// Ids without a case grant nothing here but still save and unlock. Saving comes before
	/// listLoading(true).
	/// </summary>
	private void done(string id){
		switch(id){
			case "dino.shop.pack.starterpack":
        		GameManagerScript.Instance.heroGameState.AddSlotMeats(2000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
				break;
			case "dino.shop.pack.mediumpack":
        		GameManagerScript.Instance.heroGameState.AddSlotMeats(8000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(12);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(12);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(4);
				break;
			case "dino.shop.pack.megapack":
        		GameManagerScript.Instance.heroGameState.AddSlotMeats(40000);
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(17);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(17);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(8);
				break;
			case "dino.cave.item.powerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(6);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(6);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
				break;
			case "dino.cave.item.megapowerspack":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(15);
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(15);
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(5);
				break;
            case "dino.cave.powerups.power_multipack":
                GameManagerScript.Instance.heroGameState.enableToughSkin();
                GameManagerScript.Instance.heroGameState.enableDoubleJump();
                GameManagerScript.Instance.heroGameState.enableTimeSlow();
                GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
                break;
            case "dino.shop.disable_adds":
                GameManagerScript.Instance.heroGameState.disableAdvertisement();
                break;
			case "dino.shop.indestructibility":
                GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(4);
				break;
			case "dino.shop.vspower":
                GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(4);
				break;
			case "dino.shop.extralife":
                GameManagerScript.Instance.heroGameState.AddSlotExtraLife(2);
				break;
			case "dino.shop.skiplevel":
				// Completes the first level that is unlocked and not yet started, recording score
				// 0 and time 3599. The inner break stops after that one level, and the outer break
				// leaves the switch. If no such level exists, nothing changes.
				foreach(var level in GameManagerScript.Instance.gameLevels.gameLevelsArray){
					if(level.levelProgress == DinoRunner.LevelProgress.None
                        && level.LevelStatus == DinoRunner.LevelStatuses.Unlocked){
						level.bestScore = 0;
						level.bestTime = 3599f;
						level.levelProgress = DinoRunner.LevelProgress.None;
						level.LevelStatus = DinoRunner.LevelStatuses.Completed;
						break;						
					}
				}
				break;
			case "dino.shop.surprisepack":
                GameManagerScript.Instance.heroGameState.AddLots(4);
                // Refreshes the lots counter, found by object name, so the new lots appear at
                // once. This needs a PointsFieldsManager object in the scene.
                GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>().refreshLotsCount();
				break;
			case "dino.shop.additional_lives":
					// addInitialLifePoint passes 2 to the hero state.
					addInitialLifePoint(2);
				break;
			case "dino.cave.powerups.double_jump":
                GameManagerScript.Instance.heroGameState.enableDoubleJump();
				break;
			case "dino.cave.powerups.tough_skin":
                GameManagerScript.Instance.heroGameState.enableToughSkin();
				break;
			case "dino.cave.powerups.slow_motion":
                GameManagerScript.Instance.heroGameState.enableTimeSlow();
				break;
		}

        GameManagerScript.Instance.SaveGame();
		listLoading(true);
	}
	
	/// <summary>
	/// Cancellation grants nothing and only unlocks the screen.
	/// </summary>
	private void canceled(PurchasableItem item){
		listLoading(true);
	}
	
	/// <summary>
	/// Failure is handled like cancellation.
	/// </summary>
	private void failed(){
		listLoading(true);
	}
	
	
    /// <summary>
    /// Display counts for pack rows. Ids that are not listed leave the row's values untouched.
    /// </summary>
    private void chooseItemInPack(string id, PackStoreRow o)
    {
		switch(id){
			case "dino.shop.pack.starterpack":
				o.meat = 2000;
				o.immortality = 4;
				o.VSPower = 4;
				o.extraLife = 2;
				break;
			case "dino.shop.pack.mediumpack":
				o.meat = 8000;
				o.immortality = 12;
				o.VSPower = 12;
				o.extraLife = 4;
				break;
			case "dino.shop.pack.megapack":
				o.meat = 40000;
				o.immortality = 17;
				o.VSPower = 17;
				o.extraLife = 8;
				break;
			case "dino.cave.item.powerspack":
				o.meat = 0;
				o.immortality = 6;
				o.VSPower = 6;
				o.extraLife = 2;
				break;
			case "dino.cave.item.megapowerspack":
				o.meat = 0;
				o.immortality = 15;
				o.VSPower = 15;
				o.extraLife = 5;
				break;
            case "dino.cave.powerups.power_multipack":
                o.tough_skin = 1;
                o.slow_motion = 1;
                o.double_jump = 1;
                break;
		}
	}
	
	/// <summary>
	/// Meat price for pack rows. The default of 0 hides the row's meat button.
	/// </summary>
	private int setPackMeatPrice(string id)
    {
		switch(id){
			case "dino.cave.item.powerspack":
				return 12000;
			case "dino.cave.item.megapowerspack":
				return 26000;
            case "dino.cave.powerups.power_multipack":
                return 110000;
			default:
				return 0;
		}
	}
	
	/// <summary>
	/// Quantity shown on a single row. Unlisted ids, such as the power-ups, get 0.
	/// </summary>
	private int chooseSingleCount(string id){
		switch(id){
			case "dino.shop.meat1000":
				return 1000;
			case "dino.shop.meat5000":
				return 5000;
			case "dino.shop.meat20000":
				return 20000;
			case "dino.shop.meat60000":
				return 60000;
			case "dino.shop.meat130000":
				return 130000;
			case "dino.shop.meat280000":
				return 280000;
			case "dino.shop.indestructibility":
				return 4;
			case "dino.shop.vspower":
				return 4;
			case "dino.shop.extralife":
				return 2;
			case "dino.shop.skiplevel":
				return 1;
			case "dino.shop.surprisepack":
				return 4;
			case "dino.shop.additional_lives":
				return 2;
			default:
				return 0;
		}
	}
	
	/// <summary>
	/// Category for a single row. Unlisted ids fall back to MEAT.
	/// </summary>
	private BUY_ITEM chooseSingleType(string id){
		switch(id){
			case "dino.shop.meat1000":
				return BUY_ITEM.MEAT;
			case "dino.shop.meat5000":
				return BUY_ITEM.MEAT;
			case "dino.shop.meat20000":
				return BUY_ITEM.MEAT;
			case "dino.shop.meat60000":
				return BUY_ITEM.MEAT;
			case "dino.shop.meat130000":
				return BUY_ITEM.MEAT;
			case "dino.shop.meat280000":
				return BUY_ITEM.MEAT;
			case "dino.shop.indestructibility":
				return BUY_ITEM.IMMORTALITY;
			case "dino.shop.vspower":
				return BUY_ITEM.POWER;
			case "dino.shop.extralife":
				return BUY_ITEM.LIFE;
			case "dino.shop.skiplevel":
				return BUY_ITEM.LEVEL;
			case "dino.shop.surprisepack":
				return BUY_ITEM.MACHINE;
            case "dino.shop.disable_adds":
                return BUY_ITEM.ADVERTISEMENT;
            case "dino.shop.additional_lives":
                return BUY_ITEM.ADDITIONALLIFE;
            case "dino.cave.powerups.double_jump":
                return BUY_ITEM.DOUBLE_JUMP;
            case "dino.cave.powerups.tough_skin":
                return BUY_ITEM.TOUGH_SKIN;
            case "dino.cave.powerups.slow_motion":
                return BUY_ITEM.SLOW_MONTION;
			default:
				return BUY_ITEM.MEAT;
		}
	}
	
	/// <summary>
	/// Meat price for a single row. Unlisted ids such as dino.shop.skiplevel and
	/// dino.shop.disable_adds get 0, which hides their meat button.
	/// </summary>
	private int setMeatPrice(string id)
    {
		switch(id){
			case "dino.shop.indestructibility":
				return 3000;
			case "dino.shop.vspower":
				return 3000;
			case "dino.shop.extralife":
				return 4000;
			case "dino.shop.surprisepack":
				return 2000;
			case "dino.shop.additional_lives":
				return 30000;
            case "dino.cave.powerups.double_jump":
                return 45000;
            case "dino.cave.powerups.tough_skin":
                return 45000;
            case "dino.cave.powerups.slow_motion":
                return 25000;
			default:
				return 0;
		}
	}

    /// <summary>
    /// Grants extra starting life points for dino.shop.additional_lives. The hero state always
    /// receives 2.
    /// </summary>
    public void addInitialLifePoint(int ValueType)
    {
        GameManagerScript.Instance.heroGameState.addInitialLifePoint(2);
    }

    private static Dictionary<string, int> initialLifePacks;
    private static Dictionary<string, int> powerPacks;
    private static Dictionary<string, int> meatPacks;
    private static Dictionary<string, int> powerUps;
    private static Dictionary<string, int> powerUpsMeats;
    private static Dictionary<string, int> powerUpsDollars;
}
