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

		static GameObject gameManagerPrefab;

		// The GameManager prefab: kept outside the scene; the controllers instantiate it when there's no manager yet.
		public static GameObject GameManagerPrefab => gameManagerPrefab ?? (gameManagerPrefab = EngineHost.Prefab("GameManager",
			typeof(GameManagerScript), typeof(AchievementData), typeof(GoogleAnalyticsV3)));

		public static void Register()
		{
			EngineHost.SceneLoader = Load;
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
					Child(menu, "PointsFieldsManager", typeof(PointsManager));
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
					AchievementRowResource("Scores/achievement_row_main_menu");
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
					// the clock's clip (1 s at the speed ResurrectionClock gives it) ends in AnimatorEndTime
					Child(resurrection, "clock", typeof(Animator), typeof(ResurrectionClock), typeof(ClipEvent)).GetComponent<ClipEvent>().message = "AnimatorEndTime";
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
					RunnerLevel(pool);
					Root("Facebook", typeof(FacebookManager));
					break;
				case Constants.GAME_SCENE_VS:
					MainCamera(typeof(GameVSController), typeof(DinoIAP), typeof(VSDifficultLevel));
					Root("GUI");
					Root("Background", typeof(BackgroundMenuController));
					Root("BtnVSPower", typeof(VSPowerController));
					Root("WinText", typeof(WinTextController));
					Root("Blood", typeof(BloodController));
					Fader();
					break;
				case Constants.GAME_SCENE_CAVE:
					MainCamera(typeof(CaveManager), typeof(CaveCameraScript));
					Root("GUICave", typeof(GUICave));
					Root("PointsFieldsManager", typeof(PointsManager));
					Root("IAP", typeof(DinoIAP));
					Fader();
					break;
				case Constants.GAME_SCENE_STORE:
					MainCamera();
					var store = Root("StoreManager", typeof(Shop.StoreManager)).GetComponent<Shop.StoreManager>();
					// the lists' rows are copies of these row prefabs
					store.storeScroll = Child(store.gameObject, "storeScroll", typeof(StoreScrollView));
					store.storeScroll.GetComponent<StoreScrollView>().prefab = RowPrefab<PackStoreRow>("PackStoreRow");
					store.storeScroll.GetComponent<StoreScrollView>().secondPrefab = RowPrefab<SingleStoreRow>("SingleStoreRow");
					store.meatScroll = Child(store.gameObject, "meatScroll", typeof(MeatScrollView));
					store.meatScroll.GetComponent<MeatScrollView>().prefab = RowPrefab<SingleStoreRow>("MeatStoreRow");
					store.socialScroll = Child(store.gameObject, "socialScroll", typeof(SocialScrollView));
					store.socialScroll.GetComponent<SocialScrollView>().prefab = RowPrefab<SocialRow>("SocialRow");
					var storePoints = Root("PointsFieldsManager", typeof(PointsManager));
					Child(storePoints, "loading", typeof(LoadingIndicator));
					new GameObject("GUI"); // looked up by FacebookManager.Logged; the store's holds no main-menu controller
					Root("IAP", typeof(DinoIAP));
					Root("Facebook", typeof(FacebookManager));
					Fader();
					break;
				case Constants.GAME_SCENE_SCORES:
					MainCamera();
					Root("Scores", typeof(ScoreController), typeof(ScoreGUI), typeof(TableSlider));
					Root("Highscores", typeof(HighscoreTableGenerator));
					Root("Leaderboard", typeof(LeaderboardTableGenerator));
					Root("Achievements", typeof(AchievementsTableGenerator));
					Root("PointsFieldsManager", typeof(PointsManager));
					Root("IAP", typeof(DinoIAP));
					Root("Facebook", typeof(FacebookManager));
					Fader();
					break;
				case Constants.GAME_SCENE_SLOTMACHINE:
					MainCamera();
					var slot = Root("SlotMachine", typeof(BoxCollider2D), typeof(SlotMachineController), typeof(ScreenTap));
					Child(slot, "IAP", typeof(DinoIAP));
					Child(slot, "PointsFieldsManager", typeof(PointsManager));
					Fader();
					break;
				case Constants.GAME_SCENE_TUTORIALS:
					MainCamera(typeof(TutorialsSceneManager));
					Fader();
					break;
				case Constants.GAME_SCENE_INTRO:
					MainCamera(typeof(IntroGameController), typeof(CameraShaker));
					var intro = Root("Intro", typeof(AnimationIntroController), typeof(Animator), typeof(AudioSource));
					EngineHost.AnimationEvent(intro, "endAnimation", IntroAnimationSeconds);
					Fader();
					break;
				case Constants.GAME_SCENE_OUTRO:
					var outro = MainCamera(typeof(OutroGameController));
					Child(outro, "ScreenFader", typeof(ScreenFaderController)).tag = "fader";
					Root("IceCrack", typeof(IceCrackController), typeof(AudioSource));
					Root("CreditsObject", typeof(CreditsController));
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

		// What the unwritten prefabs of a runner level hold: the level (Levels/LevelN, the same for every N) with its
		// spawners and patterns of platform blocks, bones and thorns, the hero (HeroStates/HeroState1), and the pool's
		// prefabs that the patterns name. A boss level (every ninth) ends in a boss's VS trigger.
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
			vsBoss.GetComponent<VSCollisionTrigger>().enemyType = number / 9;
			pool.startupPools = new[] { block, bone, bonus, thorns, vsBoss, EngineHost.Prefab("ToughSkinFX") }.Select(p => new ObjectPool.StartupPool { prefab = p }).ToArray();

			var level = EngineHost.Prefab("Level" + number, typeof(SpawnerManager), typeof(RandomObjectsSpawner));
			var spawner = level.GetComponent<SpawnerManager>();
			spawner.levelNo = number;
			spawner.randomPatternWidth = 0f;
			spawner.patternsArray = new[] { Pattern("Pattern", 14, (bone, 3f), (bone, 7f), (bone, 11f), (thorns, 17f)) };
			if (number % 9 == 0) spawner.finalBoss = Pattern("PatternBoss", 14, (vsBoss, 12f));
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
			typeof(PlatformerCharacter2D).GetField("whatIsGround", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hero.GetComponent<PlatformerCharacter2D>(), (LayerMask)(1 << GroundLayer));
			var character = hero.GetComponent<CharacterBehaviourScript>();
			var fx = EngineHost.Prefab("Fx", typeof(RecyclerScript));
			fx.GetComponent<RecyclerScript>().recycleType = RecyclerScript.RecycleType.Time_;
			character.BloodFx = character.ThornsFx = character.GeiserFx = character.BonesFx = character.BoneEatFx = character.LavaGeiserFx = fx;
			EngineHost.Resource(Constants.LoadHeroesPath + 1, hero);
		}
		const int GroundLayer = 8;
		// the top of the platforms is where the hero's feet stand at its start (Constants.heroStandardInitialPosition)
		const float PlatformY = -3.5f;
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
		static void AchievementRowResource(string path)
		{
			var row = EngineHost.Prefab(path.Substring(path.LastIndexOf('/') + 1), typeof(AchievementRow)).GetComponent<AchievementRow>();
			row.icons = Enum.GetNames(typeof(Category)).Select(category => new Sprite()).ToArray();
			row.medal = Enumerable.Range(1, 3).Select(i => Child(row.gameObject, "medal" + i, typeof(BoneMedal)).GetComponent<BoneMedal>()).ToArray();
			var blinks = Child(Child(Child(row.gameObject, "bar"), "GetPrize"), "blinks", typeof(BlinksManager)).GetComponent<BlinksManager>();
			blinks.blinks = Enumerable.Range(1, 3).Select(i => Child(blinks.gameObject, "blink" + i, typeof(ParticleSystem))).ToArray();
			EngineHost.Resource(path, row.gameObject);
		}
		static T RowPrefab<T>(string name) where T : Component => EngineHost.Prefab(name, typeof(SpriteRenderer), typeof(T)).GetComponent<T>();
	}
}
