/*
 * Animates the slot machine's egg row. While sound is on, Update waits until the audio source is
 * idle. PlayNextSound then plays a random clip 0.3 s later and moves to the next of five lottery
 * animations. endLottery maps the current animation to one egg and plays the matching crack
 * animation. stopAnimation and stopLottery switch off the sound loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;

public class lotteryController : MonoBehaviour {
	
	public GameObject particleSystem;
	public GameObject[] eggs;
	public GameObject ScreenFader;
	
	private Animator anim;
	private AudioController audioController;
	private bool sound;
	private float animationSpeed;
	private bool _wait;
	private int currentAnimation ;
	private Dictionary<int, string> animations = new Dictionary<int, string>();
	private Dictionary<int, string> crackAnimation = new Dictionary<int, string>();
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		audioController = GetComponent<AudioController>();
		sound = true;
		startLottery();
		animations.Add(0, "lottery_1");
		animations.Add(1, "lottery_2");
		animations.Add(2, "lottery_3");
		animations.Add(3, "lottery_4");
		animations.Add(4, "lottery_5");
		crackAnimation.Add(0, "cracked_1");
		crackAnimation.Add(1, "cracked_2");
		crackAnimation.Add(2, "cracked_3");
		crackAnimation.Add(3, "cracked_4");
		crackAnimation.Add(4, "cracked_5");

		// The lookup tables are filled before this check. When there is no lottery and no lots,
		// the animator is frozen, the three move effects are hidden and the sound loop stays off.
		if(GetComponentInParent<SlotMachineController>().isLotteryActive() || GameManagerScript.Instance.heroGameState.lotsCount > 0) {
			return;
		}
		anim.speed = 0;
		transform.Find("SlotMachineMoveEffect_left").gameObject.SetActive(false);
		transform.Find("SlotMachineMoveEffect_center").gameObject.SetActive(false);
		transform.Find("SlotMachineMoveEffect_right").gameObject.SetActive(false);
		sound = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(sound) {
			if(!audio.isPlaying && !_wait) {
				StartCoroutine(PlayNextSound(0.3f));
			}
		}
	}
		
	/// <summary>
	/// _wait stays set during the delay, so Update cannot start a second coroutine while the source
	/// is still silent.
	/// </summary>
	IEnumerator PlayNextSound(float wait) {
		_wait = true;
		yield return new WaitForSeconds(wait);
		// The speed is the reciprocal of the value playSound returns; a return of 2 gives animator
		// speed 0.5.
		anim.speed = (1 / audioController.playSound(audioController.getRandomSound()));
		playAnimation();
		_wait = false;
	}
	
	void startLottery () {
		anim.SetBool("stop", false);
	}
	
	/// <summary>
	/// Cycles 0 to 1 to 2 to 3 to 4 and back to 0, so the first call plays lottery_2.
	/// </summary>
	void playAnimation () {
		switch(currentAnimation) {
		case 0:
			anim.Play(animations[1], 0);
			currentAnimation = 1;
			break;
		case 1:
			anim.Play(animations[2], 0);
			currentAnimation = 2;
			break;
		case 2:
			anim.Play(animations[3], 0);
			currentAnimation = 3;
			break;
		case 3:
			anim.Play (animations[4], 0);
			currentAnimation = 4;
			break;
		case 4:
			anim.Play (animations[0], 0);
			currentAnimation = 0;
			break;
		}
	}

	/// <summary>
	/// Resets speed to 1 so the crack plays at normal rate. It then shows the chosen egg's first
	/// child, moves its first two sprites to the UI sorting layer and plays the crack for the
	/// current animation index.
	/// </summary>
	void crackEgg (int which) {
		anim.speed = 1;
		Transform eggTransform = eggs[which].transform.GetChild(0);
		eggTransform.gameObject.SetActive(true);
		anim.Play(crackAnimation[currentAnimation], 0);
 		eggTransform.gameObject.GetComponentsInChildren<SpriteRenderer>()[0].sortingLayerName = "UI";
		eggTransform.gameObject.GetComponentsInChildren<SpriteRenderer>()[1].sortingLayerName = "UI";
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.EggCrack);      
	}
	
	/// <summary>
	/// Maps the current animation to an egg: 0 to 0, 1 to 2, 2 to 0, 3 to 2, 4 to 1. For example,
	/// stopping on lottery_4 (index 3) cracks egg 2 with cracked_4.
	/// </summary>
	public void endLottery() {
		int whichEgg = 0;
		switch(currentAnimation) {
		case 0:
			whichEgg = 0;
			break;
		case 1:
			whichEgg = 2;
			break;
		case 2:
			whichEgg = 0;
			break;
		case 3:
			whichEgg = 2;
			break;
		case 4:
			whichEgg = 1;
			break;
		
		}
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Poof);
		particleSystem.SetActive(true);
		crackEgg(whichEgg);
	}
	
	public void stopAnimation() {
		sound = false;
	}
	
	/// <summary>
	/// Unlike stopAnimation, this also sets the animator's stop flag.
	/// </summary>
	public void stopLottery () {
		sound = false;
		anim.SetBool("stop", true);
	}
}
