/*
 * Builds the items shop list in the cave scene and reacts to purchase results from DinoIAP. Awake
 * subscribes to the store events, and the shopReady event only sets shopLoaded.
 * GUICave.ItemsButton later calls generateList when the items panel opens. generateList adds a
 * header and one row for each product whose id has "item" as its third dot-separated part.
 * CaveManager arrays are indexed by that row's position among the matching products. Start places
 * the three rows of the separate left-hand list. Each purchase outcome unlocks the camera UI, and
 * a successful purchase also calls buyItem on the row whose id matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemsListGenerator : MonoBehaviour
{
	private List<RowScrollViewItems> itemsList;

	/// <summary>
	/// generateList casts this to int, so 3.45 becomes 3. The row spacing is cast the same way.
	/// </summary>
	public float startYRow = 3.45f;

	public float itemsRowYDiferrence = 3.0f;

  /// <summary>
  /// With these defaults, the three left rows sit at y = 2, 1 and 0.
  /// </summary>
  public float startYLeftRow = 2.0f;

  public float itemsLeftRowYDiferrence = 1.0f;

  private readonly float itemsSize = CaveManager.itemsListName.Length;

  private CaveCameraScript caveCameraScript;

  /// <summary>
  /// Set by the shopReady event. GUICave checks it to decide between showing the loading icon and
  /// building the list.
  /// </summary>
  public bool shopLoaded;

  /// <summary>
  /// Set at the start of generateList, so the list is built at most once.
  /// </summary>
  public bool isLoaded;

  public DinoIAP purchaseData;

	void Awake()
    {
        caveCameraScript =  Camera.main.GetComponent<CaveCameraScript>();
		itemsList = new List<RowScrollViewItems>();
		// Subscribes in Awake; purchaseData must already be assigned at that point.
		purchaseData.shopReady += createItemsList;
		purchaseData.itemPurchaseSuccess += succes;
		purchaseData.itemPurchaseCanceled += canceled;
		purchaseData.itemPurchaseFailed += failed;
    }

    void Start()
    {
        loadItemsLeftResources();
    }

    /// <summary>
    /// Fills the first three children of ItemsLeftList with counts from CaveManager.itemsListCount
    /// at indices 2, 3 and 4 (i + 2). That array therefore needs at least five entries.
    /// </summary>
    private void loadItemsLeftResources()
    {
      float yPosition = startYLeftRow;

      for(int i = 0; i < 3; i++)
      {
        RowLeftViewItems row = GameObject.Find("ItemsLeftList").gameObject.transform.GetChild(i).GetComponent<RowLeftViewItems>();
        row.transform.localPosition = new Vector2(0, yPosition);
        row.MultiplierText = CaveManager.itemsListCount[i + 2];
        row.update();

        yPosition -= itemsLeftRowYDiferrence;
      }
    }

  private void createItemsList(UnibillState state)
  {
    shopLoaded = true;
  }

  /// <summary>
  /// Positions trace with defaults: the header goes at y 3, then the rows at 0, -3, -6 and so on,
  /// all at x -20.
  /// </summary>
  public void generateList()
  {
    isLoaded = true;

    CaveCameraScript.disableLoadingIcon();
    int yPosition = (int)startYRow;

  	#region HEADER

    // Reuses the abilities header prefab and relabels it "ITEMS".
    GameObject header = (GameObject)Instantiate(Resources.Load("CaveScene/Abilities/AbilitiesHeader"));
    GameObject text = header.transform.FindChild("CanvasText").gameObject;
    text.transform.FindChild("NameText").gameObject.GetComponent<Text>().text = "ITEMS";

    // Setting transform.parent keeps the world position, so the world position is set afterwards.
    header.transform.parent = GameObject.FindGameObjectWithTag("ListContainerItems").transform;
    header.transform.position = new Vector2(-20, yPosition);

    yPosition -= 3;

    #endregion
    
    int i = 0;
    // i counts only matching products. The multiplier, meat cost and icon arrays must each have at
    // least as many entries as there are item products.
    foreach (var item in purchaseData.caveItems) {

        if(isItems(item.Id))
        {
          
          RowScrollViewItems rowScrollViewItems = Instantiate(Resources.Load<RowScrollViewItems>("CaveScene/Items/ItemsListRow")) as RowScrollViewItems;
          rowScrollViewItems.MultiplierText = CaveManager.itemsListMultiplier[i];
          rowScrollViewItems.NameText = "" + item.name;
          rowScrollViewItems.purchaseID = item.Id;
          rowScrollViewItems.PriceMoneyText = item.localizedPriceString;
          rowScrollViewItems.rowIndex = i;
          rowScrollViewItems.CostMeat = CaveManager.itemsMeatCost[i];

          generatePowerPackSprites(rowScrollViewItems, i);

          itemsList.Add(rowScrollViewItems);

          rowScrollViewItems.transform.parent = GameObject.FindGameObjectWithTag("ListContainerItems").transform;
          rowScrollViewItems.transform.position = new Vector2(-20, yPosition);



          yPosition -= (int)itemsRowYDiferrence;

          i++;
        }

      }

    // Marks the store as loaded for the whole game once the items list exists.
    GameManagerScript.isStoreLoaded = true;

    }

    /// <summary>
    /// Rows 0 and 1 are multipacks: they get no multiplier text and no single icon, and instead
    /// receive a pack graphic. From row 2 on, the icon comes from itemsIconSprites at the same
    /// index.
    /// </summary>
    private void generatePowerPackSprites(RowScrollViewItems row, int index)
    {

      if(index > 1)
      {
          row.itemsSprite = CaveManager.itemsIconSprites[index];
      }
      else
      {
          row.MultiplierText = "";
          row.itemsSprite = null;
          generateMultipackSprites(row, index);
      }
    }

    /// <summary>
    /// Sets the three pack counts on the first three children of CanvasText: x6, x6, x2 for row 0
    /// and x15, x15, x5 for row 1.
    /// </summary>
    private void generateMultipackSprites(RowScrollViewItems row, int index)
    {
      GameObject multiPack  = (GameObject)Instantiate(Resources.Load("CaveScene/Items/MultipackItemsPack"));
      multiPack.transform.parent = row.transform;
      multiPack.transform.localPosition = new Vector3(0, 0.1f, 0);

      GameObject text = multiPack.transform.Find("CanvasText").gameObject;
      if(index == 0)
      {
          text.transform.GetChild(0).GetComponent<Text>().text = "x6";
          text.transform.GetChild(1).GetComponent<Text>().text = "x6";
          text.transform.GetChild(2).GetComponent<Text>().text = "x2";
      }
      else
      {
          text.transform.GetChild(0).GetComponent<Text>().text = "x15";
          text.transform.GetChild(1).GetComponent<Text>().text = "x15";
          text.transform.GetChild(2).GetComponent<Text>().text = "x5";
      }
    }

    /// <summary>
    /// Example: "a.b.item" gives true, and so does "a.b.item.extra", because only the third part is
    /// checked. An id with fewer than three parts makes the index throw.
    /// </summary>
    private bool isItems(string itemId)
    {
        char[] splitChar = {'.'};
        string itemKind = itemId.Split(splitChar)[2];

        return (itemKind == "item");
    }

    /// <summary>
    /// Searches only this object's children, so only rows parented somewhere below it can be
    /// matched.
    /// </summary>
    private void succes(PurchaseEvent e)
    {
      caveCameraScript.unlockUIPurchase();
      RowScrollViewItems[] rows = GetComponentsInChildren<RowScrollViewItems>();
      foreach(RowScrollViewItems row in rows)
      {
        if (row.purchaseID == e.PurchasedItem.Id)
        {
          row.buyItem();
        }
      }
    }

    private void canceled(PurchasableItem item)
    {
     caveCameraScript.unlockUIPurchase();
    }

    private void failed()
    {
      caveCameraScript.unlockUIPurchase();
    }

}
