/*
 * Represents one fighter and relays its Animator to the scene's GameVSController. Start freezes
 * the Animator until PrepareToFight. Attack and VSPowerAttack fire the Attack1 trigger. When
 * AnimatorAttackEnd is called, the flags set beforehand pick VSPowerAttack, SecondAttack or
 * NextRound on the controller. The other Animator methods play sounds, show blood unless the
 * controller reports a miss, and open the end screen after death.
 */
using UnityEngine;

[AddComponentMenu("Dino_Runner/VersusBattle/VSCharacterController")]

public class VSCharacterController : MonoBehaviour , IVSCharacter
{
	public bool isHero;

	private float attack = 10;
	private float life = 30;
	private float defence = 4;
	private float criticAtkPow = 0.05f;
	private float criticAtkChance = 0.05f;
	private float missAtkChance = 0.05f;
	
	public int score;

	public Animator anim;
	private GameVSController controller;
	private bool isFirstRoundAttack;
	
	BloodController bloodController;

	private bool isVSPowerActive;
	// Use this for initialization
	void Start () 
	{
		anim =  GetComponent<Animator>();
		controller = GameObject.FindObjectOfType<GameVSController>();
		PauseAnimationSpeed(true);
		
		bloodController = GameObject.FindObjectOfType<BloodController>();
		
	}

	void Update ()
	{
		
	}
	
	public void PrepareToFight()
	{
		anim.Play ("Idle");
		PauseAnimationSpeed(false);
	}
	
	public void BackToBasePos()
	{
	}
	
	#region define setter getters
	
	public bool IsHero
	{
		get { return isHero; }
		set { isHero = value; }
	}

	public int Score
	{
		get { return score; }
		set { score = value; }
	}
	
	#endregion
	
	#region core
	
	/// <summary>
	/// true freezes the Animator at speed 0; false restores normal speed.
	/// </summary>
	public void PauseAnimationSpeed(bool value)
	{
		if(anim == null)
		{
			anim =  GetComponent<Animator>();
		}
		if(value)
		{
			anim.speed = 0f;
		}
		else
		{
			anim.speed = 1f;
		}
	}


	public void SetAnimationSpeed(float speed)
	{
		anim.speed = speed;
	}

	/// <summary>
	/// The flag is read later by AnimatorAttackEnd: true leads to SecondAttack for this side, false
	/// to NextRound.
	/// </summary>
	public void Attack(bool isCriticHit, bool _isFirstRoundAttack)
	{
		isFirstRoundAttack = _isFirstRoundAttack;
		anim.SetTrigger("Attack1");
	}
	
	public void VSPowerAttack()
	{
		// While set, AnimatorAttackEnd routes to the controller's VSPowerAttack instead of the
		// round flow.
		isVSPowerActive = true;
		anim.SetTrigger("Attack1");	
	}
	
	public void AnimatorAttackEnd()
	{
		if(isVSPowerActive)
		{
			controller.VSPowerAttack();
		}
		else
		{
			if(isFirstRoundAttack)
			{
				controller.SecondAttack(isHero);
			}
			else
			{
				controller.NextRound();
			}
					
		}
	}
	
	public void SetIsFirstRoundAttack(bool value)
	{
		isFirstRoundAttack = value;
	}



	public void AnimatorDeathEnd()
	{
		// Passes true when the enemy has died and false when the hero has.
		controller.ShowEndScreen(!isHero);
	}

	public void AnimatorPlayJawSnapSound()
	{
		GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.JawSnap);
	}
	
		
	public void AnimatorShowBlood()
	{
		// Blood appears only when the controller reports that the hit landed.
		if(!controller.GetIsMissHit())
		{
			bloodController.showRandomBlood();

		}
	}

	public void AnimatorPlayDeadSound()
	{
		if(isHero)
		{
			// Hero state 1 uses DinoS1Roar_1 as its death sound. Other states use vsDinoDead.
			switch(GameManagerScript.Instance.currentHeroState)
			{
			case 1:
				GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.DinoS1Roar_1);
				break;
			default:
				GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.vsDinoDead);
				break;
			
			}
		}
		else
		{
			// No enemy, including 4 and 5, plays a death sound.
			switch(GameManagerScript.CURRENT_VS_ENEMY)
			{
			case 4:
				break;
			case 5:
				break;
			default:
				break;
			}
		}


	}
	public void AnimatorPlayRoarSound()
	{
		if(isHero)
		{
			switch(GameManagerScript.Instance.currentHeroState)
			{
			case 1:
				GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.DinoS1Roar_1);
				break;
			default:
				PlayRandomHeroRoar();
				break;
			}
		}
		else
		{
			// Only enemies 4 and 5 roar, using a random big-dino sound. Other enemies are silent.
			switch(GameManagerScript.CURRENT_VS_ENEMY)
			{
			case 4:
				PlayRandomBigDinoRoar();
				break;
			case 5:
				PlayRandomBigDinoRoar();
				break;
			default:
				break;
			}
		}
			

	}
	
	public void Death()
	{
		anim.SetTrigger("Death");
	}
	
	#endregion
	
	#region private methods
	/// <summary>
	/// Writes this fighter's base stats into the static VSModel fields for its side, hero or enemy
	/// according to isHero.
	/// </summary>
	private void ConfigureStats()
	{
		if(isHero)
		{
			VSModel.ATTACK_POWER_HERO = attack;
			VSModel.LIFE_HERO = life;
			VSModel.DEF_HERO = defence;
			VSModel.CRITIC_POW_HERO = criticAtkPow;
			VSModel.CRITIC_CHANCE_HERO = criticAtkChance;
			VSModel.MISS_CHANCE_HERO = missAtkChance;
		}
		else
		{
			VSModel.ATTACK_POWER_ENEMY = attack;
			VSModel.LIFE_ENEMY = life;
			VSModel.DEF_ENEMY = defence;
			VSModel.CRITIC_POW_ENEMY = criticAtkPow;
			VSModel.CRITIC_CHANCE_ENEMY = criticAtkChance;
			VSModel.MISS_CHANCE_ENEMY = missAtkChance;
		}
	}

	private void PlayRandomHeroRoar()
	{
		// The integer Random.Range excludes its upper bound, so this yields 1 or 2 with equal
		// chance.
		switch(Random.Range(1,3))
		{
		case 1:
			GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.DinoRoar_3);
			break;
		case 2:
			GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.DinoRoar_4);
			break;
		}
	}
	private void PlayRandomBigDinoRoar()
	{
		switch(Random.Range(1,3))
		{
		case 1:
			GameManagerScript.Instance.PlayEnemySound(DinoRunner.SoundNames.VSBigDino_1);
			break;
		case 2:
			GameManagerScript.Instance.PlayEnemySound(DinoRunner.SoundNames.VSBigDino_2);
			break;
		}
	}

	#endregion
}
