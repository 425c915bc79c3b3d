/*
 * Runs the main menu scene, from first setup through button clicks and popups. Awake finds the
 * child panels by path and subscribes to Facebook and purchase events. Start sets which panels are
 * visible and may reopen a stage's level grid or the media panel on return from another scene.
 * ButtonClick routes clicks by button name, and currentState records the open panel so that
 * BackAction, also reached by Escape in Update, knows what to close. The settings and start panels
 * slide by easing their vertical margins in Update while currentState is moving. Each time the
 * menu is enabled it checks, in order, for an achievement popup, a timed promotion offer and a
 * rate dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DinoRunner;
using System.Collections.Generic;

/// <summary>
/// Main menu GUI controller.
/// </summary>
public class MainMenuGUIController : GUIController
{
    /// <summary>
    /// The menu play.
    /// </summary>
    private GameObject MenuPlay;

    /// <summary>
    /// The menu settings.
    /// </summary>
    private GameObject MenuSettings;

    /// <summary>
    /// The menu start.
    /// </summary>
    private GameObject MenuStart;

    /// <summary>
    /// The exit dialog.
    /// </summary>
    private GameObject ExitDialog;

    /// <summary>
    /// The about dialog.
    /// </summary>
    private GameObject AboutObject;

    /// <summary>
    /// The button back.
    /// </summary>
    private GameObject ButtonBack;

    /// <summary>
    /// The level table.
    /// </summary>
    private GameObject levelTable;

    /// <summary>
    /// The stage table.
    /// </summary>
    private GameObject stageTable;

    /// <summary>
    /// The buttons.
    /// </summary>
    private GameObject Buttons;

    /// <summary>
    /// The store button.
    /// </summary>
    private GameObject StoreButton;

    /// <summary>
    /// The social buttons.
    /// </summary>
    private GameObject SocialButtons;

    /// <summary>
    /// The slot machine.
    /// </summary>
    private GameObject SlotMachine;

    /// <summary>
    /// The points.
    /// </summary>
    private GameObject Points;

    /// <summary>
    /// The button right.
    /// </summary>
    private GameObject Buttons_right;

    /// <summary>
    /// The media buttons.
    /// </summary>
    private GameObject MediaButtons;

    /// <summary>
    /// The outro disable.
    /// </summary>
    public Sprite outroDisable;

    /// <summary>
    /// The change stages buttons.
    /// </summary>
    private GameObject ChangeStageButtons;

    /// <summary>
    /// The ads button.
    /// </summary>
    private GameObject adsButton;

    /// <summary>
    /// The rate dialog.
    /// </summary>
    private GameObject RateDialog;
    /// <summary>
    /// Holds the tutorial overlay created by ShowTutorialGetFree. While it is non-null it is on
    /// screen. Back, getFree and CloseAdsButtonTutorial destroy it and store
    /// isAdsButtonTutorialShow so the overlay is not created again.
    /// </summary>
    private GameObject adsButtonTutorial;

    /// <summary>
    /// The start menu position.
    /// </summary>
    private ScreenRelativePosition startMenuPosition;

    /// <summary>
    /// The settings menu position.
    /// </summary>
    private ScreenRelativePosition settingsMenuPosition;

    /// <summary>
    /// Panel or popup the menu is showing. BackAction switches on it to pick what to close, and
    /// states it does not list fall to its default and do nothing.
    /// </summary>
    private enum guiStates
    {
        playMenu,
        startMenu,
        aboutMenu,
        settingsMenu,
        /// <summary>
        /// Transient state while the start and settings panels slide. The target is kept in
        /// destinationState, and Update replaces moving with that target once the slide ends.
        /// </summary>
        moving,
        exitDialog,
        caveMenu,
        storeMenu,
        scoresMenu,
        levelsMenu,
        /// <summary>
        /// Set by showMedia. BackAction answers it with closeMedia.
        /// </summary>
        mediaForm,
        /// <summary>
        /// Set by checkPromotionPopup when the offer coroutine starts, so that Back closes the
        /// offer through ClosePopups.
        /// </summary>
        promotionPopup,
        /// <summary>
        /// Set by showAchievementPopup after the rows are built, so that Back closes the
        /// achievements container through ClosePopups.
        /// </summary>
        achievementPopup,
    }

    /// <summary>
    /// The state of the current.
    /// </summary>
    private guiStates currentState;

    /// <summary>
    /// The state of the destination.
    /// </summary>
    private guiStates destinationState;

    /// <summary>
    /// The out menu margin.
    /// </summary>
    private float outMenuMargin = -15;

    /// <summary>
    /// The screen fader.
    /// </summary>
    private ScreenFaderController screenFader;

    /// <summary>
    /// The in menu start margin.
    /// </summary>
    private float inMenuStartMargin;

    /// <summary>
    /// The in menu settings margin.
    /// </summary>
    private float inMenuSettingsMargin;
    
    /// <summary>
    /// The speed of the slide.
    /// </summary>
    public float slideSpeed = 5;

    /// <summary>
    /// The current velocity.
    /// </summary>
    private float currentVelocity;

    /// <summary>
    /// The current velocity2.
    /// </summary>
    private float currentVelocity2;

    /// <summary>
    /// The levels.
    /// </summary>
    private Dictionary<string, GameObject> levels;

    /// <summary>
    /// The dino container.
    /// </summary>
    public GameObject DinoContainer;
    
    /// <summary>
    /// The ads prefab.
    /// </summary>
    public GameObject AdsPrefab;

    /// <summary>
    /// The points manager.
    /// </summary>
    private PointsManager pointsManager;

    /// <summary>
    /// The is loaded.
    /// </summary>
    private bool isLoaded = false;

    /// <summary>
    /// The what stage.
    /// </summary>
    private stagesEnum whatStage = stagesEnum.none;

    /// <summary>
    /// The next stage.
    /// </summary>
    private stagesEnum nextStage = stagesEnum.none;

    /// <summary>
    /// Whether the menu takes button clicks.
    /// </summary>
    private bool isActive = false;

    /// <summary>
    /// The _hide.
    /// </summary>
    private bool _hide = false;

    /// <summary>
    /// Whether the dino has not been put into its none state yet.
    /// </summary>
    private bool none = true;

    /// <summary>
    /// The stages.
    /// </summary>
    private GameStage[] stages;

    /// <summary>
    /// The is completed.
    /// </summary>
    private bool isCompleted = false;

    /// <summary>
    /// The is left active.
    /// </summary>
    bool isLeftActive = false;

    /// <summary>
    /// The is right active.
    /// </summary>
    bool isRightActive = false;

    /// <summary>
    /// The attention_1.
    /// </summary>
    private GameObject attention_1 = null;

    /// <summary>
    /// The attention_2.
    /// </summary>
    private GameObject attention_2 = null;

    /// <summary>
    /// The attention_3.
    /// </summary>
    private GameObject attention_3 = null;

    /// <summary>
    /// The attention_4.
    /// </summary>
    private GameObject attention_4 = null;

    /// <summary>
    /// The ads clicked.
    /// </summary>
    private bool adsClicked = false;
    
    /// <summary>
    /// The is settings or about open.
    /// </summary>
    private bool isSettingsOrAboutOpen = false;

    /// <summary>
    /// The random promotion item.
    /// </summary>
    string[] randomPromotion = new string[]{"dino.promo.starterpack",
        "dino.promo.mediumpack","dino.promo.megapack",
        "dino.promo.powerspack","dino.promo.megapowerspack"};

    /// <summary>
    /// The ads.
    /// </summary>
    private RewardAds ads;

    /// <summary>
    /// The is active ads.
    /// </summary>
    private bool isActiveAds = false;

    /// <summary>
    /// The shop loaded.
    /// </summary>
    public bool shopLoaded = false;
    /// <summary>
    /// Purchase component found in Awake. Its ready, success, cancel and failure events drive
    /// shopReady, succes, canceled and failed, and its promotionItems list is searched when the
    /// offer popup is filled in.
    /// </summary>
    private DinoIAP purchaseData;
    /// <summary>
    /// Id of the offer last shown by showPromotionPopup, which buyPromotionItem passes to the
    /// purchase call. It stays null until a popup has matched an item.
    /// </summary>
    private string itemId;
    /// <summary>
    /// Facebook helper found in Awake. Its InitHandler and LoginHandler events call afterInit and
    /// afterLogin.
    /// </summary>
    private FacebookManager facebook;

    /// <summary>
    /// The is test.
    /// </summary>
    private bool isTest = false;

    /// <summary>
    /// Afters the init.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">E.</param>
    void afterInit(object sender, EventArgs e)
    {
        // Login starts as soon as initialization completes. A Facebook click that only triggers
        // FacebookInit therefore leads straight into login without a second click.
        facebook.logUser();
    }

    /// <summary>
    /// Afters the login.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">E.</param>
    void afterLogin(object sender, EventArgs e)
    {
        // Records the login prize as received and saves the hero. setActiveSocialButtons and Start
        // read this flag to hide the Facebook info and border hints.
        GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived = true;
        GameManagerScript.Instance.SaveHero();
        // Passing false hides the social group whether or not the login went through.
        setActiveSocialButtons(false);
    }

    /// <summary>
    /// Sets the active social buttons.
    /// </summary>
    /// <param name="state">State.</param>
    private void setActiveSocialButtons(bool state)
    {
        // A logged-in user never sees the social group. Only when logged out does the state
        // argument decide its visibility.
        if (FB.IsLoggedIn)
        {
            SocialButtons.SetActive(false);
        }
        else
        {
            SocialButtons.SetActive(state);
        }

        // This is separate from the visibility above. Once the prize is received, the Facebook
        // info and border children are turned off even if the social group itself is shown.
        if (GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived)
        {
            SocialButtons.transform.Find("Facebook/Info").gameObject.SetActive(false);
            SocialButtons.transform.Find("Facebook/border").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Creates the game manager from the inherited prefab when the scene was opened without
        // one, because almost every method here reads GameManagerScript.Instance.
        if (!GameManagerScript.Instance) Instantiate(gameManagerPrefab);

        // Lets the device screen sleep as the system settings decide.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // The two FindObjectOfType lookups must find objects in the scene, because the event
        // subscriptions a few lines down dereference both results straight away.
        purchaseData = FindObjectOfType<DinoIAP>();
        GUIController.Instance = this;
        facebook = FindObjectOfType<FacebookManager>();

        // Subscribing in Awake puts the handlers in place before OnEnable and Start run. Those
        // methods can reach Facebook login or the promotion offer.
        facebook.InitHandler += new ChangeEventHandler(afterInit);
        facebook.LoginHandler += new ChangeEventHandler(afterLogin);
        purchaseData.shopReady += new Action<UnibillState>(shopReady);
        purchaseData.itemPurchaseSuccess += new Action<PurchaseEvent>(succes);
        purchaseData.itemPurchaseCanceled += new Action<PurchasableItem>(canceled);
        purchaseData.itemPurchaseFailed += new Action(failed);
        GUIController.Instance = this;
        // Starting state. Start may move it on to levelsMenu or mediaForm.
        currentState = guiStates.startMenu;
        // The transform.Find paths below are relative to this menu object. A renamed or moved
        // child returns null, and reading .gameObject on it fails during Awake.
        pointsManager = GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>();
        MenuSettings = transform.Find("MenuSettings").gameObject;
        ButtonBack = transform.Find("ButtonBack").gameObject;
        MenuStart = transform.Find("MenuStart").gameObject;
        MenuPlay = transform.Find("MenuPlay").gameObject;
        ExitDialog = transform.Find("ExitDialog").gameObject;
        AboutObject = transform.Find("AboutObject").gameObject;
        screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();
        // Two pairs of attention markers. Pair 1 and 2 sits on the cave buttons and is driven by
        // the meat check in Start. Pair 3 and 4 sits on the score buttons and is driven by pending
        // achievement prizes in checkPopupsToDisplay. Each pair covers the copy in Buttons_right
        // and the copy in Btns/Buttons.
        attention_1 = transform.Find("Buttons_right/CaveButton/attention_1").gameObject;
        attention_2 = transform.Find("Btns/Buttons/CaveButton/attention_2").gameObject;
        attention_3 = transform.Find("Btns/Buttons/ScoreButton/attention_3").gameObject;
        attention_4 = transform.Find("Buttons_right/ScoreButton/attention_4").gameObject;
        // The getFree button is handed to the rewarded-ads singleton as its icon before
        // CheckIsMenuAdsReady runs. Start then hides that icon, and disableAdsButton finds the
        // same object again by path.
        adsButton = transform.Find("AdsButton/getFree").gameObject;
        Buttons = transform.Find("Btns/Buttons").gameObject;
        StoreButton = transform.Find("Btns/Buttons/StoreButton").gameObject;
        SocialButtons = transform.Find("Btns/Social").gameObject;
        SlotMachine = transform.Find("PointsFieldsManager/SlotMachine").gameObject;
        Points = transform.Find("PointsFieldsManager/Points").gameObject;
        Buttons_right = transform.Find("Buttons_right").gameObject;
        MediaButtons = transform.Find("MediaButtons").gameObject;
        ChangeStageButtons = transform.Find("MenuPlay/goToStageButtons").gameObject;
        levelTable = transform.Find("MenuPlay/LevelsLayout").gameObject;
        stageTable = transform.Find("MenuPlay/StagesLayout").gameObject;
        ads = RewardAds.instance;
        ads.iconObject = adsButton;
        ads.CheckIsMenuAdsReady();
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        // Unity calls OnEnable after Awake but before Start. The popup check below therefore runs
        // with Awake's lookups assigned but before Start has laid out the panels.
        GameManagerScript.Instance.ResumeAllSounds();
        GameManagerScript.Instance.PlayRandomStartMusic(SoundNames.menuMusic_1);
        checkPopupsToDisplay();
    }

    /// <summary>
    /// Checks the rate pop up.
    /// </summary>
    private void CheckRatePopUp()
    {
        // The rate dialog appears only on levels that are multiples of 3, and only once for each
        // such level. For example, with current level 6, lastLevelRateShowed 3 and showRateDialog
        // true, it shows and records 6. Level 7 fails the modulo test, and a later check at level
        // 6 fails the last-shown test.
        int currentLevel = GameManagerScript.Instance.heroGameState.CurrentLevel().LevelNumber;

        if (GameManagerScript.Instance.heroGameState.showRateDialog && (currentLevel % 3 == 0) && (GameManagerScript.Instance.heroGameState.lastLevelRateShowed < currentLevel))
        {
            // Dims the screen to 0.75. The RateUsNo, RateUsYes and DontShowRate branches of
            // ButtonClick clear the fade and destroy RateDialog.
            screenFader.setFade(0.75f);
            GameManagerScript.Instance.heroGameState.lastLevelRateShowed = currentLevel;
            // The dialog is loaded from Resources and instantiated at the root, not under this
            // menu. RateDialog holds the instance so the answer buttons can destroy it.
            GameObject prefab = Resources.Load<GameObject>("RateUsDialog");
            RateDialog = Instantiate(prefab) as GameObject;
        }
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Initial layout: only the start panel is visible. Settings, exit, back, play and about
        // are hidden until a button or the state restored below opens them.
        ads.iconObject.SetActive(false);
        MenuSettings.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        ButtonBack.gameObject.SetActive(false);
        MenuPlay.gameObject.SetActive(false);
        MenuStart.gameObject.SetActive(true);
        AboutObject.SetActive(false);

        // isTest starts false and nothing in this class sets it. When true, every level is marked
        // completed with ThreeCanine progress and 600 slot meats are added, before any widget
        // reads the level data below.
        if (isTest)
        {
            for (int i = 0; i < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; i++)
            {
                GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
                GameManagerScript.Instance.gameLevels.gameLevelsArray[i].levelProgress = LevelProgress.ThreeCanine;
            }

            GameManagerScript.Instance.heroGameState.AddSlotMeats(600);
        }

        // The in-menu vertical margins are captured here, before any slide. showSettingsMenu and
        // ShowStartMenu overwrite verticalMargin with outMenuMargin, and Update eases back toward
        // these stored values.
        startMenuPosition = MenuStart.GetComponent<ScreenRelativePosition>();
        settingsMenuPosition = MenuSettings.GetComponent<ScreenRelativePosition>();
        settingsMenuPosition.enabledWhilePlaying = true;
        startMenuPosition.enabledWhilePlaying = true;
        inMenuStartMargin = startMenuPosition.verticalMargin;
        inMenuSettingsMargin = settingsMenuPosition.verticalMargin;
        // Both tables start hidden. showPlayMenu, showLevel and loadLevel reveal the one needed.
        levelTable.SetActive(false);
        stageTable.SetActive(false);
        // loadStage runs before the stage array and the level dictionary are read. stages is later
        // indexed 0 to 4 for Stage_1 to Stage_5, and levels is keyed by names such as Level_2_10.
        MenuPlay.GetComponent<WorldsWidgetScript>().loadStage();
        stages = MenuPlay.GetComponent<WorldsWidgetScript>().getStages();
        levels = MenuPlay.GetComponent<LevelsWidgetScript>().getLevels();

        // The assignment inside the condition keeps the result in isCompleted. The m_OutroButton
        // branch reads it later to decide between loading the outro scene and playing the disabled
        // sound.
        if ((isCompleted = MenuPlay.GetComponent<WorldsWidgetScript>().isCompleted()))
        {
            enableOutroButton();
        }
        else
        {
            disableOutroButton();
        }

        // Enables ButtonClick. It is cleared again when a level button starts a scene change.
        isActive = true;
        _hide = false;
        // Copies GameManagerScript.Instance.openStage, which loadLevel sets, into whatStage.
        // Coming back from a run therefore reopens the level grid of the same stage.
        SetActiveStage();

        if (whatStage != stagesEnum.none)
        {
            // With _hide set, showLevel and showMedia put the dino into its none state instead of
            // calling hide.
            _hide = true;
            showLevel(whatStage);
        }
        // Returning from the intro scene opens the media panel instead of the start panel.
        if (GameManagerScript.Instance.previouslyLoadedScene == "IntroGameScene")
        {
            _hide = true;
            showMedia();
        }
        // The media buttons set isMediaOpened before leaving the scene. It is cleared here and the
        // media panel is reopened once.
        if (GameManagerScript.Instance.isMediaOpened)
        {
            GameManagerScript.Instance.isMediaOpened = false;
            showMedia();
        }
        // The block above has just cleared isMediaOpened, so only whatStage decides this test.
        // With no stage being reopened, the social group is shown only to a user who is not logged
        // in.
        if (!GameManagerScript.Instance.isMediaOpened && whatStage == stagesEnum.none)
        {
            if (FB.IsLoggedIn)
            {
                setActiveSocialButtons(false);
            }
            else
            {
                setActiveSocialButtons(true);
            }
        }

        // The cave attention markers follow EnoughMeatsToBuy.checkForAll, which is evaluated once
        // per Start.
        EnoughMeatsToBuy enoughMeatsToBuy = new EnoughMeatsToBuy();
        if (enoughMeatsToBuy.checkForAll())
        {
            attention_1.SetActive(true);
            attention_2.SetActive(true);
        }
        else
        {
            attention_1.SetActive(false);
            attention_2.SetActive(false);
        }

        // The Facebook info hint stays visible until the login prize has been received.
        if (GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived)
        {
            transform.Find("Btns/Social/Facebook/Info").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Btns/Social/Facebook/Info").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Checks for rate dialog, the achievement message and the promotion message and shows it if
    /// there is such.
    /// </summary>
    public void checkPopupsToDisplay()
    {
        // The score-button markers show whenever any achievement prize is waiting to be claimed.
        if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain())
        {
            attention_3.SetActive(true);
            attention_4.SetActive(true);

        }
        else
        {
            attention_3.SetActive(false);
            attention_4.SetActive(false);
        }

        // The && short-circuits, which sets the order. The achievement popup wins, the promotion
        // check runs only when no achievement popup was shown, and the rate dialog only when
        // neither was shown. At most one of the three appears per call. checkPromotionPopup's side
        // effects, such as resetGameRuns, also happen only when no achievement popup appeared.
        if (!showAchievementPopup() && !checkPromotionPopup())
        {
            CheckRatePopUp();
        }
    }

    /// <summary>
    /// Shows the achievement popup if there is any achievements to unlock.
    /// </summary>
    /// <returns><c>true</c> if there is any achievements to unlock; otherwise, <c>false</c>.</returns>
    private bool showAchievementPopup()
    {
        // Marks each newly unlocked achievement as shown to the user, logs it to analytics and
        // saves. It then builds at most two rows in the achievements container and clears the
        // unlocked list, so the next call finds nothing and returns false.
        List<Achievement> unlockedAchievements = GameManagerScript.Instance.achievementsData.getListWithUnlockedAchievements();

        if (unlockedAchievements.Count > 0)
        {
            GameObject AchievementsObject = GameObject.Find("AchievementsObject").transform.GetChild(0).gameObject;
            AchievementsObject.SetActive(true);
            List<Achievement> achievements = GameManagerScript.Instance.achievementsData.structure;

            // Nested search: each unlocked entry is compared with every entry of structure, and
            // each equal entry found is updated.
            for (int i = 0; i < unlockedAchievements.Count; i++)
            {
                for (int j = 0; j < achievements.Count; j++)
                {
                    if (unlockedAchievements[i].Equals(achievements[j]))
                    {
                        Achievement localAchievement = GameManagerScript.Instance.achievementsData.structure[j];
                        localAchievement.wasShownToUser = true;
                        if (GameManagerScript.Instance)
                        {
                            GameManagerScript.Instance.googleAnalytics.LogEvent("Achievement", "Unlocked", localAchievement.title, localAchievement.rank);
                        }

                        // The changed local copy is written back by removing it and reinserting it
                        // at index j. This keeps the list order and stores the change whether
                        // Achievement is a class or a struct.
                        GameManagerScript.Instance.achievementsData.structure.RemoveAt(j);
                        GameManagerScript.Instance.achievementsData.structure.Insert(j, localAchievement);
                        // Saves once for each matched entry, inside the loop.
                        GameManagerScript.Instance.SaveAchievements();
                    }
                }
            }

            // Row layout: a single achievement gets one row at y -0.13. Two or more get rows at
            // 0.86 and -1.64 (0.86 - 2.5), and only the first two entries are drawn. The whole
            // unlocked list is cleared afterward.
            float pos = 0.86f;

            if (unlockedAchievements.Count == 1)
            {
                pos = -0.13f;
            }

            if (unlockedAchievements.Count > 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    generateAchievmentRow(unlockedAchievements[i], pos);
                    pos -= 2.5f;
                }
            }
            else
            {
                generateAchievmentRow(unlockedAchievements[0], pos);
            }            

            // Clearing and saving together make this popup a one-time event for the achievements
            // unlocked so far.
            GameManagerScript.Instance.achievementsData.clearUnlockedAchievementsList();
            GameManagerScript.Instance.SaveAchievements();
            // Lets Back close the popup through ClosePopups.
            currentState = guiStates.achievementPopup;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Generates the achievment row and sets it's position.
    /// </summary>
    /// <param name="achievement">Achievement.</param>
    /// <param name="startPosition">Start position.</param>
    private void generateAchievmentRow(Achievement achievement, float startPosition)
    {
        // The container is found again by name each call. It is the first child of
        // AchievementsObject, which showAchievementPopup has already activated.
        GameObject AchievementsObject = GameObject.Find("AchievementsObject").gameObject.transform.GetChild(0).gameObject;
        AchievementRow achievementRow = Instantiate(Resources.Load<AchievementRow>("Scores/achievement_row_main_menu"),
                                                    new Vector3(0, startPosition, 0),
                                                    Quaternion.identity) as AchievementRow;

        achievementRow.title = achievement.title;
        achievementRow.name = achievement.description;
        achievementRow.category = achievement.type;
        achievementRow.rank = achievement.rank;

        // Moves every sprite and canvas in the row onto the UI sorting layer so the row draws with
        // the rest of the menu UI.
        foreach (var i in achievementRow.GetComponentsInChildren<SpriteRenderer>()) i.sortingLayerName = "UI";
        foreach (var i in achievementRow.GetComponentsInChildren<Canvas>()) i.sortingLayerName = "UI";

        // Starts the prize blink on the bar/GetPrize/blinks child, passing the achievement rank.
        achievementRow.gameObject.transform.FindChild("bar").gameObject.transform.FindChild("GetPrize").
        transform.FindChild("blinks").GetComponent<BlinksManager>().Blink(achievementRow.rank);

        // Assigning transform.parent keeps the world position from Instantiate. The next line
        // resets the local position so the row sits at startPosition relative to the container.
        achievementRow.transform.parent = AchievementsObject.transform;
        achievementRow.transform.localPosition = new Vector3(0, startPosition, 0);
    }

    /// <summary>
    /// Checks the promotion popup.
    /// </summary>
    /// <returns><c>true</c>, if popup is it time to show, <c>false</c> otherwise.</returns>
    private bool checkPromotionPopup()
    {
        // Counts completed levels from the start of the array and stops at the first level that is
        // not completed. For example, with levels 1 to 6 completed and level 7 not, levelCounter
        // ends at 6. If every level is completed it equals the array length.
        int levelCounter;
        for (levelCounter = 0; levelCounter < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; levelCounter++)
        {
            if (GameManagerScript.Instance.gameLevels.gameLevelsArray[levelCounter].LevelStatus != LevelStatuses.Completed)
            {
                break;
            }
        }

        // The offer needs at least five leading levels completed and a game start counter of
        // exactly 5. Any other counter value skips the whole block.
        if (levelCounter >= 5 && GameManagerScript.Instance.heroGameState.gameStartsCounter == 5)
        {
            // Passes the day of the month, 1 to 31. When checkPopupTime refuses, resetGameRuns is
            // called instead of showing the offer.
            if (GameManagerScript.Instance.checkPopupTime(DateTime.Now.Day))
            {
                StartCoroutine(showPromotionPopup());
                // The display day is stored and saved as soon as the coroutine starts, before the
                // popup has been filled in.
                GameManagerScript.Instance.heroGameState.lastPopupDisplayDay = DateTime.Now.Day;
                GameManagerScript.Instance.SaveHero();
                // Returning true stops checkPopupsToDisplay from also showing the rate dialog.
                currentState = guiStates.promotionPopup;
                return true;
            }
            else
            {
                GameManagerScript.Instance.resetGameRuns();
            }
        }

        return false;
    }

    /// <summary>
    /// Shows the promotion popup.
    /// </summary>
    /// <returns>The promotion popup.</returns>
    private IEnumerator showPromotionPopup()
    {
        // Waits half a second. If the shop has not reported ready, the method starts a fresh copy
        // of itself and ends, so it polls every 0.5 s with no limit until shopReady sets
        // shopLoaded.
        yield return new WaitForSeconds(0.5f);

        if (shopLoaded)
        {
            GameObject parentObject = GameObject.Find("PromotionObject").transform.GetChild(0).gameObject;
            parentObject.SetActive(true);

            // Random.Range with int arguments excludes the upper bound. The index is therefore 0
            // to 4, covering all five ids in randomPromotion.
            string localItemId = randomPromotion[UnityEngine.Random.Range(0, 5)];
            TypogenicText title = parentObject.transform.FindChild("TitleMain1").GetComponent<TypogenicText>();
            // Inside the offer's Canvas, child 1 holds the new price and child 0 the old price.
            Text newPrice = parentObject.transform.FindChild("Canvas").transform.GetChild(1).GetComponent<Text>();
            Text oldPrice = parentObject.transform.FindChild("Canvas").transform.GetChild(0).GetComponent<Text>();

            // The popup is already active at this point. If promotionItems has no item with the
            // chosen id, it stays with the prefab's texts, and itemId keeps whatever value it had
            // before.
            foreach (var item in purchaseData.promotionItems)
            {
                if (item.Id.Equals(localItemId))
                {
                    PurchasableItem localItem = item;
                    itemId = item.Id;
                    title.Text = localItem.name;
                    newPrice.text = localItem.localizedPriceString;
                    oldPrice.text = "test";
                    GameObject meat = parentObject.transform.FindChild("packItems").transform.FindChild("meat").gameObject;
                    GameObject immortality = parentObject.transform.FindChild("packItems").transform.FindChild("immortality").gameObject;
                    GameObject power = parentObject.transform.FindChild("packItems").transform.FindChild("power").gameObject;
                    GameObject life = parentObject.transform.FindChild("packItems").transform.FindChild("life").gameObject;

                    // The old price comes from the first consumable item with the same display
                    // name as the promotion. If there is none, oldPrice keeps the text set just
                    // above.
                    foreach (var itemOld in Unibiller.AllConsumablePurchasableItems)
                    {
                        if (localItem.name.Equals(itemOld.name))
                        {
                            oldPrice.text = itemOld.localizedPriceString;
                            break;
                        }
                    }

                    // Only switches on and labels the pack children the chosen offer contains.
                    // Children not listed keep their prefab state. These quantities match what
                    // succes grants for the same id; meat appears only in the starter and medium
                    // packs.
                    switch (itemId)
                    {
                        case "dino.promo.starterpack":
                            meat.SetActive(true);
                            meat.transform.GetComponentInChildren<Text>().text = "x2000";
                            immortality.SetActive(true);
                            immortality.transform.GetComponentInChildren<Text>().text = "x4";
                            power.SetActive(true);
                            power.transform.GetComponentInChildren<Text>().text = "x4";
                            life.SetActive(true);
                            life.transform.GetComponentInChildren<Text>().text = "x2";
                            break;
                        case "dino.promo.mediumpack":
                            meat.SetActive(true);
                            meat.transform.GetComponentInChildren<Text>().text = "x8000";
                            immortality.SetActive(true);
                            immortality.transform.GetComponentInChildren<Text>().text = "x12";
                            power.SetActive(true);
                            power.transform.GetComponentInChildren<Text>().text = "x12";
                            life.SetActive(true);
                            life.transform.GetComponentInChildren<Text>().text = "x4";
                            break;
                        case "dino.promo.megapack":
                            immortality.SetActive(true);
                            immortality.transform.GetComponentInChildren<Text>().text = "x15";
                            power.SetActive(true);
                            power.transform.GetComponentInChildren<Text>().text = "x15";
                            life.SetActive(true);
                            life.transform.GetComponentInChildren<Text>().text = "x5";
                            break;
                        case "dino.promo.powerspack":
                            immortality.SetActive(true);
                            immortality.transform.GetComponentInChildren<Text>().text = "x6";
                            power.SetActive(true);
                            power.transform.GetComponentInChildren<Text>().text = "x6";
                            life.SetActive(true);
                            life.transform.GetComponentInChildren<Text>().text = "x2";
                            break;
                        case "dino.promo.megapowerspack":
                            immortality.SetActive(true);
                            immortality.transform.GetComponentInChildren<Text>().text = "x15";
                            power.SetActive(true);
                            power.transform.GetComponentInChildren<Text>().text = "x15";
                            life.SetActive(true);
                            life.transform.GetComponentInChildren<Text>().text = "x5";
                            break;
                    }

                    // Stops after the first promotion item that matches the id.
                    break;
                }
            }
        }
        else
        {
            StartCoroutine(showPromotionPopup());
        }
    }

    /// <summary>
    /// Buys the promotion item.
    /// </summary>
    private void buyPromotionItem()
    {
        // Buys the offer last shown. The second argument is an empty string.
        Unibiller.initiatePurchase(itemId, string.Empty);
    }

    /// <summary>
    /// Shops the ready.
    /// </summary>
    /// <param name="state">State.</param>
    private void shopReady(UnibillState state)
    {
        // Sets the flag that the showPromotionPopup poll waits for.
        shopLoaded = true;
    }

    /// <summary>
    /// Determines whether this instance is pack the specified itemId key.
    /// </summary>
    /// <returns><c>true</c> if this instance is pack the specified itemId key; otherwise, <c>false</c>.</returns>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="key">Key.</param>
    private bool isPack(string itemId, string key)
    {
        // Compares the third dot-separated segment of the id. For "dino.promo.starterpack" the
        // parts are dino, promo and starterpack, so the key "starterpack" matches. An id with
        // fewer than three segments throws IndexOutOfRangeException.
        return (itemId.Split('.')[2] == key);
    }

    /// <summary>
    /// Came successful.
    /// </summary>
    /// <param name="e">E.</param>
    void succes(PurchaseEvent e)
    {
        // Hides the offer popup before the null checks, so it closes even when the event carries
        // no item.
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
        var localGameManager = GameManagerScript.Instance;

        if (e == null || e.PurchasedItem == null)
        {
            return;
        }

        // Grants the contents for the purchased promotion id, with the same amounts the popup
        // displays. Any other id adds nothing, but the hero is still saved below.
        switch (e.PurchasedItem.Id)
        {
            case "dino.promo.starterpack":
                localGameManager.heroGameState.AddSlotMeats(2000);
                localGameManager.heroGameState.AddSlotIndestructibility(4);
                localGameManager.heroGameState.AddSlotSuperAttack(4);
                localGameManager.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.promo.mediumpack":
                localGameManager.heroGameState.AddSlotMeats(8000);
                localGameManager.heroGameState.AddSlotIndestructibility(12);
                localGameManager.heroGameState.AddSlotSuperAttack(12);
                localGameManager.heroGameState.AddSlotExtraLife(4);
                break;
            case "dino.promo.megapack":
                localGameManager.heroGameState.AddSlotIndestructibility(15);
                localGameManager.heroGameState.AddSlotSuperAttack(15);
                localGameManager.heroGameState.AddSlotExtraLife(5);
                break;
            case "dino.promo.powerspack":
                localGameManager.heroGameState.AddSlotIndestructibility(6);
                localGameManager.heroGameState.AddSlotSuperAttack(6);
                localGameManager.heroGameState.AddSlotExtraLife(2);
                break;
            case "dino.promo.megapowerspack":
                localGameManager.heroGameState.AddSlotIndestructibility(15);
                localGameManager.heroGameState.AddSlotSuperAttack(15);
                localGameManager.heroGameState.AddSlotExtraLife(5);
                break;
        }

        localGameManager.SaveHero();
    }

    /// <summary>
    /// Failed to buy some item.
    /// </summary>
    /// <param name="item">Item.</param>
    void canceled(PurchasableItem item)
    {
        // A cancelled purchase only closes the offer popup. Nothing is granted or saved.
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Failed this instance.
    /// </summary>
    void failed()
    {
        // A failed purchase is handled like a cancel: the offer popup closes and nothing else
        // changes.
        GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Determines whether this instance is promotion item the specified itemId.
    /// </summary>
    /// <returns><c>true</c> if this instance is promotion item the specified itemId; otherwise, <c>false</c>.</returns>
    /// <param name="itemId">Item identifier.</param>
    private bool isPromotionItem(string itemId)
    {
        // True when the middle segment is promo. For example "dino.promo.megapack" splits into
        // dino, promo and megapack. Ids with fewer than three segments throw.
        return (itemId.Split('.')[2] == "promo");
    }

    /// <summary>
    /// Sets the active stage.
    /// </summary>
    private void SetActiveStage()
    {
        // Only a stage that has been set replaces whatStage. With openStage none, whatStage keeps
        // its current value.
        if (GameManagerScript.Instance.openStage != stagesEnum.none)
        {
            whatStage = GameManagerScript.Instance.openStage;
        }
    }
    
    /// <summary>
    /// Buttons the click.
    /// </summary>
    /// <param name="name">Name.</param>
    public override void ButtonClick(string name)
    {
        // Prints every clicked name to the log, even when the menu is inactive.
        print(name);
        // Every branch inside needs isActive. ExitYes and ExitNo are checked after this block, so
        // they respond even when isActive is false.
        if (isActive)
        {
            // Branches test with Contains and the first match wins, so order matters. Any name
            // containing Back goes to BackAction. nextStageButton and prevStageButton are caught
            // by the StageButton branch before the general Stage branch. MediaButton is tested
            // before the m_ prefix.
            if (name.Contains("Back"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                BackAction();
            }
            else if (name.Contains("Settings"))
            {
                // Settings opens only from the start menu. A click during a slide or on another
                // panel is ignored, with no sound.
                if (currentState == guiStates.startMenu)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                    showSettingsMenu();
                }
            }
            else if (name.Contains("About"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowAboutDialog();
            }
            else if (name.Contains("Play"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showPlayMenu();
            }
            else if (name.Contains("Score"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showScores();
            }
            else if (name.Contains("Store"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowStore();
            }
            else if (name.Contains("Cave"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                ShowCave();
            }
            else if (name.Contains("Facebook"))
            {
                // Offline, an error dialog is shown. Online, an uninitialized SDK is initialized,
                // and afterInit then logs in. An initialized but logged-out SDK goes straight to
                // login. A user already logged in gets no action.
                if (GameManagerScript.isConnected)
                {
                    if (!FB.IsInitialized)
                    {
                        facebook.FacebookInit();
                    }
                    else if (!FB.IsLoggedIn)
                    {
                        facebook.logUser();
                    }
                }
                else
                {
                    ErrorDialogScript.ShowErrorDialog();
                }
            }
            else if (name.Contains("GPS"))
            {
            }
            else if (name.Contains("SlotMachine"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showSlotMachinePopup();
            }
            else if (name.Contains("MediaButton"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                showMedia();
            }
            else if (name.Contains("m_"))
            {
                // The flag is set before the scene changes so that Start reopens the media panel
                // on return. A refused outro click clears it again.
                GameManagerScript.Instance.isMediaOpened = true;

                switch (name)
                {
                    case "m_IntroButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        screenFader.goToNextScene("IntroGameScene");
                        break;
                    case "m_OutroButton":
                        // The outro plays only when every stage is completed, as found by Start.
                        // Otherwise the disabled sound plays and the menu stays.
                        if (isCompleted)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            screenFader.goToNextScene("OutroGameScene");
                        }
                        else
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                            GameManagerScript.Instance.isMediaOpened = false;
                        }
                        break;
                    case "m_TutorialsButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        // The tutorial buttons record this scene as the previous one and set the
                        // static isVSTutorials flag before the fade starts, choosing between the
                        // two tutorial sets.
                        GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
                        TutorialsSceneManager.isVSTutorials = false;
                        screenFader.goToNextScene("TutorialsScene");
                        break;
                    case "m_TutorialsVsButton":
                        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                        GameManagerScript.Instance.previouslyLoadedScene = "MainMenuScene";
                        TutorialsSceneManager.isVSTutorials = true;
                        screenFader.goToNextScene("TutorialsScene");
                        break;
                    default:
                        break;
                }
            }
            else if (name.Contains("StageButton"))
            {
                // The arrows obey isLeftActive and isRightActive, which loadLevel sets from the
                // stage position and whether the next stage is locked. Inactive arrows only play
                // the disabled sound.
                switch (name)
                {
                    case "nextStageButton":
                        if (isRightActive)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            goToNextStage();
                        }
                        else
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                        }
                        break;
                    case "prevStageButton":
                        if (isLeftActive)
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                            goToPrevStage();
                        }
                        else
                        {
                            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                        }
                        break;
                }
            }
            else if (name.Contains("Stage"))
            {
                // Reads the stage number after the six-character prefix. For "Stage_3",
                // Substring(6) is "3", so stages[2] is checked and loadLevel gets stagesEnum.third
                // when that stage is not locked.
                int number = 0;

                try
                {
                    number = int.Parse(name.Substring(6));
                }
                catch (Exception)
                {
                    Debug.LogError("Failed to parse string to int:" + name.Substring(6));
                }

                if (stages[number - 1].StageStatus != StageStatuses.Locked)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);

                    switch (name)
                    {
                        case "Stage_1":
                            loadLevel(stagesEnum.first);
                            break;
                        case "Stage_2":
                            loadLevel(stagesEnum.second);
                            break;
                        case "Stage_3":
                            loadLevel(stagesEnum.third);
                            break;
                        case "Stage_4":
                            loadLevel(stagesEnum.fourth);
                            break;
                        case "Stage_5":
                            loadLevel(stagesEnum.fifth);
                            break;
                    }
                }
                else
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                }
            }
            else if (name.Contains("Level_"))
            {
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);

                // Level buttons are named Level_<stage>_<global number>. For "Level_2_14" the
                // eight-character prefix leaves "14", so gameLevelsArray[13] is checked. Stage 2
                // holds global levels 10 to 18. The click sound plays before the lock test, so a
                // locked level sounds like a valid click but does nothing more.
                int level = 0;

                try
                {
                    level = int.Parse(name.Substring(8));
                }
                catch (Exception)
                {
                    Debug.LogError("Failed to parse string to int:" + name.Substring(10));
                }

                if (GameManagerScript.Instance.gameLevels.gameLevelsArray[level - 1].LevelStatus != LevelStatuses.Locked)
                {
                    // The level number is stored statically before the fade. Clearing isActive
                    // blocks further clicks while the scene changes. Level 1 goes through the
                    // intro scene; every other level opens the runner scene directly.
                    GameManagerScript.CurrentLevelNumber = level;

                    if (level == 1)
                    {
                        isActive = false;
                        screenFader.goToNextScene("IntroGameScene");
                    }
                    else
                    {
                        isActive = false;
                        screenFader.goToNextScene("RunnerScene");
                    }
                }
            }
            else if (name.Equals("vs_test"))
            {
                screenFader.goToNextScene("VSScene");
            }
            else if (name.Equals("getFree") || name.Equals("getFreeTutorial"))
            {
                // getFree and its tutorial copy both remove the overlay if present and record it
                // as shown, then request a rewarded ad with true.
                if (adsButtonTutorial != null)
                {
                    Destroy(adsButtonTutorial);
                    GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                    GameManagerScript.Instance.SaveSettings();
                }

                RewardAds.instance.show(true);
            }
            else if (name.Equals("CloseAdsButtonTutorial"))
            {
               
                if (adsButtonTutorial != null)
                {
                    Destroy(adsButtonTutorial);
                    GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                    GameManagerScript.Instance.SaveSettings();
                }

            }
            else if (name.Equals("btnOk"))
            {
                // Closes the achievements container.
                GameObject.Find("AchievementsObject").transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (name.Equals("btnBuyPromotion"))
            {
                buyPromotionItem();
            }
            else if (name.Equals("close_button"))
            {
                GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
            }
            else if (name.Equals("RateUsNo"))
            {
                // The three rate answers all clear the fade and destroy the dialog. DontShowRate
                // also turns off showRateDialog and saves, which stops CheckRatePopUp from showing
                // the dialog again.
                screenFader.clearFade();
                Destroy(RateDialog);
            }
            else if (name.Equals("RateUsYes"))
            {
                Application.OpenURL("market://details?id=pl.torvotor.dinothebeast");
                screenFader.clearFade();
                Destroy(RateDialog);
            }
            else if (name.Equals("DontShowRate"))
            {
                GameManagerScript.Instance.heroGameState.showRateDialog = false;
                GameManagerScript.Instance.SaveGame();
                screenFader.clearFade();
                Destroy(RateDialog);
            }
        }

        if (name.Contains("ExitYes"))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            // Quits the application. Time.timeScale is still 0 from ShowExitDialog at this point.
            Application.Quit();
        }
        else if (name.Contains("ExitNo"))
        {
            GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
            CloseExitDialog();
        }
    }

    /// <summary>
    /// Backs the action.
    /// </summary>
    private void BackAction()
    {
        // Back priority: an open ads tutorial overlay is closed first, then an open meat-buy
        // dialog, and only then does the current panel state decide.
        if (adsButtonTutorial != null)
        {
            if (adsButtonTutorial != null)
            {
                Destroy(adsButtonTutorial);
                GameManagerScript.Instance.settings.isAdsButtonTutorialShow = true;
                GameManagerScript.Instance.SaveSettings();
            }
        }
        else if (pointsManager.transform.FindChild("BuyMeatsDialog").gameObject.activeInHierarchy)
        {
            pointsManager.closeMeatDialog();
        }
        else
        {
            // States without a case, such as moving, ignore Back. A back click during a slide
            // therefore has no effect.
            switch (currentState)
            {
                case guiStates.startMenu:
                    ShowExitDialog();
                    break;
                case guiStates.aboutMenu:
                    CloseAbout();
                    break;
                case guiStates.playMenu:
                    ClosePlay();
                    break;
                case guiStates.settingsMenu:
                    ShowStartMenu();
                    break;
                case guiStates.exitDialog:
                    CloseExitDialog();
                    break;
                case guiStates.levelsMenu:
                    CloseLevels();
                    break;
                case guiStates.mediaForm:
                    closeMedia();
                    break;
                case guiStates.achievementPopup:
                    ClosePopups();
                    break;
                case guiStates.promotionPopup:
                    ClosePopups();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Closes the popups.
    /// </summary>
    private void ClosePopups()
    {
        // currentState decides which container is hidden: achievements for achievementPopup, and
        // the offer for any other state.
        if (currentState == guiStates.achievementPopup)
        {
            GameObject.Find("AchievementsObject").transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("PromotionObject").transform.GetChild(0).gameObject.SetActive(false);
        }

        currentState = guiStates.startMenu;
    }

    /// <summary>
    /// Closes the play.
    /// </summary>
    private void ClosePlay()
    {
        // Undoes showPlayMenu: the start panel, social group, buttons, slot machine and dino come
        // back.
        currentState = guiStates.startMenu;
        MenuPlay.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        SlotMachine.SetActive(true);
        enableAdsButton();
        DinoContainer.GetComponent<MainMenuDinoController>().show();
    }
                             
    /// <summary>
    /// Closes the exit dialog.
    /// </summary>
    private void CloseExitDialog()
    {
        // Reverses ShowExitDialog: the fade is cleared, the volcano restarts, clicks are
        // re-enabled and time runs again at scale 1.
        screenFader.clearFade();
        ExitDialog.gameObject.SetActive(false);
        currentState = guiStates.startMenu;
        FindObjectOfType<BackgroundMenuController>().StartVolcano();
        isActive = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Shows the exit dialog.
    /// </summary>
    private void ShowExitDialog()
    {
        FindObjectOfType<BackgroundMenuController>().StopVolcano();
        ExitDialog.gameObject.SetActive(true);
        screenFader.setFade(0.75f);
        currentState = guiStates.exitDialog;
        // Setting timeScale to 0 pauses time-scaled motion behind the dialog. Update still runs
        // each frame, so Escape reaches BackAction, which closes the dialog for the exitDialog
        // state.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Closes the about dialog.
    /// </summary>
    private void CloseAbout()
    {
        currentState = guiStates.startMenu;
        AboutObject.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        pointsManager.showPanels();
        enableAdsButton();
        isSettingsOrAboutOpen = false;
    }

    /// <summary>
    /// Closes the levels.
    /// </summary>
    private void CloseLevels()
    {
        // Returns from the level grid to the stage grid. The current stage's level buttons are
        // hidden, and both openStage and whatStage are cleared so the next scene load does not
        // reopen this stage.
        currentState = guiStates.playMenu;
        GameManagerScript.Instance.openStage = stagesEnum.none;
        stageTable.SetActive(true);
        levelTable.SetActive(false);
        disableLevels(whatStage);
        Buttons_right.SetActive(false);
        ChangeStageButtons.SetActive(false);
        whatStage = stagesEnum.none;
    }

    /// <summary>
    /// Shows the play menu.
    /// </summary>
    private void showPlayMenu()
    {
        MenuStart.SetActive(false);
        stageTable.SetActive(true);
        MenuPlay.SetActive(true);
        currentState = guiStates.playMenu;
        ButtonBack.gameObject.SetActive(true);
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        SlotMachine.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().hide();
    }

    /// <summary>
    /// Shows the settings menu.
    /// </summary>
    private void showSettingsMenu()
    {
        // Opens settings by sliding. The settings panel is placed off screen at outMenuMargin and
        // activated, then Update eases it in while easing the start panel out. The start panel is
        // deactivated only when the slide ends.
        currentState = guiStates.moving;
        destinationState = guiStates.settingsMenu;
        settingsMenuPosition.verticalMargin = outMenuMargin;
        MenuSettings.SetActive(true);
        ButtonBack.gameObject.SetActive(true);
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        DinoContainer.GetComponent<MainMenuDinoController>().hide();
        pointsManager.hidePanels();
        disableAdsButton();
        isSettingsOrAboutOpen = true;
    }

    /// <summary>
    /// Shows the start menu.
    /// </summary>
    private void ShowStartMenu()
    {
        // The reverse slide. The start panel is placed at outMenuMargin and activated, Update
        // eases it back in, and when the slide ends settings are saved and the settings panel is
        // deactivated.
        currentState = guiStates.moving;
        destinationState = guiStates.startMenu;
        startMenuPosition.verticalMargin = outMenuMargin;
        ButtonBack.gameObject.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        pointsManager.showPanels();
        DinoContainer.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().show();
        enableAdsButton();
        isSettingsOrAboutOpen = false;
    }

    /// <summary>
    /// Shows the about dialog.
    /// </summary>
    private void ShowAboutDialog()
    {
        // About opens at once, with no slide. The settings and start panels are hidden and back is
        // shown.
        MenuSettings.gameObject.SetActive(false);
        MenuStart.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        AboutObject.gameObject.SetActive(true);
        ButtonBack.gameObject.SetActive(true);
        Buttons_right.SetActive(false);
        currentState = guiStates.aboutMenu;
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        pointsManager.hidePanels();
        disableAdsButton();
        isSettingsOrAboutOpen = true;
    }

    /// <summary>
    /// Shows the media.
    /// </summary>
    private void showMedia()
    {
        // Hides the start, settings, stage, level and exit panels and shows the media buttons. The
        // dino is hidden normally; when Start set _hide, it is put into its none state instead.
        MenuSettings.gameObject.SetActive(false);
        levelTable.SetActive(false);
        stageTable.SetActive(false);
        MediaButtons.SetActive(true);
        MenuStart.gameObject.SetActive(false);
        ExitDialog.gameObject.SetActive(false);
        ButtonBack.gameObject.SetActive(true);
        Buttons_right.SetActive(false);

        ChangeStageButtons.SetActive(false);
        currentState = guiStates.mediaForm;
        setActiveSocialButtons(false);
        Buttons.SetActive(false);

        if (!_hide)
        {
            DinoContainer.GetComponent<MainMenuDinoController>().hide();
        }
        else
        {
            DinoContainer.GetComponent<MainMenuDinoController>().none();
        }
    }

    /// <summary>
    /// Closes the media.
    /// </summary>
    private void closeMedia()
    {
        // Restores the start-menu layout after the media panel, in the same way ClosePlay does
        // after the play panel.
        MediaButtons.SetActive(false);
        currentState = guiStates.startMenu;
        MenuPlay.SetActive(false);
        ButtonBack.SetActive(false);
        MenuStart.SetActive(true);
        setActiveSocialButtons(true);
        Buttons.SetActive(true);
        SlotMachine.SetActive(true);
        DinoContainer.GetComponent<MainMenuDinoController>().show();
    }

    /// <summary>
    /// Shows the store.
    /// </summary>
    private void ShowStore()
    {
        // The store, cave and scores buttons leave the menu scene through the screen fader, with
        // no panel state change here.
        screenFader.goToNextScene("StoreScene");
    }

    /// <summary>
    /// Shows the cave.
    /// </summary>
    private void ShowCave()
    {
        screenFader.goToNextScene("CaveScene");
    }

    /// <summary>
    /// Shows the scores.
    /// </summary>
    private void showScores()
    {
        screenFader.goToNextScene("ScoresScene");
    }

    /// <summary>
    /// Shows the slot machine popup.
    /// </summary>
    private void showSlotMachinePopup()
    {
    }

    /// <summary>
    /// Disables the outro button.
    /// </summary>
    private void disableOutroButton()
    {
        // Disabling swaps the sprite of MediaButtons child 1. Enabling sets that child's tint to
        // opaque white and leaves its sprite as it is.
        MediaButtons.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = outroDisable;
    }

    /// <summary>
    /// Enables the outro button.
    /// </summary>
    private void enableOutroButton()
    {
        MediaButtons.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1,1);
    }

    /// <summary>
    /// Goes to next stage.
    /// </summary>
    private void goToNextStage()
    {
        // Hides the current stage's level buttons, then opens the next stage. From the fifth stage
        // or none it only hides. The arrow handler calls this only while isRightActive is set, and
        // loadLevel clears that flag for the fifth stage.
        disableLevels(whatStage);


        switch (whatStage)
        {
            case stagesEnum.first:
                showLevel(stagesEnum.second);
                break;
            case stagesEnum.second:
                showLevel(stagesEnum.third);
                break;
            case stagesEnum.third:
                showLevel(stagesEnum.fourth);
                break;
            case stagesEnum.fourth:
                showLevel(stagesEnum.fifth);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Change stage down
    /// </summary>
    private void goToPrevStage()
    {
        // Mirror of goToNextStage: the first stage has no previous one, and loadLevel clears
        // isLeftActive for it.
        disableLevels(whatStage);


        switch (whatStage)
        {
            case stagesEnum.second:
                showLevel(stagesEnum.first);
                break;
            case stagesEnum.third:
                showLevel(stagesEnum.second);
                break;
            case stagesEnum.fourth:
                showLevel(stagesEnum.third);
                break;
            case stagesEnum.fifth:
                showLevel(stagesEnum.fourth);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Shows the level.
    /// </summary>
    /// <param name="stage">Stage.</param>
    private void showLevel(stagesEnum stage)
    {
        // Sets up the play layout with the right-side buttons and then opens the stage's level
        // grid through loadLevel. A none stage is ignored.
        if (stage == stagesEnum.none)
        {
            return;
        }

        MenuStart.SetActive(false);
        Buttons_right.SetActive(true);
        MediaButtons.SetActive(false);
        stageTable.SetActive(true);
        MenuPlay.SetActive(true);
        currentState = guiStates.playMenu;
        ButtonBack.gameObject.SetActive(true);
        setActiveSocialButtons(false);
        Buttons.SetActive(false);
        SlotMachine.SetActive(true);
        enableAdsButton();

        if (!_hide)
        {
            DinoContainer.GetComponent<MainMenuDinoController>().hide();
        }
        else
        {
            // The none flag makes the dino's none state apply only the first time per menu
            // instance. Later stage changes leave the dino alone while _hide is set.
            if (none)
            {
                DinoContainer.GetComponent<MainMenuDinoController>().none();
                none = false;
            }
        }
        loadLevel(stage);
    }

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="stage">Stage.</param>
    private void loadLevel(stagesEnum stage)
    {
        // Shows the level grid for one stage. It records whatStage and its number from 1 to 5,
        // sets the arrow tints and flags, persists the stage in openStage and enables that stage's
        // nine level buttons.
        Buttons_right.SetActive(true);
        stageTable.SetActive(false);
        ChangeStageButtons.SetActive(true);
        levelTable.SetActive(true);
        MediaButtons.SetActive(false);
        currentState = guiStates.levelsMenu;
        int number = 0;

        switch (stage)
        {
            case stagesEnum.first:
                whatStage = stagesEnum.first;
                number = 1;
                break;
            case stagesEnum.second:
                whatStage = stagesEnum.second;
                nextStage = stagesEnum.third;
                number = 2;
                break;
            case stagesEnum.third:
                whatStage = stagesEnum.third;
                nextStage = stagesEnum.fourth;
                number = 3;
                break;
            case stagesEnum.fourth:
                whatStage = stagesEnum.fourth;
                nextStage = stagesEnum.fifth;
                number = 4;
                break;
            case stagesEnum.fifth:
                whatStage = stagesEnum.fifth;
                number = 5;
                break;
            default:
                break;
        }

        // Renderer 0 is the previous arrow and renderer 1 the next arrow. Black at alpha 0.6 marks
        // an inactive arrow and (0.25, 1, 1) an active one. The first stage disables previous, the
        // fifth disables next, and the middle stages enable both.
        switch (stage)
        {
            case stagesEnum.first:
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0f, 0f, 0f, 0.6f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.25f, 1f, 1f, 1f);
                isRightActive = true;
                isLeftActive = false;
                break;
            case stagesEnum.fifth:
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0.25f, 1f, 1f, 1f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0f, 0f, 0f, 0.6f);
                isRightActive = false;
                isLeftActive = true;
                break;
            default:
                isLeftActive = true;
                isRightActive = true;
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[0].color = new Color(0.25f, 1f, 1f, 1f);
                ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0.25f, 1f, 1f, 1f);
                break;
        }

        // number is 1-based, so stages[number] is the next stage. For example, on stage 2 the
        // check reads stages[2], the third stage, and if it is locked the next arrow is dimmed and
        // disabled. Stage 5 has no next stage and is skipped.
        if ((number > 0) && (number < 5) && (stages[number].StageStatus == StageStatuses.Locked))
        {
            ChangeStageButtons.GetComponentsInChildren<SpriteRenderer>()[1].color = new Color(0f, 0f, 0f, 0.6f);
            isRightActive = false;
        }

        // Persists the open stage. SetActiveStage reads it when the menu scene loads again, which
        // reopens this grid after a run.
        GameManagerScript.Instance.openStage = whatStage;
        enableLevels(number);
    }

    /// <summary>
    /// Disables the levels.
    /// </summary>
    /// <param name="stage">Stage.</param>
    private void disableLevels(stagesEnum stage)
    {
        // Stage k owns global levels 9k-8 to 9k. For example, stage 3 hides Level_3_19 through
        // Level_3_27. A none stage maps to 0 and returns early. A key missing from levels throws
        // KeyNotFoundException.
        int localStage = stageToInt(stage);

        if (localStage == 0)
        {
            return;
        }

        for (int i = localStage * 9 - 9; i < localStage * 9; i++)
        {
            string localString = "Level_" + localStage + "_" + (i + 1);
            levels[localString].SetActive(false);
        }
    }

    /// <summary>
    /// Enables the levels.
    /// </summary>
    /// <param name="_stage">Stage.</param>
    private void enableLevels(int _stage)
    {
        // Same nine-key range as disableLevels. Stage 1 enables Level_1_1 through Level_1_9.
        for (int i = _stage * 9 - 9; i < _stage * 9; i++)
        {
            string localString = "Level_" + _stage + "_" + (i + 1);
            levels[localString].SetActive(true);
        }
    }

    /// <summary>
    /// Stages the int.
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="stage">Stage.</param>
    private int stageToInt(stagesEnum stage)
    {
        // Maps the stage enum to 1 to 5, and none to 0. disableLevels relies on the 0 to skip its
        // work.
        switch (stage)
        {
            case stagesEnum.first:
                return 1;
            case stagesEnum.second:
                return 2;
            case stagesEnum.third:
                return 3;
            case stagesEnum.fourth:
                return 4;
            case stagesEnum.fifth:
                return 5;
            default:
                return 0;
        }
    }
    

    /// <summary>
    /// Disables the ads button.
    /// </summary>
    private void disableAdsButton()
    {
        // Looks up the getFree button by path again; it is the object kept in adsButton and given
        // to the ads singleton.
        transform.Find("AdsButton/getFree").gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables the ads button.
    /// </summary>
    private void enableAdsButton()
    {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // While moving, each frame SmoothDamps both panel margins toward their targets, with
        // slideSpeed as the smoothing time. The two panels keep separate velocities in
        // currentVelocity and currentVelocity2, and neither is reset between slides.
        if (currentState == guiStates.moving)
        {
            switch (destinationState)
            {
                case guiStates.startMenu:
                    // Only the start panel's distance from its target, within 0.03, decides when
                    // the slide ends. Both margins then snap to their exact targets so no residue
                    // remains.
                    if (Mathf.Abs(startMenuPosition.verticalMargin - inMenuStartMargin) > 0.03f)
                    {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, inMenuStartMargin, ref currentVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin, outMenuMargin, ref currentVelocity2, slideSpeed);

                    }
                    else
                    {
                        startMenuPosition.verticalMargin = inMenuStartMargin;
                        settingsMenuPosition.verticalMargin = outMenuMargin;
                        currentState = guiStates.startMenu;
                        // Settings are saved only when the slide back to the start menu completes.
                        GameManagerScript.Instance.SaveSettings();
                        MenuSettings.SetActive(false);
                    }
                    break;
                case guiStates.settingsMenu:
                    // Slide to settings: the start margin moves from its stored in-menu value
                    // toward -15 while the settings margin moves from -15 to its stored in-menu
                    // value.
                    if (Mathf.Abs(startMenuPosition.verticalMargin - outMenuMargin) > 0.03f)
                    {
                        startMenuPosition.verticalMargin = Mathf.SmoothDamp(startMenuPosition.verticalMargin, outMenuMargin, ref currentVelocity, slideSpeed);
                        settingsMenuPosition.verticalMargin = Mathf.SmoothDamp(settingsMenuPosition.verticalMargin, inMenuSettingsMargin, ref currentVelocity2, slideSpeed);
                    }
                    else
                    {
                        startMenuPosition.verticalMargin = outMenuMargin;
                        settingsMenuPosition.verticalMargin = inMenuSettingsMargin;
                        currentState = guiStates.settingsMenu;
                        MenuStart.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Escape, which Unity also raises for the Android back button, acts only outside a
            // slide. It goes through the same BackAction as the on-screen back button.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                BackAction();
                return;
            }
        }
    }

    /// <summary>
    /// Shows the tutorial get free.
    /// </summary>
    public void ShowTutorialGetFree()
    {
        Debug.Log("ShowTutorialGetFree()");
        // Creates the ads tutorial overlay only if settings show it has not been seen. The overlay
        // is removed through the getFree, close and back handlers.
        if (!GameManagerScript.Instance.settings.isAdsButtonTutorialShow)
        {
            adsButtonTutorial = (GameObject)Instantiate(Resources.Load("TutorialsPrefab/AdsButtonTutorial"));
        }
    }
}
