/*
 * Holds the duel stats in static fields shared across scripts, one set per side. These initial
 * values apply until code assigns others, and assigned values persist while the app runs.
 */
using UnityEngine;

public class VSModel : MonoBehaviour {
    public static int DIFFICULT_POWER_BAR = 1;

    public static float LIFE_HERO       = 30f;
    public static float LIFE_ENEMY      = 30f;

    public static float DEF_HERO        = 4f;
    public static float DEF_ENEMY       = 4f;

    public static float ATTACK_POWER_HERO = 10f;
    public static float ATTACK_POWER_ENEMY = 10f;

    public static float ATTACK_EFFECTIVNESS_HERO = 1f;


    public static float CRITIC_POW_HERO     = 0.05f;
    public static float CRITIC_POW_ENEMY    = 0.05f;

    public static float CRITIC_CHANCE_HERO  = 0.05f;
    public static float CRITIC_CHANCE_ENEMY = 0.05f;

    public static float MISS_CHANCE_HERO    = 0.05f;
    public static float MISS_CHANCE_ENEMY   = 0.05f;
}
