/*
 * Plays the intro. It makes sure a game manager exists, keeps the screen awake until
 * endSplashScreen, and shakes the camera each frame. endSplashScreen sets introAnimationFinished,
 * the flag SplashScreenBinariesManager polls before leaving for the main menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashScreenController : MonoBehaviour {
	
	private GameManagerScript gameManager;
	
	public GameObject gameManagerPrefab;
	public bool introAnimationFinished;
	
	//private vars
	private Transform camTransform;
	
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1f;
	// How long the object should shake for.
	public float shake ;

	
private bool makeShake;
	
	Vector3 originalPos;
	
	void Awake() {
		if(!GameManagerScript.Instance) {
			Instantiate(gameManagerPrefab);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Use this for initialization
	void Start () {
		camTransform = Camera.main.transform;
		originalPos = camTransform.localPosition;
		gameManager = GameManagerScript.Instance;
		makeShake = true;
	}
	
	// Update is called once per frame
	void Update () {
		// While shake is positive, the camera jitters within shakeAmount and shake drains by
		// IndependentTime.deltaTime times decreaseFactor. After that a 0.03 jitter continues for
		// as long as the setting is on.
		if(makeShake && GameManagerScript.Instance.settings.CameraShakeEnabled) {
			if(shake > 0) {
			camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
			shake -= IndependentTime.deltaTime * decreaseFactor;
		}else {
			camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * 0.03f;
		}
		}
		
	}
	
	/// <summary>
	/// Duration 0.05, amplitude 0.15, decay 0.1: at a decay factor of 0.1, the 0.05 budget lasts
	/// about 0.5 s of independent time.
	/// </summary>
	public void shortShakeScreen() {
		Shake(new float[3] {0.05f, 0.15f, 0.1f});
	}
	
	public void vibrateDevice() {
		gameManager.Vibrate();
	}
	
	public void endSplashScreen() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		introAnimationFinished = true;
	}
	
	/// <summary>
	/// The array is read in the order duration, amplitude, decay factor; makeShake turns the effect
	/// back on.
	/// </summary>
	private void Shake(IList<float> array) {
		shake = array[0];
		shakeAmount = array[1];
		decreaseFactor = array[2];
		makeShake = true;
	}
	
	public void AnimatorPlayMusic() {
		GetComponent<AudioSource>().volume = gameManager.settings.MusicVolume;
		GetComponent<AudioSource>().Play();
	}
	
}
