// The start: plays the Unity player's part for the game's scripts. It registers the scene loader (SceneLoader.cs),
// loads the first scene, steps frames and reads typed commands on standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public const int FramesPerCommand = 30;

		public static int Main(string[] args)
		{
			SceneLoader.Register();
			EngineHost.LoadScene(DinoRunner.Constants.GAME_SCENE_SPLASHSCREEN);
			EngineHost.Step(FramesPerCommand);
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				bool goOn = true;
				// as in Unity, an exception in what a button does is logged and the game goes on
				try { goOn = Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception e) { EngineHost.ReportException(e.InnerException ?? e); EngineHost.Step(FramesPerCommand); }
				if (!goOn) break;
			}
			return 0;
		}

		// One command; false ends the program.
		public static bool Run(string[] words)
		{
			string arg = string.Join(" ", words.Skip(1));
			switch (words[0])
			{
				case "frames": EngineHost.Step(int.Parse(arg)); return true;
				case "click": GUIController.Instance.ButtonClick(arg); break;
				case "call": Call(words[1], words[2], words.Length > 3 ? int.Parse(words[3]) : 0); break;
				case "hero": PrintHero(); return true;
				case "tap": EngineHost.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
				case "drag":
					var points = words.Skip(1).Select(float.Parse).Chunk(2).Select(p => new Vector2(p[0], p[1])).ToArray();
					if (points.Length == 2) EngineHost.Drag(points[0].x, points[0].y, points[1].x, points[1].y, FramesPerCommand / 2); else EngineHost.Drag(points);
					break;
				case "key": EngineHost.Key(Enum.Parse<KeyCode>(words[1], true), words.Length > 2 ? int.Parse(words[2]) : 1); break;
				case "load": EngineHost.LoadScene(arg); break;
				case "scene": if (words.Length > 1) PrintChildren(arg); else PrintScene(); return true;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + words[0]); return true;
			}
			EngineHost.Step(FramesPerCommand);
			return true;
		}

		// What a button bound in the scene (a GUIManager or a uGUI OnClick) does: the public method on a script of the object
		// (given N, the Nth active object of that name, as a list's rows are).
		static void Call(string objectName, string method, int n)
		{
			var target = (n == 0 ? GameObject.Find(objectName) : Named(objectName).ElementAt(n - 1)).GetComponents<MonoBehaviour>()
				.FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
			if (target == null) Console.WriteLine("no script on " + objectName + " has " + method + "()");
			else target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
		}

		static void PrintHero()
		{
			var manager = GameManagerScript.Instance;
			if (!manager) { Console.WriteLine("no GameManager yet"); return; }
			var hero = manager.heroGameState;
			Console.WriteLine("meats: " + hero.currentMeatsCollected + " (total " + hero.totalMeatsCollected + ", spent " + hero.meatsSpent + ")");
			var levels = manager.gameLevels.gameLevelsArray;
			var runs = levels.Select((l, i) => i).Where(i => i == 0 || levels[i].LevelStatus != levels[i - 1].LevelStatus)
				.Select(i => { int end = i; while (end + 1 < levels.Length && levels[end + 1].LevelStatus == levels[i].LevelStatus) end++;
					return (end > i ? (i + 1) + "-" + (end + 1) : "" + (i + 1)) + " " + levels[i].LevelStatus; });
			Console.WriteLine("levels: " + string.Join(", ", runs));
			Console.WriteLine("power-ups: double jump " + hero.doubleJumpState + " x" + hero.doubleJumpCount + ", tough skin " + hero.toughSkinState + " x" + hero.toughSkinCount
				+ ", time slow " + hero.timeSlowState + " x" + hero.timeSlowCount);
			Console.WriteLine("items: indestructibility " + hero.indestructibilityCount + ", super attack " + hero.superAttackCount + ", extra life " + hero.extraLifeCount + ", lots " + hero.lotsCount);
			Console.WriteLine("collection: " + hero.trophiesCollected + " found: " + string.Join(", ", Enumerable.Range(0, 9).Where(i => hero.collectionObject[i]).Select(i => (DinoRunner.Constants.collectionObjects)i)));
			Console.WriteLine("run: " + hero.currentState + ", lives " + hero.currentLifePoints + ", rage bar " + hero.rageBarValue.ToString("0") + ", run bar " + hero.runBarValue.ToString("0"));
			Console.WriteLine("abilities: magnet " + hero.magnetLevel + ", score booster " + hero.scoreBoosterLevel + ", vs power " + hero.vsPowerLevel
				+ ", fearless killer " + hero.fearlessKillerLevel + ", unbeatable sprinter " + hero.unbeatableSprinterLevel);
			Console.WriteLine("settings: music " + manager.settings.MusicVolume + ", effects " + manager.settings.EffectsVolume + ", vibrations " + manager.settings.VibrationsEnabled
				+ ", camera shake " + manager.settings.CameraShakeEnabled);
		}

		// The active objects of a name or path ("StoreManager/storeScroll/PackStoreRow(Clone)").
		static IEnumerable<GameObject> Named(string path)
		{
			int slash = path.LastIndexOf('/');
			var objects = slash < 0 ? EngineHost.Objects : GameObject.Find(path.Substring(0, slash)).transform.Cast<Transform>().Select(t => t.gameObject);
			return objects.Where(g => g.name == path.Substring(slash + 1) && g.activeInHierarchy);
		}

		// The active children of an object (a list's rows), numbered by name as call counts them, with their scripts and texts.
		static void PrintChildren(string path)
		{
			// looked up without GameObject.Find, which makes a blank object where none is
			string[] parts = path.Trim('/').Split('/');
			var found = EngineHost.Objects.Where(g => g.name == parts[0] && (parts.Length == 1 || g.transform.parent == null)).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
			foreach (string part in parts.Skip(1)) found = found?.transform.Cast<Transform>().FirstOrDefault(t => t.name == part)?.gameObject;
			if (found == null) { Console.WriteLine("no " + path + " in the scene"); return; }
			var children = found.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
			foreach (var go in children)
				Console.WriteLine("  " + go.name + " " + (children.Where(g => g.name == go.name).ToList().IndexOf(go) + 1) + ": "
					+ string.Join(", ", go.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name))
					+ string.Concat(go.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => " | " + t.text))
					+ string.Concat(go.GetComponentsInChildren<TypogenicText>().Select(t => " | " + t.Text)));
		}

		static void PrintScene()
		{
			Console.WriteLine("scene: " + Application.loadedLevelName);
			foreach (var go in EngineHost.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy))
				Console.WriteLine("  " + go.name + ": " + string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)));
		}
	}
}
