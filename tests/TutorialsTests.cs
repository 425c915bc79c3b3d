/*
 * Drives the tutorials slider, the intro and the outro from the main menu: each test sends
 * scripted taps and clicks through Run, advances the engine with EngineHost.Step, then inspects
 * scene objects, static game state and saved level data. Shown, FingerShown and MediaPanelOpen
 * read the live scene, so they only work after the matching scene has loaded. SceneLoops inspects
 * the engine's coroutine list by reflection. Dispose puts the static current level back to 1 so
 * later tests do not inherit it.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using DinoRunner;
using UnityEngine;
using Xunit;

namespace DinoRunner.Tests
{
	// The tutorials scene, the intro, the outro and its credits, played from the main menu through the player.
	public class TutorialsTests : PlayerTest
	{
		/// <summary>
		/// Screen points for the slider's left and right arrows and the back button; TutorialButton
		/// is the demo's own button for the slow, crouch and immortality demos, which have no named
		/// button.
		/// </summary>
		const string Left = "tap 100 360", Right = "tap 1180 360", Back = "tap 100 648", TutorialButton = "tap 1072 108";

		/// <summary>
		/// The shown demo is the first grandchild of TutorialsSlide1, because the slide's container
		/// holds only one instantiated demo (the arrows test asserts a child count of 1).
		/// </summary>
		static GameObject Shown => GameObject.Find("TutorialsSlider/TutorialsSlide1").transform.GetChild(0).GetChild(0).gameObject;
		/// <summary>
		/// The finger hint is active while a demo waits for its press.
		/// </summary>
		static bool FingerShown => Shown.transform.Find("Buttons/FingerObject").GetChild(0).gameObject.activeSelf;
		/// <summary>
		/// MenuStart must also be hidden, so the menu reopened on its media panel rather than its
		/// start menu.
		/// </summary>
		static bool MediaPanelOpen => GameObject.Find("GUI").transform.Find("MediaButtons").gameObject.activeSelf
			&& !GameObject.Find("GUI").transform.Find("MenuStart").gameObject.activeSelf;

		// How many of the demo's scene loops (startScene) the engine runs for its tutorial manager.
		static int SceneLoops(TutorialManagerScript manager)
		{
			// Instance fields on each Coroutine and a static field on the runtime type are read
			// with the same flags.
			const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
			var coroutines = (IEnumerable)typeof(Coroutine).Assembly.GetType("UnityEngine.Runtime").GetField("coroutines", flags).GetValue(null);
			// The root's type name is matched by substring; a count of 1 means a restarted demo
			// did not stack a second loop.
			return coroutines.Cast<Coroutine>().Count(c => typeof(Coroutine).GetField("owner", flags).GetValue(c) == (object)manager
				&& typeof(Coroutine).GetField("root", flags).GetValue(c).GetType().Name.Contains("startScene"));
		}

		public override void Dispose()
		{
			// The level number is static, so it must be reset before the base teardown.
			GameManagerScript.CurrentLevelNumber = 1;
			base.Dispose();
		}

		static void OpenFromMedia(string button)
		{
			// The media panel must be opened before any of its buttons can be clicked; the 90
			// steps let the target scene load.
			Run("click MediaButton");
			Run("click " + button);
			EngineHost.Step(90);
		}

		[Theory]
		[InlineData(0, "TutorialSlow", TutorialButton)]
		[InlineData(1, "TutorialJump", "click ButtonJump")]
		[InlineData(2, "TutorialCrouch", TutorialButton)]
		[InlineData(3, "TutorialAttack", "click ButtonAttack")]
		[InlineData(4, "TutorialImmortality", TutorialButton)]
		public void AGameTutorialsDemoWaitsForItsButtonAndGoesOn(int rightArrows, string tutorial, string press)
		{
			StartToMainMenu();
			OpenFromMedia("m_TutorialsButton");
			// Each right arrow moves one demo on, so 0 arrows shows the slow demo and 4 shows the
			// immortality demo.
			for (int i = 0; i < rightArrows; i++) Run(Right);
			EngineHost.Step(90);
			// The demo is an instantiated prefab, hence the (Clone) suffix.
			Assert.Equal(tutorial + "(Clone)", Shown.name);
			Assert.True(FingerShown);

			Run(press);
			// The finger is hidden within the press itself, with no frames stepped.
			Assert.False(FingerShown);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Theory]
		[InlineData(3, "ButtonJump")]
		[InlineData(5, "ButtonAttack")]
		public void ALevelsTutorialShowsOnceIsSavedAndTheRunStartsAfterIt(int level, string button)
		{
			StartToMainMenu();
			// Completes the levels before the one under test, e.g. level 3 completes indexes 0 and
			// 1, and saves so the reload in StartToMainMenu keeps them.
			for (int i = 0; i < level - 1; i++) GameManagerScript.Instance.gameLevels.gameLevelsArray[i].LevelStatus = LevelStatuses.Completed;
			GameManagerScript.Instance.SaveGame();
			for (int run = 0; run < 2; run++)
			{
				Run("click Play");
				Run("click Stage_1");
				Run("click Level_1_" + level);
				EngineHost.Step(120);
				Assert.Equal(Constants.GAME_SCENE_RUN, Application.loadedLevelName);
				var tutorial = Object.FindObjectOfType<TutorialManagerScript>();
				// The tutorial exists only on the first pass; on the second pass the saved
				// tutorialShowed flag suppresses it.
				Assert.Equal(run == 0, tutorial != null);
				if (tutorial)
				{
					// The runner is not spawned while the tutorial waits for its button.
					Assert.Null(Object.FindObjectOfType<CharacterBehaviourScript>());
					Run("click " + button);
					EngineHost.Step(120);
					Assert.False(tutorial.gameObject.activeSelf);
				}
				Assert.NotNull(Object.FindObjectOfType<CharacterBehaviourScript>());
				Assert.IsType<RunnerGameController>(GUIController.Instance);
				StartToMainMenu();
				// Checked after a menu reload, so the flag comes from saved data.
				Assert.True(GameManagerScript.Instance.gameLevels.gameLevelsArray[level - 1].tutorialShowed);
			}
		}

		[Fact]
		public void TheDemoDinoRunsOnAfterItsButtonAndTheDemoStartsOver()
		{
			StartToMainMenu();
			OpenFromMedia("m_TutorialsButton");
			Run(Right);
			EngineHost.Step(60);
			var dino = Shown.GetComponentInChildren<TutorialCharacterPlatformController>().transform;
			// The start position is taken after 60 steps, once the jump demo is in place.
			float start = dino.localPosition.x;

			Run("click ButtonJump");
			// The dino moves within the click itself.
			Assert.True(dino.localPosition.x > start);
			EngineHost.Step(120);
			Assert.Equal(start, dino.localPosition.x, 0.05f); // back at the start, where one frame's run stops it
			Assert.True(FingerShown);
			// After the restart, exactly one startScene loop must be running.
			Assert.Equal(1, SceneLoops(Shown.GetComponent<TutorialManagerScript>()));
		}

		[Theory]
		[InlineData("m_TutorialsButton", 5)]
		[InlineData("m_TutorialsVsButton", 5)]
		public void TheArrowsStopAtBothEndsAndBackReturnsToTheMenu(string button, int count)
		{
			StartToMainMenu();
			OpenFromMedia(button);
			var first = Shown;
			Run(Left);
			// A left arrow on the first slide keeps the same object, and the arrow is dimmed to
			// alpha 0.6.
			Assert.Same(first, Shown);
			Assert.Equal(0.6f, GameObject.Find("LeftArrow").GetComponent<SpriteRenderer>().color.a);

			// From slide 1, count - 1 right arrows reach the last slide; one more right arrow must
			// change nothing.
			for (int i = 1; i < count; i++) Run(Right);
			var last = Shown;
			Assert.NotSame(first, last);
			Run(Right);
			Assert.Same(last, Shown);
			Assert.Equal(0.6f, GameObject.Find("RightArrow").GetComponent<SpriteRenderer>().color.a);
			Assert.Equal(1, GameObject.Find("TutorialsSlider/TutorialsSlide1").transform.GetChild(0).childCount);

			Run(Back);
			EngineHost.Step(60);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void BackAfterTheSlowDemoLeavesNormalTime()
		{
			StartToMainMenu();
			OpenFromMedia("m_TutorialsButton");
			Run(TutorialButton);
			// The slow demo halves the time scale; leaving through Back must restore 1.
			Assert.Equal(0.5f, Time.timeScale);
			Run(Back);
			EngineHost.Step(60);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
		}

		[Theory]
		[InlineData(false, false, Constants.GAME_SCENE_RUN)]
		[InlineData(true, true, Constants.GAME_SCENE_MAINMENU)]
		public void TheIntroPlaysItsStepsAndGoesOnWhereItWasOpened(bool fromMedia, bool vibrations, string next)
		{
			StartToMainMenu();
			GameManagerScript.Instance.settings.VibrationsEnabled = vibrations;
			if (fromMedia) OpenFromMedia("m_IntroButton");
			else { Run("click Play"); Run("click Stage_1"); Run("click Level_1_1"); EngineHost.Step(90); }
			Assert.Equal(Constants.GAME_SCENE_INTRO, Application.loadedLevelName);
			var camera = Camera.main.transform;
			bool shook = false;
			// shook latches if the camera is off the origin in any of the 240 frames.
			for (int frame = 0; frame < 240; frame++) { EngineHost.Step(); shook |= camera.localPosition != Vector3.zero; }
			Assert.True(shook);
			Assert.True(GameObject.Find("Egg").transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
			Assert.True(GameObject.Find("HatchedDino").transform.GetChild(0).GetComponent<Animator>().enabled);
			Assert.Empty(EngineHost.Exceptions);

			EngineHost.Step(600);
			// Seven vibrations when enabled, none when disabled.
			Assert.Equal(vibrations ? 7 : 0, EngineHost.Vibrations);
			Assert.Equal(next, Application.loadedLevelName);
			// Only an intro opened from the media panel returns to that panel.
			if (fromMedia) Assert.True(MediaPanelOpen);
		}

		// The intro's first roar shakes the screen (camera shake on) for its two seconds up to the next roar, its shake decaying
		// at its own rate.
		[Fact]
		public void TheIntrosRoarShakesTheScreenUntilTheNextRoar()
		{
			StartToMainMenu();
			OpenFromMedia("m_IntroButton");
			var camera = Camera.main.transform;
			// Waits up to 300 frames for the first shake offset.
			for (int frame = 0; frame < 300 && camera.localPosition == Vector3.zero; frame++) EngineHost.Step();
			int shaking = 0;
			for (int frame = 0; frame < 100; frame++) { EngineHost.Step(); if (camera.localPosition != Vector3.zero) shaking++; }
			// Every one of the next 100 frames must still be shaking.
			Assert.Equal(100, shaking);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheOutroIsRefusedUntilEveryLevelIsComplete(bool allComplete)
		{
			StartToMainMenu();
			if (allComplete)
			{
				foreach (var level in GameManagerScript.Instance.gameLevels.gameLevelsArray) level.LevelStatus = LevelStatuses.Completed;
				GameManagerScript.Instance.SaveGame();
				// Reloading the menu lets the outro button pick up its unlocked sprite.
				StartToMainMenu();
			}
			var outroButton = GameObject.Find("GUI").transform.Find("MediaButtons").GetChild(1).GetComponent<SpriteRenderer>();
			Assert.Equal(!allComplete, outroButton.sprite.name == "outroDisable");

			OpenFromMedia("m_OutroButton");
			// A refused outro leaves the main menu loaded.
			Assert.Equal(allComplete ? Constants.GAME_SCENE_OUTRO : Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheOutroShowsTheCreditsAndReturnsToTheMenusMediaPanel(bool skip)
		{
			StartToMainMenu();
			GameManagerScript.Instance.previouslyLoadedScene = Constants.GAME_SCENE_MAINMENU;
			// Sets the state the media panel would leave, so the outro returns to the menu's media
			// panel.
			GameManagerScript.Instance.isMediaOpened = true;
			Run("load " + Constants.GAME_SCENE_OUTRO);
			EngineHost.Step(300);
			var about = GameObject.Find("CreditsObject").transform.Find("AboutText").GetComponent<ScreenRelativePosition>();
			Assert.True(about.gameObject.activeInHierarchy);
			float margin = about.horizontalMargin;
			EngineHost.Step(30);
			// A growing margin shows the credits text moving.
			Assert.True(about.horizontalMargin > margin);

			if (skip) Run("click BtnSkip");
			else
			{
				// 78 seconds at 60 steps a second, then a further 6 seconds, before the outro
				// leaves by itself.
				EngineHost.Step(60 * 78);
				Assert.Equal(0.8f, GameObject.Find("ToBeContinuedText").GetComponent<TypogenicText>().ColorTopLeft.a);
				Assert.Equal(Constants.GAME_SCENE_OUTRO, Application.loadedLevelName);
				EngineHost.Step(60 * 6);
			}
			EngineHost.Step(60);
			Assert.Equal(Constants.GAME_SCENE_MAINMENU, Application.loadedLevelName);
			Assert.True(MediaPanelOpen);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
