/*
 * Represents one row of the cave store's power-up list. Awake caches the row's text and sprite
 * children by name, and Start fills them from the inspector fields and hides the buy buttons if
 * the row is already unlocked. startBuyingForMeats spends meat through CaveManager and then calls
 * buyItem. startBuyingForMoney locks the UI and starts a store purchase for purchaseID. showInfo
 * fills the shared info popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowScrollViewPowerups : MonoBehaviour {

	private GameObject popup;
	private CaveManager caveManager;
	private CaveCameraScript caveCameraScript;

	SpriteRenderer powerupsObject;
	Text NameObject;
	Text PriceMoneyObject;
	Text CostMeatObject;

	public Sprite powerupsSprite;

	public string NameText;
	public string PriceMoneyText;
	public int CostMeat;

	public int rowIndex;

	public bool isUnlocked = false;
	public string purchaseID;

	void Awake() {
		caveManager = Camera.main.GetComponent<CaveManager>();
		caveCameraScript = Camera.main.GetComponent<CaveCameraScript>();

		// The row prefab must contain children named CanvasText, buyMeat, buyMoney and
		// powerupsObject, each with the nested children looked up here; a missing one throws in
		// Awake.
		GameObject canvasText  = transform.FindChild ("CanvasText").gameObject;

		CostMeatObject = gameObject.transform.Find ("buyMeat").transform.FindChild ("CanvasText").gameObject.transform.FindChild ("buyText").GetComponent <Text> ();
		PriceMoneyObject = gameObject.transform.Find ("buyMoney").transform.FindChild ("CanvasText").gameObject.transform.FindChild ("buyText").GetComponent <Text> ();
		NameObject = canvasText.transform.FindChild("NameText").gameObject.GetComponent<Text>();

		powerupsObject = transform.FindChild("powerupsObject").gameObject.GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void Start () {
		// GameObject.Find only finds active objects, so InfoDialog must be active when the row
		// starts. Its first child is the popup that gets shown and hidden.
		popup = GameObject.Find ("InfoDialog").transform.GetChild (0).gameObject;

		NameObject.text = NameText;
		powerupsObject.sprite = powerupsSprite;
		PriceMoneyObject.text = PriceMoneyText;
		// The "n0" format adds group separators and drops decimals; for example, 12500 prints as
		// "12,500" under an en-US culture.
		CostMeatObject.text = string.Format("{0:n0}", CostMeat);

		checkIsUnlocked();
	}

	/// <summary>
	/// Only switches a row into the bought look and never back. An unlocked row hides both buy
	/// buttons and shows the first child of boughtText.
	/// </summary>
	public void checkIsUnlocked() {
		if(isUnlocked) {
			GameObject moneyButton = gameObject.transform.Find("buyMoney").gameObject;
			moneyButton.SetActive(false);		

			GameObject buyMeatButton = gameObject.transform.Find("buyMeat").gameObject;
			buyMeatButton.SetActive(false);	

			GameObject boughtObject = gameObject.transform.Find("boughtText").transform.GetChild(0).gameObject;
			boughtObject.SetActive(true);
		}
	}

	void buyPowerup() {
		isUnlocked = true;
		checkIsUnlocked();
	}

	/// <summary>
	/// Unlocks every sibling from index 1 on, skipping the list's first child. Every row from index
	/// 1 on must carry this component.
	/// </summary>
	void buyMultipack() {
		GameObject list = transform.parent.gameObject;
		
		for (int i=1; i < list.transform.childCount; i++) {
			list.transform.GetChild(i).GetComponent<RowScrollViewPowerups>().buyPowerup();
		}
	}

	public void buyItem() {
		if(!this.isUnlocked) {
			GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.PoofSparle);
			// Matches on the displayed text, which Start copies from NameText. A name not listed
			// still plays the sound but unlocks nothing.
			switch(NameObject.text) {
				case "Power Multipack": 
					buyMultipack();
					caveManager.buyMultipackPowerups();
					break;
				case "Tough Skin":
					buyPowerup();
					caveManager.buyToughSkin();
					break;
				case "Slow Motion" :
					buyPowerup();
					caveManager.buySlowMotion();
					break;
				case "Double Jump" :
					buyPowerup();
					caveManager.buyDoubleJump();
					break;
			}
		}
	}

	public void startBuyingForMoney() {
		if (!isUnlocked){
			caveCameraScript.lockUIPurchase(20);
			Unibiller.initiatePurchase(purchaseID, string.Empty);
		}
	}

	public void startBuyingForMeats() {
		if (!isUnlocked) {
			int currency = CostMeat;
			// buyForMeats reports whether the meat could be spent. Only a true result unlocks the
			// item; a false result shows the no-money notice.
			if(caveManager.buyForMeats(currency)) {
				buyItem();
			} else {
				CaveManager.noMoney();
			}
		}
	}

	/// <summary>
	/// i is 1-based and indexes CaveManager's arrays at i-1. ScrollController passes the row's
	/// child index, which starts at 1.
	/// </summary>
	public void showInfo(int i) {
		

		// Removes a multipack preview left over from an earlier opening and shows the plain Icon
		// again, so previews never pile up in the popup.
		if(popup.transform.FindChild ("MultipackPowerupsPrefab(Clone)")) {
			GameObject icon = popup.transform.FindChild ("MultipackPowerupsPrefab(Clone)").gameObject;
			Destroy(icon);
			popup.transform.FindChild ("Icon").gameObject.SetActive (true);
		}

		if(popup.transform.FindChild ("MultipackItemsPack(Clone)")) {
			GameObject icon = popup.transform.FindChild ("MultipackItemsPack(Clone)").gameObject;
			Destroy(icon);
			popup.transform.FindChild ("Icon").gameObject.SetActive (true);
		}

		StartCoroutine (GUICave.playInfoDialogCaveSound ());
		popup.GetComponent<PopupWindow> ().iconSprite = CaveManager.powerupsIconSprites [i - 1];
		
		popup.GetComponent<PopupWindow> ().titleText = CaveManager.powerupsListName [i - 1];
		popup.GetComponent<PopupWindow> ().descriptionText = CaveManager.powerupsListDescription [i - 1];
		popup.SetActive (true);
		caveCameraScript.lockUIInfo (8);		
		GameObject title = popup.transform.Find("Texts").gameObject.transform.Find("TitleText").gameObject;
		//HOTFIX :( para el icon del info te tenetenten
		title.transform.localPosition = new Vector3(-3.04f, 2.57f, 0);

		// For the first row, a preview of the whole pack replaces the single icon. Its sprites and
		// canvas move to the UI layer at order 10 so they draw over the popup.
		if(i == 1) { //muestro todos los powerups dentro del paquete multipack
			GameObject icon = (GameObject)Instantiate(Resources.Load("CaveScene/Powerups/MultipackPowerupsPrefab"));
			icon.transform.parent = popup.transform;
			popup.transform.FindChild ("Icon").gameObject.SetActive (false);
			foreach (SpriteRenderer renderer in icon.GetComponentsInChildren<SpriteRenderer>()) {
				renderer.sortingLayerName = "UI";
				renderer.sortingOrder = 10;
			}
			icon.GetComponentInChildren<Canvas>().sortingOrder = 10;
		
			// HOTFIX :( posicionandolo 'asi' "encima del dinosaurio" (?)
			title.transform.localPosition = new Vector3(-4.45f, 3, 0);
			icon.transform.localPosition = new Vector3(-1.2f, 1.78f, 0);

		}
		
	}
}
