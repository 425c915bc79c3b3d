/*
 * Drives a running dinosaur by setting its horizontal rigidbody velocity each physics step from a
 * wobbling target speed and a speed cap, and passes ground state and speeds to the animator.
 * Public methods called by other scripts set the cap, scale, position and trigger mode. Most of
 * them also start a timed coroutine that later changes speed, fires animation triggers or
 * deactivates the object. In escaping mode a coroutine watches the horizontal gap to the hero and,
 * at the right gap, triggers an attack and ends the game through the GUI controller.
 */
using UnityEngine;
using System.Collections;

public class EnemyChasingController : MonoBehaviour {

	public enum TriggerModes {
		none = 0,
		escaping = 1,
		chasing = 2
	}
	/// <summary>
	/// ChaseEnd and CutScene set this to escaping; only that mode makes CheckHeroPos act.
	/// </summary>
	TriggerModes triggerMode = TriggerModes.none;

	[SerializeField] private LayerMask whatIsGround;
	Transform groundCheck;

	float move;

	float moveVelocity;
	Animator anim;
	CircleCollider2D floorCollider;
	Camera mainCamera;

	float randomShift;

	Vector3 worldPosition;
	float distToHero;
	GameObject hero;
	ParticleSystem dustSystem;

	public float maxSpeed = 10f;
	float groundedRadius = .02f; 

	/// <summary>
	/// Makes sure the kill animation on a dead hero fires once per enable; OnEnable clears it.
	/// </summary>
	bool isCollideHero = false;
	/// <summary>
	/// Set by SlowToWin; the next hero collision clears it instead of cutting the speed cap.
	/// </summary>
	bool winMode = false;

	public float moveSmoothTime = .3f;

	public float animSpeedRate = 1f;
	
	public bool grounded { get; private set; }

	Vector2 velVector;


	// Use this for initialization
	void Awake(){

		hero = GameObject.FindGameObjectWithTag("Hero");
		anim = GetComponent<Animator>();
		groundCheck = transform.Find("GroundCheck");
		mainCamera = Camera.main;

		dustSystem = GetComponentInChildren<ParticleSystem>();
	}

	/// <summary>
	/// Target speed passed to Move each physics step; CheckObstaclePos sets it to zero and OnEnable
	/// restores it to 1.
	/// </summary>
	float speed = 1;

	/// <summary>
	/// Resets per-run state so a reused object starts upright, still and running. randomShift gives
	/// each enemy its own phase of the speed wobble in Move.
	/// </summary>
	void OnEnable(){
		randomShift = UnityEngine.Random.Range(-2f, 2f);
		transform.localEulerAngles = Vector3.zero;
		rigidbody2D.angularVelocity = 0;

		speed = 1;
		rigidbody2D.velocity = Vector2.zero;
		anim.SetBool("Stop", false);
		if(dustSystem)
			dustSystem.enableEmission = true;

		isCollideHero = false;
	}


	void FixedUpdate () {

		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

		anim.SetBool("Ground", grounded);
		Move(speed);


		anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
		anim.SetFloat("Speed", move);
	}

	void OnCollisionEnter2D(Collision2D coll){

		if(coll.gameObject.tag == "Hero"){

			//last moments of chasing
			if(GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.dead && !isCollideHero){
				isCollideHero = true;
				coll.gameObject.GetComponent<CharacterBehaviourScript>().chaseKillAnim();
			}else if(winMode){
				winMode = false;
			}else{
				// Each ordinary bump with the hero cuts the cap by 10%: 10.1 becomes about 9.09,
				// then 8.18.
				maxSpeed *= 0.9f;
			}
		}
	}

	public void Move(float newMove){
		// Adds a wobble of ±0.25 with a period of about 4.2 s (2π/1.5), so a target of 1 swings
		// between 0.75 and 1.25 before SmoothDamp eases move toward it.
		float sinus = Mathf.Sin((Time.time + randomShift) * 1.5f) * 0.25f;
		newMove += sinus;
		move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);

		// Only x is replaced (move times cap), so gravity and any vertical motion still act.
		velVector = rigidbody2D.velocity;
		velVector.x = move * maxSpeed;

		rigidbody2D.velocity = velVector;
	}


	IEnumerator CheckHeroPos(){

		distToHero = hero.transform.position.x - transform.position.x;

		// A gap between 6 and 6.5 triggers the attack; at 6 or less the check stops without
		// acting, and the none and chasing modes do nothing.
		switch(triggerMode){
		case TriggerModes.none:
			break;
		case TriggerModes.chasing:
			break;
		case TriggerModes.escaping:
			if((distToHero) > 6.5f){
				// Waits one frame and starts a fresh coroutine, so the watch goes on while the gap
				// stays above 6.5.
				yield return 0;
				StartCoroutine(CheckHeroPos());
			}else if((distToHero) > 6f){
				yield return 0;
				anim.SetTrigger("Attack");
				StartCoroutine(PersecuteHero());
			}
			break;
		}
	}


	/// <summary>
	/// After the delay the enemy stops for good: cap and target go to zero, it roars, dust stops,
	/// and the camera follow gets a 2.5 s delay and the hero as target.
	/// </summary>
	IEnumerator CheckObstaclePos(float wait){
		yield return new WaitForSeconds(wait);
		 	maxSpeed = 0;
		 	speed = 0;

		anim.SetFloat("Speed", 0);
		anim.SetTrigger("Roar");
		anim.SetBool("Stop", true);
		dustSystem.enableEmission = false;
		Camera.main.GetComponent<Camera2DFollow>().DelayCameraFollowTarget(2.5f, Camera2DFollow.FollowTarget.HERO);

	}


	/// <summary>
	/// Needs a scene object named GUI with a RunnerGameController; it sets time speed to 0.1 and
	/// then calls GameOver.
	/// </summary>
	IEnumerator PersecuteHero(){
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("GUI").GetComponent<RunnerGameController>().setTimeSpeed(0.1f);
		GameObject.Find("GUI").GetComponent<RunnerGameController>().GameOver(0.1f, true);
	}


	public void Slow(){
		maxSpeed = 8f;
		StartCoroutine(SlowToZero());
	}

	/// <summary>
	/// Turns off kinematic so collisions push it again, and lowers the cap to 6.
	/// </summary>
	public void SlowToWin(){
		rigidbody2D.isKinematic = false;
		maxSpeed = 6f;
		winMode = true;
	}

	/// <summary>
	/// Steps the cap from the 8 set by Slow to 6 after 2 s and to 0 after another 1 s, then
	/// deactivates 2 s later, 5 s in all.
	/// </summary>
	IEnumerator SlowToZero(){
		yield return new WaitForSeconds(2f);
		maxSpeed = 6f;
		yield return new WaitForSeconds(1f);
		maxSpeed = 0;
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}

	public void ChaseEnd(){
		// Cancels any pending slow-down or run coroutine before reactivating, so an old timer
		// cannot later deactivate or slow the enemy.
		StopAllCoroutines();
		rigidbody2D.isKinematic = false;
		gameObject.SetActive(true);
		maxSpeed = 14f;
		triggerMode = TriggerModes.escaping;
		
		StartCoroutine(CheckHeroPos());
	}

	public void CutScene(int id){
		switch(id){
		case 1:
			StopAllCoroutines();
			gameObject.SetActive(true);
			maxSpeed = 9.5f;
			triggerMode = TriggerModes.escaping;
			StartCoroutine(CheckObstaclePos(4f));
			break;
		}
	}

	/// <summary>
	/// The escaping variant uses a fixed 0.25 scale; the chasing variant's scale shrinks as the
	/// level number rises.
	/// </summary>
	public void ResetState(bool escapingEnemy = false){
		rigidbody2D.isKinematic = false;
		StopAllCoroutines();
		gameObject.SetActive(true);
		if(escapingEnemy){
			transform.localScale = new Vector3(0.25f, 0.25f, 1f);
			transform.position = DinoRunner.Constants.enemyEscapingInitialPosition;
			maxSpeed = 10f;
		}else{
			transform.localScale = new Vector3(GetChasingHeroScale(), GetChasingHeroScale(), 1f);
			transform.position = DinoRunner.Constants.enemyChasingInitialPosition;
			maxSpeed = 10.1f;
		}
	}

	/// <summary>
	/// Level 9 gives 0.5, 10 to 18 give 0.42, 19 to 27 give 0.35, 28 to 36 give 0.31, and 37 and
	/// above give 0.25.
	/// </summary>
	private float GetChasingHeroScale(){
		if(GameManagerScript.CurrentLevelNumber < 10){
			return 0.5f;
		}else if(GameManagerScript.CurrentLevelNumber < 19){
			return 0.42f;
		}else if(GameManagerScript.CurrentLevelNumber < 28){
			return 0.35f;
		}else if(GameManagerScript.CurrentLevelNumber < 37){
			return 0.31f;
		}else {
			return 0.25f;
		}
	}

	public void RunFast(){
		StartCoroutine(Run());
	}

	/// <summary>
	/// Kinematic makes the body ignore collision forces while the velocity set in Move still moves
	/// it; the cap rises to 12, 13 and then 17 over 1 s, and the object deactivates 3 s later.
	/// </summary>
	IEnumerator Run(){
		rigidbody2D.isKinematic = true;
		maxSpeed = 12f;
		yield return new WaitForSeconds(0.5f);
		maxSpeed = 13f;
		yield return new WaitForSeconds(0.5f);
		maxSpeed = 17f;
		yield return new WaitForSeconds(3f);
		gameObject.SetActive(false);
	}


}
