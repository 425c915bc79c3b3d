/*
 * Runs a Unity versus battle scene. Awake builds the enemy and hero from GameManagerScript state.
 * Start gathers the scene objects and either shows tutorials or calls startScene, whose timed
 * coroutines bring both fighters in and open a random minigame from gamesArray. The public
 * callbacks Attack, SuperAttack, MissAttack, SecondAttack and NextRound roll miss and critic
 * chances, subtract damage from the static VSModel life values, refresh the life bars and start
 * another minigame until one life reaches zero. ShowEndScreen then leads to the win, resurrection,
 * low VS power or game-over dialogs, while ButtonClick handles every button and BackAction maps
 * Escape onto it through currentGUIState.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;

using DinoRunner;

public class GameVSController : GUIController {

    /// <summary>
    /// Ad unit id passed to the InterstitialAd that RequestInterstitial creates.
    /// </summary>
    public static string interstitialId = "ca-app-pub-0000000000000000/0000000000";

	//popups type
	private enum PopupDialogs {
		/// <summary>
		/// Which full dialog ShowPopup opened last; VolkanoBlow only triggers the volcano while
		/// this is None.
		/// </summary>
		Win,
		GameOver,
		Settings,
		Pause,
		None
	}

	private enum TextPopups {
		/// <summary>
		/// Selects which RandomPopup ShowPopup(TextPopups) shows; the previous one is hidden first,
		/// so at most one is on screen.
		/// </summary>
		CRITIC,
		MISS,
		SUPER_ATTACK
	}

	//UI state
	private enum guiStates {
		/// <summary>
		/// Values of currentGUIState; BackAction switches on them to decide which button name the
		/// Escape key stands for, and inactive turns Escape into a no-op once a scene change has
		/// begun.
		/// </summary>
		none,
		inactive,
		pauseMenu,
		winMenu,
		settingsDialog,
		gameOverMenu,
		resurrectionMenu,
		lowVSPowerMenu
	};
	
	//current popup is show or not
	private PopupDialogs POPUP_DIALOG = PopupDialogs.None;
	//is active GUI, hide for animation, etc.
	bool isGUIActive = true;

	#region Games Setup
	/// <summary>
	/// Minigame objects; PlayRandomGame activates one per round. The array must not be empty,
	/// because Random.Range(0, 0) returns 0 and indexing an empty array throws.
	/// </summary>
	public GameObject[] gamesArray;
	/// <summary>
	/// Stays 0 until the first minigame starts, so UseVSPower before the first round looks at
	/// gamesArray[0].
	/// </summary>
	private int currentGameIndex;
	#endregion

	#region Hero and Enemy
	private VSCharacterController heroController;
	private GameObject heroContainer;
	//common enemy
	private IVSCharacter enemyController;
	#endregion
	
	#region PopupsObjects
	private GameObject pauseDialog;
	private GameObject settingsDialog;
	private GameObject winDialog;
	private GameObject gameOverDialog;
	private GameObject resurrectionDialog;	
	private GameObject lowVSPowerDialog;
	#endregion
	
	#region Dimanicly containers
	private GameObject enemyContainer;

	private GameObject vsSign;
	private GameObject winImg;
	private GameObject loseImg;
	private GameObject winSign;
	private GameObject loseSign;

	private GameObject topBarContainer;
	private GameObject fightContainer;
	private GameObject volcano;
	private GameObject buttonPause;
	
	//popsups container with text
	private WinTextController pointsPopup;
	private Animator animEndImg;
	private RandomPopup criticPopup;
	private RandomPopup missPopup;
	private RandomPopup superAttackPopup;
	//progress bars
	private VSLifeBarController lifeBarHero;
	private VSLifeBarController lifeBarEnemy;
	private VSPowerController vsPowerController;
	#endregion

	#region Battle variables
	//is hero succes critic attack
	private bool isCriticHit;
	//is hero attack was miss
	private bool isMissHit;

	/// <summary>
	/// Set only by UseVSPower and never cleared in this class. Once it is true, hero attacks,
	/// NextRound and PlayRandomGame call heroController.VSPowerAttack instead of rolling damage.
	/// </summary>
	private bool isCanceledAttack;
	#endregion

    

	#region Level setup
	//switch enemyes
	private int currentEnemy;
	//switch player state
	private int currentHero;
	//is fader display black
	private bool isFaderHide;
	//currently shown text popup
	private RandomPopup currentTextPopup;
	
	//Indicator for online operations
	private LoadingIndicator indicator;
	#endregion

	//object for IAP payments
	private DinoIAP purchaseData; 
	private ScreenFaderController fader;

	//is for testing
	private bool isTest = false;
	public VSDifficultLevel vsDifficultLevel;
	/// <summary>
	/// Set in Awake when the enemy number is 11; it selects the enemy's "11" entry and
	/// fight-position animations.
	/// </summary>
	public bool isFinalBossFight = false;
	
	#region Tutorials
	/// <summary>
	/// Incremented by every showTutorial call, so it always holds the index after the tutorial on
	/// screen; CloseButtonTutorial passes it to changeTutorial.
	/// </summary>
	private int tutorialCounter;
	
	/// <summary>
	/// Entries 0 to 3 form the first-time sequence. Index 4 is reached only through
	/// showVsPowerTutorial, because changeTutorial stops at Length-1.
	/// </summary>
	private string[] tutorials = new string[] {
		"Tutorial3VSGameSpin",
		"Tutorial3VSPowerBar",
		"Tutorial3VSSlider",
		"Tutorial3VSTouchPoint",
		"Tutorial17VsPower",
	};
	
	/// <summary>
	/// Previous tutorial instance, destroyed before the next one is created.
	/// </summary>
	private GameObject tutorialOld;
	#endregion

	/// <summary>
	/// Set once the VS power tutorial has been shown, so the next CloseButtonTutorial ends the
	/// tutorial flow instead of advancing.
	/// </summary>
	private bool closeAfterVsTutorial;

	private guiStates currentGUIState = guiStates.none;
	
	/// <summary>
	/// Creates both characters here, before Start, so their controllers exist by the time Start and
	/// the entry coroutines use them.
	/// </summary>
	void Awake()
	{
		//if don't have GameManager setup, add it
		if (!GameManagerScript.Instance) {
			// Without a GameManagerScript instance, every later read of its state in this method
			// would fail.
			Instantiate(gameManagerPrefab);
		}
		
		// Registers this controller as the shared GUIController instance.
		GUIController.Instance = this;
		// disable for scene
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		//is from Main menu or from game?
		if (GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene") {
		}

		this.vsDifficultLevel = this.GetComponent<VSDifficultLevel>();
	
		//custom initialize values for testing
		if (isTest) {	//set random enemy
			// The int overload excludes the maximum, so the test enemy is 1 to 7; the test hero
			// below is 1 to 5.
			GameManagerScript.CURRENT_VS_ENEMY = UnityEngine.Random.Range(1, 8);
		}
		
		currentEnemy = GameManagerScript.CURRENT_VS_ENEMY;

		// Enemy 11 is the final boss; enemies 4 and 5 have their own animation clips further down.
		if (currentEnemy == 11) {
			isFinalBossFight = true;
		}

		//create enemy and register as enemy controller
		GameObject tempEnemy = CreateEnemy();
		// An enemy prefab carries either a single VSCharacterController or a
		// VSCharacterGroupController, and either one is stored as the IVSCharacter. If it has
		// neither, enemyController stays null.
		if (tempEnemy.GetComponent<VSCharacterController>() != null) {
			enemyController = tempEnemy.GetComponent<VSCharacterController>();
		} else if (tempEnemy.GetComponent<VSCharacterGroupController>() != null) {
			enemyController = tempEnemy.GetComponent<VSCharacterGroupController>();
		}
		
		if (isTest) { //set random hero
			GameManagerScript.Instance.currentHeroState = UnityEngine.Random.Range(1, 6);
		}
		currentHero = GameManagerScript.Instance.currentHeroState;
		
		//create hero
		GameObject heroTemp = CreateHero();
		heroController = heroTemp.GetComponent<VSCharacterController>();
		//stop runner music, play hero
		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.ResumeOnlyMusic();

		//IAP setup and init
		this.purchaseData = this.GetComponent<DinoIAP>();
		// Subscribes to the purchase events handled at the end of the class. DinoIAP must sit on
		// this GameObject, and a child named "loading" must exist.
		this.purchaseData.shopReady += shopReady;
		this.purchaseData.itemPurchaseSuccess += succes;
		this.purchaseData.itemPurchaseCanceled += canceled;
		this.purchaseData.itemPurchaseFailed += failed;
		this.indicator = this.transform.Find("loading").GetComponent<LoadingIndicator>();
		this.indicator.gameObject.SetActive(false);

		this.currentGUIState = guiStates.none;

		// The interstitial is requested only when the hero state allows ads and
		// CommonAds.adAllowed is set. The ad counter rises whenever ads are allowed, whether or
		// not the request is made. showAdmob later decides which ad path GameOverAction takes.
		if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed) {
			if (CommonAds.adAllowed) {
				this.showAdmob = true;
				RequestInterstitial();
			}
			GameManagerScript.Instance.heroGameState.increaseAdCounter();
		}
		//get admob script if it exists
		this.resurrectAds = RewardAds.instance;
	}

	/// <summary>
	/// Finds dialogs and containers by name or tag. Each lookup must succeed, or the chained call
	/// throws. The method ends by choosing between the tutorial path and starting the fight.
	/// </summary>
	private void Start()
	{
		//get popups objects
		this.pauseDialog =  GameObject.Find("GUI").transform.FindChild("PauseDialog").gameObject;
		this.settingsDialog =  GameObject.Find("GUI").transform.FindChild("SettingsDialog").gameObject;
		this.winDialog =  GameObject.Find("GUI").transform.FindChild("WinDialog").gameObject;
		this.gameOverDialog =  GameObject.Find("GUI").transform.FindChild("GameOverDialog").gameObject;
		this.resurrectionDialog =  GameObject.Find("GUI").transform.FindChild("ResurrectionDialog").gameObject;
        this.lowVSPowerDialog = GameObject.Find("GUI").transform.FindChild("LowVSPowerDialog").gameObject;
		
		//get dynamic containers
		this.heroContainer = GameObject.Find("HeroContainer");
		this.enemyContainer = GameObject.Find("EnemyContainer");
		this.topBarContainer = GameObject.Find("TopBarContainer");
		// Each SendMessage call needs a matching method on a script attached to the top bar
		// object.
		this.topBarContainer.SendMessage("StartPos");
	
		//Places fight container correctly on the screen according to current screen resolution.
		this.fightContainer = GameObject.Find("FightContainer");
		// Scales the container position to the screen. With aspect 16/9 and orthographicSize 5.76
		// the factor is 1.778*5.76/10.24 ≈ 1, so nothing moves. With 4/3 it is 0.75, so x=4
		// becomes 3.
		this.fightContainer.transform.position = this.fightContainer.transform.position * Camera.main.aspect * Camera.main.orthographicSize / 10.24f;
		
		//get popups
		this.criticPopup = GameObject.Find("CriticTextContainer").GetComponent<RandomPopup>();
		this.missPopup = GameObject.Find("MissTextContainer").GetComponent<RandomPopup>();
		this.superAttackPopup = GameObject.Find("SuperAttackTextContainer").GetComponent<RandomPopup>();
		this.winImg = GameObject.Find("WinImg");
		this.loseImg = GameObject.Find("LoseImg");
		this.winSign = GameObject.Find("WinSign");
		this.loseSign = GameObject.Find("LoseSign");
		this.animEndImg = GameObject.Find("EndImgContainer").GetComponent<Animator>();
		
		//get progress bars
		this.lifeBarHero = GameObject.Find("VS_heroLifeBar").GetComponent<VSLifeBarController>();
		this.lifeBarEnemy = GameObject.Find("VS_enemyLifeBar").GetComponent<VSLifeBarController>();

		this.vsSign = GameObject.Find("vsSign");
		// Hidden until EnterVSSign enables it 1.3 s after startScene.
		this.vsSign.SetActive(false);

		this.volcano = GameObject.Find("VolcanoMenu");
		// Starts the self-rescheduling volcano loop.
		this.StartCoroutine(this.VolkanoBlow(2f));

		this.buttonPause = GameObject.Find("ButtonPause");
		
		this.vsPowerController = FindObjectOfType<VSPowerController> ();

		this.pointsPopup = FindObjectOfType<WinTextController>();
		
		this.fader = GameObject.FindGameObjectWithTag("fader").GetComponent<ScreenFaderController>();
		this.fader.setSortingLayer("Default");
		this.fader.setFade(0.7f);
		
		// WaitForSeconds uses scaled time, so at a time scale of 0 none of the entry coroutines
		// would advance.
		Time.timeScale = 1f;

		//Init tutorial

		GameObject gameObjectTutorialDialog = new GameObject("TutorialObject");
		// changeTutorial and showTutorial find this parent by the name "TutorialObject".
		gameObjectTutorialDialog.transform.position = new Vector3(0f, 0f, 0f);
		
		// The first-time flag is cleared right away, so the sequence appears only once. Otherwise
		// showVsPowerTutorial either shows the VS power tutorial, which delays the fight until it
		// is closed, or returns false so the fight starts now.
		if(GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime && !isTest){
			buttonPause.SetActive(false);
			changeTutorial(this.tutorialCounter);
			this.fader.fadeOutSprite();
			GameManagerScript.Instance.heroGameState.vsTutorialShownFirstTime = false;
		}else if(!showVsPowerTutorial()){
			startScene();
		}	
	}

	/// <summary>
	/// All five coroutines start together, and their own delays (0.2, 0.7, 1.3, 2 and 3 s) set the
	/// order. InitFight at 3 s runs after PrepareFight's 1 s container move has ended, so changing
	/// one delay can reorder the sequence.
	/// </summary>
	private void startScene() {
		this.StartCoroutine(this.EnterHero());
		this.StartCoroutine(this.EnterEnemy());
		this.StartCoroutine(this.EnterVSSign());
		this.StartCoroutine(this.PrepareFight());
		this.StartCoroutine(this.InitFight());
	}
	
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape (the back button on Android) acts on the current GUI state.
			this.BackAction();
			return;
		}
	}
	
	//entering sequens: hero -> enemy -> vs sign
	private IEnumerator EnterHero()
	{
		yield return new WaitForSeconds(0.2f);
		this.heroContainer.GetComponent<Animator>().Play("HeroContainerEnter");
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSEnter_1);
	}

	private IEnumerator EnterEnemy()
	{
		yield return new WaitForSeconds(0.7f);
		// PrepareFight repeats this same branch with its fight-position clips, so adding a special
		// enemy means changing both places.
		if (this.currentEnemy == 4) {
		    this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnterBigDino");   
		} else if (this.currentEnemy == 5) {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter5");
		} else if (this.isFinalBossFight) {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter11");
		} else {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerEnter");
		}
	}
	
	private IEnumerator EnterVSSign()
	{
		yield return new WaitForSeconds(1.3f);
		vsSign.SetActive(true);
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSSignEnter);
	}

	private IEnumerator PrepareFight()
	{
		yield return new WaitForSeconds(2f);
		iTween.MoveTo(this.fightContainer, iTween.Hash("y", -5.12f, "time", 1.0f, "easetype", "easeOutQuad"));
		this.topBarContainer.SendMessage("Show");
		// ResumeGame clears the fade only once this flag is set, so a pause during the intro
		// leaves the fade as it was.
		this.isFaderHide = true;
		this.fader.fadeOutSprite();
		this.heroController.PrepareToFight();
		this.enemyController.PrepareToFight();
		this.heroContainer.GetComponent<Animator>().Play("HeroContainerFightPos");
		if (this.currentEnemy == 4) {
		    this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPosBigDino");   
		} else if (this.currentEnemy == 5) {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos5");
		} else if (this.isFinalBossFight) {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos11");
		} else {
			this.enemyContainer.GetComponent<Animator>().Play("EnemyContainerFightPos");
		}

	}

	private IEnumerator InitFight()
	{
		yield return new WaitForSeconds(3f);
		//setup progress bars
		this.lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
		this.lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
		PlayRandomGame();
	}
	
	/// <summary>
	/// Used by NextRound with a 2 s delay between rounds.
	/// </summary>
	private IEnumerator InitNextFight(float wait)
	{
		yield return new WaitForSeconds(wait);
		PlayRandomGame();
	}
	
	private IEnumerator GoToNextScene(string value, float wait = 0f)
	{
		yield return new WaitForSeconds(wait);
		this.LoadScene(value, true);
	}

	private void PlayRandomGame()
	{
		// After the VS power has been used, no new minigame starts; the hero performs the VS power
		// attack instead.
		if(!isCanceledAttack){
			// select and enable random game
			this.currentGameIndex = UnityEngine.Random.Range(0, this.gamesArray.Length);
			this.gamesArray[this.currentGameIndex].SetActive(true);
		}else {
			heroController.VSPowerAttack ();
		}
	}

	/// <summary>
	/// Hides the top bar and starts the hero's death after the delay; the end screen comes
	/// separately through ShowEndScreen.
	/// </summary>
	private IEnumerator GameOver(float wait)
	{
		//global end game
		yield return new WaitForSeconds(wait);
		this.topBarContainer.SendMessage("Hide");
		this.heroController.Death();
	}
	
	private IEnumerator GameWin(float wait)
	{
		// The kill count is added and saved before the delay. VSPowerAttack also ends the fight
		// through this coroutine.
		GameManagerScript.Instance.heroGameState.AddVsEnemiesKilled();
		GameManagerScript.Instance.SaveGame();
		yield return new WaitForSeconds(wait);
		this.topBarContainer.SendMessage("Hide");
		this.enemyController.Death();
	}

	/// <summary>
	/// Freezes both characters by setting animation speed to 0 and moves the fader to the UI layer.
	/// A loss on veryHard or impossible goes to the low VS power dialog first, and closing it leads
	/// to the resurrection dialog.
	/// </summary>
	public void ShowEndScreen(bool isWin) {
		this.StopCharactersAnimation();
		this.fader.setSortingLayer("UI");
		this.fader.setFade(0.75f);
		FindObjectOfType<BackgroundMenuController>().StopVolcano();
		if (isWin) {
			this.ShowWinPopup();
		} else {
			if (VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.veryHard || VSDifficultLevel.VS_DIFFICULT_LVL == VSDifficultLevel.gamesDifficultLevel.impossible) {
				this.ShowLowVSPowerDialog();
			} else {
				this.ShowResurrectionDialog();
			}
		}
	}

	private void ShowResurrectionDialog() {
	    this.buttonPause.SetActive(false);
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
		this.currentGUIState = guiStates.resurrectionMenu;
		this.resurrectionDialog.SetActive(true);
	}

    private void ShowLowVSPowerDialog () {
        this.buttonPause.SetActive(false);
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
        this.currentGUIState = guiStates.lowVSPowerMenu;
        this.lowVSPowerDialog.SetActive(true);
    }
	
	/// <summary>
	/// Hero state 5 uses the image variant and every other state uses the sign. The game-over
	/// dialog itself opens 2.5 s later through the ShowPopup coroutine.
	/// </summary>
	private void ShowGameOverDialog()
	{	
		if(GameManagerScript.Instance.currentHeroState == 5){
			this.loseImg.GetComponent<SpriteRenderer>().enabled = true;
			this.animEndImg.Play("EndImgAnimation");
			
		}else{
			this.loseSign.GetComponent<SpriteRenderer>().enabled = true;
			this.animEndImg.Play("EndSignAnimation");
		}
		StartCoroutine(this.ShowPopup(PopupDialogs.GameOver ,2.5f));

		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSLoss);
	}
	
	private void ShowWinPopup()
	{
		// Hero state 5 shows its image at 1 s and the points at 0.5 s. Other states show the sign
		// at once and the points at 1.5 s.
		if(GameManagerScript.Instance.currentHeroState == 5){
			this.StartCoroutine(this.ShowWinImg(1f));
			this.StartCoroutine(this.ShowPointsPopup(0.5f));
		}else{
			this.StartCoroutine(this.ShowWinImg(0f));
			this.StartCoroutine(this.ShowPointsPopup(1.5f));
		}
		
		// With BOSS_VS 0 no win dialog appears and the scene returns to the runner after 2 s.
		// Otherwise the win dialog opens after 3.5 s.
		if (GameManagerScript.BOSS_VS == 0) {
			if (isTest) {
				this.StartCoroutine(this.GoToNextScene("VSScene", 2f));
			}
			else {
				this.StartCoroutine(this.GoToNextScene("RunnerScene", 2f));
			}

		} else {
			StartCoroutine(this.ShowPopup(PopupDialogs.Win ,3.5f));
		}
	}
	
	private IEnumerator ShowPointsPopup(float wait)
	{
		yield return new WaitForSeconds(wait);
		// Music stops and the win sound plays at the moment the points popup appears.
		GameManagerScript.Instance.StopMusic();
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.VSwin);
		this.pointsPopup.show();
	}
	
	private IEnumerator ShowWinImg(float wait)
	{
		yield return new WaitForSeconds(wait);
		
		if(GameManagerScript.Instance.currentHeroState == 5){
			this.winImg.GetComponent<SpriteRenderer>().enabled = true;
			this.animEndImg.Play("EndImgAnimation");		
		}else{
			this.winSign.GetComponent<SpriteRenderer>().enabled = true;
			this.animEndImg.Play("EndSignAnimation");
		}
	}

	// Returns is game ended.
	private bool CheckIsGameEnded()
	{
		// The hero is checked first, so if both lives reach zero in one round it counts as a loss.
		// A true result makes callers skip the next exchange.
		if (VSModel.LIFE_HERO <= 0)
		{
			this.StartCoroutine(this.GameOver(1f));
			return true;
		}
		
		if (VSModel.LIFE_ENEMY <= 0)
		{
			this.StartCoroutine(this.GameWin(1f));
			return true;
		}

		return false;
	}

	private void SetDefaultValues()
	{
	}
	
	/// <summary>
	/// Sets isCriticHit as a side effect, and callers read it for animations and popups. Example
	/// with hero power 10, effectiveness 1.2, critic power 0.5 and enemy defense 2: a critic deals
	/// 10*1.2*1.5-2 = 16, a normal hit 10. With enemy power 10 and hero defense 1, the enemy deals
	/// 10*(2-1.2)-1 = 7. The hero's effectiveness raises his damage and lowers the enemy's around
	/// 1.
	/// </summary>
	private float CalculateDamage(bool isHeroAttacking)
	{
		//by defaut my damage multiplay is 1
		float damagePlus = 1f;
		if (isHeroAttacking)
		{
			//let me know if my attack is critic
			if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_HERO)
			{
				damagePlus = damagePlus + VSModel.CRITIC_POW_HERO;
				this.isCriticHit = true;
			}
			else
			{
				this.isCriticHit = false;
			}
			// The result can be negative when defense is larger than the attack, and subtracting
			// it then raises the target's life.
			float damageToEnemy = VSModel.ATTACK_POWER_HERO * (0 + VSModel.ATTACK_EFFECTIVNESS_HERO) * damagePlus - VSModel.DEF_ENEMY;
			return damageToEnemy;
		} else {
			//let me know if enemy attack is critic
			if (UnityEngine.Random.value <= VSModel.CRITIC_CHANCE_ENEMY)
			{
				damagePlus = damagePlus + VSModel.CRITIC_POW_ENEMY;
				this.isCriticHit = true;
			}
			else
			{
				this.isCriticHit = false;
			}
			//enemy is stronger about his attackEffectivnes. Hero is weaker.
			float damageToHero = VSModel.ATTACK_POWER_ENEMY * (2 - VSModel.ATTACK_EFFECTIVNESS_HERO) * damagePlus - VSModel.DEF_HERO;
			return damageToHero;	
		}
	}

	/// <summary>
	/// First strike of a round, and isHero names the attacker. The miss roll comes before the
	/// damage roll. For the hero, a miss popup takes precedence over a critic popup. After the VS
	/// power is used, an enemy attack only marks a miss.
	/// </summary>
	public void Attack(bool isHero)
	{
		float damage;
		
		if (isHero)
		{
			if(!isCanceledAttack)
			{
				if (!this.CheckIsAttackMissted(isHero))
				{
					damage = CalculateDamage(isHero);
					VSModel.LIFE_ENEMY -= damage;
				}
				this.heroController.Attack(this.isCriticHit, true);
			} else {
				this.heroController.VSPowerAttack();
			} 
			
			//show popups for hero
			if (this.isMissHit)
			{
				this.ShowPopup(TextPopups.MISS);
			}
			else if (this.isCriticHit)
			{
				this.ShowPopup(TextPopups.CRITIC);
			}	
		}
		else
		{
			//attack of enemy
			if(!isCanceledAttack)
			{
				if (!this.CheckIsAttackMissted(isHero))
				{
					damage = CalculateDamage(isHero);
					VSModel.LIFE_HERO -= damage;
				}
				this.enemyController.Attack(this.isCriticHit, true);
			}else {
				isMissHit = true;
			} 
		}
	}
	
	/// <summary>
	/// Skips the miss roll, so damage is always dealt; the critic roll still applies.
	/// </summary>
	public void SuperAttack() {
		if(!isCanceledAttack) {
			float damage = CalculateDamage(true);
			VSModel.LIFE_ENEMY -= damage;
			this.heroController.Attack(this.isCriticHit, true);

			this.ShowPopup(TextPopups.SUPER_ATTACK);	
		} else {
			this.heroController.VSPowerAttack();
		}
	}
	
	/// <summary>
	/// Forces a miss with no damage and reuses the last critic flag for the animation.
	/// </summary>
	public void MissAttack() {
		this.isMissHit = true;
		this.heroController.Attack(this.isCriticHit, true);

		this.ShowPopup(TextPopups.MISS);	
	}

	//Called from minigames scripts after all battle animations are ready.
	public void SecondAttack(bool isHero)
	{
		//refresh progress bars
		this.lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
		this.lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);

		if (!this.CheckIsGameEnded())
		{
			float damage;
			
			if (isHero)
			{
				//enemy attack to hero, if miss then no damage
				if (!this.CheckIsAttackMissted(false))
				{
					damage = CalculateDamage(false);
					VSModel.LIFE_HERO -= damage;
				}
				this.enemyController.Attack(this.isCriticHit, false);
			}
			else
			{
				//our attack to enemy
				//if attack missed then not damage to enemy
				if (!this.CheckIsAttackMissted(true))
				{
					damage = CalculateDamage(true);
					VSModel.LIFE_ENEMY -= damage;
				}

				this.heroController.Attack(this.isCriticHit, false);
				
				//show popups for hero
				if (this.isMissHit)
				{
					this.ShowPopup(TextPopups.MISS);
				}
				else if (this.isCriticHit)
				{
					this.ShowPopup(TextPopups.CRITIC);
				}

			}
		}
	}

//------------------------------Fight methods-----------------------------

    private GameObject CreateEnemy () {
        // Destroys every object tagged "Enemy" before loading the new prefab. For enemy 3 the path
        // is "VSEnemies/VS_Enemy3". A missing resource makes Instantiate fail.
        GameObject[] allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		for (int i = 0; i<allEnemies.Length;i++) {
			Destroy(allEnemies[i]);
		}
		
		GameObject enemy = (GameObject) Instantiate(Resources.Load<GameObject>("VSEnemies/VS_Enemy" + GameManagerScript.CURRENT_VS_ENEMY));
		Vector3 tempEnemyPosition = enemy.transform.position;
		Vector3 tempEnemyScale = enemy.transform.localScale;

		// Setting transform.parent keeps the world transform. Putting back the prefab's own
		// position and scale as local values makes them offsets inside the container.
		enemy.transform.parent = GameObject.Find("EnemyContainer").transform;
		enemy.transform.localPosition = tempEnemyPosition;
		enemy.transform.localScale = tempEnemyScale;
		
		
		return enemy;
    }
    
    private GameObject CreateHero () {		
		// Loads "HeroStates/VS_HeroState" plus the hero state, for example VS_HeroState5, and
		// places it in HeroContainer the same way CreateEnemy places the enemy.
		GameObject heroTemp = (GameObject)Instantiate(Resources.Load<GameObject>("HeroStates/VS_HeroState" + GameManagerScript.Instance.currentHeroState));	
		Vector3 tempHeroPosition = heroTemp.transform.position;
		Vector3 tempHeroScale = heroTemp.transform.localScale;

		heroTemp.transform.parent = GameObject.Find ("HeroContainer").transform;
		heroTemp.transform.localPosition = tempHeroPosition;
		heroTemp.transform.localScale = tempHeroScale;
		
		return heroTemp;
    }

	//Hide active minigame and start next fight.
    public void NextRound () {
		if(isCanceledAttack){
			heroController.VSPowerAttack ();
		}else {
			this.lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
            this.lifeBarHero.setCurrentValue(VSModel.LIFE_HERO);
    		
            if (!this.CheckIsGameEnded()) {
                this.StartCoroutine(this.InitNextFight(2f));
            }
		}
	}
	
	//Stop vs
	public void VSPowerAttack()
	{
		// Ends the fight directly without CheckIsGameEnded; only the enemy bar is refreshed.
		VSModel.LIFE_ENEMY = 0;
			
		//set progress bars
		this.lifeBarEnemy.setCurrentValue(VSModel.LIFE_ENEMY);
		
		StartCoroutine(this.GameWin(1f));
	}

	//check is attack was succes or miss hit
	public bool CheckIsAttackMissted(bool isHero)
	{
		if (isHero) 
		{
			if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_HERO)
			{
				this.isMissHit = true;
			}
			else
			{
				this.isMissHit = false;
			}	
		}
		else
		{
			if (UnityEngine.Random.value <= VSModel.MISS_CHANCE_ENEMY)
			{
				this.isMissHit = true;
			}
			else 
			{
				this.isMissHit = false;
			}			
		}
		
		return this.isMissHit;
	}

	private void StopCharactersAnimation()
	{
		this.heroController.SetAnimationSpeed(0f);
		this.enemyController.SetAnimationSpeed(0f);
	}

	//Start with delay on game start. Blow volkano every 10 second
	private IEnumerator VolkanoBlow(float wait) {
		yield return new WaitForSeconds(wait);

		if (this.POPUP_DIALOG == PopupDialogs.None) {
			this.volcano.SendMessage("Blow");
		}
		StartCoroutine(this.VolkanoBlow(10f));
	}

	/// <summary>
	/// Dispatches on the button name; calls are ignored while isGUIActive is false, and unknown
	/// names are logged as errors.
	/// </summary>
	public override void ButtonClick (string name)
	{
		if (this.isGUIActive)
		{
			if (name.Equals("RepeatLevel"))
			{
				// Returns to the runner scene through RestartGame rather than reloading this
				// scene.
				this.currentGUIState = guiStates.inactive;
				Time.timeScale = 1f;
				GameManagerScript.Instance.ResumeOnlyMusic();
				this.fader.clearFade();
				this.RestartGame();
				
			}
			else if (name.Equals("MenuLevels"))
			{
				this.currentGUIState = guiStates.inactive;
				Time.timeScale = 1f;

				this.buttonPause.SetActive(true);
				this.gameOverDialog.SetActive(false);
				this.pauseDialog.SetActive(false);
				this.winDialog.SetActive(false);
				
				this.fader.clearFade();
				//resume runner only if was resumed or resurected before
				GameManagerScript.IsResumedOrRessurect = false;
				// A newly unlocked dino sends the player to the cave instead of the main menu.
				if (GameManagerScript.Instance.heroGameState.newDinoUnlocked) {
					this.fader.goToNextScene("CaveScene");
				} else {
					this.fader.goToNextScene("MainMenuScene");
				}
			}
			
			else if (name.Equals("ButtonPause"))
			{
				// The activeInHierarchy check keeps repeated presses from pausing twice. A time
				// scale of 0 also stops every WaitForSeconds coroutine.
				if (!this.pauseDialog.activeInHierarchy) 
				{
					this.currentGUIState = guiStates.pauseMenu;
					GameManagerScript.Instance.PauseAllSounds();
					//disable player by setup Time
					Time.timeScale = 0f;
					this.buttonPause.SetActive(false);
					this.pauseDialog.SetActive(true);
					this.fader.setSortingLayer("UI");
					this.fader.setFade(0.75f);
				}
			}
			else if (name.Equals("ResumeGame"))
			{
				this.currentGUIState = guiStates.none;
				GameManagerScript.Instance.ResumeAllSounds();
				if (this.isFaderHide) 
				{
					this.fader.clearFade();
				}
				Time.timeScale = 1f;
				this.fader.setSortingLayer("Default");
				this.buttonPause.SetActive(true);
				this.pauseDialog.SetActive(false);
			}
			
			else if (name.Equals("Settings"))
			{
				this.pauseDialog.SetActive(false);
				this.currentGUIState = guiStates.settingsDialog;
				this.settingsDialog.SetActive(true);
			}
			else if (name.Equals("OKSettings"))
			{
				// Returning from settings restores the pauseMenu state, so Escape then resumes the
				// game.
				this.pauseDialog.SetActive(true);
				this.currentGUIState = guiStates.pauseMenu;
				this.settingsDialog.SetActive(false);
			}
			else if (name.Equals("NextLevel"))
			{	
				this.currentGUIState = guiStates.inactive;
				Time.timeScale = 1f;
				//resume runner only if was resumed or resurected before
				GameManagerScript.IsResumedOrRessurect = false;
				GameManagerScript.Instance.vsFinalBossFightCounter = 0;
				// Level 45 leads to the outro; otherwise the same cave or menu choice as
				// MenuLevels applies.
				if (GameManagerScript.CurrentLevelNumber == 45) {
					this.fader.goToNextScene("OutroGameScene");
				} else  if (GameManagerScript.Instance.heroGameState.newDinoUnlocked) {
					this.fader.goToNextScene("CaveScene");
				} else {
					this.fader.goToNextScene("MainMenuScene");
				}
			}
			else if (name.Equals("BtnVSPower"))
			{
				// Only the first use has any effect, because isCanceledAttack is never cleared.
				if(!isCanceledAttack) {
					UseVSPower();
				}
			}

			else if (name.Equals("BtnResDialogContinue"))
			{
				// Declines resurrection and moves on to the game-over sequence.
				this.resurrectionDialog.SetActive(false);
				this.currentGUIState = guiStates.gameOverMenu;
				this.ShowGameOverDialog();
			}
			else if (name.Equals("BtnResDialogExtraLife"))
			{
				this.resurrectionDialog.SetActive(false);
				// Uses one extra life and reloads the VS scene.
				GameManagerScript.Instance.heroGameState.UseExtraLife();
				this.ResurrectGame();
			}
			else if (name.Equals("BtnResDialogResurrection"))
			{
				this.resurrectionDialog.SetActive(false);
				// Starts the "dino.rescue" purchase and shows the loading indicator until succes,
				// canceled or failed is called.
				Unibiller.initiatePurchase("dino.rescue", string.Empty);
                this.indicator.gameObject.SetActive(true);
			}
			else if (name.Equals("BtnResDialogGetFree"))
			{
				// The rewarded ad ends in CloseResurrectAds or CloseResurrectAdsFailed, and both
				// reload the scene.
				this.resurrectAds.show(false);
				this.resurrectionDialog.SetActive(false);
			}
            else if (name.Equals("BtnLowVSPowerDialog"))
            {
                GameManagerScript.IsResumedOrRessurect = false;
                this.fader.goToNextScene("CaveScene");
            }
            else if (name.Equals("CloseButtonTutorial"))
			{
                this.changeTutorial(this.tutorialCounter);
			}
            else if (name.Equals("BtnCloseLowVSPowerDialog")) {
                this.lowVSPowerDialog.SetActive(false);
                this.ShowResurrectionDialog();
            }
            else
            {
				Debug.LogError("Button " + name + " not supported.");
			}	
		}
	}

	private bool showVsPowerTutorial(){
		// Shown only if it has not been shown yet and the hero has at least one super attack. The
		// flag is saved at once, so it appears a single time.
		if(!GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown && GameManagerScript.Instance.heroGameState.superAttackCount > 0){
			closeAfterVsTutorial = true;
			showTutorial(4);
			GameManagerScript.Instance.heroGameState.vsPowerTutorialWasShown = true;
			GameManagerScript.Instance.SaveHero();
			return true;
		}
		
		return false;
	}

	private void changeTutorial(int tutorialCounterLocal){

		// With 5 entries, counters 0 to 3 show entries 0 to 3, and counter 4 falls to the else
		// branch. There showVsPowerTutorial may show entry 4 and set closeAfterVsTutorial, so the
		// next close finds it already shown, removes the tutorial and starts the fight.
		if (tutorialCounterLocal < tutorials.Length-1 && !closeAfterVsTutorial) {
					
			showTutorial(tutorialCounterLocal);
						
		} else {
			if(!showVsPowerTutorial()){
				
				// Takes the first child of TutorialObject as the tutorial on screen.
				GameObject currentTutorial = GameObject.Find("TutorialObject").transform.GetChild (0).gameObject;
				GameObject.Destroy(currentTutorial);
				buttonPause.SetActive(true);
				
				startScene();
			}
		}

	}

	/// <summary>
	/// Loads "TutorialsPrefab/" plus the entry name at the origin, parents it under TutorialObject,
	/// and increments tutorialCounter even when called with index 4.
	/// </summary>
	private void showTutorial(int tutorialCounterLocal){
		
		if(tutorialOld != null){
			GameObject.Destroy(this.tutorialOld);
		}
		
		GameObject tutorial = Instantiate(Resources.Load("TutorialsPrefab/" + tutorials[tutorialCounterLocal]), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		tutorialOld = tutorial;
		this.fader.fadeOutSprite();
		tutorial.transform.parent = GameObject.Find("TutorialObject").transform; 
		tutorialCounter++;
	}

	private void RestartGame()
	{	
		// Clearing this flag matches the other exits to another scene.
		GameManagerScript.IsResumedOrRessurect = false;
		this.fader.goToNextScene("RunnerScene");
	}
	
	private IEnumerator ShowPopup(PopupDialogs popup, float wait)
	{
		yield return new WaitForSeconds(wait);
		this.isGUIActive = true;
		this.POPUP_DIALOG = popup;
		
		// Time left in the level after subtracting time spent here. For example, LevelTime 120,
		// vsStartTime 100 and Time.time 130 give 120-30 = 90.
		float levelTime = RunnerGameController.LevelTime() - (Time.time - RunnerGameController.vsStartTime);
		
		switch (popup)
		{
		case PopupDialogs.Win:
			HeroGameState heroGameState = GameManagerScript.Instance.heroGameState;
			
			this.buttonPause.SetActive(false);
			this.currentGUIState = guiStates.winMenu;
			this.winDialog.SetActive(true);
			
			int progress;
			
			// The BOSS_VS flag decides the bool passed to Win. The float result is cast to int and
			// shown as progress on the score dialog.
			if (GameManagerScript.BOSS_VS == 0)
			{
				progress = (int)heroGameState.Win(levelTime, false);
			}
			else
			{
				progress = (int)heroGameState.Win(levelTime, true);
			}
			this.winDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore, levelTime, heroGameState.levelMeatsCollected, progress);		
        	GameManagerScript.Instance.SaveGame();
			
			break;
		case PopupDialogs.GameOver:
			this.buttonPause.SetActive(false);
			this.currentGUIState = guiStates.gameOverMenu;
			this.GameOverAction();
			    
            // Records the death, saves, and resets the final boss fight counter.
            GameManagerScript.Instance.heroGameState.Death();
            GameManagerScript.Instance.SaveGame();
            GameManagerScript.Instance.vsFinalBossFightCounter = 0;
			break;
		}
	}

	/// <summary>
	/// Hides the current text popup before showing the new one.
	/// </summary>
	private void ShowPopup(TextPopups popup)
	{
		if (this.currentTextPopup != null)
		{
			this.currentTextPopup.Hide();
		}

		switch (popup)
		{
			case TextPopups.CRITIC: this.currentTextPopup = this.criticPopup;
				break;
			case TextPopups.MISS: this.currentTextPopup = this.missPopup;
				break;
			case TextPopups.SUPER_ATTACK: this.currentTextPopup = this.superAttackPopup;
				break;
		}		
		
		this.currentTextPopup.Show();
	}
	
	private void LoadScene(string nextScene, bool isFade = true)
	{
		if (isFade)
		{
			// In test mode every scene change goes back to VSScene, whatever scene was requested.
			if (isTest)
			{	
				this.fader.goToNextScene("VSScene");
			}
			else 
			{
				this.fader.goToNextScene(nextScene);
			}
		}
		else
		{
			if (isTest)
			{	
				this.fader.goToNextScene("VSScene");
			}
			else
			{
				this.fader.goToNextScene(nextScene);
			}	
		}
	}

	public void PlayMusic()
	{
	    GameManagerScript.Instance.PlayMusic(SoundNames.VSMusic_1,true);
	}

	public bool GetIsMissHit()
	{
		return this.isMissHit;
	}

	private void UseVSPower() {

		// Only acts while vsPowerController reports power left. The flag is set before the running
		// minigame is cancelled, so every later Attack, NextRound or PlayRandomGame call takes the
		// VS power path.
		if (vsPowerController.IsLeftVSPower()) {

			isCanceledAttack = true;
			vsPowerController.UseVSPower();
			if(gamesArray[currentGameIndex].activeInHierarchy){
				gamesArray[currentGameIndex].GetComponent<Game>().CancelGame();			
			}

		}
	}
	
	public VSCharacterController GetHeroController() {
		return heroController;
	}

	#region Resurrection part
	private RewardAds resurrectAds;

	/// <summary>
	/// Reloads the VS scene; it is shared by the extra life, purchase and reward ad paths.
	/// </summary>
	private void ResurrectGame()
	{			
		this.fader.goToNextScene("VSScene");
	}
	
	private void shopReady(UnibillState obj)
	{
		Debug.Log("shopReady");
	}
	
	private void failed()
	{
		Debug.LogError("Purchase failed");
		// Failure and cancellation both hide the indicator and reopen the resurrection dialog, so
		// Escape works from there again.
		this.indicator.gameObject.SetActive(false);
		this.currentGUIState = guiStates.resurrectionMenu;
		this.resurrectionDialog.SetActive(true);
	}
	
	private void canceled(PurchasableItem obj)
	{
		Debug.LogError("Purchase canceled");
		this.indicator.gameObject.SetActive(false);
		this.currentGUIState = guiStates.resurrectionMenu;
		this.resurrectionDialog.SetActive(true);
	}
	
	private void succes(PurchaseEvent obj)
	{
		// A successful purchase reloads the VS scene.
		this.ResurrectGame();
		this.indicator.gameObject.SetActive(false);
	}

	//----------------------------------------------------------------------------------

	private void BackAction()
	{
		// Maps Escape onto a button name by GUI state; inactive and any unlisted state do nothing.
		switch (this.currentGUIState)
		{
			case guiStates.none:
				this.ButtonClick("ButtonPause");
				break;
		
			case guiStates.inactive:
				break;
			
			case guiStates.pauseMenu:
				this.ButtonClick("ResumeGame");
				break;
			
			case guiStates.winMenu:
				this.ButtonClick("NextLevel");
				break;
			
			case guiStates.settingsDialog:
				this.ButtonClick("OKSettings");
				break;
			
			case guiStates.gameOverMenu:
				this.ButtonClick("MenuLevels");
				break;
			
			case guiStates.resurrectionMenu:
				this.ButtonClick("BtnResDialogContinue");
				break;

			case guiStates.lowVSPowerMenu:
				this.ButtonClick("BtnCloseLowVSPowerDialog");
				break;

			default:
				break;
		}
	}

    private void GameOverAction () {
        float currentTimePerLevel = RunnerGameController.LevelTime() - (Time.time - RunnerGameController.vsStartTime);

        this.gameOverDialog.SetActive(true);
        this.gameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(GameManagerScript.Instance.heroGameState.currentScore, currentTimePerLevel, GameManagerScript.Instance.heroGameState.levelMeatsCollected, 0);
		// With showAdmob set, the interstitial is shown only if loading has already finished.
		// Otherwise the CommonAds path is taken when ads is set and ready.
		if (this.showAdmob) {
			if (this.interstitialLoaded) {
				this.interstitial.Show();
				this.interstitialShowed = true;
			} 
		} else {
			if (this.ads != null && this.ads.adIsReady) {
				this.ads.show(true);
			}
		}
    }

    public override void CloseResurrectAds () {
        GameManagerScript.Instance.resurrectAdsCounter++;
        this.ResurrectGame();
    }

    public override void CloseResurrectAdsFailed () {
        GameManagerScript.Instance.resurrectAdsCounter++;
        this.ResurrectGame();
    }
    #endregion

    #region Admob
	private CommonAds ads;
	private InterstitialAd interstitial;
	private bool interstitialLoaded = false;
	private bool interstitialShowed = false;
	private bool showAdmob = false;

	/// <summary>
	/// Loading is asynchronous. interstitialLoaded becomes true only in HandleInterstitialLoaded,
	/// so an ad that is still loading at game over is not shown.
	/// </summary>
	private void RequestInterstitial() {

		string adUnitId = GameVSController.interstitialId;
		 
		this.interstitial = new InterstitialAd(adUnitId);
		
		this.interstitial.AdLoaded += HandleInterstitialLoaded;
		this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		this.interstitial.AdOpened += HandleInterstitialOpened;
		this.interstitial.AdClosing += HandleInterstitialClosing;
		this.interstitial.AdClosed += HandleInterstitialClosed;
		this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		this.interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void OnDestroy() {
		// Destroys the interstitial when this object is destroyed, if one was created.
		if (this.interstitial != null) this.interstitial.Destroy();
	}
	
	public void HandleInterstitialLoaded(object sender, EventArgs args) {
		this.interstitialLoaded = true;
		print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args) {
		print("HandleInterstitialOpened event received");
	}
	
	private void HandleInterstitialClosing(object sender, EventArgs args) {
		print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args) {
		print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion
}
