/*
 * When any collider enters, starts a versus encounter if the hero is alive and this is not a boss,
 * or is in any state except deadRun and this is a boss. It stores the enemy type in
 * GameManagerScript, with BOSS_VS set to the type or 0, and calls InitVS.
 */
using UnityEngine;
using DinoRunner;

public class VSCollisionTrigger : MonoBehaviour
{
    public int enemyType;
    public bool isBoss;

    void OnTriggerEnter2D(Collider2D other)
    {
        if ((GameManagerScript.Instance.heroGameState.currentState == HeroGameState.HeroStates.alive && !isBoss)
            || (GameManagerScript.Instance.heroGameState.currentState != HeroGameState.HeroStates.deadRun
            && isBoss))
        {
            GameManagerScript.IsResumedOrRessurect = true;
            GameManagerScript.CURRENT_VS_ENEMY = enemyType;
            if (isBoss)
                GameManagerScript.BOSS_VS = enemyType;
            else
                GameManagerScript.BOSS_VS = 0;
            FindObjectOfType<RunnerGameController>().InitVS();
        }
    }
}
