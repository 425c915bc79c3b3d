/*
 * Collects shared game enums: how many canines a level has earned, a level's lock state, named
 * sound clips, and whether a sound is music or an effect.
 */
namespace DinoRunner
{
    /// <summary>
    /// Values equal the canine count, so a cast gives it directly: (int)LevelProgress.TwoCanine is
    /// 2, and None is 0.
    /// </summary>
    public enum LevelProgress
    {
        None,
        OneCanine,
        TwoCanine,
        ThreeCanine
    }

    public enum LevelStatuses
    {
        Locked,
        Unlocked,
        Completed
    }

    /// <summary>
    /// Members number from 0 in listed order, so appending keeps existing values while inserting
    /// shifts every later one; for example, DinoRoar2 is 1.
    /// </summary>
    public enum SoundNames
    {
        DinoRoar,
        DinoRoar2,
        menuMusic_1,
        runnerSceneMusic_1,
        RollingStone,
        DinoHit1,
        StoneHit,
        StoneImpact,
        DinoStep,
        DinoJump,
        DinoLand,
        Blood1,
        Blood2,
        Blood3,
        Blood4,
        BushHit,
        GeiserFlush,
        DinoSwampStep_1,
        BoneEat,
        Music2,
        VSMusic_1,
        CaveMusic_1,
        GeiserFire,
        PteroStart,
        DinoSwampStep_2,
        indestructibleLoop,
        toughSkin,
        DinoLavaStep_1,
        DinoLavaStep_2,
        PoisoneBush,
        BoneTunnel,
        StoneTableStrike,
        BtnClickSound,
        VSwin,
        Poof,
        EggCrack,
        Ptero_1,
        BtnClickDisable,
        DoubleJump,
        PoofSparle,
        VSLoss,
        VSSignEnter,
        VSEnter_1,
        VSEnter_2,
        ClawSound_1,
        DinoS1Roar_1,
        vsDinoDead,
        DinoRoar_3,
        DinoRoar_4,
        VSBigDino_1,
        VSBigDino_2,
        VSSliderTimingTouch,
        VSGameQuickTap,
        JawSnap,
        Fanfar
    }

    public enum SoundTypes
    {
        Music,
        Effect
    }
}
