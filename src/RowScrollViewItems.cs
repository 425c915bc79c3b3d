/*
 * One row of the consumable items shop. Awake caches the child texts and sprite and finds the left
 * list named "ItemsLeftList", and Start fills the texts from the public fields. buyItem dispatches
 * on the shown name: it updates CaveManager's counts and adds the same amounts to the left-list
 * counter rows, whose children 0, 1 and 2 hold indestructibility, super attack and extra life.
 * Meat purchases check buyForMeats first, and money purchases lock the UI and start a store
 * purchase. showInfo fills the shared InfoDialog popup and adds a pack preview for the two
 * multipacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowScrollViewItems : MonoBehaviour {

	private GameObject popup;
	
	private GameObject leftList;
	
	private CaveManager caveManager;
	private CaveCameraScript caveCameraScript;

	private SpriteRenderer itemsObject;

	private Text MultiplierObject;
    private Text NameObject;
    private Text CostMeatObject;
    private Text PriceMoneyObject;

    public Sprite itemsSprite;

    public string MultiplierText;
	public string NameText;
    public string PriceMoneyText;
    public int CostMeat;
    public int rowIndex;
    public string purchaseID;
	
	void Awake () {
		// If no object has that name, GameObject.Find returns null and this line throws.
		leftList = GameObject.Find("ItemsLeftList").gameObject;
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
        caveManager = Camera.main.GetComponent<CaveManager>();
		
        GameObject canvasContainer = gameObject.transform.FindChild("CanvasText").gameObject;

        CostMeatObject = gameObject.transform.Find("buyMeat").transform.FindChild("CanvasText").gameObject.transform.FindChild("buyText").GetComponent<Text>();
        PriceMoneyObject = gameObject.transform.Find("buyMoney").transform.FindChild("CanvasText").gameObject.transform.FindChild("buyText").GetComponent<Text>();
        MultiplierObject = canvasContainer.transform.FindChild("Multiplier").gameObject.GetComponent<Text>();
        NameObject = canvasContainer.transform.FindChild("NameText").gameObject.GetComponent<Text>();

        itemsObject = transform.FindChild("itemsObject").gameObject.GetComponent<SpriteRenderer>();
	}

    void Start()
    {
		popup = GameObject.Find("InfoDialog").transform.GetChild(0).gameObject;
        MultiplierObject.text = MultiplierText;
        NameObject.text = NameText;
        PriceMoneyObject.text = PriceMoneyText;
        CostMeatObject.text = string.Format("{0:n0}",CostMeat);

        itemsObject.sprite = itemsSprite;
    }

    private void buySingleItem(int index, int value)
    {
        // The index picks the left-list child: 0 indestructibility, 1 super attack, 2 extra life,
        // as buyItem passes them.
        RowLeftViewItems leftRow = leftList.transform.GetChild(index).GetComponent<RowLeftViewItems>();
        leftRow.buyItem(value);
		leftRow.GetComponent<Animator>().SetTrigger("buy");
    }

    private void buyMultipack(int indestructibilityCount, int superAttackCount, int extraLifeCount)
    {
		int[] counts = new int[]{indestructibilityCount, superAttackCount, extraLifeCount};
        // counts has three entries, so a left list with more than three children throws
        // IndexOutOfRangeException.
        for (int i = 0; i < leftList.transform.childCount; i++)
        {
			RowLeftViewItems leftRow = leftList.transform.GetChild(i).GetComponent<RowLeftViewItems>();
			leftRow.buyItem(counts[i]);
			// Plays the animation state directly, while buySingleItem sets the "buy" trigger
			// instead.
			leftRow.GetComponent<Animator>().Play("itemsLeftAnimation");
        }
    }

    public void buyItem()
    { 
		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);

		switch (NameObject.text){
            case "Power Pack":
                // CaveManager and the left counters get the same numbers, so the shown counts
                // follow the stored ones: 6, 6, 2 here and 15, 15, 5 for the Mega pack.
                caveManager.updateMultipackItems(6, 6, 2);
                buyMultipack(6, 6, 2);
                break;
            case "Mega Power Pack":
                caveManager.updateMultipackItems(15, 15, 5);
                buyMultipack(15, 15, 5);
                break;
            case "Indestructibility":
                caveManager.updateIndestructibilityItems(4);
                buySingleItem(0, 4);
                break;
            case "Super Attack":
                caveManager.updateSuperAttackItems(4);
                buySingleItem(1, 4);
                break;
            case "Extra Life":
				caveManager.updateExtraLifeItems(2);
				buySingleItem(2, 2);
                break;
            default:
                break;
		}
	}

    public void startBuyingForMoney()
    {
        // Unlike the ability rows, there is no max check, so items can always be bought.
        caveCameraScript.lockUIPurchase(20);
        Unibiller.initiatePurchase(purchaseID, string.Empty);
    }

    public void startBuyingForMeats()
    {
		int temp = CostMeat;
		if (caveManager.buyForMeats(temp))
		{
			buyItem();
		}
		else
		{
            CaveManager.noMoney();
		}
    }

    public void showInfo(int i)
    {
        if (popup.transform.FindChild("MultipackItemsPack(Clone)"))
        {
            GameObject temp = popup.transform.FindChild("MultipackItemsPack(Clone)").gameObject;
            Destroy(temp);
            popup.transform.FindChild("Icon").gameObject.SetActive(true);
        }

        if (popup.transform.FindChild("MultipackPowerupsPrefab(Clone)"))
        {
            GameObject temp = popup.transform.FindChild("MultipackPowerupsPrefab(Clone)").gameObject;
            Destroy(temp);
            popup.transform.FindChild("Icon").gameObject.SetActive(true);
        }

        StartCoroutine(GUICave.playInfoDialogCaveSound());
        
        popup.GetComponent<PopupWindow>().iconSprite = CaveManager.itemsIconSprites[i - 1];
        popup.GetComponent<PopupWindow>().titleText = CaveManager.itemsListName[i-1];
		popup.GetComponent<PopupWindow>().descriptionText = CaveManager.itemsListDescription[i-1];
		popup.SetActive(true);

        caveCameraScript.lockUIInfo(8);

        GameObject titleObject = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
        titleObject.transform.localPosition = new Vector3(-3.04f, 2.57f, 0.0f);

        // i 1 and 2 are the two packs. Their preview replaces the icon, and its labels match
        // buyItem's amounts.
        if (i == 1 || i == 2)
        {
            GameObject itemContainer = (GameObject)Instantiate(Resources.Load("CaveScene/Items/MultipackItemsPack"));
            itemContainer.transform.parent = popup.transform;

            popup.transform.FindChild("Icon").gameObject.SetActive(false);


            foreach (SpriteRenderer sprite in itemContainer.GetComponentsInChildren<SpriteRenderer>())
            {
                // Every sprite in the preview goes on the "UI" sorting layer at order 10, like its
                // canvas below.
                sprite.sortingLayerName = "UI";
                sprite.sortingOrder = 10;
            }

            itemContainer.GetComponentInChildren<Canvas>().sortingOrder = 10;
            // The title moves left and up, and the preview is placed beside it.
            titleObject.transform.localPosition = new Vector3(-4.45f, 3f, 0.0f);
            itemContainer.transform.localPosition = new Vector3(-1f, 1.78f, 0);

            GameObject textContainer = itemContainer.transform.FindChild("CanvasText").gameObject;

            if (i == 1)
            {
                textContainer.transform.GetChild(0).GetComponent<Text>().text = "x6";
                textContainer.transform.GetChild(1).GetComponent<Text>().text = "x6";
                textContainer.transform.GetChild(2).GetComponent<Text>().text = "x2";
            }
            else
            {
                textContainer.transform.GetChild(0).GetComponent<Text>().text = "x15";
                textContainer.transform.GetChild(1).GetComponent<Text>().text = "x15";
                textContainer.transform.GetChild(2).GetComponent<Text>().text = "x5";
            }
        }
	}
}
