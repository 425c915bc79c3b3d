/*
 * Builds the abilities section of the cave store once the purchase service reports the shop ready,
 * then keeps its rows in step with purchases. Awake subscribes to the DinoIAP events.
 * createAbilitiesList places a header and then one row per ability, picking from
 * purchaseData.abilitesItems the item whose id carries the ability key and the level token
 * matching CaveManager.abilitiesListLevel. rowIndex is shared state: it selects the level, icon
 * and display index of the row being built, so createAbiltiesRow and fillRowAbilities run before
 * it is incremented. Purchase callbacks unlock the UI and, on success, tell the matching row to
 * complete the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AbilitiesListGenerator : MonoBehaviour {
	public float startYRow = 3.45f;			//y position starter
	public float abilitiesRowYDiferrence = 3.45f;	//y element positioning starter
	private readonly float abilitiesSize = CaveManager.abilitiesListName.Length;	//abilities rows size
	/// <summary>
	/// Rows created so far, in the order they were placed.
	/// </summary>
	private List<RowScrollViewAbilities> abilitiesList;
	private CaveCameraScript caveCameraScript;
	/// <summary>
	/// Index of the next ability row to build, from 0 to 4; it also indexes the CaveManager level
	/// and icon arrays.
	/// </summary>
	private int rowIndex = 0;
	
	// Store part
	public bool shopLoaded = false;
	/// <summary>
	/// Set only when the fifth row is placed; while it is false, another shopReady call runs the
	/// build again.
	/// </summary>
	private bool listGenerated = false;
	public DinoIAP purchaseData;
	
	/**
	 * Initialize list and set store events
	 */
	void Awake () {
		caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
		abilitiesList = new List<RowScrollViewAbilities>();
		// purchaseData must be assigned before Awake runs, since all four subscriptions go through
		// it.
		purchaseData.shopReady += createAbilitiesList;
		purchaseData.itemPurchaseSuccess += succes;
		purchaseData.itemPurchaseCanceled += canceled;
		purchaseData.itemPurchaseFailed += failed;
	}
	
	/**
	 * Function that generates abilities list
	 */
	void createAbilitiesList (UnibillState state) {
		if(!listGenerated){
			// Update store flag into loaded
			shopLoaded = true;
			CaveCameraScript.disableLoadingIcon();
			
			// Local variable for element positioning
			int driver_y = (int) startYRow;
			
			// Create abilities header
			GameObject abilitiesHeader = (GameObject) Object.Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
			GameObject innerText = abilitiesHeader.transform.FindChild("CanvasText").gameObject;
			innerText.transform.FindChild("NameText").gameObject.GetComponent<Text>().text = "ABILITIES";
			abilitiesHeader.transform.parent = GameObject.FindGameObjectWithTag( "ListContainerAbilities").transform;
			// With startYRow at its default 3.45, driver_y is 3 after the int cast, so the header
			// sits at y = 3 and rows begin at y = 0.
			abilitiesHeader.transform.position = new Vector2(-20, driver_y);
			driver_y -= 3;
			
			// Create the items based on the prefab rows
			foreach (var item in purchaseData.abilitesItems) {
				// Get the reward actual level
				int level = CaveManager.abilitiesListLevel[rowIndex];
				
				// Each item builds at most one row: its third id segment must be this ability's
				// key, rowIndex must point at this ability, and its fourth segment must name the
				// stored level. Abilities must therefore come in the order meatmagnet,
				// scorebooster, extrapower, fearlesskiller, unbeatablesprinter, and an item met
				// before its turn is passed over. With abilitiesRowYDiferrence at 3.45 each step
				// moves down 3, giving rows at 0, -3, -6, -9 and -12.
				if(isAbilities(item.Id,"meatmagnet") && rowIndex == 0 && getItemByLevel(item.Id, level)){
					createAbiltiesRow(item, driver_y, level);
					driver_y -= (int)abilitiesRowYDiferrence;
					rowIndex++;
				}
				if(isAbilities(item.Id,"scorebooster") && rowIndex == 1 && getItemByLevel(item.Id, level)){
					createAbiltiesRow(item, driver_y, level);
					driver_y -= (int)abilitiesRowYDiferrence;
					rowIndex++;
				}
				if(isAbilities(item.Id,"extrapower") && rowIndex == 2 && getItemByLevel(item.Id, level)){
					createAbiltiesRow(item, driver_y, level);
					driver_y -= (int)abilitiesRowYDiferrence;
					rowIndex++;
				}
				if(isAbilities(item.Id,"fearlesskiller") && rowIndex == 3 && getItemByLevel(item.Id, level)){
					createAbiltiesRow(item, driver_y, level);
					driver_y -= (int)abilitiesRowYDiferrence;
					rowIndex++;
				}
				// The fifth ability ends the loop and marks the list as built.
				if(isAbilities(item.Id,"unbeatablesprinter") && rowIndex == 4 && getItemByLevel(item.Id, level)){
					createAbiltiesRow(item, driver_y, level);
					driver_y -= (int)abilitiesRowYDiferrence;
					listGenerated = true;
					break;
				}
			}
			// Set even when fewer than five rows were matched.
			GameManagerScript.isStoreLoaded = true;
		}
	}
	
	/**
	 * Create abilities row element
	 */
	void createAbiltiesRow(PurchasableItem item, int y, int actualLevel){
		// The row prefab is cloned and filled before it is parented and positioned.
		RowScrollViewAbilities row = Instantiate(Resources.Load<RowScrollViewAbilities>("CaveScene/Abilities/AbilitiesListRow")) as RowScrollViewAbilities;
		
		fillRowAbilities(row, actualLevel, item);
		
		abilitiesList.Add(row);
		
		// Set abilities list container
		row.transform.parent = GameObject.FindGameObjectWithTag( "ListContainerAbilities").transform;
		
		// Set abilities position
		row.transform.position = new Vector2(-20, y);
		
		// Y for the next element
		y -= (int) abilitiesRowYDiferrence;
	}
	
	/**
	 * Populate abilities list values
	 */
	void fillRowAbilities(RowScrollViewAbilities row, int actualLevel, PurchasableItem item){
		row.LevelText = "LV "+ actualLevel;
		row.NameText = "" + removeLevelText(item.name);
		row.purchaseID = item.Id;
		// Cost is looked up by the current level, so abilitiesListLevelCost needs an entry for
		// every level that can be stored.
		row.CostMeat = CaveManager.abilitiesListLevelCost[actualLevel];
		row.PriceMoneyText = item.localizedPriceString;
		// rowIndex still points at the ability being built, because the caller increments it only
		// after this call returns.
		Sprite spriteAbilities = CaveManager.abilitiesIconSprites[rowIndex];
		row.AbilitiesSprite = spriteAbilities;
		// The icon named vs_speed is shrunk to 0.2 scale on its child object.
		if(spriteAbilities.name.Equals("vs_speed"))
			row.transform.FindChild("abilities_icon").gameObject.transform.localScale = new Vector2(0.2f, 0.2f);
		// The display index is one-based, so the first row gets 1.
		row.rowIndex = rowIndex + 1;
		// The bar grows by 12.5 per level, so level 4 gives 50 and level 8 gives 100.
		row.levelBarValue = actualLevel * 12.5f;
		
		// Every row starts with the first entry of abilitiesRoarOnOff.
		Sprite spriteRoar = Resources.Load<Sprite>(CaveManager.abilitiesRoarOnOff[0]);
		row.RoarSprite = spriteRoar;
	}
	
	/**
	 * Update abilities level
	 */
	public void updateLevel(RowScrollViewAbilities row, string itemId, string name, int actualLevel){
		
		// The first item with this ability name and the new level rewrites the row's level,
		// purchase id, meat cost, price and bar, then updateData runs. If no item matches, the row
		// is left unchanged.
		foreach (var item in purchaseData.abilitesItems) {
			if(isAbilities(item.Id,name) && getItemByLevel(item.Id, actualLevel)){
				row.LevelText = "LV "+ actualLevel;
				row.purchaseID = item.Id;
				row.CostMeat = CaveManager.abilitiesListLevelCost[actualLevel];
				row.PriceMoneyText = item.localizedPriceString;
				row.levelBarValue = actualLevel * 12.5f;
				row.updateData();
				break;
			}
		}
	}
	
	/**
	 * Remove level of ability
	 */
	string removeLevelText(string text){
		// Drops the last six characters: a 20-character name keeps its first 14, and a name
		// shorter than six characters makes String.Remove throw ArgumentOutOfRangeException.
		string nameWithoutLevel = text.Remove(text.Length-6);
		return nameWithoutLevel;
	}
	
	/**
	 * Get the item by level
	 */
	bool getItemByLevel(string itemId, int actualLevel){
		var token = new char[] {'.'};
		string matchLevel = string.Empty;
		
		// Stored levels are zero-based while id tokens start at lvl1: level 0 matches lvl1, level
		// 3 matches lvl4, and levels 7 and 8 both match lvl8.
		switch (actualLevel) {
		case 0:{
			matchLevel = "lvl1";
			break;
		}
		case 1:{
			matchLevel = "lvl2";
			break;
		}
		case 2:{
			matchLevel = "lvl3";
			break;
		}
		case 3:{
			matchLevel = "lvl4";
			break;
		}
		case 4:{
			matchLevel = "lvl5";
			break;
		}
		case 5:{
			matchLevel = "lvl6";
			break;
		}
		case 6:{
			matchLevel = "lvl7";
			break;
		}
		case 7:{
			matchLevel = "lvl8";
			break;
		}
		case 8:{
			matchLevel = "lvl8";
			break;
		}
		default:
			break;
		}
		
		// The id is split on dots and its fourth segment compared; an id with fewer than four
		// segments throws IndexOutOfRangeException. For an id shaped a.b.extrapower.lvl3 at level
		// 2, the segment is lvl3 and the result is true.
		return (itemId.Split(token)[3] == matchLevel);
	}
	
	/**
	 * Is the item an ability of the given key.
	 */
	bool isAbilities(string itemId, string key){
		var token = new char[] {'.'};
		// Compares the third dot-separated segment with key, so a.b.extrapower.lvl3 matches the
		// key extrapower.
		return (itemId.Split(token)[2] == key);
	}
	
	/**
	 * IAP Succes function
	 */
	void succes(PurchaseEvent e){
		// The purchase UI is unlocked first. Then every RowScrollViewAbilities under this object
		// whose purchaseID equals the bought item's id runs buyItem.
		caveCameraScript.unlockUIPurchase();
		foreach (var item in GetComponentsInChildren<RowScrollViewAbilities>()) {
			if(item.purchaseID == e.PurchasedItem.Id ){
				item.buyItem();
			}
		}
	}
	/// <summary>
	/// Cancel and failure only release the purchase UI lock, and the rows stay as they are.
	/// </summary>
	void canceled(PurchasableItem item){
		caveCameraScript.unlockUIPurchase();
	}
	void failed(){
		caveCameraScript.unlockUIPurchase();
	}
}
