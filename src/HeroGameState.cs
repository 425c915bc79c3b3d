/*
 * Holds the player's saved progress along with the state of the current run: meats, power-up
 * unlocks and charges, ability levels, tutorial flags, lifetime statistics, and the run's lives,
 * bars and score. During a run, AddDistance, GetHit and collectMeats feed the rage bar in standard
 * mode or the run bar in other modes. When a bar hits its limit, the method changes currentState
 * and notifies the scene's RunnerGameController. Win then records rewards and best results on the
 * current level, and ResetLevel or Resurrect restore the run fields. Fields marked NonSerialized
 * are dropped when the object is serialized.
 */
using System;
using DinoRunner;
using UnityEngine;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Object = System.Object;
using Random = UnityEngine.Random;

[Serializable]
public class HeroGameState
{
    public enum HeroStates
    {
        alive,
        dead,
        win,
        deadRun
    }

    /// <summary>
    /// Under off the power-up is locked, under limited it is usable while its count is above zero,
    /// and under unlimited the count is ignored; the should…BeActive methods apply this rule.
    /// </summary>
    public enum PowerUpState
    {
        off,
        limited,
        unlimited
    }

    /// <summary>
    /// This field is not saved, so after loading it holds alive, the enum's first value, until
    /// ResetLevel or Resurrect set it.
    /// </summary>
    [NonSerialized]
    public HeroStates currentState;

    /// <summary>
    /// Counts ordinary hits taken in the current life; lava and poisoned-bush hits don't add to it.
    /// </summary>
    private int lifePointsLost;

    [NonSerialized]
    public int levelMeatsCollected;

    /// <summary>
    /// This is the spendable meat balance, changed by buyForTheMeats, AddSlotMeats and
    /// collectMeats, while totalMeatsCollected only grows.
    /// </summary>
    public int currentMeatsCollected;


    public PowerUpState doubleJumpState;

    public PowerUpState toughSkinState;

    public PowerUpState timeSlowState;

    /// <summary>
    /// Remaining charges in the limited state; the first completion of level 3 adds 3 of them.
    /// </summary>
    public int doubleJumpCount;

    public int toughSkinCount;

    public int timeSlowCount;


    public int gameStartsCounter;

    public bool vsPowerTutorialWasShown;

    public bool tutorialIndestructibilityShown;

    public bool tutorialDoubleJumpShown;

    public bool tutorialToughSkinShown;

    public bool tutorialTimeSlowShown;

    public long beginTime;

    public long initSecondsLeft;

    public int lastPopupDisplayDay = -1;

    public int startedSlotMachine;

    public bool addedLots;

    public bool usedLots;


    /// <summary>
    /// Range only constrains the inspector slider and does not clamp values assigned in code.
    /// </summary>
    [Range(0, 8)]
    public int magnetLevel;

    [Range(0, 8)]
    public int scoreBoosterLevel;

    [Range(0, 8)]
    public int vsPowerLevel;

    [Range(0, 8)]
    public int fearlessKillerLevel;

    [Range(0, 8)]
    public int unbeatableSprinterLevel;


    public bool vsTutorialShownFirstTime = true;

    /// <summary>
    /// Number of damaging hits still to be absorbed; GetHit spends one charge per hit before any
    /// life is lost.
    /// </summary>
    [NonSerialized]
    public int hitsToAvoid;

    [NonSerialized]
    RunnerGameController runnerGameController;
    /// <summary>
    /// Finds the controller in the loaded scene the first time it is needed, and again whenever the
    /// cached reference is null or its object has been destroyed, since a destroyed Unity object
    /// tests false.
    /// </summary>
    RunnerGameController RunnerGameController
    {
        get
        {
            if(!runnerGameController)
                runnerGameController = UnityEngine.Object.FindObjectOfType<RunnerGameController>();
            return runnerGameController;
        }
        set { runnerGameController = value; }
    }

    [NonSerialized]
    bool scoreBoosterActive;

    [NonSerialized]
    bool indestructibilityWorking;
    /// <summary>
    /// While this is true, bone pickups add nothing to either bar; ResetLevel and Resurrect clear
    /// it.
    /// </summary>
    [NonSerialized]
    public bool collectPattern;

    public bool firstStart = true;

    /// <summary>
    /// The private setters mean only this class's methods change the run and statistics values
    /// below.
    /// </summary>
    public int currentLifePoints { get; private set; }
    public int initialLifePoints { get; private set; }
    public float rageBarValue { get; private set; }
    public float runBarValue { get; private set; }
    /// <summary>
    /// Nine flags indexed by Constants.collectionObjects values, allocated in the constructor and
    /// set by catchCollectionObject.
    /// </summary>
    public bool[] collectionObject { get; private set; }
    public float currentScore { get; private set; }
    public float currentDistance { get; private set; }
    public float totalScore { get; private set; }
    public float totalDistance { get; private set; }
    public float levelDeaths { get; private set; }

    public float totalDeaths { get; private set; }
    public int totalMeatsCollected { get; private set; }
    public int meatsSpent { get; private set; }
    public int friendsInvited { get; private set; }
    public int trophiesCollected { get; private set; }
    public int vsEnemiesKilled { get; private set; }
    public int perfectLevels { get; private set; }
    public int bossesKilled { get; private set; }
    public int levelsFinished { get; private set; }
    public int fastFinishedLevels { get; private set; }
    public int indestructibilityCount { get; private set; }
    public int superAttackCount { get; private set; }
    public int extraLifeCount { get; private set; }
    public int lotsCount { get; private set; }
    public bool likeDinoFBPage { get; private set; }
    public bool likeTorvotorFBPage { get; private set; }
    public bool followTorvotorTwitterPage { get; private set; }
    public bool visitTorvotorPage { get; private set; }
    public bool subscribeTorvotorYT { get; private set; }

    /// <summary>
    /// In the limited state the count decides: a count of 2 returns true and a count of 0 returns
    /// false.
    /// </summary>
    public bool shouldDoubleJumpBeActive()
    {
        if ( doubleJumpState == PowerUpState.unlimited ) {
            return true;
        }
        if ( doubleJumpState == PowerUpState.limited && doubleJumpCount > 0) {
            return true;
        }
        return false;
    }

    public bool shouldToughtSkinBeActive()
    {
        if ( toughSkinState == PowerUpState.unlimited ) {
            return true;
        }
        if ( toughSkinState == PowerUpState.limited && toughSkinCount > 0) {
            return true;
        }
        return false;
    }

    public bool shouldTimeSlowBeActive()
    {
        if ( timeSlowState == PowerUpState.unlimited ) {
            return true;
        }
        if ( timeSlowState == PowerUpState.limited && timeSlowCount > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// GetHit clears this on any non-bone hit, even one that indestructibility or tough skin
    /// absorbs. Only ResetLevel sets it back, and Win counts a perfect level only while it is still
    /// true.
    /// </summary>
    bool perfectLevel = true;
    public int lastLevelRateShowed;
    public bool showRateDialog;

    /// <summary>
    /// Set to -1 in the constructor until catchCollectionObject or setCollectionCount store an
    /// index.
    /// </summary>
    public int lastCollectionObjectUnlocked { get; private set; }
    public bool newDinoUnlocked { get; private set; }
    public bool isFBLoginPrizeRecived { get; set; }
    public bool friendInvitePrizeRecived { get; set; }
    public bool isSingUpToNewsletter { get; set; }

    public int currentAdCounter { get; private set; }
    public bool isAdvertisementAllowed = true;

    /// <summary>
    /// initialLifePoints comes from Constants here, but currentLifePoints stays 0 until ResetLevel
    /// or Resurrect copy the initial value over.
    /// </summary>
    public HeroGameState()
    {
        //Public variables
        initialLifePoints = Constants.initialLifePoints;

        //Private variables
        this.lifePointsLost = 0;
        this.collectionObject = new bool[9];
        this.setNewDinoUnlocked(false);
        this.lastCollectionObjectUnlocked = -1;
        showRateDialog = true;
        // The counter is always 0 in a newly built object, so it starts at 1.
        if (currentAdCounter == 0)
        {
            currentAdCounter = 1;
        }
    }

    public void testMethod()
    {
        trophiesCollected = 9;
        friendsInvited = 100;
        currentMeatsCollected = 1000000;
    }


    public void resetAllAbilitiesLevels()
    {
        magnetLevel = 0;
        fearlessKillerLevel = 0;
        scoreBoosterLevel = 0;
        unbeatableSprinterLevel = 0;
        vsPowerLevel = 0;
    }
    /// <summary>
    /// Only an alive hero gains rage, and reaching 100 ends the level as won with the bar clamped.
    /// For example, 95 plus 8 gives 103, triggers WinLevelEnd and stores 100. Once the state is
    /// win, later calls add nothing.
    /// </summary>
    private void AddRageBarValue(float rage)
    {
        if(currentState == HeroStates.alive)
        {
            rageBarValue += rage;
            //Level complete xD
            if(rageBarValue >= 100) 
            {
                // WinLevelEnd runs while currentState is still alive and the bar may be above 100;
                // the state change and the clamp happen after it returns.
                RunnerGameController.WinLevelEnd();
                currentState = HeroStates.win;
                rageBarValue = 100;
            }
        }
    }
    /// <summary>
    /// The run bar moves both ways. Falling to 0 or below loses the chase, setting deadRun, and
    /// reaching 100 wins it; for example, 3 minus 5 stores 0 and calls ChasingEnd.
    /// </summary>
    private void AddRunBarValue(float rage)
    {
        if ( currentState == HeroStates.alive )
        {
            runBarValue += rage;
            //Level complete xD
            if(runBarValue <= 0) 
            {
                // In this branch the state is set before ChasingEnd is called, whereas both win
                // branches call WinLevelEnd first.
                runBarValue = 0;
                currentState = HeroStates.deadRun;
                RunnerGameController.ChasingEnd();
            }
            else if(runBarValue >= 100) 
            {
                RunnerGameController.WinLevelEnd();
                runBarValue = 100;
                currentState = HeroStates.win;
            }
        }
    }
    /// <summary>
    /// Spends only when the whole cost is covered and otherwise changes nothing. For example, a
    /// balance of 50 against a cost of 80 returns false, and a cost of 0 succeeds.
    /// </summary>
    public bool buyForTheMeats(int costInMeats)
    {
        if (currentMeatsCollected >= costInMeats)
        {
            currentMeatsCollected -= costInMeats;
            meatsSpent += costInMeats;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Standard mode turns distance into rage. In chase and escape modes, a speed above 8 fills the
    /// run bar by distance × factor, and a speed of 8 or less drains it ten times as fast, so 2
    /// units at speed 6 subtract 20 × factor. VS and other modes only add distance.
    /// </summary>
    public void AddDistance(float distance, float speed)
    {
        switch ( Model.GAME_STATE )
        {
            case DinoRunner.Model.GameStates.State_Standard:
                this.AddRageBarValue( distance * Constants.distanceRageBarChangeFactor);
                break;
            case DinoRunner.Model.GameStates.State_VS:
                break;
            case DinoRunner.Model.GameStates.State_Chase:
            case DinoRunner.Model.GameStates.State_Escape:
                if ( speed > 8f )
                    AddRunBarValue( distance * Constants.distanceRunBarChangeFactor );
                else
                    AddRunBarValue( -distance * Constants.distanceRunBarChangeFactor * 10 );
                break;
            default:
                break;
        }

        // The distance totals grow in every mode and state, even after a bar call above has
        // changed the hero's state.
        currentDistance += distance;
        totalDistance += distance;
    }

    /// <summary>
    /// Sets the state and lives directly without calling GameOver the way GetHit does; ResetLevel
    /// clears levelDeaths but nothing here resets totalDeaths.
    /// </summary>
    public void Death()
    {
        currentState = HeroStates.dead;
        currentLifePoints = 0;
        levelDeaths++;
        totalDeaths++;
    }

    public void AddVsEnemiesKilled()
    {
        vsEnemiesKilled++;
    }

    public void AddBossesKilled()
    {
        bossesKilled++;
    }
    /// <summary>
    /// Applies the rewards for finishing the current level and returns its rating. A first-time
    /// completion counts the level and flags a new dinosaur on every ninth level except 45. It also
    /// counts a boss when the level is a boss level, marks the level completed, and grants 3
    /// limited charges on levels 3, 7 and 14 unless that power-up is unlimited. Every call,
    /// including a repeat, then updates the fast-finish count, time bonus, best time, best score
    /// and perfect-level results.
    /// </summary>
    public LevelProgress Win(float Time,bool isBossLevel = false)
    {
        if ( CurrentLevel().LevelStatus != LevelStatuses.Completed )
        {
            levelsFinished++;
            // Levels 9, 18, 27 and 36 unlock a dinosaur; 45 is a multiple of 9 but is excluded.
            if ( CurrentLevel().LevelNumber % 9 == 0 && CurrentLevel().LevelNumber != 45)
            {
                newDinoUnlocked = true;
            }

            // The boss is counted on the hero the manager holds, reached through the singleton
            // rather than through this.
            if ( isBossLevel)
                GameManagerScript.Instance.heroGameState.AddBossesKilled();
            //Level Completed
            CurrentLevel().LevelStatus = LevelStatuses.Completed;
            if ( CurrentLevel().LevelNumber == 3 && doubleJumpState != PowerUpState.unlimited)
            {
                doubleJumpState = PowerUpState.limited;
                doubleJumpCount += 3;
            }
            else if ( CurrentLevel().LevelNumber == 7 && toughSkinState != PowerUpState.unlimited)
            {
                toughSkinState = PowerUpState.limited;
                toughSkinCount += 3;
            }
            else if ( CurrentLevel().LevelNumber == 14 && timeSlowState != PowerUpState.unlimited)
            {
                timeSlowState = PowerUpState.limited;
                timeSlowCount += 3;
            }
        }

        // A fast finish counts once per level: either no best time exists yet (0), or the previous
        // best was not fast, so beating an already fast time adds nothing.
        if ( Time < Constants.FastFinishedLevelTime )
        {
            if ( CurrentLevel().bestTime != 0 )
            {
                if ( CurrentLevel().bestTime >= Constants.FastFinishedLevelTime )
                    fastFinishedLevels++;
            }
            else
            {
                fastFinishedLevels++;
            }
        }

        {
            // Finishing at or under the limit gives the full maxTimeBonus, which then falls
            // linearly to zero over bonusSecondsCount seconds. With maxTimeBonus 1000 and 60
            // seconds, finishing 15 s over adds 1000 × (60 − 15) / 60 = 750.
            float bonus = Time - CurrentLevel().timeLimit;
            if ( bonus <= 0 )
            {
                currentScore += Constants.maxTimeBonus;
                totalScore += Constants.maxTimeBonus;
            }
            else if ( bonus < Constants.bonusSecondsCount ) //One minute
            {
                currentScore += (Constants.maxTimeBonus*(Constants.bonusSecondsCount - bonus)/Constants.bonusSecondsCount);
                totalScore += (Constants.maxTimeBonus*(Constants.bonusSecondsCount - bonus)/Constants.bonusSecondsCount);
            }
        }

        
        // A bestTime of 0 means no time is recorded, so the first win always stores its time; this
        // update must come after the fast-finish check, which reads the previous best.
        if ( CurrentLevel().bestTime == 0 || Time < CurrentLevel().bestTime )
        {
            CurrentLevel().bestTime = Time;
        }
        LevelProgress earnedSilverDinosaurs;
        // Reaching scoreLimit earns three, reaching scoreLimit × MiddleScoreLimit earns two, and
        // anything lower earns one, so a win always earns at least one.
        if ( currentScore >= CurrentLevel().scoreLimit )
        {
            earnedSilverDinosaurs = LevelProgress.ThreeCanine;
        }
        else if ( currentScore >= CurrentLevel().scoreLimit*Constants.MiddleScoreLimit )
        {
            earnedSilverDinosaurs = LevelProgress.TwoCanine;
        }
        else
        {
            earnedSilverDinosaurs = LevelProgress.OneCanine;
        }
       
        
        // The stored rating changes only together with a new best score, so a weaker repeat run
        // returns its own rating but leaves the level's record unchanged.
        if ( currentScore > CurrentLevel().bestScore )
        {
            CurrentLevel().bestScore = currentScore;

            CurrentLevel().levelProgress = earnedSilverDinosaurs;
        }
        // The level's own flag makes sure each level adds to perfectLevels only once.
        if ( perfectLevel && !CurrentLevel().perfectLevel )
        {
            perfectLevels++;
            CurrentLevel().perfectLevel = true;
        }
        return earnedSilverDinosaurs;
    }
    /// <summary>
    /// Prepares every per-run field for a fresh attempt. Lives are taken from initialLifePoints, so
    /// a change made by setInitialLifePoints or addInitialLifePoint applies from the next reset.
    /// </summary>
    public void ResetLevel()
    {
        collectPattern = false;
        currentState = HeroStates.alive;
        currentLifePoints = initialLifePoints;
        
        lifePointsLost = 0;
        rageBarValue = Constants.initialRageBarValue;
        runBarValue = Constants.initialRunBarValue;
        levelDeaths = 0;
        currentDistance = 0;
        currentScore = 0;
        levelMeatsCollected = 0;
        hitsToAvoid = 0;

        perfectLevel = true;
        indestructibilityWorking = false;
    }
    /// <summary>
    /// Between boss phases the lives, score and rage bar carry over, and only the state and the run
    /// bar start over.
    /// </summary>
    public void ResetLevelBetweenBigBossFight()
    {
        currentState = HeroStates.alive;
        runBarValue = Constants.initialRunBarValue;
    }
    public void HardResetHero()
    {
    }

    public void setCollectionCount(int number)
    {
        lastCollectionObjectUnlocked = number;
    }

    /// <summary>
    /// Restores lives and clears hit charges and indestructibility, but unlike ResetLevel it keeps
    /// the score, distance, bars and perfectLevel.
    /// </summary>
    public void Resurrect()
    {
        lifePointsLost = 0;
        collectPattern = false;
        currentState = HeroStates.alive;
        currentLifePoints = initialLifePoints;
        hitsToAvoid = 0;
        indestructibilityWorking = false;
    }

    /// <summary>
    /// The enum value is the array index, so it must be below 9; catching the same object again
    /// still increments trophiesCollected.
    /// </summary>
    public void catchCollectionObject(Constants.collectionObjects collection)
    {
        collectionObject[(int)collection] = true;
        trophiesCollected++;
        lastCollectionObjectUnlocked = (int)collection;
    }

    /// <summary>
    /// Does nothing unless the hero is alive. BoneCollect feeds the active bar unless a collect
    /// pattern is running, and every other tag counts as damage. Damage first clears perfectLevel
    /// and is then absorbed by indestructibility or by one hitsToAvoid charge. If neither absorbs
    /// it, lava and poisoned bushes take all lives, while other tags take one and, in chase or
    /// escape, move the run bar by an amount that depends on the tag.
    /// </summary>
    public void GetHit(string tag)
    {
        if ( currentState == HeroStates.alive )
        {
            if ( tag.Equals("BoneCollect") )
            {
                if(!collectPattern)
                {
                    // Every mode other than standard, VS included, sends bones to the run bar.
                    if (Model.GAME_STATE == Model.GameStates.State_Standard)
                        AddRageBarValue(Constants.BONE_COLLECT_VALUE);
                    else
                        AddRunBarValue(Constants.BONE_COLLECT_VALUE);
                }
            }
            else
            {

                perfectLevel = false;
               if (indestructibilityWorking)
                    return;
                if (hitsToAvoid > 0)
                {
                    // With hitsToAvoid at 2, the next two damaging hits are absorbed, each showing
                    // the tough-skin effect, and the third one costs a life.
                    hitsToAvoid--;
                    RunnerGameController.ToughSkinEffect();
                    return;
                }
                if (tag.Contains("Lava") || tag == "PoisonedBushes")
                {
                    currentLifePoints = 0;
                }
                else 
                {
                    currentLifePoints--;
                    lifePointsLost++;

                    if (Model.GAME_STATE == Model.GameStates.State_Chase || Model.GAME_STATE == Model.GameStates.State_Escape)
                        AddRunBarValue(Constants.getChaseBarChangeValue(tag));

                }
                
                // Running out of lives hands the run's end to the controller; currentState stays
                // alive in this method.
                if(currentLifePoints <= 0)
                { 
                    if (DinoRunner.Model.GAME_STATE == DinoRunner.Model.GameStates.State_Escape)
                        RunnerGameController.GameOver(2f, false);
                    else
                        RunnerGameController.GameOver(2f, false);
                }
            }
        }
    }

    /// <summary>
    /// With the score booster on, only a default single pickup is doubled to 2, so collectMeats(5)
    /// still adds 5. The score rises by meatPoints once per call, whatever the amount.
    /// </summary>
    public void collectMeats(int increaseValue = 1)
    {
        if(increaseValue == 1 && scoreBoosterActive)
            increaseValue = 2;

        levelMeatsCollected+=increaseValue;
        currentMeatsCollected+=increaseValue;
        totalMeatsCollected+=increaseValue;
        currentScore += Constants.meatPoints;
        totalScore += Constants.meatPoints;
    }

    public void enableDoubleJump()
    {
        doubleJumpState = HeroGameState.PowerUpState.unlimited;
    }

    public void enableToughSkin()
    {
        toughSkinState = HeroGameState.PowerUpState.unlimited;
    }

    public void enableTimeSlow()
    {
        timeSlowState = HeroGameState.PowerUpState.unlimited;
    }

    public void setInitialLifePoints (int points)
    {
        initialLifePoints = points;
    }

    public void SetScoreBoosterActive(bool active)
    {
        scoreBoosterActive = active;
    }

    /// <summary>
    /// Capped at maxLifePoints, so at the cap the Min undoes the increment.
    /// </summary>
    public void AddLifePoint()
    {           
        currentLifePoints++;
        currentLifePoints = Mathf.Min(currentLifePoints, Constants.maxLifePoints);
    }

    public void setNewDinoUnlocked(bool state)
    {
        this.newDinoUnlocked = state;
    }

    /// <summary>
    /// Raises the balance and lifetime total but not the level count or the score.
    /// </summary>
    public void AddSlotMeats(int meat)
    {
        currentMeatsCollected += meat;
        totalMeatsCollected += meat;
    }

    public void AddSlotIndestructibility(int num)
    {
        indestructibilityCount += num;
    }

    public void AddSlotSuperAttack(int num)
    {
        superAttackCount += num;
    }

    public void AddSlotExtraLife(int num)
    {
        extraLifeCount += num;
    }

    public void AddLots(int num) {
        lotsCount += num;
    }

    /// <summary>
    /// The count never goes below zero.
    /// </summary>
    public void decreaseLots() {
        if (lotsCount > 0)
            lotsCount--;
    }

    public void resetLotsCounts() {
        lotsCount = 0;
    }

    public DinoRunner.GameLevel CurrentLevel()
    {
        return GameManagerScript.Instance.GetCurrentLevel();
    }

    /// <summary>
    /// Only the switch from off to on uses up a charge, so repeated true calls while
    /// indestructibility is active cost nothing, and switching it off is free.
    /// </summary>
    public void SetIndestructibility ( bool val )
    {
        if(val && !indestructibilityWorking)
            indestructibilityCount--;
        indestructibilityWorking = val;
    }

    public bool isIndestructibilityWorking()
    {
        return indestructibilityWorking;
    }

    public void UseExtraLife()
    {
        extraLifeCount--;
    }

    public void setTestValues()
    {
        lotsCount = 5;
    }
    public void addFriends(int count)
    {
        friendsInvited += count;
    }
    public void disableAdvertisement()
    {
        isAdvertisementAllowed = false;
    }
    public void singUpToNewsletter()
    {
        isSingUpToNewsletter = true;
    }
    public void increaseAdCounter()
    {
        currentAdCounter++;
    }
    /// <summary>
    /// Raises the base lives only if the result stays within maxLifePoints. With a base of 3 and a
    /// cap of 5, adding 2 succeeds, while adding 3 returns false and changes nothing.
    /// </summary>
    public bool addInitialLifePoint(int count)
    {
        if (initialLifePoints + count <= Constants.maxLifePoints)
        {
            initialLifePoints += count;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Wraps a hero for ISerializable-based saving under the single key "A". The hero itself goes
    /// through default field serialization, so its NonSerialized fields are not restored.
    /// </summary>
    [Serializable]
    public class HeroSerializer : ISerializable
    {
        public HeroGameState hero;

        public HeroSerializer(SerializationInfo info, StreamingContext ctxt) 
        {
            this.hero = (HeroGameState)info.GetValue("A",typeof(HeroGameState));
        }

        public HeroSerializer()
        {
            this.hero = null;
        }

        public HeroSerializer(HeroGameState hero)
        {
            this.hero = hero;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("A", hero);
        }
    }

    /// <summary>
    /// Indices 0 to 4 each set one flag. Any index, including one with no case or one already
    /// claimed, still grants 200 meats.
    /// </summary>
    public void reciveSocialPrize(int prize)
    {
        switch (prize)
        {
            case 0:
                likeDinoFBPage = true;
                break;
            case 1:
                likeTorvotorFBPage = true;
                break;
            case 2:
                visitTorvotorPage = true;
                break;
            case 3:
                followTorvotorTwitterPage = true;
                break;
            case 4:
                subscribeTorvotorYT = true;
                break;
        }
        this.AddSlotMeats(200);
        // Saves through the manager straight away so the reward persists.
        GameManagerScript.Instance.SaveHero();
    }
}
