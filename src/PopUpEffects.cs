using UnityEngine;
using System.Collections;
using DinoRunner;

#region pop-up animation events
public class PopUpEffects:MonoBehaviour
{ 
		private bool shaked;						// The animation must shake the screen only one time
		private ParticleSystem poofEffect; 			// The animation must play a poof effect
		public float speed = 30f;

		private void OnEnable ()
		{
			// Getting the effect from the child object name
			poofEffect = transform.FindChild ("ExitPoof").GetComponent<ParticleSystem> ();
			poofEffect.Play ();
			GameManagerScript.Instance.PlayPauseSoundEffect (SoundNames.StoneTableStrike);
		}

		private void OnDisable ()
		{
			GameManagerScript.Instance.StopPauseSoundEffect ();
		}

		private void Update ()
		{
			// Simulating the particle
			poofEffect.Simulate (IndependentTime.deltaTime, true, false);
		}

		IEnumerator Broke (float delay)
		{
			float start = 0;// Reseting the counter
			while ((start += IndependentTime.deltaTime) < delay) {
				yield return 0;
			} // Counting the delay time
		}
}
#endregion
