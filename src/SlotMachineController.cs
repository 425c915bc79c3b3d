/*
 * Runs the slot machine scene: Start either begins a lottery round, using up one lot and sometimes
 * starting a cooldown timer, or shows the buy panel when the game manager reports no active
 * lottery. A round ends when endLottery is called; the pterodactyl's attack animation calls it.
 * endLottery draws a weighted random award, lays out its label and fades it in. Four seconds later
 * the award is saved into hero state and the scene is left. Purchases go through Unibiller. The
 * DinoIAP events hooked in Awake enable the buy button, credit lots after a purchase, or show an
 * error and leave.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using DinoRunner;

public class SlotMachineController : GUIController {
	
	public AudioClip wingSound;
	public GameObject awardPrefab;
	public Sprite[] awardSprite;
	
	private ScreenFaderController screenFader;
	
	//game objects
	private GameObject BuyLabel;
	private GameObject SlotTimer;
	private GameObject PointsField;
	private GameObject Eggs;
	private GameObject reminder;
	private GameObject pterodactyl;
	private GameObject buyButton;
	private GameObject errorLabel;
	private GameObject award;
	
	private Award wonAward;
	
	private DinoIAP purchaseData;
	private PointsManager pointsManager;
	private List<Award> awards = new List<Award>();

	private bool stopped;
	private bool show;
	/// <summary>
	/// Starts true; Start sets it false only in the no-lottery branch. lotteryController reads it
	/// through isLotteryActive to decide whether the eggs animate.
	/// </summary>
	private bool isLottery = true;
	/// <summary>
	/// Nothing in this class assigns it, so it stays false and initAwards loads the weighted table
	/// rather than the flat one.
	/// </summary>
	private bool isTest;
	
	/// <summary>
	/// Starting opacity of the award label; slowlyShowAwardLabel raises it by 0.005 each step.
	/// </summary>
	private float alpha = 0.01f;

    /// <summary>
    /// Sent to Unibiller on purchase and compared with the purchased item id in succes, so only
    /// this product credits lots.
    /// </summary>
    private readonly string payID = "dino.shop.surprisepack";

    /// <summary>
    /// Runs before Start. It creates the game manager if none exists, looks up buyButton, and
    /// subscribes to the IAP events early, so a shopReady that arrives before Start can still reach
    /// the button.
    /// </summary>
    private void Awake() {
        if(!GameManagerScript.Instance) {
            Instantiate(gameManagerPrefab);
        }
        Instance = this;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		//get game objects
		buyButton = transform.Find("BuyLots/BuyButton").gameObject;
		purchaseData = transform.Find("IAP").gameObject.GetComponent<DinoIAP>();
        initMicropayments();
    }
	
	// Use this for initialization
	void Start () {
        GameManagerScript.Instance.PlayMusic(SoundNames.Music2, true);
        audio.volume = GameManagerScript.Instance.settings.EffectsVolume;
		screenFader = FindObjectOfType<ScreenFaderController>();
		SlotTimer = transform.Find("PointsFieldsManager").gameObject;
		reminder = transform.Find("reminder").gameObject;
		Eggs = transform.Find("eggs").gameObject;
		BuyLabel = transform.Find("BuyLots").gameObject;
		pterodactyl = transform.Find("SlotMachinePterodactyl").gameObject;
		errorLabel = transform.Find("BuyLots/ErrorTable").gameObject;
		award = transform.Find("award").gameObject;
		PointsField = transform.Find("PointsFieldsManager").gameObject;
		pointsManager = PointsField.GetComponent<PointsManager>();
		if(GameManagerScript.Instance.isLotteryActive) { //if the lottery starts and there is no lottery showBuyLabel
			initAwards();
			StartCoroutine (showReminder(3.0f));
			GetComponentInParent<BoxCollider2D>().enabled = true;
			GetComponentInParent<ScreenTap>().enabled = true;
			PointsField.GetComponent<PointsManager>().hidePanels();
			// First visit ever: setTimer starts the 600-second tier and bumps startedSlotMachine,
			// then one lot is consumed.
			if(GameManagerScript.Instance.heroGameState.startedSlotMachine == 0) {//first time play
				setTimer();
				GameManagerScript.Instance.heroGameState.decreaseLots();
			}else if(GameManagerScript.Instance.heroGameState.lotsCount > 0 && !GameManagerScript.Instance.heroGameState.usedLots) {
				GameManagerScript.Instance.heroGameState.usedLots = true;
				GameManagerScript.Instance.heroGameState.decreaseLots();
				setTimer();
			}else {
				GameManagerScript.Instance.heroGameState.decreaseLots();
			}
		}else {
			// No lottery: show the buy panel, freeze the pterodactyl and eggs, and dim the screen
			// behind the panel.
			isLottery = false;
			showBuyLabel();
			screenFader.fadeToColor(0,0,0,0.8f);
		}
	}
	
	public override void ButtonClick (string name) {
		switch(name) {
		case "backButton":
			backToPrevScene();
			break;
		case "BuyButton":
			buy4lots ();
			break;
		}
	}
	
	/// <summary>
	/// The outcome arrives later through the succes, canceled and failed handlers subscribed in
	/// initMicropayments.
	/// </summary>
	private void buy4lots() {
        Unibiller.initiatePurchase(payID, string.Empty);
	}
	
	private void initMicropayments() {
        purchaseData.shopReady += enableBuyButton;
        purchaseData.itemPurchaseSuccess += succes;
        purchaseData.itemPurchaseCanceled += canceled;
        purchaseData.itemPurchaseFailed += failed;
	}
	
	/// <summary>
	/// Appends entries to the shared list, so calling it twice would duplicate them; Start calls it
	/// once, only when a lottery is active. The list is sorted with AwardsComparer, so getAward
	/// accumulates in that order, not in the insertion order below.
	/// </summary>
	private void initAwards() {
		if(isTest) {
			
			awards.Add(new Award (AwardKind.Meat, 5, 4));
			awards.Add(new Award (AwardKind.Meat, 50, 4));
			awards.Add(new Award (AwardKind.Meat, 100, 4));
			awards.Add(new Award (AwardKind.Meat, 150, 4));
			awards.Add(new Award (AwardKind.Meat, 200, 4));
			awards.Add(new Award (AwardKind.Meat, 300, 4));
			awards.Add(new Award (AwardKind.Meat, 400, 4));
			awards.Add(new Award (AwardKind.Meat, 500, 4));
			awards.Add(new Award (AwardKind.Meat, 600, 4));
			awards.Add(new Award (AwardKind.Meat, 700, 4));
			awards.Add(new Award (AwardKind.Meat, 800, 4));
			awards.Add(new Award (AwardKind.Meat, 900, 4));
			awards.Add(new Award (AwardKind.Meat, 1000, 4));
			awards.Add(new Award (AwardKind.Meat, 2000, 4));
			awards.Add(new Award (AwardKind.VS_Power, 1, 4));
			awards.Add(new Award (AwardKind.Extra_Life, 1, 4));
			awards.Add(new Award (AwardKind.Indestructibility, 1, 4));
			awards.Add(new Award (AwardKind.VS_Power, 2, 4));
			awards.Add(new Award (AwardKind.Indestructibility, 2, 4));
		}else {
			awards.Add(new Award (AwardKind.Meat, 5, 22));
			awards.Add(new Award (AwardKind.Meat, 50, 18));
			awards.Add(new Award (AwardKind.Meat, 100, 18));
			awards.Add(new Award (AwardKind.Meat, 150, 18));
			awards.Add(new Award (AwardKind.Meat, 200, 18));
			awards.Add(new Award (AwardKind.Meat, 300, 15));
			awards.Add(new Award (AwardKind.Meat, 400, 1));
			awards.Add(new Award (AwardKind.Meat, 500, 1));
			awards.Add(new Award (AwardKind.Meat, 600, 1));
			awards.Add(new Award (AwardKind.Meat, 700, 1));
			awards.Add(new Award (AwardKind.Meat, 800, 1));
			awards.Add(new Award (AwardKind.Meat, 900, 1));
			awards.Add(new Award (AwardKind.Meat, 1000, 1));
			awards.Add(new Award (AwardKind.Meat, 2000, 1));
			awards.Add(new Award (AwardKind.VS_Power, 1, 8));
			awards.Add(new Award (AwardKind.Extra_Life, 1, 8));
			awards.Add(new Award (AwardKind.Indestructibility, 1, 8));
			awards.Add(new Award (AwardKind.Lots, 2, 8));
			awards.Add(new Award (AwardKind.VS_Power, 2, 4));
			awards.Add(new Award (AwardKind.Indestructibility, 2, 4));
			awards.Add(new Award (AwardKind.Lots, 4, 4));
		}
		awards.Sort(new AwardsComparer());
	}
	
	/// <summary>
	/// Credits wonAward to hero state by kind and saves. Extra_Life always adds 1 whatever its
	/// number. Clearing wonAward makes any later call a no-op, so leaving through both the delayed
	/// exit and the back button cannot credit the award twice.
	/// </summary>
	private void save() {
		if(wonAward == null) {
			return;
		}
		switch(wonAward.getKind()) {
		case AwardKind.Meat:
			GameManagerScript.Instance.heroGameState.AddSlotMeats(wonAward.getNumber());
			break;
		case AwardKind.Indestructibility:
			GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(wonAward.getNumber());
			break;
		case AwardKind.VS_Power:
			GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(wonAward.getNumber());
			break;
		case AwardKind.Extra_Life:
			GameManagerScript.Instance.heroGameState.AddSlotExtraLife(1);
			break;
		case AwardKind.Lots:
			GameManagerScript.Instance.heroGameState.AddLots(wonAward.getNumber());
			break;
		}
		GameManagerScript.Instance.SaveHero ();
		wonAward = null;
	}
	
	/// <summary>
	/// Toggled every 0.5 s by the InvokeRepeating in showReminder; CancelInvoke in stopLottery ends
	/// it.
	/// </summary>
	private void blink() {
		if(reminder.activeSelf) {
			reminder.SetActive(false);
		}else {
			reminder.SetActive(true);
		}
	}
	
	private void showBuyLabel() {
		BuyLabel.SetActive(true);
		SlotTimer.SetActive(true);
		stopPteroAndEggs();
	}
	
	private void stopPteroAndEggs() {
		pterodactyl.SetActive(false);
		Eggs.GetComponent<lotteryController>().stopAnimation();
	}
	
	/// <summary>
	/// Disabling the collider stops taps from reaching the button. The grey tint on the sprite and
	/// text is undone by enableBuyButton, which uses a white sprite and yellow text.
	/// </summary>
	private void disableBuyButton() {
		buyButton.GetComponent<Collider2D>().enabled = false;
		buyButton.GetComponent<SpriteRenderer>().color = new Color(0.4f,0.4f,0.4f,1);
		transform.Find("BuyLots/BuyButton/Text").gameObject.GetComponent<TypogenicText>().setColor(new Color(0.4f,0.4f,0.4f,1));
	}
	
	private void enableBuyButton() {
		if(buyButton != null ) {
			buyButton.GetComponent<Collider2D>().enabled = true;
			buyButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
			transform.Find("BuyLots/BuyButton/Text").gameObject.GetComponent<TypogenicText>().setColor(new Color(1,1,0,1));
		}
	}
	
	/// <summary>
	/// Cooldown tiers by visit count: 0 gives 600 s, 1 gives 3600, 2 gives 7200, and 3 or more
	/// gives 14400. From 4 upward it returns before the increment, so the counter stays at 4.
	/// Example: a count of 2 starts 7200 s and becomes 3. A negative count matches no case, starts
	/// no timer and still increments.
	/// </summary>
	private void setTimer() {
		int startedNumber = GameManagerScript.Instance.heroGameState.startedSlotMachine;
		if(startedNumber >= 4) {
			PointsField.GetComponent<PointsManager>().StartTimer(14400);
			return;
		}else {
			switch(startedNumber) {
			case 0: PointsField.GetComponent<PointsManager>().StartTimer(600);
				break;
			case 1: PointsField.GetComponent<PointsManager>().StartTimer(3600);
				break;
			case 2: PointsField.GetComponent<PointsManager>().StartTimer(7200);
				break;
			case 3: PointsField.GetComponent<PointsManager>().StartTimer(14400);
				break;
			}
		}
		GameManagerScript.Instance.heroGameState.startedSlotMachine ++;
	}
	
	/// <summary>
	/// Sums each award's getProb into randomSum. At the same pass it adds each predecessor's
	/// getProbability into the next entry, in sorted list order, turning the values into running
	/// totals. It then draws a float in [0, randomSum) and returns the first award whose
	/// getProbability exceeds the draw. If none does, it returns a fresh Meat award of 1.
	/// </summary>
	private Award getAward() {
		int randomSum = awards[0].getProb();
		for (int i = 1; i < awards.Count; ++i) {
			randomSum+= awards[i].getProb();
			awards[i].addProbability(awards[i - 1].getProbability());
		}
		float randomNumber = UnityEngine.Random.Range(0f, randomSum);
		foreach(var award in awards) {
			if(award.getProbability() > randomNumber) {
				return award;
			}
		}
		return new Award(AwardKind.Meat, 1, 1);
	}
	
	/// <summary>
	/// Waits before the reminder starts blinking; if stopLottery ran during the wait, stopped keeps
	/// the blink from starting.
	/// </summary>
	IEnumerator showReminder(float wait) {
		yield return new WaitForSeconds(wait);
		if(!stopped) {
			InvokeRepeating("blink", 0.0f, 0.5f);
		}
	}
	
	/// <summary>
	/// Escape, which is also the Android back key, leaves the scene the same way as the back
	/// button.
	/// </summary>
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			backToPrevScene();
		}
	}
	
	/// <summary>
	/// Restarts itself each step. Each step waits `wait` (at least one frame) and raises the alpha
	/// of the icon and both texts by 0.005 until the icon reaches 1. From 0.01 that takes about 198
	/// steps. Index [1] is the same icon renderer that createAwardLabel fills; show latches so the
	/// fade runs only once.
	/// </summary>
	IEnumerator slowlyShowAwardLabel(float wait) {
		if (award != null) {
			yield return new WaitForSeconds (wait);
			if (!show) {
				if (award.GetComponentsInChildren<SpriteRenderer> () [1].color.a >= 1) {
					show = true;
				} else {
					award.GetComponentsInChildren<SpriteRenderer> () [1].color = new Color (1, 1, 1, alpha);
					award.GetComponentsInChildren<TypogenicText>() [0].setColor(new Color (1, 1, 0, alpha));
					award.GetComponentsInChildren<TypogenicText>() [1].setColor(new Color (1, 1, 0, alpha));
					alpha += 0.005f;
					StartCoroutine (slowlyShowAwardLabel (wait));
				}
			}
		}
	}
	
	/// <summary>
	/// Same exit as backToPrevScene after a delay. An empty previouslyLoadedScene falls back to the
	/// main menu.
	/// </summary>
	IEnumerator backToPreviousScene(float wait) {
		yield return new WaitForSeconds(wait);
		save();
		if(GameManagerScript.Instance.previouslyLoadedScene == string.Empty) {
			screenFader.goToNextScene(Constants.GAME_SCENE_MAINMENU);
		}else {
			screenFader.goToNextScene(GameManagerScript.Instance.previouslyLoadedScene);
		}
	}
	
	IEnumerator PlayFanfareSound(float wait) {
		yield return new WaitForSeconds(wait);
		GameManagerScript.Instance.PlayDinoSound(SoundNames.Fanfar);
	}
	
	IEnumerator exitLottery(float wait) {
		yield return new WaitForSeconds(wait);
		GetComponent<ScreenTap>().endLottery();
	}
	
	public void backToPrevScene() {
		save();
		if(GameManagerScript.Instance.previouslyLoadedScene == string.Empty) {
			screenFader.goToNextScene(Constants.GAME_SCENE_MAINMENU);
		}else {
			screenFader.goToNextScene(GameManagerScript.Instance.previouslyLoadedScene);
		}
	}
	
	/// <summary>
	/// Needs awardSprite to hold at least five sprites, indexed by kind. The label is shifted left
	/// by the number of digits: 150 has three characters, so x = -2.33. Five or more digits leave
	/// it at the origin.
	/// </summary>
	public void createAwardLabel () {
		wonAward = getAward();
		Sprite sprite = null;
		switch (wonAward.getKind()) {
		case AwardKind.Meat:
			sprite = awardSprite [0];
			break;
		case AwardKind.VS_Power:
			sprite = awardSprite [1];
			break;
		case AwardKind.Indestructibility:
			sprite = awardSprite [2];
			break;
		case AwardKind.Extra_Life:
			sprite = awardSprite [3];
			break;
		case AwardKind.Lots:
			sprite = awardSprite [4];
			break;
		default:
			break;
		}
		award.GetComponentsInChildren<TypogenicText>()[1].Text = wonAward.getNumber().ToString();
		Vector3 position = new Vector3(0, 0, 0);
		switch(award.GetComponentsInChildren<TypogenicText>()[1].Text.Length) {
		case 1: position = new Vector3(-1.93f, 0f, 50f);
			break;
		case 2: position = new Vector3(-2.25f, 0f, 50f);
			break;
		case 3: position = new Vector3(-2.33f, 0f, 50f);
			break;
		case 4: position = new Vector3(-2.61f, 0f, 50f);
			break;
		default: 
			break;
		}
		award.transform.localPosition = position;
		award.GetComponentsInChildren<SpriteRenderer>()[1].sprite = sprite;
		// Lots icons are drawn at 0.8 scale; no other kind resets this scale.
		if(wonAward.getKind() == AwardKind.Lots) {
			award.GetComponentsInChildren<SpriteRenderer>()[1].transform.localScale = new Vector3(0.8f, 0.8f , 0f);
		}
	}
	
	/// <summary>
	/// The award is drawn first, so the delayed save has a value. Then the fanfare plays at 1 s,
	/// ScreenTap ends the lottery at 1.5 s, and save plus the scene change run at 4 s.
	/// </summary>
	public void endLottery() {
		createAwardLabel();
		Eggs.GetComponent<lotteryController>().endLottery();
		screenFader.fadeToColor(0,0,0,0.8f);
		StartCoroutine(slowlyShowAwardLabel(0.01f));
		StartCoroutine(backToPreviousScene(4f));
		StartCoroutine(PlayFanfareSound(1f));
		StartCoroutine(exitLottery(1.5f));
	}
	
	/// <summary>
	/// Sets stopped so a pending showReminder does not start blinking. It also hides the reminder
	/// and cancels any blink already repeating.
	/// </summary>
	public void stopLottery() {
		stopped = true;
		Eggs.GetComponentInChildren<lotteryController>().stopLottery();
		reminder.SetActive(false);
		CancelInvoke();
	}
	
	public void playSound(AudioClip clip) {
		audio.PlayOneShot(clip);
	}

	public bool isLotteryActive() {
		return isLottery;
	}

    /// <summary>
    /// Handler for shopReady. Only a SUCCESS state enables the button.
    /// </summary>
    private void enableBuyButton(UnibillState state) {
        if(state == UnibillState.SUCCESS) {
            enableBuyButton();
        }
    }

    /// <summary>
    /// Credits four lots only when the purchased item is payID. The save and the lot-counter
    /// refresh run for any successful purchase.
    /// </summary>
    private void succes(PurchaseEvent e) {
        if(e.PurchasedItem.Id.Equals(payID)) {
            GameManagerScript.Instance.heroGameState.AddLots(4);
        }
        GameManagerScript.Instance.SaveHero();
        pointsManager.refreshLotsCount();
    }

    /// <summary>
    /// Cancel and failure both show the error table and leave after 1.5 s; that exit also saves any
    /// pending award.
    /// </summary>
    private void canceled(PurchasableItem item) {
		errorLabel.SetActive (true);
		StartCoroutine (backToPreviousScene (1.5f));
	}

    private void failed() {
		errorLabel.SetActive (true);
		StartCoroutine (backToPreviousScene (1.5f));
	}
}
