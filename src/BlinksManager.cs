/*
 * Plays one blink particle effect, chosen by a 1-based number.
 */
using UnityEngine;

public class BlinksManager : MonoBehaviour {

	public GameObject[] blinks;

	public void Blink(int n){
		if(n <= 4)blinks[n-1].GetComponent<ParticleSystem>().Play();
	}
}
