/*
 * One ability row. Awake caches the child texts, sprites and bar, and Start fills them from the
 * public fields set by the list builder. The level is the bar value divided by 12.5, and level 8
 * is the maximum. Meat purchases go through CaveManager.buyForMeats, and money purchases lock the
 * UI and start a store purchase. buyItem raises the level, animates the bar, and dispatches on the
 * shown name to raise the matching CaveManager level and report to the parent
 * AbilitiesListGenerator. showInfo fills the shared InfoDialog popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RowScrollViewAbilities : MonoBehaviour {

	private GameObject popup;
    private CaveManager caveManager;
    private CaveCameraScript caveCameraScript;

	private SpriteRenderer RoarObject;
	private SpriteRenderer AbilitiesObject;

	private Text LevelNameObject;
    private Text CostMeatObject;
    private Text PriceMoneyObject;
    private Text NameObject;
		
	private BarScript BarObject;

	public Sprite RoarSprite;
	public Sprite AbilitiesSprite;

	public string LevelText;
	public string NameText;
    public string PriceMoneyText;
	public int CostMeat;
	public float levelBarValue;
	public int rowIndex;
    private float actualLevel;
    public string purchaseID;
    public bool reachedMax;
	
	void Awake () {
		caveManager = Camera.main.GetComponent<CaveManager>();
        caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();
		
		GameObject canvasContainer = transform.FindChild("CanvasText").gameObject;
		
        LevelNameObject = canvasContainer.transform.FindChild("LevelName").gameObject.GetComponent<Text>();
        CostMeatObject = gameObject.transform.Find("buyMeat").transform.FindChild("CanvasText").gameObject.transform.FindChild("buyText").GetComponent<Text>();
        PriceMoneyObject = gameObject.transform.Find("buyMoney").transform.FindChild("CanvasText").gameObject.transform.FindChild("buyText").GetComponent<Text>();
        NameObject = canvasContainer.transform.FindChild("NameText").gameObject.GetComponent<Text>();
		
		RoarObject = transform.FindChild("abilitiesObject").gameObject.GetComponent<SpriteRenderer>();
		AbilitiesObject = transform.FindChild("abilities_icon").gameObject.GetComponent<SpriteRenderer>();

		BarObject = transform.FindChild("LoadingBar").gameObject.GetComponent<BarScript>();
	}
	
	void Start () {
		popup = GameObject.Find("InfoDialog").transform.GetChild(0).gameObject;
		caveManager = Camera.main.GetComponent<CaveManager>();

		LevelNameObject.text = LevelText;
		BarObject.CurrentValue = levelBarValue;
		// Bar 37.5 gives level 3 and bar 100 gives level 8. Level 8 hides both buy buttons.
		actualLevel = BarObject.CurrentValue / 12.5f;
		if (actualLevel < 8)
		{
			// "{0:n0}" groups thousands and drops decimals, e.g. 12500 becomes "12,500" where the
			// culture uses commas.
			CostMeatObject.text = string.Format("{0:n0}",CostMeat);
		}
		else
		{ 
			abilitiesReachedMax();
		}
		
        PriceMoneyObject.text = PriceMoneyText;
        NameObject.text = NameText;

        RoarObject.sprite = RoarSprite;
        AbilitiesObject.sprite = AbilitiesSprite;

        // Only the row whose rowIndex equals the ability name count calls markManage at start.
        if (rowIndex == CaveManager.abilitiesListName.Length)
        {
            markManage();
        }
	}

    /// <summary>
    /// Zeroes CostMeat and sets reachedMax, so both purchase starters do nothing afterwards;
    /// nothing here shows the buttons again.
    /// </summary>
    private void abilitiesReachedMax()
    {
        CostMeatObject.text = "MAX";
		CostMeat = 0;
        reachedMax = true;
        GameObject childMoney = gameObject.transform.Find("buyMoney").gameObject;
        childMoney.SetActive(false);
		GameObject childMeat = gameObject.transform.Find("buyMeat").gameObject;
        childMeat.SetActive(false);
        gameObject.transform.Find("fullIcon").gameObject.SetActive(true);
    }
	
	private void markManage(){
        caveManager.markManageAbilities();
	}

    public void startBuyingForMeats()
    {
        if (!reachedMax)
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
    }

    public void buyItem()
    { 
				GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);

                // The level rises before the bar target is set, so the bar fills to the new level
                // times 12.5. StopAllCoroutines cancels an earlier fill, and also anything else
                // started on this component, such as the info sound.
                actualLevel++;

                StopAllCoroutines();
                StartCoroutine(upBarLevel(actualLevel * 12.5f));

                // Checks exactly 8, the level at which the bar is full.
                if (actualLevel == 8)
                {
                    // all abilities completed
                    abilitiesReachedMax();
                    
                }

                // play buy animation
                GetComponent<Animator>().SetTrigger("buy");

                // get cave list scroll
                AbilitiesListGenerator abilitiesList = transform.parent.gameObject.GetComponent<AbilitiesListGenerator>();

                // Dispatches on the displayed name, which Start copied from NameText. Any other
                // name only gets the local level, bar and animation change. The level is passed
                // truncated, e.g. 3.
                switch (NameObject.text)
                {
                    case "Meat Magnet":
                        caveManager.increaseMeatMagnetLevel();
                        abilitiesList.updateLevel(this, purchaseID, "meatmagnet", (int)actualLevel);
                        break;
                    case "Score Booster":
                        caveManager.increaseScoreBoosterLevel();
                        abilitiesList.updateLevel(this, purchaseID, "scorebooster", (int) actualLevel);
                        break;
                    case "Extra Power":
                        caveManager.increaseVSPowerLevel();
                        abilitiesList.updateLevel(this, purchaseID, "extrapower", (int)actualLevel);
                        break;
                    case "Fearless Killer":
                        caveManager.increaseFearlessLevel();
                        abilitiesList.updateLevel(this, purchaseID, "fearlesskiller", (int)actualLevel);
                        break;
                    case "Unbeatable Sprinter":
                        caveManager.increaseUnbeatableSprinterLevel();
                        abilitiesList.updateLevel(this, purchaseID, "unbeatablesprinter", (int)actualLevel);
                        break;
                    default:
                        break;
                }
        // markManage runs on every purchase, whatever the name.
        markManage();
    }

    /// <summary>
    /// Repeats Start's refresh of level text, bar, cost and price, but not the name or sprites.
    /// </summary>
    public void updateData()
    {
		LevelNameObject.text = LevelText;
		BarObject.CurrentValue = levelBarValue;
		actualLevel = BarObject.CurrentValue / 12.5f;
		if (actualLevel < 8)
		{
			CostMeatObject.text = string.Format("{0:n0}",CostMeat);
		}
		else
		{ 
			abilitiesReachedMax();
		}
        PriceMoneyObject.text = PriceMoneyText;
    }

    public void startBuyingForMoney()
    {
        if (!reachedMax)
        {
            // The purchase UI lock is taken before the store purchase starts.
            caveCameraScript.lockUIPurchase(20);
            Unibiller.initiatePurchase(purchaseID, string.Empty);
        }
    }

    public void buyingSuccess()
    {
        buyItem();
    }

    /// <summary>
    /// Adds 1 to the bar every 0.01 s, restarting itself until the value is no longer below level,
    /// e.g. 25 toward 37.5 takes 13 steps and ends at 38.
    /// </summary>
    private IEnumerator upBarLevel(float level)
    {
        yield return new WaitForSeconds(0.01f);
        BarObject.CurrentValue++;
        if (BarObject.CurrentValue < level)
        {
            StartCoroutine(upBarLevel(level));
        }
    }
	
	public void showInfo(int i){
		// Removes multipack clones left in the shared popup by earlier showInfo calls and shows
		// the plain icon again.
		if (popup.transform.FindChild("MultipackItemsPack(Clone)")) {
			GameObject temp = popup.transform.FindChild("MultipackItemsPack(Clone)").gameObject;
			Destroy(temp);
			popup.transform.FindChild("Icon").gameObject.SetActive(true);
		}
		if (popup.transform.FindChild("MultipackPowerupsPrefab(Clone)")) {
			GameObject temp = popup.transform.FindChild("MultipackPowerupsPrefab(Clone)").gameObject;
			Destroy(temp);
			popup.transform.FindChild("Icon").gameObject.SetActive(true);
		}

        StartCoroutine(GUICave.playInfoDialogCaveSound());

        GameObject titleObject = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
        GameObject descriptionObject = popup.transform.Find("Texts").gameObject.transform.Find("DescriptionText").gameObject;
        GameObject buttonEatObject = popup.transform.Find("buttonEatObject").gameObject.transform.GetChild(0).gameObject;

        titleObject.transform.localPosition = new Vector3(-2.79f, 2.57f, 0.0f);

        // i is 1-based, so i-1 indexes the CaveManager ability arrays.
        popup.GetComponent<PopupWindow>().iconSprite = CaveManager.abilitiesIconSprites[i-1];
		popup.GetComponent<PopupWindow>().titleText = CaveManager.abilitiesListName[i-1];
		popup.GetComponent<PopupWindow>().descriptionText = CaveManager.abilitiesListDescription[i-1];
		// PopupWindow reads these fields in OnEnable, so they are set before activation.
		popup.SetActive(true);
		
		
		// Ability 4 gets smaller description text and shows the eat button; the others hide it.
		if(i==4){
            descriptionObject.GetComponent<TypogenicText>().Size = 5;
            buttonEatObject.SetActive(true);
		}else{
            descriptionObject.GetComponent<TypogenicText>().Size = 6f;
            buttonEatObject.SetActive(false);
		}
        caveCameraScript.lockUIInfo(8);
	}
}
