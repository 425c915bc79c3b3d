/*
 * Controls a dinosaur that runs away and can be eaten by the hero. After each enable it waits
 * until its lead over the hero drops below 9 units, then runs with a wobbling speed and jumps on
 * JumpTrigger zones. It turns its floor collider off while airborne so it can rise through
 * platforms. A hero head contact while the hero is attacking kills it once: it plays a death
 * trigger, spawns blood and an eat effect attached to the camera, and calls collectMeats(20).
 */
using UnityEngine;
using System.Collections;

public class EnemyRunnerController : MonoBehaviour {

	public enum RunTypes{
		chasing=0,
		fleeing=1
	};
	public RunTypes RunType = RunTypes.fleeing;
	bool facingRight = true;
	public float maxSpeed = 10f;
	float jumpForce = 22f;
	bool oneWayPlatform;

	[SerializeField] private LayerMask whatIsGround;	// A mask determining what is ground to the character

	float groundedRadius = .02f; 
	public float moveSmoothTime = .3f;
	Transform groundCheck;

	/// <summary>
	/// Blocks Move in Update until startRun clears it.
	/// </summary>
	bool isWait = true;
	/// <summary>
	/// Cleared by cancelIsStarting 2 s after startRun; until then Move eases from a fixed 1.1
	/// rather than from the current move.
	/// </summary>
	bool isStarting = true;

	bool downTrigger = false;
	bool isKnocked = false;
	bool isDead = false;

	/// <summary>
	/// Read by Move only while knocked; without it a knocked enemy keeps its last move value.
	/// </summary>
	bool isHitSlow;

	protected float move;
	protected float moveVelocity;
	Animator anim;
	CircleCollider2D floorCollider;
	Camera mainCamera;
	float randomShift;

	Vector3 worldPosition;
	float heroDistance;
	GameObject hero;

	private bool bloodSpawned;
	/// <summary>
	/// Time of the last jump; JumpTrigger contacts within 0.5 s of it are ignored.
	/// </summary>
	float lastJump;
	PlatformerCharacter2D platformer;
	GameObject eatEnemyFx;

	public float animSpeedRate = 1f;

	public bool grounded {get; private set;}

	Vector2 velVector;

	// Use this for initialization
	void Awake(){
		groundCheck = transform.Find("GroundCheck");
		anim = GetComponent<Animator>();
		floorCollider = GetComponent<CircleCollider2D>();
		mainCamera = Camera.main;
		randomShift = UnityEngine.Random.Range(-2f, 2f);
		hero = GameObject.FindGameObjectWithTag("Hero");

		eatEnemyFx = ObjectPool.findPrefabByName("EatEnemyEffect");
	}

	void OnEnable(){
		Init();
	}

	void Init(){
		bloodSpawned = false;

		isDead = false;
		isWait = true;
		grounded = true;
		anim.SetBool("Ground", grounded);

		StartCoroutine(CheckHeroPos(0.2f));
	}

	void OnTriggerEnter2D(Collider2D coll){
		// Enter and Stay both run this check, so an attack that starts while the head is already
		// inside the trigger still kills. isDead and bloodSpawned keep the kill to once.
		if(!isDead && !bloodSpawned && coll.gameObject.tag == "HeroHead"){
			bool isAttack = GetPlatformer(coll).getIsAttack();
			if(isAttack){
				GetHit();
			}
		}else if(!isDead && coll.gameObject.tag == "JumpTrigger" && grounded && Time.time - lastJump > 0.5f){
			lastJump = Time.time;
			// grounded is cleared at once so further trigger calls fail the grounded test until
			// FixedUpdate checks the ground again.
			grounded = false;
			rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
		}
	}

	void GetHit(){
		isDead = true;
		bloodSpawned = true;
		Hit();

		Vector2 bloodPos = new Vector2(transform.position.x, transform.position.y) + UnityEngine.Random.insideUnitCircle;
		// Takes the prefab of startup pool entry 5 for the blood; both effects are parented to the
		// camera so they move with the view.
		var bloodObject = ObjectPool.instance.startupPools[5].prefab.Spawn(bloodPos);

		Vector2 eatEnemyFxPos = new Vector2(transform.position.x - 1f, transform.position.y + 2f);
		var eatFx = eatEnemyFx.Spawn(eatEnemyFxPos);

		eatFx.transform.parent = Camera.main.transform;
		GameManagerScript.Instance.heroGameState.collectMeats(20);

		bloodObject.transform.parent = Camera.main.transform;
		bloodObject.particleSystem.renderer.sortingLayerName = "Foreground";
		bloodObject.particleSystem.renderer.sortingOrder = 1000;
	}

	/// <summary>
	/// Every 0.05 s passes the ground flag to the animator, plus the vertical speed, or 0 when
	/// grounded. It loops until the object is disabled, which stops its coroutines.
	/// </summary>
	IEnumerator CheckStates(){
		while(true){
			yield return new WaitForSeconds(0.05f);
			anim.SetBool("Ground", grounded);
			if(!grounded){
				anim.SetFloat("vSpeed", rigidbody2D.velocity.y);
			}else{
				anim.SetFloat("vSpeed", 0f);	
			}
		}
	}

	void Update () {
		if(!isDead && !isWait)
			Move(1f, false);
	}

	void OnTriggerStay2D(Collider2D coll){
		if(coll.gameObject.tag == "HeroHead" && !bloodSpawned && !isDead){
			bool isAttack = GetPlatformer(coll).getIsAttack();
			if(isAttack)
				GetHit();
		}
	}

	/// <summary>
	/// Caches the PlatformerCharacter2D found in the parents of the first head collider; later
	/// calls return the cached one whatever collider is passed.
	/// </summary>
	PlatformerCharacter2D GetPlatformer(Collider2D coll){
		if(!platformer)
			platformer = coll.gameObject.GetComponentInParent<PlatformerCharacter2D>();

		return platformer;
	}

	void FixedUpdate () {

		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

		// Rising faster than 5 units/s counts as airborne even over ground. While airborne the
		// floor collider is off so the body can pass up through platforms, but falling faster than
		// 10 turns it back on so the body lands.
		if(!grounded || rigidbody2D.velocity.y > 5){
			oneWayPlatform = true;
			grounded = false;
		}else{
			oneWayPlatform = false;
		}
		if(rigidbody2D.velocity.y < -10f)
			oneWayPlatform = false;
		floorCollider.enabled = !oneWayPlatform;
	}

	public void startRun(){
		isWait = false;
		Invoke("cancelIsStarting", 2f);
		StartCoroutine(CheckStates());
	}

	public bool isDinoKnocked(){
		return isKnocked;
	}

	/// <summary>
	/// Knocks the enemy for 1.3 s; ResetKnocked then marks it dead and sets the animator's isDead
	/// flag.
	/// </summary>
	public void Hit(){
		anim.SetTrigger("Death_1");
		isKnocked = true;
		Invoke("ResetKnocked", 1.3f);
	}

	public void SetIsHitSlow(){
		isHitSlow = true;
	}
	
	void ResetKnocked(){
		isKnocked = false;
		isHitSlow = false;
		isDead = true;
		anim.SetBool("isDead", isDead);
	}

	public virtual void Move(float newMove, bool attack){
		// In the start window each call eases from 1.1, so no value carries over between calls.
		// Otherwise, while not knocked, move follows the target plus the same ±0.25 wobble as the
		// chasing enemy. When knocked and slowed it eases to 0.4; knocked without the slow flag,
		// move is left unchanged.
		if(isStarting){
			move = Mathf.SmoothDamp(1.1f, newMove, ref moveVelocity, moveSmoothTime);
		}else if(!isKnocked){
			float sinus = Mathf.Sin((Time.time + randomShift) * 1.5f) * 0.25f;
			newMove += sinus;
			move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);

		}else if(isHitSlow){
			move = Mathf.SmoothDamp(move, 0.4f, ref moveVelocity, moveSmoothTime);
		}
		// Velocity is written only on the ground, so in the air the body keeps the horizontal
		// speed it had at takeoff.
		if(grounded){
			anim.SetFloat("Speed", Mathf.Abs(move * animSpeedRate));
			velVector = rigidbody2D.velocity;
			velVector.x = move * maxSpeed;
			
			rigidbody2D.velocity = velVector;
		}
	}

	void cancelIsStarting(){
		isStarting = false;
	}

	/// <summary>
	/// Restarts itself every waitTime seconds (0.2 from Init) until the lead falls below 9; at
	/// enemy x 30 and hero x 22 the gap of 8 starts the run.
	/// </summary>
	IEnumerator CheckHeroPos(float waitTime){

		yield return new WaitForSeconds(waitTime);

		heroDistance = transform.position.x - hero.transform.position.x;
		
		if(heroDistance < 9f){
			startRun();
		}else{
			StartCoroutine(CheckHeroPos(waitTime));
		}
	}

}
