// The player's scene loader: for each scene of the game (DinoRunner.Constants), the root objects and controlling
// scripts that the unwritten Unity scene holds, and the GameManager prefab that the controllers instantiate.
// Everything else those scripts look up then exists, blank (see stubs/UnityEngine/EngineHost.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DinoRunner;
using UnityEngine;

namespace Player
{
	public static class SceneLoader
	{
		// The splash animation's clip calls endSplashScreen on the camera when it ends.
		public const float SplashAnimationSeconds = 3f;
		// The intro animation's clip calls endAnimation when it ends.
		public const float IntroAnimationSeconds = 10f;
		// The slot machine pterodactyl's attack clip calls AnimatorEndAttack when it ends.
		public const float PteroAttackSeconds = 1f;
		// The outro's music: "to be continued" shows 80 s after it starts, and its end returns to the menu.
		public const float OutroMusicSeconds = 85f;

		static GameObject gameManagerPrefab;

		// The GameManager prefab: kept outside the scene; the controllers instantiate it when there's no manager yet.
		public static GameObject GameManagerPrefab => gameManagerPrefab ?? (gameManagerPrefab = EngineHost.Prefab("GameManager",
			typeof(GameManagerScript), typeof(AchievementData), typeof(GoogleAnalyticsV3)));

		public static void Register()
		{
			EngineHost.SceneLoader = Load;
			EngineHost.Resource("Ads/RewardAds", RewardAdsPrefab());
		}

		public static void Load(string scene)
		{
			switch (scene)
			{
				case Constants.GAME_SCENE_SPLASHSCREEN:
					var camera = MainCamera(typeof(SplashScreenController), typeof(AudioSource), typeof(Animator));
					Root("SplashScreenBinariesManager", typeof(SplashScreenBinariesManager));
					Fader();
					EngineHost.AnimationEvent(camera, "endSplashScreen", SplashAnimationSeconds);
					break;
				case Constants.GAME_SCENE_LOADING:
					Root("LoadAsync", typeof(LoadAsyncController));
					break;
				case Constants.GAME_SCENE_MAINMENU:
					MainCamera();
					Fader();
					var menu = Root("GUI", typeof(MainMenuGUIController));
					PointsFields(menu);
					var menuPlay = Child(menu, "MenuPlay", typeof(WorldsWidgetScript), typeof(LevelsWidgetScript));
					var stageButtons = Child(menuPlay, "goToStageButtons");
					Child(stageButtons, "prevStageButton", typeof(SpriteRenderer), typeof(BoxCollider2D));
					Child(stageButtons, "nextStageButton", typeof(SpriteRenderer), typeof(BoxCollider2D));
					var worlds = menuPlay.GetComponent<WorldsWidgetScript>();
					worlds.stages_sprite = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
					worlds.world = EngineHost.Prefab("World", typeof(SpriteRenderer));
					EngineHost.SceneObject("Text", worlds.world.transform, typeof(TypogenicText));
					EngineHost.SceneObject("Padlock", worlds.world.transform, typeof(SpriteRenderer));
					menu.GetComponent<MainMenuGUIController>().DinoContainer = Root("DinoContainer", typeof(MainMenuDinoController));
					Root("Background", typeof(BackgroundMenuController));
					Root("IAP", typeof(DinoIAP));
					Root("Facebook", typeof(FacebookManager));
					Child(Root("AchievementsObject"), "AchievementsPopup").SetActive(false);
					Child(Root("PromotionObject"), "PromotionPopup").SetActive(false);
					AchievementRowResource("Scores/achievement_row_main_menu", true);
					break;
				case Constants.GAME_SCENE_RUN:
					Fader();
					var pool = Root("ObjectPool", typeof(ObjectPool)).GetComponent<ObjectPool>();
					// the GUI moves with the camera, so its buttons stay on screen
					var runner = Child(MainCamera(typeof(Camera2DFollow)), "GUI", typeof(RunnerGameController), typeof(DinoIAP));
					foreach (string dialog in new[] { "GameOverDialog", "PauseDialog", "WinDialog", "SettingsDialog", "VSDialog", "ResurrectionDialog", "PowerUpBuyDialoginGame" })
						Child(runner, dialog).SetActive(false);
					runner.transform.Find("GameOverDialog").gameObject.AddComponent<ScoreDialogScript>().winDialog = false;
					var teeth = Child(runner.transform.Find("WinDialog").gameObject, "teeths");
					for (int i = 1; i <= 3; i++) Child(teeth, "tooth" + i);
					runner.transform.Find("WinDialog").gameObject.AddComponent<ScoreDialogScript>().teeths = teeth.transform;
					runner.transform.Find("VSDialog").gameObject.AddComponent<VSDialogController>();
					var resurrection = runner.transform.Find("ResurrectionDialog").gameObject;
					resurrection.AddComponent<ResurrectionDialogScript>();
					Clock(resurrection);
					runner.transform.Find("PowerUpBuyDialoginGame").gameObject.AddComponent<PowerUpBuyDialogController>().runnerGameController = runner.GetComponent<RunnerGameController>();
					var ui = Child(runner, "UI", typeof(UIScript));
					Child(ui, "RageBar", typeof(BarScript), typeof(BarShakeController));
					Child(ui, "SliderRunner", typeof(Slider), typeof(BarShakeController));
					Child(ui, "BonusIcon", typeof(BonusIconScript)).GetComponent<BonusIconScript>().sprites = new Sprite[5] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
					var powerUps = Child(runner, "PowerUpButtons");
					var runnerScript = runner.GetComponent<RunnerGameController>();
					runnerScript.toughPowerUp = Child(powerUps, "ButtonToughSkin", typeof(PowerUpClick)).GetComponent<PowerUpClick>();
					runnerScript.doubleJumpPowerUp = Child(powerUps, "ButtonDoubleJump", typeof(PowerUpClick)).GetComponent<PowerUpClick>();
					runnerScript.timeSlowPowerUp = Child(powerUps, "ButtonTimeSlow", typeof(PowerUpClick)).GetComponent<PowerUpClick>();
					Child(powerUps, "ButtonImmortality", typeof(BoxCollider2D), typeof(ButtonImmortality)).transform.localPosition = new Vector3(8f, 4f, 0f);
					// the touch control zones' buttons, left to right on screen: jump, crouch, slow, attack
					runnerScript.ControlButtons = Child(runner, "ControlButtons");
					foreach (string button in new[] { "ButtonJump", "ButtonCrouch", "ButtonSlow", "ButtonAttack" })
						Child(runnerScript.ControlButtons, button, typeof(SpriteRenderer), typeof(ButtonRunnerTouchEffect));
					RunnerLevel(pool);
					// levels 3 and 5 open with a tutorial (the jump's, the attack's) that waits for its button
					int level = GameManagerScript.CurrentLevelNumber;
					if (level == 3 || level == 5) Resources.Load<SpawnerManager>(Constants.LoadLevelsPath + level).TutorialPrefab =
						level == 3 ? GameTutorial("ButtonJump", null, "Stone", null) : GameTutorial("ButtonAttack", null, "Enemy1", typeof(TutorialEnemyRunnerController));
					Root("Facebook", typeof(FacebookManager));
					break;
				case Constants.GAME_SCENE_VS:
					var vs = MainCamera(typeof(GameVSController), typeof(DinoIAP), typeof(VSDifficultLevel)).GetComponent<GameVSController>();
					var vsGui = Child(vs.gameObject, "GUI"); // under the camera: the dialogs find their controller (GetComponentInParent)
					foreach (var dialog in new[] { "PauseDialog", "SettingsDialog", "WinDialog", "GameOverDialog", "LowVSPowerDialog" })
						Child(vsGui, dialog).SetActive(false);
					vsGui.transform.Find("GameOverDialog").gameObject.AddComponent<ScoreDialogScript>().winDialog = false;
					var vsResurrection = Child(vsGui, "ResurrectionDialog", typeof(ResurrectionDialogScript));
					vsResurrection.SetActive(false);
					Clock(vsResurrection);
					Child(Root("Background", typeof(BackgroundMenuController)), "VolcanoMenu", typeof(VolcanoController), typeof(Animator));
					Root("TopBarContainer", typeof(TopBarContainer), typeof(Animator));
					Root("VS_heroLifeBar", typeof(VSBarScript), typeof(VSLifeBarController)).GetComponent<VSLifeBarController>().isHero = true;
					Root("VS_enemyLifeBar", typeof(VSBarScript), typeof(VSLifeBarController));
					foreach (var popup in new[] { "CriticTextContainer", "MissTextContainer", "SuperAttackTextContainer" })
					{
						var texts = Root(popup, typeof(RandomPopup));
						texts.GetComponent<RandomPopup>().effects = new[] { Child(texts, "Effect") };
						texts.transform.GetChild(0).gameObject.SetActive(false);
					}
					for (int i = 1; i <= 5; i++) EngineHost.Resource(Constants.LoadVSHeroPath + i, Fighter("VS_HeroState" + i, true));
					for (int i = 1; i <= 11; i++) EngineHost.Resource("VSEnemies/VS_Enemy" + i, Fighter("VS_Enemy" + i, false));
					// the four mini-games, each in a container whose Animator shows and hides it, beside what it plays on
					vs.gamesArray = new[] { MiniGame("GamePowerBar", typeof(GamePowerBarController)), MiniGame("GameQuickTap", typeof(GameQuickTap)),
						MiniGame("GameSliderTiming", typeof(GameSliderTimingController)), MiniGame("GameSpin", typeof(GameSpinController)) };
					Child(vs.gamesArray[0].transform.parent.gameObject, "PowerBar", typeof(VSBarScript));
					vs.gamesArray[1].GetComponent<GameQuickTap>().pointsArray = Enumerable.Range(0, 7).Select(i => QuickTapPoint(vs.gamesArray[1], i)).ToArray();
					var sliderArrow = Child(Child(vs.gamesArray[2].transform.parent.gameObject, "SliderTiming", typeof(SliderTiming)), "SliderArrow");
					EngineHost.AnimationClip(sliderArrow, "SliderArrowMove", 1f, new Vector3(-0.5f, 0f), new Vector3(0.5f, 0f));
					Child(vs.gamesArray[3], "Spinner", typeof(Spinner));
					Root("BtnVSPower", typeof(VSPowerController));
					Root("WinText", typeof(WinTextController));
					Root("Blood", typeof(BloodController));
					Fader();
					break;
				case Constants.GAME_SCENE_CAVE:
					var caveCamera = MainCamera(typeof(CaveManager), typeof(CaveCameraScript)).GetComponent<CaveCameraScript>();
					caveCamera.guiCave = Root("GUICave", typeof(GUICave)).GetComponent<GUICave>();
					PointsFields(null);
					var caveIap = Root("IAP", typeof(DinoIAP)).GetComponent<DinoIAP>();
					// the floor the dinos walk on (the arrows bring a dino in from the side), and the collection's nine finds
					var caveFloor = Root("Floor", typeof(BoxCollider2D));
					caveFloor.layer = GroundLayer;
					caveFloor.transform.position = new Vector3(0, -3.5f, 0);
					caveFloor.GetComponent<BoxCollider2D>().size = new Vector2(40, 1);
					caveCamera.dinos = Enumerable.Range(1, 5).Select(i => CaveDino("HeroStateCave" + i)).ToArray();
					var collection = Root("CollectionObject");
					for (int i = 0; i < 9; i++) Child(collection, "Collection" + (i + 1), typeof(CollectionObject));
					// the atlas's ability icons, which the abilities list reads by name
					foreach (var icon in CaveManager.abilitiesListIcon) EngineHost.Resource("CaveScene/Atlas/CaveAtlas/" + icon, new Sprite { name = icon });
					// ListObject takes the taps and drags on the open list: a trigger over the screen
					var caveLists = Root("ListObject", typeof(ScrollController), typeof(BoxCollider2D));
					caveLists.GetComponent<BoxCollider2D>().size = new Vector2(18, 10);
					caveLists.GetComponent<BoxCollider2D>().isTrigger = true;
					CaveList<AbilitiesListGenerator>(caveLists, "Abilities", "AbilitiesListRow", typeof(RowScrollViewAbilities)).purchaseData = caveIap;
					CaveList<ItemsListGenerator>(caveLists, "Items", "ItemsListRow", typeof(RowScrollViewItems)).purchaseData = caveIap;
					CaveList<PowerupsListGenerator>(caveLists, "Powerups", "PowerupsListRow", typeof(RowScrollViewPowerups)).purchaseData = caveIap;
					// the info popup (InfoDialog's first child, hidden by its name) shows when a row's info does; its ExitButton at pixel 1000 576
					var caveInfo = Child(Root("InfoDialog"), "InfoDialogCave", typeof(PopupWindow));
					CaveButton(caveInfo, "ExitButton", 5, 3, typeof(ButtonClickCave));
					caveInfo.SetActive(false);
					// the plus by the meats: a ButtonClickCave button to the Store (at screen pixel 136 648)
					CaveButton(null, "grafikaPlus", -7, 4, typeof(ButtonClickCave));
					// over the lists (made after ListObject, so a tap there meets the button): the tabs, GUIManager buttons that call
					// GUICave, down the right edge at pixels 1180 576 / 432 / 288 / 144, dino_home_btn above them (1180 648),
					// arrowRight between (1180 360); back_btn at 100 72, arrowLeft at 100 360, ItemsLeftList at 100 216
					var caveButtons = Root("Buttons");
					foreach (var (tab, y) in new[] { ("Abilities", 3f), ("Collection", 1f), ("Items", -1f), ("Powerups", -3f) })
					{
						var caveTab = CaveButton(caveButtons, tab.ToLower() + "_btn", 7.5f, y, typeof(GUIManager)).GetComponent<GUIManager>();
						(caveTab.trigger, caveTab.MethodToCall) = (caveCamera.guiCave.gameObject, tab + "Button");
					}
					CaveButton(caveButtons, "dino_home_btn", 7.5f, 4, typeof(ButtonClickCave));
					CaveButton(caveButtons, "back_btn", -7.5f, -4, typeof(ButtonClickCave));
					caveCamera.guiCave.guiLeftObject = CaveButton(null, "arrowLeft", -7.5f, 0, typeof(ButtonClickCave));
					caveCamera.guiCave.guiRightObject = CaveButton(null, "arrowRight", 7.5f, 0, typeof(ButtonClickCave));
					CaveButton(null, "ItemsLeftList", -7.5f, -2, typeof(ButtonClickCave));
					Fader();
					break;
				case Constants.GAME_SCENE_STORE:
					MainCamera();
					var store = Root("StoreManager", typeof(Shop.StoreManager)).GetComponent<Shop.StoreManager>();
					store.storeButtonReference = Button(store.gameObject, "storeButton", 1180, 576);
					store.meatButtonReference = Button(store.gameObject, "meatButton", 1180, 432);
					store.socialButtonReference = Button(store.gameObject, "socialButton", 1180, 288);
					store.adButtonReference = Button(store.gameObject, "adButton", 1180, 144);
					store.backButtonReference = Button(store.gameObject, "backButton", 100, 648);
					// the lists' rows are copies of these row prefabs
					store.storeScroll = Child(store.gameObject, "storeScroll", typeof(StoreScrollView));
					store.storeScroll.GetComponent<StoreScrollView>().prefab = RowPrefab<PackStoreRow>("PackStoreRow");
					store.storeScroll.GetComponent<StoreScrollView>().secondPrefab = RowPrefab<SingleStoreRow>("SingleStoreRow");
					store.meatScroll = Child(store.gameObject, "meatScroll", typeof(MeatScrollView));
					store.meatScroll.GetComponent<MeatScrollView>().prefab = RowPrefab<SingleStoreRow>("MeatStoreRow");
					store.socialScroll = Child(store.gameObject, "socialScroll", typeof(SocialScrollView));
					store.socialScroll.GetComponent<SocialScrollView>().prefab = RowPrefab<SocialRow>("SocialRow");
					PointsFields(null);
					new GameObject("GUI"); // looked up by FacebookManager.Logged; the store's holds no main-menu controller
					Root("IAP", typeof(DinoIAP));
					Root("Facebook", typeof(FacebookManager));
					Fader();
					break;
				case Constants.GAME_SCENE_SCORES:
					MainCamera();
					var scores = Root("Scores", typeof(ScoreGUI), typeof(ScoreController)); // ScoreGUI first: its tabs call the first script
					var slider = Root("highscores_region", typeof(TableSlider)).GetComponent<TableSlider>();
					// each table's TableAnimator switches on its first child, the table generator
					slider.highscore = Child(Root("HighscoresTable", typeof(TableAnimator)), "Highscores", typeof(HighscoreTableGenerator)).GetComponent<HighscoreTableGenerator>();
					slider.leaderboard = Child(Root("LeaderboardTable", typeof(TableAnimator)), "Leaderboard", typeof(LeaderboardTableGenerator)).GetComponent<LeaderboardTableGenerator>();
					slider.achievements = Child(Root("AchievementsTable", typeof(TableAnimator)), "Achievements", typeof(AchievementsTableGenerator)).GetComponent<AchievementsTableGenerator>();
					var scoreGUI = scores.GetComponent<ScoreGUI>();
					scoreGUI.highscoreButton = Button(scores, "scores", 1180, 576);
					scoreGUI.leaderboardButton = Button(scores, "leaderboard", 1180, 432);
					scoreGUI.achievementButton = Button(scores, "achievements", 1180, 288);
					Button(scores, "back", 100, 648);
					scoreGUI.highscoreObj = slider.highscoreAnimator = slider.highscore.transform.parent.GetComponent<TableAnimator>();
					scoreGUI.leaderboardObj = slider.leaderboardAnimator = slider.leaderboard.transform.parent.GetComponent<TableAnimator>();
					scoreGUI.achievementsObj = slider.achievementsAnimator = slider.achievements.transform.parent.GetComponent<TableAnimator>();
					var scoreController = scores.GetComponent<ScoreController>();
					scoreController.highscoreObj = slider.highscore;
					scoreController.leaderboardObj = slider.leaderboard;
					scoreController.achievementsObj = slider.achievements;
					var highscoreRow = EngineHost.Prefab("higscore_row", typeof(HighscoreRow));
					for (int fang = 1; fang <= 3; fang++) EngineHost.SceneObject("fang" + fang, highscoreRow.transform.Find("fangs"), typeof(SpriteRenderer));
					EngineHost.Resource("Scores/higscore_row", highscoreRow);
					AchievementRowResource("Scores/achievement_row", false);
					// the scene's canvas, which FacebookManager looks up after a sign-in (it holds no MainMenuGUIController here)
					new GameObject("GUI");
					PointsFields(null);
					Root("IAP", typeof(DinoIAP));
					slider.leaderboard.facebook = Root("Facebook", typeof(FacebookManager)).GetComponent<FacebookManager>();
					Fader();
					break;
				case Constants.GAME_SCENE_SLOTMACHINE:
					MainCamera();
					var slot = Root("SlotMachine", typeof(BoxCollider2D), typeof(SlotMachineController), typeof(ScreenTap));
					// the tap is off until the controller finds a ticket
					slot.GetComponent<BoxCollider2D>().enabled = slot.GetComponent<ScreenTap>().enabled = false;
					slot.GetComponent<SlotMachineController>().awardSprite = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
					Child(slot, "IAP", typeof(DinoIAP));
					// the ticket offer and its error show only when the controller asks
					var buyLots = Child(slot, "BuyLots");
					Child(buyLots, "ErrorTable").SetActive(false);
					buyLots.SetActive(false);
					PointsFields(slot);
					var eggs = Child(slot, "eggs", typeof(lotteryController), typeof(AudioController));
					eggs.GetComponent<AudioController>().audioClip = new[] { new AudioClip { length = 1f } };
					eggs.GetComponent<lotteryController>().eggs = new[] { Egg(eggs), Egg(eggs), Egg(eggs) };
					var ptero = Child(slot, "SlotMachinePterodactyl", typeof(SlotMachinePterodactylController));
					EngineHost.AnimatorClip(ptero, "Attack", PteroAttackSeconds, "AnimatorEndAttack");
					var award = Child(slot, "award", typeof(SpriteRenderer));
					Child(award, "icon", typeof(SpriteRenderer));
					Child(award, "title", typeof(TypogenicText));
					Child(award, "number", typeof(TypogenicText));
					Fader();
					break;
				case Constants.GAME_SCENE_TUTORIALS:
					var tutorials = MainCamera(typeof(TutorialsSceneManager)).GetComponent<TutorialsSceneManager>();
					// the arrows and Back where a tap meets them: screen pixels 100 360, 1180 360 and 100 648
					Root("LeftArrow", typeof(ButtonClickTutorialScene)).transform.position = new Vector3(-7.5f, 0f);
					Root("RightArrow", typeof(ButtonClickTutorialScene)).transform.position = new Vector3(7.5f, 0f);
					Root("Back", typeof(ButtonClickTutorialScene)).transform.position = new Vector3(-7.5f, 4f);
					var crouch = GameTutorial("ButtonCrouch", typeof(TutorialButtonTouch), "Pterodactyl", null);
					crouch.transform.Find("Buttons/ButtonCrouch").GetComponent<TutorialButtonTouch>().tutorialScript = crouch.GetComponent<TutorialManagerScript>();
					var slow = GameTutorial("ButtonSlow", typeof(TutorialButtonClick), "Geiser", typeof(GeiserScript));
					slow.transform.Find("Buttons/ButtonSlow").GetComponent<TutorialButtonClick>().clickable = true;
					slow.transform.Find("SceneObjects/Enemy/Geiser").GetComponent<GeiserScript>().enabled = false;
					var immortality = GameTutorial("ButtonImmortality", null, "ButtonImmortalityTutorial", typeof(TutorialImmortalityButton));
					immortality.GetComponent<TutorialManagerScript>().immortalityTutorial = true;
					immortality.GetComponent<TutorialManagerScript>().stopSceneAtX = 1f; // its dino stands still: its finger comes from showFinger only
					immortality.transform.Find("SceneObjects/Enemy/ButtonImmortalityTutorial").localPosition = new Vector3(6f, -3.5f);
					tutorials.tutorialsGameList = new[] { slow, GameTutorial("ButtonJump", null, "Stone", null), crouch,
						GameTutorial("ButtonAttack", null, "Enemy1", typeof(TutorialEnemyRunnerController)), immortality };
					tutorials.tutorialsVSList = new[] { "Tutorial3VSGameSpin", "Tutorial3VSPowerBar", "Tutorial3VSSlider", "Tutorial3VSTouchPoint", "Tutorial17VsPower" }
						.Select(name => EngineHost.Prefab(name, typeof(TutorialVSManagerScript))).ToArray();
					Fader();
					break;
				case Constants.GAME_SCENE_INTRO:
					var introCamera = MainCamera(typeof(IntroGameController), typeof(CameraShaker));
					introCamera.GetComponent<CameraShaker>().camTransform = introCamera.transform;
					var intro = Root("Intro", typeof(AnimationIntroController), typeof(Animator), typeof(AudioSource));
					// the roars' words, the egg and the dino that hatches from it, and the steps of their clips
					intro.GetComponent<AnimationIntroController>().roar1 = Root("Roar_1", typeof(EggController));
					foreach (var word in new[] { "Roar_2", "Grrr_1", "Grrr_2", "Wrrr_1", "Wrrr_2", "Roar_3" }) Root(word, typeof(EggController));
					var egg = Root("Egg", typeof(EggController));
					var hatched = Root("HatchedDino", typeof(HatchedDinoController));
					Child(hatched, "Dino");
					foreach (var (target, step, seconds) in new[] { (intro, "AnimatorPlayMusic", 0.5f), (egg, "showCrack", 1f), (egg, "showShake", 1.5f),
						(intro, "roar1Start", 2f), (intro, "roar1End", 3f), (egg, "hide", 3.5f), (hatched, "unhide", 3.5f), (intro, "roar2Start", 4f),
						(intro, "shortShakeScreen", 9f), (intro, "BlackScreen", 9.5f), (intro, "endAnimation", IntroAnimationSeconds) })
						EngineHost.AnimationEvent(target, step, seconds);
					Fader();
					break;
				case Constants.GAME_SCENE_OUTRO:
					var outro = MainCamera(typeof(OutroGameController));
					Child(outro, "ScreenFader", typeof(ScreenFaderController)).tag = "fader";
					var iceCrack = Root("IceCrack", typeof(IceCrackController), typeof(AudioSource));
					Root("CreditsObject", typeof(CreditsController));
					// the ice crack's clip starts the music, then the credits
					iceCrack.GetComponent<AudioSource>().clip = new AudioClip { length = OutroMusicSeconds };
					EngineHost.AnimationEvent(iceCrack, "AnimatorPlayMusic", 1f);
					EngineHost.AnimationEvent(iceCrack, "AnimatorStartCredits", 5f);
					break;
				default:
					Debug.LogError("Scene '" + scene + "' couldn't be loaded");
					return;
			}
			foreach (var script in EngineHost.Objects.SelectMany(go => go.GetComponents<MonoBehaviour>()))
				script.GetType().GetField("gameManagerPrefab", BindingFlags.Public | BindingFlags.Instance)?.SetValue(script, GameManagerPrefab);
		}

		static GameObject Root(string name, params Type[] scripts) => EngineHost.SceneObject(name, scripts);
		static GameObject Child(GameObject parent, string name, params Type[] scripts) => EngineHost.SceneObject(name, parent.transform, scripts);
		static GameObject MainCamera(params Type[] scripts)
		{
			var camera = EngineHost.SceneObject("Main Camera", typeof(Camera));
			camera.tag = "MainCamera";
			foreach (var t in scripts) camera.AddComponent(t);
			return camera;
		}
		static void Fader() => Root("ScreenFader", typeof(ScreenFaderController)).tag = "fader";
		// A resurrection dialog's clock (the runner's and the VS fight's): its clip (1 s at the speed ResurrectionClock gives
		// it) ends in AnimatorEndTime.
		static void Clock(GameObject dialog) =>
			Child(dialog, "clock", typeof(Animator), typeof(ResurrectionClock), typeof(ClipEvent)).GetComponent<ClipEvent>().message = "AnimatorEndTime";
		// A GUIManager button as the scene binds it: it calls method on trigger's first script; its collider is where the main
		// camera shows screen pixel x y. Not blank: it holds nothing else (TableSlider asks a tapped collider for a GetPrize).
		static GUIManager Button(GameObject trigger, string method, float x, float y)
		{
			var button = new GameObject(method);
			button.transform.SetParent(trigger.transform, false);
			button.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
			button.AddComponent<SpriteRenderer>();
			button.AddComponent<BoxCollider2D>();
			var manager = button.AddComponent<GUIManager>();
			manager.trigger = trigger;
			manager.MethodToCall = method;
			return manager;
		}
		// A cave button at world x y (screen pixel 640 + 72x, 360 + 72y), under parent or at the root; its collider a
		// trigger, which the dinos walk through.
		static GameObject CaveButton(GameObject parent, string name, float x, float y, Type script)
		{
			var button = parent ? Child(parent, name, script, typeof(BoxCollider2D)) : Root(name, script, typeof(BoxCollider2D));
			button.GetComponent<BoxCollider2D>().isTrigger = true;
			button.transform.position = new Vector3(x, y, 0);
			return button;
		}
		// The points bar (at the scene's root, or under parent) with its loading indicator: without one PointsManager
		// switches its own object off.
		static void PointsFields(GameObject parent)
		{
			var points = parent ? Child(parent, "PointsFieldsManager", typeof(PointsManager)) : Root("PointsFieldsManager", typeof(PointsManager));
			Child(points, "loading", typeof(LoadingIndicator));
		}
		// The rewarded ad's prefab: its RewardInfo shows the prize an ad has won.
		static GameObject RewardAdsPrefab()
		{
			var ads = EngineHost.Prefab("RewardAds", typeof(RewardAds));
			EngineHost.SceneObject("RewardInfo", ads.transform, typeof(RewardInfoScript)).SetActive(false);
			return ads;
		}
		// A slot machine egg: its cracked shell, shown when the lottery ends.
		static GameObject Egg(GameObject eggs)
		{
			var egg = Child(eggs, "egg");
			Child(Child(egg, "cracked", typeof(SpriteRenderer)), "shell", typeof(SpriteRenderer)).transform.parent.gameObject.SetActive(false);
			return egg;
		}

		// What the unwritten prefabs of a runner level hold: the level (Levels/LevelN, the same for every N) with its
		// spawners and patterns of platform blocks, bones and thorns (from level 19 a runner enemy and a pterodactyl too) and
		// the collection's find, the hero (HeroStates/HeroState1), and the pool's prefabs that the patterns name. A boss level
		// (every ninth) ends in a boss's VS trigger; level 19 is an escape, level 27 a chase.
		static void RunnerLevel(ObjectPool pool)
		{
			int number = GameManagerScript.CurrentLevelNumber;
			var block = EngineHost.Prefab("PlatformBlock", typeof(BoxCollider2D), typeof(PlatformEdgeScript), typeof(RecyclerScript));
			block.layer = GroundLayer;
			block.GetComponent<BoxCollider2D>().size = new Vector2(Constants.MiddlePlatformWidth, 1f);
			var edge = block.GetComponent<PlatformEdgeScript>();
			edge.spriteRenderer = Part(block, "Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			edge.SpriteTransform = edge.spriteRenderer.transform;
			var bonus = Pickup("Bonus", "BonusCollect", typeof(BonusCollectScript), typeof(SpriteRenderer), typeof(ParticleSystem));
			var bone = Pickup("Bone", "BoneCollect", typeof(BoneCollectScript), typeof(ParticleSystem));
			bone.GetComponent<BoneCollectScript>().bonusCollect = bonus;
			var thorns = Pickup("Thorns", "Thorns");
			var vsBoss = Pickup("VSTrigger", "Untagged", typeof(VSCollisionTrigger));
			vsBoss.GetComponent<VSCollisionTrigger>().isBoss = true;
			vsBoss.GetComponent<VSCollisionTrigger>().enemyType = number == 45 ? 11 : number / 9; // level 45's boss is the final boss
			var vsEnemy = Pickup("VSEnemyTrigger", "Untagged", typeof(VSCollisionTrigger));
			vsEnemy.GetComponent<VSCollisionTrigger>().enemyType = 6;
			var fx = EngineHost.Prefab("Fx", typeof(RecyclerScript), typeof(ParticleSystem));
			fx.GetComponent<RecyclerScript>().recycleType = RecyclerScript.RecycleType.Time_;
			// the collection's find (its nine sprites blank); a runner enemy, slower than the hero, that the hero's attack eats;
			// a pterodactyl, whose claws reach down to a standing hero
			var find = Pickup("Collection", "Untagged", typeof(CollectionCollect), typeof(SpriteRenderer));
			find.GetComponent<CollectionCollect>().Sprites = Enumerable.Range(0, 9).Select(i => new Sprite()).ToArray();
			var enemy = EngineHost.Prefab("EnemyRunner", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(EnemyRunnerController));
			Part(enemy, "GroundCheck").transform.localPosition = new Vector3(0f, -0.5f, 0f);
			enemy.GetComponent<EnemyRunnerController>().maxSpeed = 2f;
			StandsOnGround(enemy.GetComponent<EnemyRunnerController>());
			var ptero = Pickup("Pterodactyl", "Ptero", typeof(Rigidbody2D), typeof(Animator), typeof(PterodactylController));
			ptero.GetComponent<Rigidbody2D>().gravityScale = 0f;
			(ptero.GetComponent<BoxCollider2D>().size, ptero.GetComponent<BoxCollider2D>().offset) = (new Vector2(2f, 3f), new Vector2(0f, -1.5f));
			var eatFx = EngineHost.Prefab("EatEnemyEffect", typeof(SpriteRenderer), typeof(TypogenicText), typeof(EatEnemyScript));
			// the blood that EnemyRunnerController spawns is startupPools[5]
			pool.startupPools = new[] { block, bone, bonus, thorns, vsBoss, fx, vsEnemy, EngineHost.Prefab("ToughSkinFX"), find, enemy, ptero, eatFx }
				.Select(p => new ObjectPool.StartupPool { prefab = p }).ToArray();

			var level = EngineHost.Prefab("Level" + number, typeof(SpawnerManager), typeof(RandomObjectsSpawner));
			var spawner = level.GetComponent<SpawnerManager>();
			spawner.levelNo = number;
			spawner.randomPatternWidth = 0f;
			// from level 19 the stretch holds a runner enemy and a pterodactyl too, which flies at the height its script gives it (y 2.6)
			spawner.patternsArray = new[] { Pattern("Pattern", 14, new[] { (bone, 3f), (bone, 7f), (bone, 11f), (thorns, 17f) }
				.Concat(number >= 19 ? new[] { (enemy, 2f), (ptero, 34f) } : new (GameObject, float)[0]).ToArray()) };
			if (number >= 19) spawner.patternsArray[0].transform.Find("Pterodactyl").localPosition += Vector3.up * 5.1f;
			spawner.bonusPrefab = Pattern("PatternCollection", 14, (find, 11f));
			if (number % 9 == 0) spawner.finalBoss = Pattern("PatternBoss", 14, (vsBoss, 12f));
			// level 19 an escape from a chasing enemy, level 27 a chase after it
			if (number == 19 || number == 27) (spawner.initialGameState, spawner.chasingEnemy) = (number == 19 ? Model.GameStates.State_Escape : Model.GameStates.State_Chase, Chaser());
			// from level 10 (but for those two) an ordinary enemy's fight at x 120: the run resumed after it (from the start, its rage kept) is won before x 120
			if (number >= 10 && !spawner.chasingEnemy) (spawner.patternsEnemiesArray, spawner.minEnemiesDistance, spawner.maxEnemiesDistance) = (new[] { Pattern("PatternEnemy", 14, (vsEnemy, 7f)) }, 120f, 120f);
			level.GetComponent<RandomObjectsSpawner>().SpawnerObjectsArray = new List<SpawnerScript>();
			level.GetComponent<RandomObjectsSpawner>().platforms = new[] { 0, 1 }.Select(i =>
			{
				var platform = Part(level, "PlatformSpawner" + i, typeof(PlatformSpawnerScript)).GetComponent<PlatformSpawnerScript>();
				platform.transform.localPosition = new Vector3(0f, PlatformY, 0f);
				platform.leftElement = platform.middleElement = platform.rightElement = block;
				platform.spawnerManager = spawner;
				return platform;
			}).ToArray();
			EngineHost.Resource(Constants.LoadLevelsPath + number, level);

			var hero = EngineHost.Prefab("HeroState1", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator),
				typeof(PlatformerCharacter2D), typeof(Platformer2DUserControl), typeof(CharacterBehaviourScript));
			hero.tag = "Hero";
			Part(hero, "GroundCheck").transform.localPosition = new Vector3(0f, -0.5f, 0f);
			StandsOnGround(hero.GetComponent<PlatformerCharacter2D>());
			// the head's trigger eats while the attack's clip holds the jaws open; a crouch runs in the CrouchRun state
			var head = Part(hero, "HeroHead", typeof(BoxCollider2D));
			(head.tag, head.GetComponent<BoxCollider2D>().isTrigger, head.transform.localPosition) = ("HeroHead", true, new Vector3(0.7f, 0.4f, 0f));
			EngineHost.AnimatorClip(hero, "Attack", 0.5f, (0f, "setIsAttack", 1), (0.5f, "setIsAttack", 0));
			EngineHost.AnimatorState(hero, "Crouch", "CrouchRun");
			var character = hero.GetComponent<CharacterBehaviourScript>();
			character.BloodFx = character.ThornsFx = character.GeiserFx = character.BonesFx = character.BoneEatFx = character.LavaGeiserFx = fx;
			EngineHost.Resource(Constants.LoadHeroesPath + 1, hero);
		}
		// the layer of the platforms and the cave's floor, which a dino's ground check looks for
		const int GroundLayer = 8;
		static void StandsOnGround(Component dino) =>
			(dino is PlatformerCharacter2D ? typeof(PlatformerCharacter2D) : dino.GetType()).GetField("whatIsGround", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dino, (LayerMask)(1 << GroundLayer));
		// the top of the platforms is where the hero's feet stand at its start (Constants.heroStandardInitialPosition)
		const float PlatformY = -3.5f;
		// The chasing enemy of the escape and chase levels.
		static GameObject Chaser()
		{
			var chaser = EngineHost.Prefab("EnemyChasing", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(ParticleSystem), typeof(EnemyChasingController));
			Part(chaser, "GroundCheck").transform.localPosition = new Vector3(0f, -0.5f, 0f);
			StandsOnGround(chaser.GetComponent<EnemyChasingController>());
			return chaser;
		}
		static GameObject Pickup(string name, string tag, params Type[] scripts)
		{
			var pickup = EngineHost.Prefab(name, scripts);
			pickup.AddComponent<BoxCollider2D>().isTrigger = true;
			pickup.tag = tag;
			return pickup;
		}
		static GameObject Part(GameObject prefab, string name, params Type[] scripts)
		{
			var part = EngineHost.Prefab(name, scripts);
			part.transform.SetParent(prefab.transform, false);
			return part;
		}
		// A pattern: a platform of the given blocks, and the pool's prefabs standing on it at the given x.
		static GameObject Pattern(string name, int blocks, params (GameObject prefab, float x)[] items)
		{
			var pattern = EngineHost.Prefab(name);
			var platform = Part(pattern, "Platform", typeof(PlatformBlockGenerator));
			platform.transform.localPosition = new Vector3(0f, PlatformY, 0f);
			var generator = platform.GetComponent<PlatformBlockGenerator>();
			generator.length = blocks;
			generator.finalPlatform = true;
			generator.PlatfromEdgesType = PlatformBlockGenerator.edgeElements.none;
			for (int i = 0; i < blocks; i++)
				Part(platform, "PlatformBlock").transform.localPosition = new Vector3(i * Constants.MiddlePlatformWidth, 0f, 0f);
			foreach (var item in items)
				Part(pattern, item.prefab.name).transform.localPosition = new Vector3(item.x, PlatformY + 1f, 0f);
			return pattern;
		}

		// An achievement row prefab at a Resources path (the main menu's popup, the scores table): an icon a category,
		// the three bone medals and, under bar/GetPrize, the three blinks that AchievementRow and BlinksManager index by rank.
		// The prize button (GetPrize) takes the popup's row to the scores; in the table it and the "complete" mark start hidden.
		static void AchievementRowResource(string path, bool mainMenu)
		{
			var row = EngineHost.Prefab(path.Substring(path.LastIndexOf('/') + 1), typeof(AchievementRow)).GetComponent<AchievementRow>();
			row.icons = Enum.GetNames(typeof(Category)).Select(category => new Sprite()).ToArray();
			row.medal = Enumerable.Range(1, 3).Select(i => Child(row.gameObject, "medal" + i, typeof(BoneMedal)).GetComponent<BoneMedal>()).ToArray();
			var prize = Child(Child(row.gameObject, "bar"), "GetPrize", typeof(GetPrize)).GetComponent<GetPrize>();
			var blinks = Child(prize.gameObject, "blinks", typeof(BlinksManager)).GetComponent<BlinksManager>();
			blinks.blinks = Enumerable.Range(1, 3).Select(i => Child(blinks.gameObject, "blink" + i, typeof(ParticleSystem))).ToArray();
			prize.blinkMan = blinks;
			prize.isMainMenu = mainMenu;
			prize.gameObject.SetActive(mainMenu);
			row.transform.Find("bar/Complete").gameObject.SetActive(false);
			EngineHost.Resource(path, row.gameObject);
		}
		static T RowPrefab<T>(string name) where T : Component => EngineHost.Prefab(name, typeof(SpriteRenderer), typeof(T)).GetComponent<T>();
		// A cave dino stands on the floor (its ground check at its feet); its controller is off until the camera's Start has
		// picked the dino shown.
		static GameObject CaveDino(string name)
		{
			var dino = Root(name, typeof(PlatformerController2dCave));
			dino.transform.position = new Vector3(0, -2.5f, 0);
			var controller = dino.GetComponent<PlatformerController2dCave>();
			controller.enabled = false;
			Child(dino, "GroundCheck").transform.localPosition = new Vector3(0, -0.5f, 0);
			StandsOnGround(controller);
			return dino;
		}
		// A cave list: ListObject/ScrollView<kind>/ListContainer<kind> (tagged so) holds the generator; it waits left of
		// the screen until its tab brings it in. Its row prefab holds the row's script and, side by side, the info, buy for
		// meats and buy for money buttons that ScrollController tells apart by their places.
		static T CaveList<T>(GameObject lists, string kind, string row, Type rowScript) where T : MonoBehaviour
		{
			var container = Child(Child(lists, "ScrollView" + kind), "ListContainer" + kind, typeof(T));
			container.tag = "ListContainer" + kind;
			container.transform.localPosition = new Vector3(-40, 0, 0);
			var prefab = EngineHost.Prefab(row, rowScript, typeof(SpriteRenderer), typeof(Animator));
			prefab.GetComponent<SpriteRenderer>().sprite = new Sprite();
			EngineHost.SceneObject("showInfo", prefab.transform).transform.localPosition = new Vector3(-6, 0, 0);
			EngineHost.SceneObject("buyMeat", prefab.transform).transform.localPosition = new Vector3(3, 0, 0);
			EngineHost.SceneObject("buyMoney", prefab.transform).transform.localPosition = new Vector3(6, 0, 0);
			EngineHost.Resource("CaveScene/" + kind + "/" + row, prefab);
			return container.GetComponent<T>();
		}

		// A VS fighter's prefab: its attack and death clips tell GameVSController when they end.
		static GameObject Fighter(string name, bool isHero)
		{
			var fighter = EngineHost.Prefab(name, typeof(Animator), typeof(VSCharacterController));
			fighter.GetComponent<VSCharacterController>().isHero = isHero;
			EngineHost.AnimatorClip(fighter, "Attack1", 1f, "AnimatorAttackEnd");
			EngineHost.AnimatorClip(fighter, "Death", 1f, "AnimatorDeathEnd");
			return fighter;
		}
		static GameObject MiniGame(string name, Type script)
		{
			var game = Child(Root(name + "Container", typeof(Animator)), name, script);
			game.SetActive(false);
			return game;
		}
		// A quick-tap point: a row across the middle of the screen, 144 pixels apart; its Loading clip runs out in 5 s.
		static GameObject QuickTapPoint(GameObject game, int i)
		{
			var point = Child(game, "Point" + (i + 1), typeof(Animator), typeof(BoxCollider2D), typeof(ProgressCircleAnimator));
			point.tag = "Enemy";
			point.transform.position = new Vector3(2f * i - 6f, 0f);
			EngineHost.AnimatorClip(point, "Loading", 5f, "AnimatorFullProgress");
			return point;
		}
		// A game tutorial's prefab: its manager, the button that its demo waits for (at screen pixel 1072 108) and the demo's
		// enemy, each with its script where it has one; the rest (the demo dino, the finger, the texts) is blank.
		static GameObject GameTutorial(string button, Type buttonScript, string enemy, Type enemyScript)
		{
			var tutorial = EngineHost.Prefab("Tutorial" + button.Substring("Button".Length), typeof(TutorialManagerScript));
			var buttonObject = EngineHost.SceneObject(button, tutorial.transform.Find("Buttons"), new[] { typeof(Animator), buttonScript }.Where(t => t != null).ToArray());
			buttonObject.transform.localPosition = new Vector3(6f, -3.5f);
			tutorial.GetComponent<TutorialManagerScript>().buttonAnimator = buttonObject.GetComponent<Animator>();
			EngineHost.SceneObject(enemy, tutorial.transform.Find("SceneObjects/Enemy"), new[] { enemyScript }.Where(t => t != null).ToArray());
			return tutorial;
		}
	}
}
