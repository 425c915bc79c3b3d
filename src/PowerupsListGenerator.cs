/*
 * Builds the powerups shop list from the store catalogue and passes store purchase results on to
 * its rows. Awake subscribes to the purchase object's events. The shopReady handler only sets
 * shopLoaded, and the list is built when generateList is called. generateList adds a header, then
 * one row per catalogue item whose id marks it as a powerup, numbering those rows from zero. That
 * counter indexes the CaveManager cost, bought-flag and icon arrays. Every purchase callback
 * releases the purchase UI lock, and on success the matching rows are told to buy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PowerupsListGenerator : MonoBehaviour {

	private List<RowScrollViewPowerups> powerupsList;

	private readonly float powerupsSize = CaveManager.powerupsListName.Length;
	
	private CaveCameraScript caveCameraScript;

	public bool shopLoaded = false;
	public bool isLoaded = false;

    public DinoIAP purchaseData;

	/// <summary>
	/// purchaseData must be assigned before Awake, since its four events are subscribed here.
	/// </summary>
	void Awake(){
		caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
		powerupsList = new List<RowScrollViewPowerups>();
		
        purchaseData.shopReady += createPowerupsList;
        purchaseData.itemPurchaseSuccess += succes;
        purchaseData.itemPurchaseCanceled += canceled;
        purchaseData.itemPurchaseFailed += failed;
	}

    public float startYRow = 3.45f;
    public float powerupsRowYDiferrence = 2.6f;

	private void createPowerupsList(UnibillState state)
    {
		shopLoaded = true;
	}

    public void generateList() {

        isLoaded = true;
        CaveCameraScript.disableLoadingIcon();
        GameObject header;
        GameObject canvasContainer;

        // The cast truncates: 3.45 gives 3 for the header and 0 for the first row. Each later row
        // drops by (int)2.6 = 2, so rows sit at 0, -2, -4.
        int y = (int) startYRow;
        // header
        header = (GameObject) Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
        // set header position and text
        canvasContainer = header.transform.FindChild ("CanvasText").gameObject;
        canvasContainer.transform.FindChild ("NameText").gameObject.GetComponent<Text>().text = "POWERUPS";
        header.transform.parent = (GameObject.FindGameObjectWithTag ("ListContainerPowerups")).transform;
        header.transform.position = new Vector2 (-20, y);
        y -=3;
        int rowCounter = 0;

		foreach (PurchasableItem powerup in this.purchaseData.caveItems){
            // rowCounter counts only powerup items, so it is a row's position among powerups in
            // catalogue order, not in the whole catalogue.
            if (isPowerups(powerup.Id))
            {
                RowScrollViewPowerups row = Instantiate(Resources.Load<RowScrollViewPowerups>("CaveScene/Powerups/PowerupsListRow")) as RowScrollViewPowerups;

                // powerupsListIsBought, powerupsMeatCost and powerupsIconSprites need at least as
                // many entries as there are powerup items.
                bool isUnlocked = CaveManager.powerupsListIsBought[rowCounter];

                row.NameText = powerup.name;
                row.PriceMoneyText = powerup.localizedPriceString;
                row.CostMeat = CaveManager.powerupsMeatCost[rowCounter];
                row.rowIndex = rowCounter;
                row.isUnlocked = isUnlocked;
                row.purchaseID = powerup.Id;

                // Row 0 gets the multipack prefab instead of an icon sprite.
                generatePowerPackSprites(row, rowCounter);

                powerupsList.Add(row);
                row.transform.parent = (GameObject.FindGameObjectWithTag("ListContainerPowerups")).transform;
                row.transform.position = new Vector2(-20, y);
                y -= (int) powerupsRowYDiferrence;
                rowCounter++;
            }
		}

		GameManagerScript.isStoreLoaded = true;
    }


    private void generatePowerPackSprites(RowScrollViewPowerups row, int index)
    {
        if (index != 0)
        {
            Sprite itemSprite = CaveManager.powerupsIconSprites[index];
            row.powerupsSprite = itemSprite;
        }
        else
        {
            generateMultipackSprites(row);
        }
    }

    private void generateMultipackSprites(RowScrollViewPowerups row)
    {
        GameObject itemContainer = (GameObject)Instantiate(Resources.Load("CaveScene/Powerups/MultipackPowerupsPrefab"));
        itemContainer.transform.parent = row.transform;
        // The prefab is parented first so this localPosition is relative to the row.
        itemContainer.transform.localPosition = new Vector3(-0.23f, 0.20f, 0);
    }

    private bool isPowerups(string itemId)
    {
        string[] seperator = new string[] { "." };
        string[] splittedTag = itemId.Split(seperator, System.StringSplitOptions.None);

        // Splits on dots and tests the third part, e.g. "x.y.powerups.z" is true. An id with fewer
        // than three parts throws IndexOutOfRangeException.
        return splittedTag[2] == "powerups";
    }

    private void succes(PurchaseEvent e)
    {
        caveCameraScript.unlockUIPurchase();
        // Only active rows below this object are searched, and every row with the purchased id
        // buys, so duplicate ids each buy.
        foreach (RowScrollViewPowerups rows in GetComponentsInChildren<RowScrollViewPowerups>())
        {
            if (rows.purchaseID == e.PurchasedItem.Id)
            {
                rows.buyItem();
            }
        }
    }

    /// <summary>
    /// Cancel and failure only release the UI lock and change no row.
    /// </summary>
    private void canceled(PurchasableItem item)
    {
        caveCameraScript.unlockUIPurchase();
    }

    private void failed()
    {
        caveCameraScript.unlockUIPurchase();
    }
}
