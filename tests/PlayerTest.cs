using System;
using System.IO;
using DinoRunner;
using UnityEngine;

namespace DinoRunner.Tests
{
	// The base of the tests that play the game from its start through the player (stubs/Player): a save folder of
	// their own, the player's scene loader, and the player's typed commands.
	public abstract class PlayerTest : IDisposable
	{
		protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "dino-player-" + Guid.NewGuid());

		protected PlayerTest()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
			EngineHost.Log = TextWriter.Null;
			Player.SceneLoader.Register();
		}

		public virtual void Dispose()
		{
			EngineHost.Reset();
			EngineHost.Log = Console.Out;
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
			if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
		}

		// Starts the game from its first scene (reading what is saved) and steps until the main menu has run its Start.
		protected static void StartToMainMenu()
		{
			EngineHost.Reset();
			EngineHost.LoadScene(Constants.GAME_SCENE_SPLASHSCREEN);
			for (int frame = 0; frame < 1000 && Application.loadedLevelName != Constants.GAME_SCENE_MAINMENU; frame++) EngineHost.Step();
			EngineHost.Step(5);
		}

		// One of the player's commands (README.md), e.g. "click Play" or "call GUICave AbilitiesButton".
		protected static void Run(string command) => Player.Program.Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));

		protected static HeroGameState Hero => GameManagerScript.Instance.heroGameState;
	}
}
