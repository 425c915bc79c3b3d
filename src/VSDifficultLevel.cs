/*
 * Sets the duel's difficulty and both sides' stats when the scene wakes. Awake scores the current
 * level against the player's vs power and picks a difficulty tier from that score. It then builds
 * base stats, scales both lives with the level, and adds random enemy boosts by tier, plus a hero
 * life cut for some tiers. Boss fights double both lives, and everything is written into the
 * static VSModel fields. The chosen tier is kept in the public static VS_DIFFICULT_LVL.
 */
using UnityEngine;

public class VSDifficultLevel : MonoBehaviour {

    public  enum gamesDifficultLevel {veryEasy,easy,normal,hard,veryHard,impossible}
    public static gamesDifficultLevel VS_DIFFICULT_LVL = gamesDifficultLevel.veryEasy;
    int currentLevel;
    int currentVSPower;
    
//hero stats
    float heroAttack;
    float heroLife;
    float heroDefence;
    float heroCriticAtkPow;
    float heroCriticAtkChance;
    float heroMissAtkChance;

//enemies stats
    float enemyAttack;
    float enemyLife;
    float enemyDefence;
    float enemyCriticAtkPow;
    float enemyCriticAtkChance;
    float enemyMissAtkChance;

//temp variables
    float difficult;

	void Awake () {
        currentLevel = GameManagerScript.CurrentLevelNumber;
        currentVSPower = GameManagerScript.Instance.heroGameState.vsPowerLevel;
        
        
        //mathf function
        //y=(x-5)/40-z/8

     float lvl = (currentLevel-5.0f)/40.0f - currentVSPower / 8.0f;
      
        // lvl rises by 1/40 per level and falls by 1/8 per power point. Level 13 with power 2
        // gives 0.2 - 0.25 = -0.05, which is normal; level 25 with power 1 gives 0.5 - 0.125 =
        // 0.375, which is impossible. The conditions are tested in order and the first match wins.
        if (lvl <= -0.375f)
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.veryEasy;
        }
        else if (lvl > -0.375f && lvl < -0.2 )
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.easy;
        }
        else if (lvl >= -0.2f  && lvl <= 0.125f)
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.normal;
        }
        else if (lvl > 0.125f && lvl <= 0.2f)
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.hard;
        }
        else if (lvl > 0.2f && lvl < 0.375f)
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.veryHard;
        }
        else if (lvl >= 0.375f  )
        {
            VS_DIFFICULT_LVL = gamesDifficultLevel.impossible;
        }

        //Base
        
        //hero
        heroAttack = 10f;
        heroLife = 20f;
        heroDefence = 4f;
        heroCriticAtkPow = 0.2f;
        heroCriticAtkChance = 0.05f;
        heroMissAtkChance = 0.05f;

        //enemy
        enemyAttack = 10f;
        enemyLife = 20f;
        enemyDefence = 4f;
        enemyCriticAtkPow = 0.05f;
        enemyCriticAtkChance = 0.05f;
        enemyMissAtkChance = 0.05f;

        ///////////////////////////////////


        difficult = currentLevel / 45.0f ;

        // difficult is the level divided by 45, so each side gains 40 life at level 45 (20 becomes
        // 60) and about 8.9 at level 10.
        heroLife += difficult * 40f;
        enemyLife += difficult * 40f;

        // Tiers without a case keep the stats set above. Float Random.Range can return either
        // bound, so at veryEasy the enemy's attack lands anywhere from 9.5 to 10.5.
        switch(VS_DIFFICULT_LVL)
        {
            case gamesDifficultLevel.veryEasy:
                enemyAttack += Random.Range(-0.5f, 0.5f);
                enemyDefence += Random.Range(-0.5f, 0.5f);
                break;
            case gamesDifficultLevel.easy:
                enemyAttack += Random.Range(-1f, 1f);
                enemyDefence += Random.Range(-1f, 1f);
                break;
            case gamesDifficultLevel.normal:
                enemyAttack += Random.Range(0, 2f);
                enemyDefence += Random.Range(0, 1f);
                break;
            case gamesDifficultLevel.hard:
                heroLife -= Random.Range(difficult * 10f, difficult * 40f);
                enemyAttack += Random.Range(1f, 4f);
                enemyDefence += Random.Range(1f, 3f);
                break;
            case gamesDifficultLevel.impossible:
               // The cut scales with difficult; at level 45 it removes 20 to 40 hero life.
               heroLife -= Random.Range(difficult * 20f, difficult * 40f);
                enemyAttack += Random.Range(4f, 8f);
                enemyDefence += Random.Range(4f, 8f);
                break;

        }

        // Any non-zero BOSS_VS counts as a boss fight. The doubling comes after the tier changes,
        // so a reduced hero life is doubled as well.
        if (GameManagerScript.BOSS_VS != 0)
        {
            heroLife *= 2;
            enemyLife *= 2;
        }

        //PUT STATS
        VSModel.ATTACK_POWER_HERO = heroAttack;
        VSModel.LIFE_HERO = heroLife;
        // Defence is written as 0 for both sides, whatever defence values were computed above.
        VSModel.DEF_HERO = 0;
        VSModel.CRITIC_POW_HERO = heroCriticAtkPow;
        VSModel.CRITIC_CHANCE_HERO = heroCriticAtkChance;
        VSModel.MISS_CHANCE_HERO = heroMissAtkChance;

        
        VSModel.ATTACK_POWER_ENEMY = enemyAttack;
        VSModel.LIFE_ENEMY = enemyLife;
        VSModel.DEF_ENEMY = 0;
        VSModel.CRITIC_POW_ENEMY = enemyCriticAtkPow;
        VSModel.CRITIC_CHANCE_ENEMY = enemyCriticAtkChance;
        VSModel.MISS_CHANCE_ENEMY = enemyMissAtkChance;
    }
	
}
