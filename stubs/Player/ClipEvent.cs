// The player's stand-in for an animation clip that the unwritten scene plays on an Animator whose time runs while the
// game is paused (a dialog's clock): each time its object is enabled the clip plays from its start, and when it ends
// (its length divided by the Animator's speed, in unscaled time) its event sends the message to the object's scripts.
using UnityEngine;

namespace Player
{
	public class ClipEvent : MonoBehaviour
	{
		public string message;
		public float length = 1f;
		float played;

		void OnEnable()
		{
			played = 0f;
		}

		void Update()
		{
			if (played < 0f) return;
			played += Time.unscaledDeltaTime * GetComponent<Animator>().speed;
			if (played < length) return;
			played = -1f;
			SendMessage(message);
		}
	}
}
