/*
 * Plays sound clips through the object's AudioSource at the saved effects volume, and picks random
 * clips without repeating the previous pick.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {


	#region Fields
	public AudioClip[] audioClip;
	private int currentClip=-1;
	#endregion


#region Instance methods

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public float playSound(AudioClip clip,  ulong delay = 0){
		audio.clip = clip;
		audio.Play (delay);
		// After a random pick of index 1, the reported length is 60% of the clip, so a 2 s clip
		// returns 1.2 s.
		if (currentClip == 1)
			return (clip.length*0.6f);
		return clip.length;

	}

	public AudioClip getRandomSound(){
		int random;
		do {
			random = UnityEngine.Random.Range(0, audioClip.Length);
		} while (currentClip == random && audioClip.Length > 1);

		currentClip = random;
		
		return audioClip[currentClip];
		}



	#endregion
}
