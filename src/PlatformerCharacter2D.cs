/*
 * Drives a 2D dinosaur hero's physics, animator and sounds from input. FixedUpdate works out each
 * physics step whether the hero counts as grounded. It also decides whether the floor collider is
 * switched off so the hero can pass through one-way platforms, clamps vertical speed and feeds the
 * animator. Move then reads that grounded and oneWayPlatform state to set horizontal velocity,
 * crouching, jumps and attacks. AutoRoar and Blink are coroutines that restart themselves; they
 * start in Awake, are restarted by ResetState on enable and are stopped by Dead.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class PlatformerCharacter2D : MonoBehaviour {
	/// <summary>
	/// Horizontal speed scale: Move sets x velocity to move * maxSpeed, so full input 1 gives 10
	/// units/s, or 15 while SuperSpeed is on.
	/// </summary>
	[SerializeField] float maxSpeed = 10f;
	public float jumpForce = 44f;
	/// <summary>
	/// Input scale while crouching, applied before smoothing: input 1 becomes 0.5.
	/// </summary>
	float crouchSpeed = .5f;
	/// <summary>
	/// Picks the roar sound in AutoRoar by comparing against Constants.CharaterState.Normal.
	/// </summary>
	public int heroState = 1;
	[SerializeField]protected bool airControl;
	[SerializeField] LayerMask whatIsGround;
	/// <summary>
	/// When true, FixedUpdate disables floorCollider and Move refuses ground jumps.
	/// </summary>
	private bool oneWayPlatform;
	Transform groundCheck;
	/// <summary>
	/// Set for 0.2 s by setDownTrigger when down is pressed while grounded; while set, FixedUpdate
	/// drops the hero through the floor.
	/// </summary>
	bool downTrigger;
	float groundedRadius = .02f;

	bool isKnocked;
	bool isHitSlow;

	Transform ceilingCheck;
	float ceilingRadius = .01f;
	float move;
	float moveVelocity;
	public float moveSmoothTime = 0.3f;
	public float roarFrequency = 15;
	Rigidbody2D rigBody;
	protected Animator anim;
	/// <summary>
	/// Vertical limits: falling is clamped to -22, and rising above 18 scales the whole velocity by
	/// 0.7 each physics step.
	/// </summary>
	private float maxVelocityY = 18;
	private float minVelocityY = -22;
	CircleCollider2D floorCollider;
	bool isAttack;
	bool isCrouch;

	public bool isSwamp;
	public bool isLava;
	/// <summary>
	/// In a swamp, input is halved and applied directly, bypassing SmoothDamp.
	/// </summary>
	private float swampFactor = 0.5f;

	/// <summary>
	/// Cleared by a ground jump and restored 0.11 s later by resetJump, so a second ground jump
	/// cannot start within that window.
	/// </summary>
	private bool jumpReset = true;

	/// <summary>
	/// Set once the air jump is used and cleared on landing, allowing one extra jump per time in
	/// the air.
	/// </summary>
	private bool doubleJump;
	private bool doubleJumpEnabled;

	private HeroGameState heroGameState;
	private GameManagerScript gameManagerScript;

	/// <summary>
	/// Alternates between the two swamp step sounds.
	/// </summary>
	private bool isFirstStep;

	public ParticleSystem DoubleJumpFx;

	Vector2 velVector;

	public bool grounded { get; private set; }
	
	/// <summary>
	/// Coroutines are started by name so that the StopCoroutine(string) calls in Dead and
	/// ResetState can stop them.
	/// </summary>
	void Awake() {
		groundCheck = transform.Find("GroundCheck");
		ceilingCheck = transform.Find("dino_upper_body/dino_head/CeilingCheck");
		
		anim = GetComponent<Animator>();
		floorCollider=GetComponent<CircleCollider2D>();
		rigBody = rigidbody2D;
		
		StartCoroutine("AutoRoar");
		StartCoroutine("Blink");

		// When no effect is assigned, it falls back to GroundCheck/DoubleJumpPoofFx, then to
		// GroundCheck/RunDustEffect.
		if (!DoubleJumpFx)
		{
			if (transform.Find("GroundCheck/DoubleJumpPoofFx"))
			{
				DoubleJumpFx = transform.Find("GroundCheck/DoubleJumpPoofFx").gameObject.GetComponent<ParticleSystem>();
			}
			else
			{
				DoubleJumpFx = transform.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
			}
		}
	}

	void Start()
	{
		// Requires the GameManagerScript singleton to exist by Start; Move's double jump uses the
		// cached reference.
		gameManagerScript = GameManagerScript.Instance;
		heroGameState = gameManagerScript.heroGameState;
	}
	
	public void SetDoubleJump(bool value) {
		doubleJumpEnabled = value;
	}
	
	Vector2 rigidBodySpeedLimit = new Vector2();
	
	protected void FixedUpdate()
	{
		// During the down trigger and above y = -2, the hero is treated as airborne and the floor
		// collider goes off, so it drops through the platform.
		if (downTrigger && transform.position.y > -2) {
			grounded = false;
			oneWayPlatform = true;
		} else {
			grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);
			// Rising faster than 5 counts as airborne even over ground, keeping the collider off
			// while passing up through a platform.
			if (grounded == false || rigBody.velocity.y > 5) {
				oneWayPlatform = true;
				grounded = false;
			} else {
				oneWayPlatform = false;
			}
		}
		// Falling faster than 10 turns the collider back on mid-air. For example, velocity y = -12
		// sets oneWayPlatform false, so the hero lands on the next surface.
		if (rigBody.velocity.y < -10) {
			oneWayPlatform = false;
		}
		if (rigBody.velocity.y < minVelocityY) {
			rigidBodySpeedLimit.x = rigBody.velocity.x;
			rigidBodySpeedLimit.y = minVelocityY;
			rigBody.velocity = rigidBodySpeedLimit;
		}
		if (grounded == false) {
			isSwamp = false;
		}
		floorCollider.enabled = !oneWayPlatform;
		// Scales both axes: velocity (4, 20) becomes (2.8, 14).
		if(rigBody.velocity.y>maxVelocityY)
			rigBody.velocity*=0.7f;
		if(grounded)
			anim.SetFloat("vSpeed", 0);
		else
			anim.SetFloat("vSpeed", rigBody.velocity.y);
		anim.SetBool("Ground", grounded);
	}
	
	void OnEnable()
	{
		ResetState();
	}

	
	public bool getIsAttack() {
		return isAttack;
	}
	/// <summary>
	/// 0 clears the attack flag, 1 sets it and plays the jaw snap, and any other value is ignored.
	/// </summary>
	public void setIsAttack(int value) {
		switch (value) {
		case 0: isAttack=false; break;
		case 1: isAttack=true;GameManagerScript.Instance.PlayDinoSound(SoundNames.JawSnap);  break;
		}
	}
	
	public void Hit()
	{
		// don't play a hit reaction if the hero is already hit

		if (!isKnocked && grounded)
		{
			anim.SetTrigger("Hit2");
			isKnocked = true;
			Invoke("ResetKnocked", 1.3f);
		}
	}

	public void Dead()
	{
		StopCoroutine("AutoRoar");
		StopCoroutine("Blink");

		anim.SetBool("Death", true);
	}

	public void SetIsHitSlow()
	{
		isHitSlow = true;
	}
	
	void ResetKnocked()
	{
		isKnocked = false;
		isHitSlow = false;
	}


	/// <summary>
	/// Knocked input is ignored; with isHitSlow also set, move eases toward 0.4 instead. Otherwise
	/// crouch halves the input and swamp halves it again without smoothing. Tutorial mode applies
	/// the input as given.
	/// </summary>
	public void Move(float newMove, bool crouch, bool jump, bool attack, bool down ,bool isTutorial=false)
	{
		if (!isKnocked)
		{
			newMove = crouch ? newMove * crouchSpeed : newMove;
			if (!isTutorial)
			{
				move = isSwamp ? newMove * swampFactor : Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
			}
			else
			{
				move = newMove;
			}
			// Pressing down on the ground starts the fall-through timer and cancels crouching.
			if (down && grounded) {
				setDownTrigger(true);
				crouch = false;
			}
			isCrouch = crouch;
			anim.SetBool("Crouch", crouch);
		}
		else if (isHitSlow)
		{
			move = Mathf.SmoothDamp(move, 0.4f, ref moveVelocity, moveSmoothTime);
		}
		
		// Only x is replaced; y keeps the physics result.
		if (grounded || airControl)
		{
			anim.SetFloat("Speed", Mathf.Abs(move));
			velVector = rigBody.velocity;
			velVector.x = move * maxSpeed;
			rigBody.velocity = velVector;
		}
		if (grounded && jump && !oneWayPlatform && !isKnocked && jumpReset)
		{
			jumpReset = false;
			DoubleJumpFx.Play();
			StartCoroutine(resetJump(0.11f));
			anim.SetTrigger("Jump");
			anim.SetBool("Ground", false);

			if (isSwamp == true) {
				rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
			} else {
				rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
			}
			
		}
		
		
		if (doubleJumpEnabled)
		{
			// On the call that does a ground jump, grounded is still true, so the air jump cannot
			// fire in the same call.
			if (!grounded && jump && !doubleJump && !isKnocked)
			{
				rigidbody2D.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
				
				doubleJump = true;
				DoubleJumpFx.Play();
				gameManagerScript.PlayDinoSound(SoundNames.DinoJump);
			}
			if (grounded)
			{
				doubleJump = false;
			}
		}
		
		if (attack == true && !isKnocked)
		{			
			anim.SetTrigger("Attack");
		}
	}
	
	private IEnumerator resetJump(float time) {
		yield return new WaitForSeconds(time);
		jumpReset = true;
	}


	private void setDownTrigger(bool value) {
		if (value == true) {
			// Repeated presses while active do not extend the 0.2 s timer.
			if (!downTrigger) {
				downTrigger = true;
				Invoke("cancelDownTrigger", 0.2f);
			}
		} else {
			downTrigger = false;
		}
	}
	
	private void cancelDownTrigger() {
		downTrigger = false;
	}
	
	private IEnumerator AutoRoar()
	{
		yield return new WaitForSeconds(roarFrequency);
		
		switch(heroState)
		{
		case Constants.CharaterState.Normal:
			GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoS1Roar_1);
			break;
		default:
			GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoRoar);
			break;
		}
		anim.SetTrigger("Roar");
		
		// Starts a fresh copy by name so StopCoroutine("AutoRoar") can stop the chain; Blink
		// repeats the same way.
		StartCoroutine("AutoRoar");
	}
	
	public void SetIsSwamp(bool value)
	{
		isSwamp = value;
	}

	public void SetIsLava(bool value)
	{
		isLava = value;
	}

	public void EndChase()
	{
		isHitSlow = true;
	}
	
	public void ChaseKill()
	{
	}
	
	public void LyingDead()
	{
		anim.SetTrigger("Hit2");
		isHitSlow = true;
	}

	private float blinkTime = 5;
	private IEnumerator Blink()
	{
		yield return new WaitForSeconds(blinkTime);		
		
		if(GameManagerScript.Instance.heroGameState.currentState==HeroGameState.HeroStates.alive)
			anim.SetTrigger("Blink");
		
		StartCoroutine("Blink");
	}
	
	#region Animator Event methods
	/// <summary>
	/// Animation event: after the step sound it clears the swamp and lava flags, so they must be
	/// set again before the next step to keep swamp sounds.
	/// </summary>
	public void AnimatorStepSound()
	{
		if (!isSwamp) {
			GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoStep); } else {
			GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1);
		}

		SetIsSwamp(false);
		SetIsLava(false);
	}

	public void AnimatorStepSwampSound()
	{
		if (isSwamp && !isLava) {
			if (isFirstStep) {
				GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1); isFirstStep = !isFirstStep;
		} else {
				GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2); isFirstStep = !isFirstStep;
			}
				SetIsSwamp(false);
			SetIsLava(false);
		} else if (isSwamp && isLava) {
			if (isFirstStep) {
				GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_1); isFirstStep = !isFirstStep;
			} else {
				GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoSwampStep_2); isFirstStep = !isFirstStep;
			}
			SetIsSwamp(false);
			SetIsLava(false);
		}
	}
	
	public void AnimatorRoarSound()
	{
	}
	
	public void ResetState()
	{
		anim.SetBool("Death", false);
		
		anim.Play("Idle", 0);
		anim.Play("IdleAttack", 1);
		
		isKnocked = false;
		
		SetIsSwamp(false);
		SetIsLava(false);

		maxSpeed = 10;
		
		// Stopping before restarting leaves one chain of each coroutine after Awake and OnEnable
		// have both run.
		StopCoroutine("AutoRoar");
		StopCoroutine("Blink");
		StartCoroutine("AutoRoar");
		StartCoroutine("Blink");
	}
	#endregion

	public void SuperSpeed(bool on){
		if (on) {
			maxSpeed = 15;
		} else {
			maxSpeed = 10;
		}
	}
}
