/*
 * Drives one run of the side-scrolling runner scene: it sets up the level, dialogs and camera,
 * starts and restarts runs, reacts to death, win, pause and back-key input, and routes every named
 * UI button through ButtonClick. RestartGame is the central reset path; ResurrectGame is a lighter
 * variant that keeps run progress; both end in CheckPowerUps. Store purchases, reward and
 * interstitial ads, and social sharing report back through event handlers that reopen dialogs or
 * resume play. Time scale and camera zoom are eased each frame in Update, which also chains the
 * slow-motion zoom into loading the VS scene. Static timers and saved power-up charges carry over
 * into that scene and back.
 */
using DinoRunner;
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RunnerGameController : GUIController
{
    /// <summary>
    /// Ad unit id read by RequestInterstitial each time a new interstitial is built.
    /// </summary>
    public static string interstitialId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    /// <summary>
    /// Dialog and scene objects looked up by name in Awake; currentGUIState records which dialog is
    /// currently showing.
    /// </summary>
    private GameObject GameOverDialog, PauseDialog, WinDialog, SettingsDialog, VSDialog, ResurrectionDialog, ButtonPause, Night, Day, PowerUpDialog;
    /// <summary>
    /// Power-up buttons whose currentValue and maxValue hold their charge; CheckPowerUps shows or
    /// hides them.
    /// </summary>
    public PowerUpClick toughPowerUp, doubleJumpPowerUp, timeSlowPowerUp;
    private SpawnerManager spawnerManager;
    private BonusIconScript bonusIconScript;
    private CharacterBehaviourScript characterBehaviourScript;
    public GameObject ControlButtons;
    private ScreenFaderController screenFader;
    private UIScript uiScript;
    private Camera mainCamera;
    /// <summary>
    /// Set by setTimeSpeed and CameraZoom, and cleared by Update once the target value is reached.
    /// </summary>
    private bool isTimeChange, isCameraChange;
    private float targetTimeScale, targetCameraScale;
    private HeroGameState heroGameState;
    private Camera2DFollow camera2dFollowScript;
    private Platformer2DUserControl userControl;
    /// <summary>
    /// Static so they survive loading VSScene and returning; LevelTime subtracts vsTime so the time
    /// spent in the VS fight does not count toward the level time.
    /// </summary>
    public static float startTime, vsTime, vsStartTime;
    private MagnetScript MagnetScript;
    private GameObject[] patternsFearlessKiller;
    private GameObject patternCollectMeat;
    private GameObject toughSkinFX;
    private GameObject PowerUpButtons;

    /// <summary>
    /// Gates ButtonClick; it is cleared when leaving the scene so further clicks during the fade
    /// are ignored.
    /// </summary>
    private bool isGUIActive = true;
    /// <summary>
    /// True while a bonus pattern or the end-of-level sequence is running; public so other code can
    /// read it.
    /// </summary>
    public bool specialPlatfrom;

    private DinoIAP purchaseData;
    private GameObject UIobject;
    public BonusCollectScript.Bonuses lastBonusActivated;
    /// <summary>
    /// True only until the first OnApplicationPause call after Awake, so that call does not pause
    /// the game.
    /// </summary>
    private bool afterAwake;
    private CommonAds ads;
    private RewardAds resurrectAds;
    /// <summary>
    /// Charge percentages saved by InitVS before the VS scene and consumed by the next recharge,
    /// then reset to 0.
    /// </summary>
    private static float timeChargeSlowValue, toughChargeSkinValue;
    private LoadingIndicator loadingIndicator;
    private PowerUpBuyDialogController powerUpBuyDialogController;

    /// <summary>
    /// Used by BackAction to choose which button action the back key stands for.
    /// </summary>
    private enum guiStates { none, inactive, pauseMenu, winMenu, settingsDialog, gameOverMenu, resurrectionMenu, powerUpBuyMenu };
    private guiStates currentGUIState;

    private FacebookManager fb;


    private GoogleMobileAds.Api.InterstitialAd interstitial;
    /// <summary>
    /// interstitialLoaded is set only by HandleInterstitialLoaded, and Show is called only when it
    /// is true.
    /// </summary>
    private bool interstitialLoaded=false, interstitialShowed=false;
    /// <summary>
    /// Chosen in RestartGame: when true, the interstitial is used at level end; otherwise the `ads`
    /// component is tried.
    /// </summary>
    private bool showAdmob;
    private static Dictionary<string, int> im;


	/// <summary>
	/// Order matters: the game manager must exist before the level number is read, and the level
	/// must be loaded or found before spawnerManager is used below.
	/// </summary>
	void Awake () {
        afterAwake = true;

        // Creates the shared game manager when this scene is started without one.
        if (!GameManagerScript.Instance) {
            Instantiate (gameManagerPrefab);
        }

        //Checking if level is loaded
        if(!(spawnerManager = FindObjectOfType<SpawnerManager>())) {
            LoadLevel(GameManagerScript.CurrentLevelNumber);
		} else {
			GameManagerScript.CurrentLevelNumber = spawnerManager.levelNo;
		}

        GameManagerScript.Instance.GetCurrentLevel();

        /*intializing screen time out, so screen dosen't go black*/
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Registers this controller as the shared GUIController so other scripts send their button
        // clicks here.
        GUIController.Instance = this;

        #region set references
            // Each lookup reads .gameObject on the FindChild result, so a renamed or missing child
            // throws a NullReferenceException during Awake.
            GameOverDialog = GameObject.Find("GUI").transform.FindChild("GameOverDialog").gameObject;
            PauseDialog = GameObject.Find("GUI").transform.FindChild("PauseDialog").gameObject;
            WinDialog = GameObject.Find("GUI").transform.FindChild("WinDialog").gameObject;
            SettingsDialog = GameObject.Find("GUI").transform.FindChild("SettingsDialog").gameObject;
            VSDialog = GameObject.Find("GUI").transform.FindChild("VSDialog").gameObject;
            ResurrectionDialog = GameObject.Find("GUI").transform.FindChild("ResurrectionDialog").gameObject;
            ButtonPause = GameObject.Find("GUI").transform.FindChild("ButtonPause").gameObject;
            Night = Camera.main.transform.FindChild("Night").gameObject;
            Day = Camera.main.transform.FindChild("Day").gameObject;
            PowerUpDialog = GameObject.Find("GUI").transform.FindChild("PowerUpBuyDialoginGame").gameObject;
            uiScript = GetComponentInChildren<UIScript>();
            heroGameState = GameManagerScript.Instance.heroGameState;
            characterBehaviourScript = FindObjectOfType<CharacterBehaviourScript>();
            screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
            mainCamera = Camera.main;
            camera2dFollowScript = mainCamera.GetComponent<Camera2DFollow>();
            userControl = characterBehaviourScript.GetComponent<Platformer2DUserControl>();
        #endregion
        
        //setting level turn
        if (spawnerManager.day == true)
        {
            Day.SetActive(true);
            Night.SetActive(false);
        }
        else
        {
            Day.SetActive(false);
            Night.SetActive(true);
        }
        //settting game state
      
        Model.GAME_STATE = spawnerManager.initialGameState;
        
        //load special patterns
        patternCollectMeat = Resources.Load<GameObject>("PatternsCollectMeat/PatternCollectMeat" + heroGameState.unbeatableSprinterLevel);
        // Every prefab in this folder is a candidate; GetExtraPattern picks one at random for each
        // use.
        patternsFearlessKiller = Resources.LoadAll<GameObject>("PatternsFearlessKiller");

        
        //initialize power ups
        toughSkinFX = ObjectPool.findPrefabByName("ToughSkinFX");
        bonusIconScript = GetComponentInChildren<BonusIconScript>();
        PowerUpButtons = transform.Find("PowerUpButtons").gameObject;


        // Purchase outcomes arrive through these four events, so the purchase flows started in
        // ButtonClick finish in the handlers below.
        purchaseData = GetComponent<DinoIAP>();
        purchaseData.shopReady += shopReady;
        purchaseData.itemPurchaseSuccess += succes;
        purchaseData.itemPurchaseCanceled += canceled;
        purchaseData.itemPurchaseFailed += failed;

        UIobject = transform.Find("UI").gameObject;
        loadingIndicator = transform.Find("loading").GetComponent<LoadingIndicator>();
        // Hidden until a purchase starts; each purchase handler hides it again.
        loadingIndicator.gameObject.SetActive(false);
        resurrectAds = RewardAds.instance;
}

    /// <summary>
    /// A failed purchase outside the power-up dialog can only be the resurrection purchase, so the
    /// resurrection dialog is shown again; inside it, the power-up dialog reopens, or the run
    /// restarts when ShowPowerUpDialog has nothing to offer.
    /// </summary>
    private void failed()
    {
        loadingIndicator.gameObject.SetActive(false);
        if (currentGUIState != guiStates.powerUpBuyMenu)
        {
            Debug.LogError("Purchase failed");

            currentGUIState = guiStates.resurrectionMenu;
            ResurrectionDialog.SetActive(true);
        }
        else if (!ShowPowerUpDialog())
        {
            RestartGame();
        }
    }

    /// <summary>
    /// Same routing as failed: back to the resurrection dialog, or to the power-up dialog or a
    /// restart.
    /// </summary>
    private void canceled(PurchasableItem obj)
    {
        loadingIndicator.gameObject.SetActive(false);
        if (currentGUIState != guiStates.powerUpBuyMenu)
        {
            Debug.LogError("Purchase canceled");
            currentGUIState = guiStates.resurrectionMenu;
            ResurrectionDialog.SetActive(true);
        }
        else if (!ShowPowerUpDialog())
        {
            RestartGame();
        }
    }

    /// <summary>
    /// Each power-up product is enabled and the hero saved before the dialog-or-restart step;
    /// "dino.rescue" resurrects instead; any other id only hides the loading indicator.
    /// </summary>
    private void succes(PurchaseEvent obj)
    {
        loadingIndicator.gameObject.SetActive(false);
        switch (obj.PurchasedItem.Id)
        {
            case "dino.cave.powerups.tough_skin":
                print("tutaj");

                heroGameState.enableToughSkin();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                {
                    RestartGame();
                }
                break;
            case "dino.cave.powerups.slow_motion":
                heroGameState.enableTimeSlow();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                {
                    RestartGame();
                }
                break;
            case "dino.cave.powerups.double_jump":
                heroGameState.enableDoubleJump();
                GameManagerScript.Instance.SaveHero();
                if (!ShowPowerUpDialog())
                {
                    RestartGame();
                }
                break;
            case "dino.rescue":
                ResurrectGame();
                break;

        }
       
    }

    /// <summary>
    /// Pauses only when the app returns to the foreground (pauseStatus false) during a live run
    /// that is not already slowed below 0.1 and not in the power-up dialog.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive
            && !afterAwake
            && !pauseStatus            
            && Time.timeScale > 0.1f
            && !PowerUpDialogController().gameObject.activeInHierarchy)
        {
            PauseGame();
        }
        afterAwake = false;
    }

    /// <summary>
    /// Passes the shop state to the power-up dialog so it can reflect store availability.
    /// </summary>
    private void shopReady(UnibillState obj)
    {
        PowerUpDialogController().ShopReady(obj);
    }

    /// <summary>
    /// Gets the component on first use and caches it for later calls.
    /// </summary>
    private PowerUpBuyDialogController PowerUpDialogController()
    {
        if (!powerUpBuyDialogController)
        {
            powerUpBuyDialogController = PowerUpDialog.GetComponent<PowerUpBuyDialogController>();
        }
        return powerUpBuyDialogController;
    }

    /// <summary>
    /// Runs after Awake; the tutorial is shown once per level, only when the level has one and the
    /// run is not a resume or resurrection; every other case starts the run directly.
    /// </summary>
    void OnEnable()
    {

        if (spawnerManager.TutorialPrefab!=null && !GameManagerScript.IsResumedOrRessurect && !heroGameState.CurrentLevel().tutorialShowed)
        {
            ShowTutorial();
        }
        else
        {
            RestartGame();
        }
    }

    /// <summary>
    /// Disables the camera follow, spawner, hero, chasing enemy and HUD, then instantiates the
    /// level tutorial or the given prefab and waits for it to close.
    /// </summary>
    private void ShowTutorial(GameObject tutorial=null)
    {
        camera2dFollowScript.enabled = false;
        spawnerManager.gameObject.SetActive(false);

        // Marked and saved before the tutorial is shown, so it does not appear again even if the
        // player quits during it.
        heroGameState.CurrentLevel().tutorialShowed=true;
        GameManagerScript.Instance.SaveGame();
        characterBehaviourScript.gameObject.SetActive(false);
        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(false);
        }
        ButtonPause.SetActive(false);
        UIobject.SetActive(false);

        TutorialManagerScript.automaticCloseTutorial = true;
        GameObject tutorialObject;
        if (tutorial == null)
        {
            tutorialObject = (GameObject)Instantiate(spawnerManager.TutorialPrefab);
        }
        else
        {
            tutorialObject = (GameObject)Instantiate(tutorial);
        }

        // Parenting to the camera with local z of 100 keeps the tutorial centred in view.
        tutorialObject.transform.parent = camera2dFollowScript.transform; /* keeps the tutorial in the middle of the screen */
        tutorialObject.transform.localPosition = new Vector3(0, 0, 100);

        StartCoroutine(WaitForTutorial(tutorialObject));
    }

    /// <summary>
    /// Polls once per frame until the tutorial object deactivates itself, then restores the hidden
    /// objects and starts the run through RestartGame.
    /// </summary>
    private IEnumerator WaitForTutorial(GameObject tutorialObject)
    {
        ControlButtons.SetActive(false);
        PowerUpButtons.SetActive(false);


        while (tutorialObject.activeInHierarchy)
        {
            yield return 0;
        }

        // Re-registers this controller as the shared GUIController before play starts again.
        GUIController.Instance = this;
        characterBehaviourScript.gameObject.SetActive(true);
        if (spawnerManager.chasingEnemy)
        {
            spawnerManager.chasingEnemy.SetActive(true);
        }
        ControlButtons.SetActive(true);
        PowerUpButtons.SetActive(true);
        ButtonPause.SetActive(true);
        RestartGame();
    }

    /*game flow after death*/
    private void ResurrectGame()
	{
        currentGUIState = guiStates.none;
        GameManagerScript.Instance.ResumeOnlyMusic();
        // Set for the duration of the resurrection sequence and cleared again before the UI
        // restarts.
        GameManagerScript.IsResumedOrRessurect = true;
        // Returns all pooled objects so the reset level starts without leftovers from the failed
        // attempt.
        ObjectPool.RecycleAll();

		ButtonPause.SetActive (true);
		GameOverDialog.SetActive (false);
		PauseDialog.SetActive (false);
		WinDialog.SetActive (false);
		Camera.main.transform.position = Constants.heroStandardInitialPosition;

		screenFader.FadeToClearTopSprite();

		// Stops every running coroutine of this component, including chase polling, slow time,
		// boosters and tough-skin recharge; the needed ones are restarted below.
		StopAllCoroutines();
		spawnerManager.ResetLevel();
        if (spawnerManager.chasingEnemy) {
            spawnerManager.chasingEnemy.SetActive(false);
        }
		camera2dFollowScript.enabled = true;
		camera2dFollowScript.SetFollowTarget (Camera2DFollow.FollowTarget.HERO);
		VSDialog.SetActive(false);
		camera2dFollowScript.SetBaseCameraSize();

		// Owned power-ups restart charging, so they are not instantly usable after resurrection.
		if (heroGameState.toughSkinState != HeroGameState.PowerUpState.off) {
            RechargeToughSkin();
		}
		if (heroGameState.timeSlowState != HeroGameState.PowerUpState.off) {
            timeSlowPowerUp.startRecharging(Constants.SlowTimeRechargeTime, 0);
		}

        if (this.MagnetScript)
        {
            this.MagnetScript.gameObject.SetActive(false);
        }

        camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.standard);
        userControl.TurnOn();
        screenFader.clearFade ();
	    // DelayedGameOver froze time at 0; play resumes at normal speed here.
	    Time.timeScale = 1;
        uiScript.ActiveUI(true);
        characterBehaviourScript.ResurrectCharacter ();

        GameManagerScript.IsResumedOrRessurect = false;

		uiScript.RestartUI();
        ControlButtons.SetActive(true);
        setControlButtons();

        // FindObjectOfType fetches the scene's ButtonImmortality each call; its aura is cleared
        // for the new attempt.
        FindObjectOfType<ButtonImmortality>().TurnOffAura();
        bonusIconScript.ResetBonus();

        //powerUps show
        CheckPowerUps();
	}

    /*game flow*/
    private void RestartGame()
    {
     
        currentGUIState = guiStates.none;
        GameManagerScript.Instance.PlayRandomStartMusic(SoundNames.runnerSceneMusic_1);
        ObjectPool.RecycleAll();
        isGUIActive = true;
        UIobject.SetActive(true);
        specialPlatfrom = false;
        // The fade is first set fully clear and then FadeToClearTopSprite is started.
        screenFader.setFade(0f);
        screenFader.FadeToClearTopSprite();

        StopAllCoroutines();
        spawnerManager.ResetLevel();
        camera2dFollowScript.enabled = true;
        camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.HERO);
        VSDialog.SetActive(false);
        camera2dFollowScript.SetBaseCameraSize();

        heroGameState.SetScoreBoosterActive(false);
        if(this.MagnetScript) {
            this.MagnetScript.gameObject.SetActive(false);
            
        }

        // In chase and escape levels the camera moves on its own and player input stays off until
        // CheckIfRunEnd sees the camera pass its x threshold.
        switch (Model.GAME_STATE)
        {
            case Model.GameStates.State_Chase:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.chasing);
                userControl.TurnOff();
                ControlButtons.SetActive(false);
                StartCoroutine(CheckIfRunEnd());
		        break;
            case Model.GameStates.State_Escape:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.escaping);
                userControl.TurnOff();
                ControlButtons.SetActive(false);
                StartCoroutine(CheckIfRunEnd());
                break;
            default:
                camera2dFollowScript.setFollowMode(Camera2DFollow.FollowModes.standard);
                userControl.TurnOn();
                break;
        }

        // IsResumedOrRessurect is true when coming back from the VS scene; only a fresh run resets
        // progress and requests ads.
        if (!GameManagerScript.IsResumedOrRessurect)
        {
            // A new interstitial is requested only when both the hero state and CommonAds allow
            // ads; the ad counter still grows whenever the hero state allows them.
            if (GameManagerScript.Instance.heroGameState.isAdvertisementAllowed)
            {
                if (CommonAds.adAllowed)
                {
                    showAdmob = true;
                    RequestInterstitial();                    
                }

                GameManagerScript.Instance.heroGameState.increaseAdCounter();
            }

		    heroGameState.ResetLevel();
		    // Saved charges belong to one run, so a fresh run starts with no carried charge.
		    timeChargeSlowValue = toughChargeSkinValue = 0;
            GameManagerScript.Instance.vsFinalBossFightCounter = 0;
            GameManagerScript.Instance.resurrectAdsCounter = 0;

            // Each fresh run uses up one of each counted power-up; the pre-decrement writes the
            // field, then Max clamps it, so 1 becomes 0 and 0 also stays 0.
            heroGameState.doubleJumpCount = Mathf.Max(0,--heroGameState.doubleJumpCount);
            heroGameState.timeSlowCount = Mathf.Max(0, --heroGameState.timeSlowCount);
            heroGameState.toughSkinCount = Mathf.Max(0, --heroGameState.toughSkinCount);

            // When the power-up dialog opens, the run waits frozen until HidePowerUpDialog sets
            // the time scale back to 1.
            if (ShowPowerUpDialog())
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
            
            vsTime = 0;
            vsStartTime = 0;
		    // startTime is the reference for LevelTime; vsTime and vsStartTime start at 0 for the
		    // new run.
		    startTime = Time.time;

            BonusCollectScript.HeartSpawned = false;

        }
        else
        {
            // Adds the time spent away in the VS fight, e.g. InitVS at 50 s and a return at 80 s
            // adds 30 s to vsTime.
            vsTime += Time.time - vsStartTime;
            heroGameState.ResetLevelBetweenBigBossFight();
        }


		// Runs for both fresh and resumed starts, after state has been reset.
		characterBehaviourScript.RestartCharacter ();
		uiScript.ActiveUI(true);

		GameManagerScript.IsResumedOrRessurect = false;

        uiScript.RestartUI();
        ControlButtons.SetActive(true);
        FindObjectOfType<ButtonImmortality>().TurnOffAura();
        setControlButtons();

        bonusIconScript.ResetBonus();

        //powerUps show
        CheckPowerUps();
	}

    /// <summary>
    /// Enables the first 1, 2 or 3 child buttons by order under ControlButtons for modes one, two
    /// and three; mode all enables every child, e.g. mode two with four children shows children 0
    /// and 1 and hides 2 and 3.
    /// </summary>
    private void setControlButtons()
    {
        int i = 0;
        switch (spawnerManager.activeButtonsMode)
        {
            case SpawnerManager.activeButtonsModes.all:
                foreach (Transform t in ControlButtons.transform)
                {
                    t.gameObject.SetActive(true);
                }
                break;
            case SpawnerManager.activeButtonsModes.one:
                foreach (Transform t in ControlButtons.transform)
                {
                    if (i == 0)
                        t.gameObject.SetActive(true);
                    else
                        t.gameObject.SetActive(false);
                    i++;
                }
                break;
            case SpawnerManager.activeButtonsModes.two:
                foreach (Transform t in ControlButtons.transform)
                {
                    if (i <= 1)
                        t.gameObject.SetActive(true);
                    else
                        t.gameObject.SetActive(false);
                    i++;
                }
                break;
            case SpawnerManager.activeButtonsModes.three:
                foreach (Transform t in ControlButtons.transform)
                {
                    if (i <= 2)
                        t.gameObject.SetActive(true);
                    else
                        t.gameObject.SetActive(false);
                    i++;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Checks every 0.2 s of scaled time by starting a new copy of itself until the camera x
    /// reaches the fixed threshold, then hands control back to the player and ends the enemy run.
    /// </summary>
    private IEnumerator CheckIfRunEnd()
    {

        yield return new WaitForSeconds(0.2f);

        if (mainCamera.transform.position.x < 3.7925005f)
        {
            StartCoroutine(CheckIfRunEnd());
        }
        else
        {
            ControlButtons.SetActive(true);
            userControl.TurnOn();
            spawnerManager.EnemyRunEnd();
            camera2dFollowScript.returnToFollowMode (Camera2DFollow.FollowModes.standard);
        }
    }

    /// <summary>
    /// Eases the time scale and the camera size each frame and handles the back key.
    /// </summary>
    void Update()
    {
        if (isTimeChange)
        {
            // Moves at most 2 × IndependentTime.deltaTime per frame; MoveTowards returns the exact
            // target once within one step, so the equality check below does end the easing.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, targetTimeScale, IndependentTime.deltaTime * 2f);
            if (Time.timeScale == targetTimeScale)
            {
                isTimeChange = false;
                // In the VS state the slow-down is followed by a zoom to size 3.5, whose
                // completion in turn loads VSScene.
                if (Model.GAME_STATE == Model.GameStates.State_VS)
                {
                    CameraZoom(3.5f);
                }
            }
        }

        if (isCameraChange)
        {

            // Changes size by at most 0.3 × IndependentTime.deltaTime per frame, so going from 5
            // to 3.5 takes a total delta of 5.
            mainCamera.orthographicSize = Mathf.MoveTowards(mainCamera.orthographicSize, targetCameraScale, IndependentTime.deltaTime * 0.3f);
            if (mainCamera.orthographicSize == targetCameraScale)
            {
                isCameraChange = false;
                if (Model.GAME_STATE == Model.GameStates.State_VS)
                {
                    // Time is frozen before VSScene loads; the static timers and saved charges
                    // carry the run state across.
                    Time.timeScale = 0;
                    Application.LoadLevel("VSScene");
                }
            }
        }

        
        // The Escape key release triggers BackAction, which maps it to the button fitting the
        // current dialog.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackAction();
        }
    
    }

    /// <summary>
    /// Only sets the target; Update does the easing over the following frames.
    /// </summary>
    public void setTimeSpeed(float value)
    {
        targetTimeScale = value;
        isTimeChange = true;
    }

    /*flow before the fight*/
    public void startSlowMotionVS()
    { 
        setTimeSpeed(0.05f);
        Model.GAME_STATE = Model.GameStates.State_VS;
    }

    /// <summary>
    /// Only sets the target; Update eases the camera size toward it.
    /// </summary>
    private void CameraZoom(float value)
    {

        targetCameraScale = value;
        isCameraChange = true;
    }

    /// <summary>
    /// Instantiates "Levels/Level" plus the number, e.g. 4 gives "Levels/Level4"; a missing prefab
    /// logs errors and falls back to Level0.
    /// </summary>
    private void LoadLevel (int level)
	{
		GameObject levelFromRes = Resources.Load<GameObject>("Levels/Level"+level);
		if(levelFromRes != null)
		{
			levelFromRes = (GameObject)Instantiate(levelFromRes,Vector3.zero,Quaternion.identity);
			// Renamed so the instance is named "ObjectSpawner" rather than after its prefab.
			levelFromRes.name = "ObjectSpawner";
		}
		else
		{
			Debug.LogError("Failed to load level:"+level);
			Debug.LogError("Trying to load Default Level:");
			levelFromRes= (GameObject)Instantiate(Resources.Load("Levels/Level0"));
			if(levelFromRes == null)
			{
				Debug.LogError("Failed to load Default Level");
			}
		}

        spawnerManager = levelFromRes.GetComponent<SpawnerManager>();
	}

	/// <summary>
	/// Dispatches on the button name; every click is ignored once isGUIActive is false, and unknown
	/// names only log a warning.
	/// </summary>
	public override void ButtonClick (string name)
    {
        if (isGUIActive)
        {

            // Clears the dialogs and pooled objects, moves the camera to the hero start position
            // and runs a full RestartGame, followed by another RestartCharacter.
            if (name.Equals("RepeatLevel"))
            {
                GameManagerScript.Instance.ResumeOnlyMusic();
                screenFader.clearFade();
                spawnerManager.gameObject.SetActive(false); 
                ObjectPool.RecycleAll();

                ButtonPause.SetActive(true);
                GameOverDialog.SetActive(false);
                PauseDialog.SetActive(false);
                WinDialog.SetActive(false);
                Camera.main.transform.position = Constants.heroStandardInitialPosition;
                RestartGame();
                characterBehaviourScript.RestartCharacter();
            }
            else if (name.Equals("MenuLevels") || name.Equals("NextLevel"))
            {
                isGUIActive = false;
                Time.timeScale = 1;

                GameManagerScript.Instance.previouslyLoadedScene = "RunnerScene";

                if (heroGameState.newDinoUnlocked)
                {
                    screenFader.goToNextScene("CaveScene");
                }
                else
                {
                    screenFader.goToNextScene("MainMenuScene");
                }
            }
            else if (name.Equals("ButtonPause"))
            {
                PauseGame();
            }
            else if (name.Equals("ResumeGame"))
            {
                GameManagerScript.Instance.ResumeAllSounds();
                screenFader.clearFade();
                Time.timeScale = 1;
                ButtonPause.SetActive(true);
                PauseDialog.SetActive(false);
                uiScript.ActiveUI(true);
                currentGUIState = guiStates.none;
            }
            else if (name.Equals("ButtonTimeSlow"))
            {
                if (Time.timeScale == 1 && timeSlowPowerUp.currentValue == timeSlowPowerUp.maxValue)
                {
                    timeSlowPowerUp.currentValue = 0;
                    // Started by name so that StopCoroutine with the same name can cancel it.
                    StartCoroutine("SlowTime");
                }
                else if (Time.timeScale!=1)
                {
                    StopCoroutine("SlowTime");
                    Time.timeScale = 1;
                    GameManagerScript.Instance.SetMusicTempo(1f);
                    timeSlowPowerUp.startRecharging(Constants.SlowTimeRechargeTime, 0);
                }
            }
            else if (name.Equals("Settings"))
            {
                PauseDialog.SetActive(false);
                currentGUIState = guiStates.settingsDialog;
                SettingsDialog.SetActive(true);
            }
            else if (name.Equals("OKSettings"))
            {
                // Returning from settings saves them and goes back to the pause menu, not straight
                // into play.
                PauseDialog.SetActive(true);
                currentGUIState = guiStates.pauseMenu;
                SettingsDialog.SetActive(false);
                GameManagerScript.Instance.SaveSettings();
                
            }
                else if (name.Equals("BtnResDialogContinue"))
                {
                    if (showAdmob)
                    {
                    if (interstitialLoaded)
                    {
                        interstitial.Show();
                        interstitialShowed = true;

                    }

                    }
                    else
                        if (ads && ads.adIsReady)
                    {
                       ads.show(true);
                    }
                        ResurrectionDialog.SetActive(false);
                        currentGUIState = guiStates.gameOverMenu;
                        GameOverDialog.SetActive(true);
                GameOverDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore,
                                                                                                                      LevelTime(),
                                                                                                                      heroGameState.levelMeatsCollected, 0);
            }
                else if (name.Equals("BtnResDialogExtraLife"))
                {
					// Spends an extra life and resurrects right away.
					ResurrectionDialog.SetActive(false);
                    heroGameState.UseExtraLife();
                    ResurrectGame();
                }
                else if (name.Equals("BtnResDialogResurrection"))
                {
                    ResurrectionDialog.SetActive(false);
                    // The result arrives later through succes, failed or canceled, which hide the
                    // loading indicator again.
                    Unibiller.initiatePurchase("dino.rescue",string.Empty);
                    loadingIndicator.gameObject.SetActive(true);

                }
                else if (name.Equals("BtnResDialogGetFree"))
                {
                    //play movie advert
                    resurrectAds.show();

                    ResurrectionDialog.SetActive(false);
                }
                else if (name.Equals("ButtonImmortality"))
                {
                    //do nothing here

                }

                else if (name.Equals("ShareScore"))
                {
                    // The handlers are attached only when the manager is first found, so repeated
                    // clicks do not subscribe twice.
                    if (!fb)
                    {
                        fb = FindObjectOfType<FacebookManager>();

                        fb.InitHandler += afterInit;
                        fb.LoginHandler += afterLogin;
                        fb.ShareHandler += afterShare;
                    }

                    // Each click advances one step: init, then login, then share; afterInit and
                    // afterLogin carry on the chain automatically.
                    if (!FB.IsInitialized) { fb.FacebookInit(); }
                    else if (!FB.IsLoggedIn) { fb.logUser(); }
                    else
                    {
                        string description = FacebookManager.userName + "  get " + heroGameState.currentScore + " points in Dino the Beast game. Join him now!";
                        fb.share(description, "Try to beat me!", DinoRunner.Constants.game_icon);
                    }                    

                }

                else if (name.Equals("backFromPowerUps"))
                {
                    // Closes the power-up dialog and resumes play.
                    HidePowerUpDialog();
                }

                else if (name.Equals("infoButtonJump"))
                {
                    // Each info button passes its own number to the dialog controller's showInfo.
                    PowerUpDialogController().showInfo(2);
                }
                else if (name.Equals("infoButtonSkin"))
                {
                    PowerUpDialogController().showInfo(3);
                }
                else if (name.Equals("infoButtonTime"))
                {
                    PowerUpDialogController().showInfo(4);
                }

                else if (name.Equals("InfoDialogExit"))
                {
                    PowerUpDialogController().closeInfoDialog();
                }


                else
                {
                    Debug.LogWarning("Button " + name + " not supported.");
                }
            }
        }
    
    /// <summary>
    /// Guarded so pause works only while the pause button is visible and the pause dialog is
    /// hidden, so other dialogs and repeat calls are left alone.
    /// </summary>
    private void PauseGame()
    {

        if (!PauseDialog.activeInHierarchy && ButtonPause.activeInHierarchy)
        {
            currentGUIState = guiStates.pauseMenu;
            uiScript.ActiveUI(false);
            GameManagerScript.Instance.PauseAllSounds();

            // Freezing the time scale stops physics and scaled coroutine waits until Resume sets
            // it back to 1.
            Time.timeScale = 0f;
            ButtonPause.SetActive(false);
            PauseDialog.SetActive(true);

            screenFader.setFade(.75f);
        }
    }

    /// <summary>
    /// Returns true only when the dialog was opened and the game frozen; callers restart or
    /// resurrect the run on false.
    /// </summary>
    private bool ShowPowerUpDialog()
    {
        GameLevels gamelevels = GameManagerScript.Instance.gameLevels;

        // Level indices 3, 7 and 17 each unlock one power-up (double jump, tough skin, time slow);
        // with all three locked, or all three unlimited, nothing can be offered.
        if (gamelevels.gameLevelsArray[3].LevelStatus == LevelStatuses.Locked && gamelevels.gameLevelsArray[7].LevelStatus == LevelStatuses.Locked && gamelevels.gameLevelsArray[17].LevelStatus == LevelStatuses.Locked)
        {
            return false;
        }
        if (heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited && heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited && heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited)
        {
            return false;
        }

        // Counts power-ups that are unlocked and not unlimited, e.g. only level 3 unlocked and
        // double jump limited gives 1, so the dialog opens.
        int powerUpsToOffer = 0;
        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[3].LevelStatus != LevelStatuses.Locked &&
            heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited)
            powerUpsToOffer++;

        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[7].LevelStatus != LevelStatuses.Locked && heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited)
        {
            powerUpsToOffer++;
        }
        if (GameManagerScript.Instance.gameLevels.gameLevelsArray[17].LevelStatus != LevelStatuses.Locked && heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited)
        {
            powerUpsToOffer++;
        }

        if (powerUpsToOffer == 0)
        {
            return false;
        }
        

        Time.timeScale = 0;
        print("ButtonClick ButtonPause");

        uiScript.ActiveUI(false);
        GameManagerScript.Instance.PauseAllSounds();

        ButtonPause.SetActive(false);
        // currentGUIState becomes powerUpBuyMenu, which failed, canceled and BackAction read.
        PowerUpDialog.SetActive(true);
        currentGUIState = guiStates.powerUpBuyMenu;


        screenFader.setFade(.75f);
        return true;
    }

    /// <summary>
    /// Undoes ShowPowerUpDialog and refreshes which power-up buttons are active.
    /// </summary>
    public void HidePowerUpDialog()
    {
        currentGUIState = guiStates.none;

        GameManagerScript.Instance.ResumeAllSounds();
        screenFader.clearFade();
        Time.timeScale = 1;
        ButtonPause.SetActive(true);
        PowerUpDialog.SetActive(false);
        uiScript.ActiveUI(true);
        CheckPowerUps();
    }

    /// <summary>
    /// Shows each power-up button only when the hero state says it should be active; a hidden tough
    /// skin also stops its recharge and clears the hit shield.
    /// </summary>
    private void CheckPowerUps()
    {
        if (heroGameState.shouldToughtSkinBeActive())
        {
            toughPowerUp.gameObject.SetActive(true);
            RechargeToughSkin();
        }
        else
        {
            StopCoroutine("RechargeToughSkinCoroutine");
            toughPowerUp.gameObject.SetActive(false);
            heroGameState.hitsToAvoid = 0;
        }


        if (heroGameState.shouldTimeSlowBeActive())
        {
            timeSlowPowerUp.gameObject.SetActive(true);
            // A saved charge shortens the recharge and starts partway, e.g. a saved value of 40
            // gives 60% of SlowTimeRechargeTime starting from 40; the value is then cleared.
            timeSlowPowerUp.startRecharging(Constants.SlowTimeRechargeTime * (1 - (timeChargeSlowValue / 100)), timeChargeSlowValue);
            timeChargeSlowValue = 0;
        }
        else
        {
            timeSlowPowerUp.gameObject.SetActive(false);
        }

        if (heroGameState.shouldDoubleJumpBeActive())
        {
            doubleJumpPowerUp.gameObject.SetActive(true);
            // Double jump is switched on the character itself, not only on the button.
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(true);
        }
        else
        {
            doubleJumpPowerUp.gameObject.SetActive(false);
            userControl.GetComponent<PlatformerCharacter2D>().SetDoubleJump(false);
        }
    }

    /*end of the run*/
    public void ChasingEnd()
	{
        MonoBehaviour.print("ChasingEnd()");
        uiScript.RefreshView();
        StartCoroutine (CheckIfEndPlatform ());
	}

    /// <summary>
    /// Waits for any platform being spawned to finish, spawns the end platform, then waits until
    /// the camera is 15 units past its x before starting the end-of-chase sequence.
    /// </summary>
    private IEnumerator CheckIfEndPlatform()
    {
        while(spawnerManager.platformIsSpawning)
        {
            yield return 0;
        }
        float endX = spawnerManager.SpawnEndPlatfrom();
        while (mainCamera.transform.position.x < endX+15)
        {
            yield return new WaitForSeconds(0.2f);
        }
        camera2dFollowScript.returnToFollowMode(Camera2DFollow.FollowModes.escaping);
        spawnerManager.startEndChase();
        characterBehaviourScript.EndChase();
        userControl.TurnOff();
        ControlButtons.SetActive(false);
    }

    /// <summary>
    /// Waits, checking every 0.2 s, until the camera reaches endX, then spawns the final boss if
    /// the level has one, wins a chase level through the spawner, or stops the camera and calls
    /// LevelWin after 2 s.
    /// </summary>
    private IEnumerator EndGame(float endX)
    {
        while (mainCamera.transform.position.x < endX)
        {
            yield return new WaitForSeconds(0.2f);
        }
        if (spawnerManager.finalBoss)
        {
            spawnerManager.SpawnSpecialPattern(spawnerManager.finalBoss,true);
        }
        else
        {
            if (spawnerManager.initialGameState == Model.GameStates.State_Chase)
            {
                userControl.TurnOff();
                spawnerManager.winChase();
            }
            else
            {
                camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.NONE);
                userControl.TurnOff();
                yield return new WaitForSeconds(2f);
                LevelWin();
            }
        }
    }

	/// <summary>
	/// Ignored while the hero is already dead, so repeated hits start only one game-over sequence.
	/// </summary>
	public void GameOver(float delay =0, bool isBlood=false)

	{
		if (heroGameState.currentState != HeroGameState.HeroStates.dead)
		{
			heroGameState.Death();

			characterBehaviourScript.Death();
			// The blood variant fades to a translucent red instead of the usual dark dim.
			if (!isBlood)
			{
				StartCoroutine(DelayedGameOver(delay,true));
			}
			else
			{
				StartCoroutine(DelayedGameOver(delay, false));
				screenFader.fadeToColor(0.74f, 0.04f, 0.04f, 0.8f);

			}

			GameManagerScript.IsResumedOrRessurect = false;
		}
	}

	/// <summary>
	/// Records the win, freezes play, shows the win dialog with score and canines, saves, and then
	/// shows an ad.
	/// </summary>
	public void LevelWin()
	{
        var levelProgress = heroGameState.Win(LevelTime());

        // The progress value is truncated to whole canines, e.g. 2.7 becomes 2.
        int canines = (int)(levelProgress);

        Time.timeScale = 0;
        ButtonPause.SetActive(false);
		uiScript.ActiveUI(false);
        GameManagerScript.Instance.PauseAllSounds();

        currentGUIState = guiStates.winMenu;
        WinDialog.SetActive(true);

        screenFader.setFade(.75f);
		

        WinDialog.GetComponentInChildren<ScoreDialogScript>().ShowScore(heroGameState.currentScore, 
                                                                                                              LevelTime(),
                                                                                                              heroGameState.levelMeatsCollected, 
                                                                                                              canines);
        GameManagerScript.Instance.SaveGame();


        if (showAdmob)
        {
            if (interstitialLoaded)
            {
                interstitial.Show();
                interstitialShowed = true;

            }
        }
        else
        if (ads && ads.adIsReady)
        {
            ads.show(true);
        }


    }

    /// <summary>
    /// Run time excluding the VS fight, e.g. startTime 10, Time.time 100 and vsTime 15 give 75 s.
    /// </summary>
    public static float LevelTime()
    {
        return Time.time - startTime - vsTime;
    }

    /// <summary>
    /// Input is cut off immediately, but the rest waits for the delay in scaled time, which is why
    /// the time scale is set to 0 only after the wait.
    /// </summary>
    private IEnumerator DelayedGameOver(float delay = 0, bool isSetFade = true)
	{
		userControl.TurnOff();
        ControlButtons.SetActive(false);
        yield return new WaitForSeconds (delay);
        GameManagerScript.Instance.PauseAllSounds();

        // Disabling the spawner stops the level from advancing behind the resurrection dialog.
        spawnerManager.gameObject.SetActive (false);
		uiScript.RefreshView();
		uiScript.ActiveUI(false);
		uiScript.ResetLifePoint();




        Time.timeScale = 0;
        ButtonPause.SetActive(false);
		GameManagerScript.Instance.SaveGame();

        currentGUIState = guiStates.resurrectionMenu;
        ResurrectionDialog.SetActive(true);

	    // Cleared so Update does not keep easing the time scale away from the 0 set above.
	    isTimeChange = false;
        if (isSetFade)
        {
            screenFader.setFade(.75f);
        }
        

    }
    /*initialize before VS Scene*/
    public void InitVS()
    {
        if (toughPowerUp)
        {
            toughChargeSkinValue = toughPowerUp.GetComponent<PowerUpClick>().currentValue;
        }
        if (timeSlowPowerUp)
        {
            timeChargeSlowValue = timeSlowPowerUp.GetComponent<PowerUpClick>().currentValue;
        }

        userControl.TurnOff();
        ControlButtons.SetActive(false);
        vsStartTime = Time.time;

        Time.timeScale = 0;
        GameManagerScript.Instance.PauseAllSounds();

        if (VSDialog)
        {
            screenFader.fadeToColor(0, 0, 0, 0.8f);
            currentGUIState = guiStates.inactive;
            VSDialog.SetActive(true);
            camera2dFollowScript.ZoomCamera(3.5f, true);
        }
    }


	/// <summary>
	/// Marks the end sequence as special, then spawns the final boss or the end platform and waits
	/// in EndGame for the camera to reach it.
	/// </summary>
	public void WinLevelEnd ()
    {
		MonoBehaviour.print ("WinLevelEnd");
            specialPlatfrom = true;
            if (spawnerManager.finalBoss)
            {
                spawnerManager.SpawnSpecialPattern(spawnerManager.finalBoss, true);
            }
            else
            {
                StartCoroutine(EndGame(spawnerManager.SpawnEndPlatfrom()));
            }
	}

    /// <summary>
    /// Runs once per chase: the inactive state blocks later calls, the spawner starts the cut
    /// scene, the camera follows the enemy and input is off.
    /// </summary>
    public void StartCutSceneChase()
	{
        if (Model.GAME_STATE != Model.GameStates.State_Inactive)
        {	
            Model.GAME_STATE = Model.GameStates.State_Inactive;
            spawnerManager.StartCutSceneChase();
            camera2dFollowScript.SetFollowTarget(Camera2DFollow.FollowTarget.ENEMY);
            userControl.TurnOff();
            ControlButtons.SetActive(false);
        }
	}

    /// <summary>
    /// Runs at half speed; the wait uses scaled time, so SlowTimeLength of game time lasts twice as
    /// long in real time, after which recharge starts from 0.
    /// </summary>
    private IEnumerator SlowTime()
    {
        GameManagerScript.Instance.SetMusicTempo(0.5f);
        Time.timeScale = 0.5f;
        timeSlowPowerUp.startUnloading(Constants.SlowTimeLength);
        yield return new WaitForSeconds(Constants.SlowTimeLength);
        timeSlowPowerUp.startRecharging(Constants.SlowTimeRechargeTime, 0);
        Time.timeScale = 1;
        GameManagerScript.Instance.SetMusicTempo(1f);
    }

    /// <summary>
    /// Started by name so CheckPowerUps can stop it by name.
    /// </summary>
    public void RechargeToughSkin()
    {
        StartCoroutine("RechargeToughSkinCoroutine");
    }

    /// <summary>
    /// After 0.1 s the enlarged button returns to normal size; the recharge time shrinks by the
    /// saved charge, e.g. 25 gives 75% of ToughSkinRechargeTime, and only when it ends does the
    /// hero get one hit to avoid.
    /// </summary>
    private IEnumerator RechargeToughSkinCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        toughPowerUp.transform.localScale = Vector3.one;
        float rechargeTime = Constants.ToughSkinRechargeTime * (1 - (toughChargeSkinValue / 100));
        toughPowerUp.startRecharging(rechargeTime, toughChargeSkinValue);
        yield return new WaitForSeconds(rechargeTime);
        heroGameState.hitsToAvoid = 1;
        toughChargeSkinValue = 0;
    }

    /// <summary>
    /// Records the bonus and applies it; unknown bonuses are only recorded.
    /// </summary>
    public void EatBonus(BonusCollectScript.Bonuses currentBonus)
    {
        lastBonusActivated = currentBonus;
        switch (currentBonus)
        {
            case BonusCollectScript.Bonuses.Magnet:
                // The magnet object is created on first use and reused; its duration grows by one
                // per magnet level over the base duration.
                if (!MagnetScript)
                {
                    this.MagnetScript = new GameObject().AddComponent<MagnetScript>();
                    this.MagnetScript.gameObject.name = "Miszczowski Magnes Pozeracz Miesa";
                }


                bonusIconScript.StartWorking(BonusCollectScript.Bonuses.Magnet, Constants.boostersBaseDuration + heroGameState.magnetLevel);
                this.MagnetScript.StartWorking(heroGameState.magnetLevel);
                break;

            case BonusCollectScript.Bonuses.ScoreBooster:
                
                // Runs as a coroutine so the booster switches itself off after its duration.
                StartCoroutine(ScoreBooster());
                break;

            case BonusCollectScript.Bonuses.FearlessKiller:
            case BonusCollectScript.Bonuses.UnbeatableSprinter:
                bonusIconScript.StartWorking(currentBonus);
                StartCoroutine(SpawnSpecialPlatform(currentBonus));
                break;
            case BonusCollectScript.Bonuses.LifePoint:
                heroGameState.AddLifePoint();

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Flags the special pattern, spawns it and clears the flag once the camera passes its end x,
    /// checking every 0.5 s.
    /// </summary>
    private IEnumerator SpawnSpecialPlatform(BonusCollectScript.Bonuses currentBonus)
    {
        specialPlatfrom = true;

        spawnerManager.SpawnSpecialPattern(GetExtraPattern(currentBonus));
        float endX = spawnerManager.patternEndX;

        while (mainCamera.transform.position.x < endX )
        {
            yield return new WaitForSeconds(0.5f);
        }

        specialPlatfrom = false;

    }

    /// <summary>
    /// FearlessKiller picks a random prefab (Random.Range with ints excludes the upper bound, so
    /// every index is reachable); UnbeatableSprinter uses the single meat pattern; other bonuses
    /// get null.
    /// </summary>
    private GameObject GetExtraPattern(BonusCollectScript.Bonuses currentBonus)
    {
        switch (currentBonus)
        {
            case BonusCollectScript.Bonuses.FearlessKiller:
                
                return patternsFearlessKiller[Random.Range(0,patternsFearlessKiller.Length)];
                
            case BonusCollectScript.Bonuses.UnbeatableSprinter:
                return patternCollectMeat;
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Active for the base duration plus the booster level in scaled seconds; RestartGame also
    /// switches it off.
    /// </summary>
    private IEnumerator ScoreBooster()
    {
        bonusIconScript.StartWorking(BonusCollectScript.Bonuses.ScoreBooster, Constants.boostersBaseDuration + heroGameState.scoreBoosterLevel);
        heroGameState.SetScoreBoosterActive(true);
        yield return new WaitForSeconds(Constants.boostersBaseDuration + heroGameState.scoreBoosterLevel);
        heroGameState.SetScoreBoosterActive(false);
    }

    /// <summary>
    /// Plays the shield effect on the hero, enlarges the button until the recharge coroutine resets
    /// it, and starts a new recharge.
    /// </summary>
    public void ToughSkinEffect()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.toughSkin);
        toughSkinFX.Spawn(characterBehaviourScript.transform,Vector3.zero);
        toughPowerUp.transform.localScale = new Vector3(1.2f, 1.2f);
        RechargeToughSkin();
    }

    /// <summary>
    /// An open power-up dialog with no inner dialog closes first; otherwise each GUI state maps to
    /// its dismissing button, and the inactive and power-up buy states ignore the key.
    /// </summary>
    private void BackAction()
    {
        if (PowerUpDialog.activeInHierarchy && PowerUpDialogController().GetCurrentState() == PowerUpBuyDialogController.guiStates.none)
        {
            HidePowerUpDialog();
        }
        else
        {
            switch (currentGUIState)
            {
                case guiStates.none:
                    ButtonClick("ButtonPause");
                    break;
                case guiStates.inactive:
                    break;
                case guiStates.pauseMenu:
                    ButtonClick("ResumeGame");
                    break;
                case guiStates.winMenu:
                    ButtonClick("NextLevel");
                    break;
                case guiStates.settingsDialog:
                    ButtonClick("OKSettings");
                    break;
                case guiStates.gameOverMenu:
                    ButtonClick("MenuLevels");
                    break;
                case guiStates.resurrectionMenu:
                    ButtonClick("BtnResDialogContinue");
                    break;
                case guiStates.powerUpBuyMenu:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the dialog during a purchase; the purchase handlers reopen it or restart the run.
    /// </summary>
    public void PowerUpBuyDialogBuyClick()
    {
        PowerUpDialog.SetActive(false);
        loadingIndicator.gameObject.SetActive(true);
    }

    /*close ads*/
    public override void CloseResurrectAds()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }

    /*close ads*/
    public override void CloseResurrectAdsFailed()
    {
        GameManagerScript.Instance.resurrectAdsCounter++;
        ResurrectGame();
    }



    #region facebook
    /// <summary>
    /// Continues the share chain: once the SDK is initialised, log in; once logged in, share the
    /// score.
    /// </summary>
    void afterInit(object sender, System.EventArgs e)
    {
        fb.logUser();
    }
    void afterLogin(object sender, System.EventArgs e)
    {
        string description = FacebookManager.userName + "  get " + heroGameState.currentScore + " points in Dino the Beast game. Join him now!";
        fb.share(description, "Try to beat me!", DinoRunner.Constants.game_icon);
    }
    void afterShare(object sender, System.EventArgs e)
    {
    }
    #endregion

    #region AdMob
    /// <summary>
    /// Replaces any previous interstitial, resets the loaded flag so an old load cannot be shown,
    /// attaches the handlers and requests a new ad.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = RunnerGameController.interstitialId;
      
      

        if (this.interstitial != null) this.interstitial.Destroy();
        interstitialLoaded = false;
        // Initialize an InterstitialAd.
        this.interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitial.AdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.AdOpened += HandleInterstitialOpened;
        // Called when the ad is closing.
        this.interstitial.AdClosing += HandleInterstitialClosing;
        // Called when the ad is closed.
        this.interstitial.AdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// Marks the ad as ready so the level-end and continue paths may show it.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        interstitialLoaded = true;
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion
}
