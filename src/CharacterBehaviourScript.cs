/*
 * Handles the hero's physical encounters in the runner. Stone collisions and trigger entries for
 * hazards, pickups, geysers, pterosaurs and a boss trigger play effects, and most of them pass the
 * other object's tag to HeroGameState.GetHit. Blood, the Hit1 animation on stones and tunnels, and
 * swamp or lava slowdowns apply only when hitsToAvoid is zero or less and indestructibility is
 * off. Update ends the game when the hero falls below y = -10, scales run dust with speed, and
 * reports distance while alive. Restart and resurrect move the hero to a start position for the
 * current game state.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class CharacterBehaviourScript : MonoBehaviour 
{
	ParticleSystem dustSystem;
	public GameObject BloodFx;
	public GameObject ThornsFx;
	public GameObject GeiserFx;
	public GameObject BonesFx;
	public GameObject BoneEatFx;
	public GameObject LavaGeiserFx;
	float emisionRate;
	float speed;
	Animator anim;
	RunnerGameController runnerGameController;
	public HeroGameState heroGameState;
	float lastPositionX;
	PlatformerCharacter2D platformerCharacter2D;
	
	float shakeTime;
	float shakeAmount;
	
	GameObject lastTrigger;
	float lastSwampHitTime;
	
	void Start () 
	{
		runnerGameController = FindObjectOfType<RunnerGameController>();
		heroGameState = GameManagerScript.Instance.heroGameState;
		platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
		dustSystem = transform.Find("GroundCheck/RunDustEffect").gameObject.GetComponent<ParticleSystem>();
		anim = GetComponent<Animator>();
		dustSystem.enableEmission = false;
		lastPositionX = transform.position.x;
		
		// Shake values are chosen per hero state. Normal and Fire share the same values, and other
		// states keep zero.
		switch(platformerCharacter2D.heroState)
		{
		case Constants.CharaterState.Normal:
			shakeTime = 0.05f;
			shakeAmount = 0.3f;
			break;
		case Constants.CharaterState.Fire:
			shakeTime = 0.05f;
			shakeAmount = 0.3f;
			break;
		case Constants.CharaterState.Poisoned:
			shakeTime = 0.03f;
			shakeAmount = 0.1f;
			break;
		case Constants.CharaterState.Bighead:
			shakeTime = 0.04f;
			shakeAmount = 0.15f;
			break;
		case Constants.CharaterState.Bumblebee:
			shakeTime = 0.05f;
			shakeAmount = 0.2f;
			break;
		}
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.CompareTag("Stone"))
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.StoneHit);
			GameManagerScript.Instance.PlayHitStoneSound(SoundNames.DinoHit1);		
			
			coll.gameObject.GetComponent<StoneScript>().Explode();
			// The check runs before GetHit, so it sees the state as it was before this hit is
			// counted.
			if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
			{
				anim.SetTrigger("Hit1");
				RandomBlood(coll.contacts[0].point);
			}
			heroGameState.GetHit (coll.gameObject.tag);
		}
		else if(coll.gameObject.CompareTag("LavaStone"))
		{			
			coll.gameObject.GetComponent<StoneScript>().Explode();
			if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
			{
				anim.SetTrigger("Hit1");
				RandomBlood(coll.contacts[0].point);
			}
			heroGameState.GetHit(coll.gameObject.tag);
		}
	}
	
	void RandomBlood(Vector2 contactPosition)
	{
		// The first splash lands within one unit of the contact point.
		Vector2 firstPosition = contactPosition + Random.insideUnitCircle;
		GameObject blood = BloodFx.Spawn(firstPosition);
		blood.transform.parent = Camera.main.transform;
		
		Vector2 secondPosition = firstPosition;
		// Random-walks the second splash until it is at least 2 units from the first. Each step is
		// at most one unit, so this takes at least two steps. Both splashes are parented to the
		// camera.
		do{
			secondPosition += Random.insideUnitCircle;
		}while(Vector2.Distance(secondPosition, firstPosition) < 2); 
		
		blood = BloodFx.Spawn(secondPosition);
		blood.transform.parent = Camera.main.transform;
	}
	
	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.CompareTag("Thorns") || other.CompareTag("PoisonedBushes"))
		{
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BushHit);
			
			ThornsFx.Spawn(other.transform.position);
			// Entering the same object twice in a row spawns the effect again but counts as a hit
			// only once.
			if(other.gameObject != lastTrigger)
			{
				if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
				{
					RandomBlood(other.transform.position);
				}
				heroGameState.GetHit(other.tag);
			}
		}
		else if(other.CompareTag("Swamp") && Time.time - lastSwampHitTime > 1)
		{
			heroGameState.GetHit(other.tag);
			lastSwampHitTime = Time.time;
		}
		else if(other.CompareTag("Lava") && Time.time - lastSwampHitTime > 1)
		{
			// The effect is placed at the hazard's x and at the higher of the hero's and the
			// hazard's y.
			Vector3 position = transform.position;
			position.x = other.transform.position.x;
			position.y = Mathf.Max(position.y, other.transform.position.y);
			
			LavaGeiserFx.Spawn(position);
			heroGameState.GetHit(other.tag);
			lastSwampHitTime = Time.time;
		}
		else if(other.CompareTag("BoneCollect"))
		{
			other.GetComponentInChildren<BoneCollectScript>().EatAnim();
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.BoneEat);
			BoneEatFx.Spawn(other.transform.position);
			// The meat is counted first, then the pickup tag goes to GetHit like any other tag.
			heroGameState.collectMeats(1);
			heroGameState.GetHit(other.tag);
		}
		else if(other.CompareTag("BonusCollect"))
		{
			other.GetComponentInChildren<BonusCollectScript>().Eat();
			BoneEatFx.Spawn(other.transform.position);
		}
		else if(other.CompareTag("Geiser"))
		{
			Vector3 position = transform.position;
			position.x = other.transform.position.x;
			position.y = Mathf.Max(position.y, other.transform.position.y);
			
			GeiserFx.Spawn(position);
			// Clearing Ground and pushing up 400 units in y launch the hero on every entry. Only
			// the hit itself is skipped for a repeated geyser.
			anim.SetBool("Ground", false);
			rigidbody2D.AddForce(new Vector2(0, 400));
			
			if(other.gameObject != lastTrigger)
			{
				heroGameState.GetHit(other.tag);
			}
		}
		else if(other.CompareTag("LavaGeiser"))
		{
			Vector3 position = transform.position;
			position.x = other.transform.position.x;
			position.y = Mathf.Max(position.y, other.transform.position.y);
			
			LavaGeiserFx.Spawn(position);
			if(other.gameObject != lastTrigger)
			{
				heroGameState.GetHit(other.tag);
			}
		}
		else if(other.CompareTag("Ptero"))
		{
			print ("Ptero other.gameObject: " + other.gameObject + ", lastTrigger: " + lastTrigger);
			// The hero avoids a ptero only while the base layer is in the CrouchRun state. Unlike
			// stones, Hit1 here plays even when the hit is avoided.
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("CrouchRun") && other.gameObject != lastTrigger)
			{		
				if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
				{
					RandomBlood(other.transform.position);
				}
				
				anim.SetTrigger("Hit1");
				heroGameState.GetHit(other.tag);
			}
		}
		else if(other.CompareTag("BigBossTrigger"))
		{
			runnerGameController.StartCutSceneChase ();
		}
		// Every trigger, pickups included, becomes lastTrigger. Entering any other object in
		// between therefore re-enables a repeat hit.
		lastTrigger = other.gameObject;
	}
	
	/// <summary>
	/// The collider is passed in by the caller, and the tunnel object is recycled to its pool.
	/// </summary>
	public void BoneTunnelHit(Collider2D other)
	{
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BoneTunnel);
		BonesFx.Spawn(other.transform.position);
		other.gameObject.Recycle();
		if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
		{
			anim.SetTrigger("Hit1");
			RandomBlood(other.transform.position);
		}
		heroGameState.GetHit(other.tag);
		
	}
	
	/// <summary>
	/// Runs for each physics step of overlap while damage applies. Lava sets both the swamp and the
	/// lava flags on the character.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		if(heroGameState.hitsToAvoid <= 0 && !heroGameState.isIndestructibilityWorking())
		{
			if(other.CompareTag("Swamp"))
			{
				platformerCharacter2D.SetIsSwamp(true);
			}
			else if(other.CompareTag("Lava"))
			{
				platformerCharacter2D.SetIsSwamp(true);
				platformerCharacter2D.SetIsLava(true);
			}
		}
	}
	
	void Update () 
	{
		if(transform.position.y < -10)
		{
			// Falling below y = -10 ends the run through the controller.
			runnerGameController.GameOver(1,false);
		}
		else
		{
			speed = rigidbody2D.velocity.x;
			if(platformerCharacter2D.grounded && speed > 0.5f)
			{
				dustSystem.enableEmission = true;
				// Dust scales with speed: at 5 units/s, emission is 30 per second and start size
				// is 0.15.
				dustSystem.emissionRate = 6*speed;
				dustSystem.startSize = 0.03f*speed;
			}
			else
			{
				dustSystem.enableEmission = false;
			}
			
			if(heroGameState.currentState == HeroGameState.HeroStates.alive)
			{
				// Reports the x moved since lastPositionX plus the current speed. lastPositionX
				// advances only while alive, so movement in other states is counted on the next
				// alive frame unless a restart or resurrect resets it first.
				heroGameState.AddDistance( transform.position.x - lastPositionX, speed);
				lastPositionX = transform.position.x;
			}
		}
	}
	
	public void landEffect()
	{
		GameManagerScript.Instance.PlayDinoSound( SoundNames.DinoLand );
	}
	
	public void RestartCharacter () 
	{
		// The body is kinematic for 0.2 s so physics does not act on it during the teleport.
		StartCoroutine(KinematicRoutine());
		// Standard and VS start at the standard position, while Chase and Escape use the escape
		// position. Any other state leaves the position unchanged.
		switch(Model.GAME_STATE)
		{
		case Model.GameStates.State_Standard:
			transform.position = Constants.heroStandardInitialPosition;
			break;
		case Model.GameStates.State_VS:
			transform.position = Constants.heroStandardInitialPosition;
			break;
		case Model.GameStates.State_Chase:
			transform.position = Constants.heroEscapeInitialPosition;
			break;
		case Model.GameStates.State_Escape:
			transform.position = Constants.heroEscapeInitialPosition;
			break;
		}
		lastPositionX = transform.position.x;
		
		lastTrigger = null;
		if(platformerCharacter2D) platformerCharacter2D.ResetState();
	}
	
	public void ResurrectCharacter () 
	{
		StartCoroutine(KinematicRoutine());
		switch(Model.GAME_STATE)
		{
		case Model.GameStates.State_Standard:
			transform.position = Constants.heroStandardInitialPosition;
			break;
		case Model.GameStates.State_VS:
			transform.position = Constants.heroStandardInitialPosition;
			break;
		case Model.GameStates.State_Chase:
			transform.position = Constants.heroEscapeInitialPosition;
			break;
		case Model.GameStates.State_Escape:
			transform.position = Constants.heroEscapeInitialPosition;
			break;
		}
		lastPositionX = transform.position.x;
		lastTrigger = null;
		
		// Unlike RestartCharacter, this also tells the hero state to resurrect.
		heroGameState.Resurrect();
		platformerCharacter2D.ResetState();
	}
	
	IEnumerator KinematicRoutine()
	{
		rigidbody2D.isKinematic = true;
		yield return new WaitForSeconds(0.2f);
		rigidbody2D.isKinematic = false;
	}
	
	public void chaseKillAnim()
	{
		platformerCharacter2D.ChaseKill();
	}
	
	public void EndChase ()
	{
		platformerCharacter2D.EndChase();
	}
	
	public void Death ()
	{
		platformerCharacter2D.Dead();
	}
}
