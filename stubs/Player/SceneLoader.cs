// The player's scene loader: for each scene of the game (DinoRunner.Constants), the root objects and controlling
// scripts that the unwritten Unity scene holds. Everything those scripts look up then exists, blank.
using UnityEngine;

namespace Player
{
	public static class SceneLoader
	{
		public static void Register()
		{
			EngineHost.SceneLoader = Load;
		}

		public static void Load(string scene)
		{
			switch (scene)
			{
				default: Debug.LogError("Scene '" + scene + "' couldn't be loaded"); break;
			}
		}
	}
}
