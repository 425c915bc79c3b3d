/*
 * Enemy pterodactyl that flies left at a fixed speed, swoops toward the hero when close, then
 * flies away up and to the left. A coroutine polls the horizontal distance to the object tagged
 * "Hero" every 0.1 s. Update applies the motion for whichever flag is set. Init runs from Awake
 * and OnEnable, resetting height and flags so a reused object starts over.
 */
using UnityEngine;
using System.Collections;

public class PterodactylController : MonoBehaviour {

	Rigidbody2D rigBody;

	private float maxSpeed = 4f;
	private float smoothTime = 0.3f;

	private bool isFlightLeft;
	private bool isAttack;
	private bool isFliesAway;

	Camera mainCamera;
		 
	Animator anim;

	private float heroDistance;

	private Transform heroTransform;

	private float basePos;

	private Vector3 velocity = Vector3.zero;

	private bool isSoundPlayed;

	void Awake () {
		anim = GetComponent<Animator>();
		mainCamera = Camera.main;
		rigBody = rigidbody2D;
		heroTransform = GameObject.FindGameObjectWithTag("Hero").transform;
		Init();
	}

	void OnEnable()
	{
		Init();
	}

	void Update(){
		if (isFlightLeft) {
			rigBody.velocity = new Vector2 (-maxSpeed, rigBody.velocity.y);
		}
				
		if (isAttack) {
			// Eases toward a point 3 units ahead of and 1 above the hero; once the bird is lower
			// than 2 above the hero, the fly-away starts.
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(heroTransform.position.x+3f, heroTransform.position.y+1f), ref velocity, smoothTime);
			if(transform.position.y<heroTransform.position.y+2f){EndAttack();}
		}
		
		if (isFliesAway) {
			rigBody.velocity = new Vector2(-maxSpeed, maxSpeed);
		}
	}


	private void Init(){
		transform.position = new Vector3 (transform.position.x, 2.6f);
		isFlightLeft = true;
		isAttack = false;
		isFliesAway = false;
		isSoundPlayed = false;
		StartCoroutine(CheckHeroPos(0.1f));
	}

	private IEnumerator CheckHeroPos(float waitTime){
		yield return new WaitForSeconds(waitTime);
		heroDistance = transform.position.x - heroTransform.position.x;
		// The first check under 24 units only plays the sound, so even at distance 5 the attack
		// begins one poll later. Starting the attack ends polling.
		if (heroDistance < 24f && !isSoundPlayed) {
			playAttackSound();
			StartCoroutine(CheckHeroPos(waitTime));
		} else if (heroDistance < 7f && !isAttack && !isFliesAway) {
			startAttack();
		} else {
			StartCoroutine(CheckHeroPos(waitTime));
		}

	}

	private void startAttack(){
		isAttack = true;
		isFlightLeft = false;
		basePos = gameObject.transform.position.y;
		anim.SetTrigger ("Attack");
	}

	private IEnumerator DelayAttack(float wait){
		yield return new WaitForSeconds (wait);
		anim.SetTrigger ("Attack");
	}

	private void EndAttack(){
		isAttack = false;
		isFliesAway = true;
	}

	public void AnimatorEndAttack()
	{
	}

	void BackToBasePose()
	{
		Debug.Log("BackToBasePose");
		// Returns to 2 units above the height recorded at attack start and tilts to -20 degrees.
		iTween.MoveTo(gameObject, iTween.Hash("y", basePos+2, "time", 1f, "easetype", "easeOutQuad"));
		iTween.RotateTo (gameObject, iTween.Hash ("z", -20f, "time", 0.1f, "easetype", "easeOutQuad"));
	}

	private void playAttackSound(){
		isSoundPlayed = true;
		GameManagerScript.Instance.PlaySoundEffect (DinoRunner.SoundNames.PteroStart);
	}
}
