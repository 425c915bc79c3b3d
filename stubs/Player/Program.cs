// The start: plays the Unity player's part for the game's scripts. It registers the scene loader (SceneLoader.cs),
// loads the first scene, steps frames and reads typed commands on standard input, one a line (see README.md).
using System;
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
				if (!Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) break;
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
				case "tap": EngineHost.Tap(float.Parse(words[1]), float.Parse(words[2])); break;
				case "key": EngineHost.Key(Enum.Parse<KeyCode>(arg, true)); break;
				case "load": EngineHost.LoadScene(arg); break;
				case "scene": PrintScene(); return true;
				case "quit": return false;
				default: Console.WriteLine("unknown command: " + words[0]); return true;
			}
			EngineHost.Step(FramesPerCommand);
			return true;
		}

		static void PrintScene()
		{
			Console.WriteLine("scene: " + Application.loadedLevelName);
			foreach (var go in EngineHost.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy))
				Console.WriteLine("  " + go.name + ": " + string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)));
		}
	}
}
