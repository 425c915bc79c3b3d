/*
 * Drives a group of enemy characters as one fighter in the duel. Start caches the scene's
 * GameVSController and BloodController, freezes every member's animation, and raises sprite
 * sorting orders so later members draw over earlier ones. PrepareToFight then unfreezes the
 * members and starts Idle one second apart per member. Attack hands the first-round flag to one
 * randomly chosen member and triggers its attack, while Death triggers every member after its own
 * random delay. Every call reaches the members through the VSCharacterController on each
 * enemyArray entry, so each entry must carry one.
 */
using UnityEngine;
using System.Collections;

public class VSCharacterGroupController : MonoBehaviour, IVSCharacter {

    public bool isHero = false;

    public int score = 0;

    public GameObject[] enemyArray;


    GameVSController controller;

    /// <summary>
    /// Stored by Attack and passed on to the attacking member; only the next Attack call changes
    /// it.
    /// </summary>
    private bool isFirstRoundAttack = false;

    #region HERO STATS

    //Stats
    private float attack = 50f;
    /// <summary>
    /// These values are copied into VSModel by ConfigureStats, into the hero or the enemy slots
    /// depending on isHero.
    /// </summary>
    private float life = 30f;
    private float defence = 4f;
    //Critics
    private float criticAtkPow = 0.05f;
    private float criticAtkChance = 0.05f;
    private float missAtkChance = 0.05f;


    #endregion



    BloodController bloodController;

	void Start () {
        controller = Camera.main.GetComponent<GameVSController>();
        PauseAnimationSpeed(true);
        bloodController = GameObject.Find("BloodController").GetComponent<BloodController>();
        ArrangeEnemiesSortingLayers();
	}

    public void PrepareToFight()
    {
        PlayAnimation("Idle");
        PauseAnimationSpeed(false);
    }

    public void PauseAnimationSpeed(bool value)
    {
        for (int i = 0; i < enemyArray.Length; i++)
        {
            enemyArray[i].GetComponent<VSCharacterController>().PauseAnimationSpeed(value);
        }
    }



    public void Attack(bool isCriticHit, bool _isFirstRoundAttack)
    {
        isFirstRoundAttack = _isFirstRoundAttack;
        PlayAttackAnimation();
    }



    public void Death()
    {    
        for (int i = 0; i < enemyArray.Length; i++)
        {
            // Each member gets its own delay between 0 and 1.5 seconds, so the deaths fall at
            // staggered, random times.
            StartCoroutine(DelayTriggerAnimation(Random.Range(0, 1.5f), enemyArray[i], "Death"));
        }
    }


    public bool IsHero
    {
        get
        {
            return isHero;
        }
        set
        {
            isHero = value;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
        }
    }


  
    #region CHARACTER GROUP STATS

    public void SetAnimationSpeed(float speed)
    {
        for (int i = 0; i < enemyArray.Length; i++)
        {
            enemyArray[i].GetComponent<VSCharacterController>().SetAnimationSpeed(speed);
        }
    }


    private void ConfigureStats()
    {
        if(isHero)
        {
            VSModel.ATTACK_POWER_HERO = attack;
            VSModel.LIFE_HERO = life ;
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

   

    private void ArrangeEnemiesSortingLayers()
    {
        // The loop starts at 1, so the first member keeps its sorting orders, and member i gets
        // 20*i added; for example, the third member (index 2) gets +40.
        for (int i = 1; i < enemyArray.Length; i++)
        {
            SetChildsLayer(enemyArray[i], i * 20);
        }
    }
    /// <summary>
    /// Walks the whole hierarchy below the given object depth-first and adds the offset to every
    /// SpriteRenderer it finds; the object passed in is not itself adjusted.
    /// </summary>
    private void SetChildsLayer(GameObject transformForSearch, int sortingLayerLevel)
    {
        foreach (Transform child in transformForSearch.transform)
        {
            if(child.gameObject.GetComponent<SpriteRenderer>() != null)
            {
                child.gameObject.GetComponent<SpriteRenderer>().sortingOrder += sortingLayerLevel;
            }
           
            SetChildsLayer(child.gameObject, sortingLayerLevel);
        }
    }


    #endregion


 

    private void PlayAnimation(string name)
    {

        for (int i = 0; i < enemyArray.Length; i++)
        {
            // Member i starts after i whole seconds: 0, then 1, then 2, and so on.
            StartCoroutine(DelayAnimation(i*1, enemyArray[i], name));
        }
    }

    IEnumerator DelayAnimation(int wait, GameObject obj, string animName)
    {
        yield return new WaitForSeconds(wait);

        obj.GetComponent<VSCharacterController>().anim.Play(animName);
    }

    IEnumerator DelayTriggerAnimation(float wait, GameObject obj, string triggerName)
    {
        yield return new WaitForSeconds(wait);

        obj.GetComponent<VSCharacterController>().anim.SetTrigger(triggerName);
    }

   
    private void PlayAttackAnimation()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length-1
        // can be picked; enemyArray needs at least one entry.
        GameObject enemy = enemyArray[Random.Range(0, enemyArray.Length)];
     
        VSCharacterController ctrl = enemy.GetComponent<VSCharacterController>();
        ctrl.SetIsFirstRoundAttack(isFirstRoundAttack);
        ctrl.anim.SetTrigger("Attack1");
    }

}
