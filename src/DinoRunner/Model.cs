/*
 * Holds one static game mode value that any script can read or set.
 */
using UnityEngine;

namespace DinoRunner {
	public class Model : MonoBehaviour {
		public enum GameStates{
			State_Standard = 0,
			State_VS = 1,
			State_Chase = 2,
			State_Escape = 3,
			State_Inactive = 4
		}

		public static GameStates GAME_STATE = GameStates.State_Standard;
	}
}
