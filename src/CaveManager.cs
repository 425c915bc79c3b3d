/*
 * Loads and saves the cave scene's shop and collection state. Awake makes sure a GameManagerScript
 * instance exists. It then finds the five dino controllers, loads the atlas sprites, copies saved
 * levels and counts into the static tables, and derives currentDinoState from the completed
 * levels. Last, it applies collection and dino lock states, which need the earlier results. Other
 * scripts read the static tables, among them CaveCameraScript.Start, which runs after this Awake.
 * The buy and increase methods change heroGameState and save right away.
 */
using UnityEngine;
using UnityEngine.UI;
using DinoRunner;

public class CaveManager : MonoBehaviour {
    /// <summary>
    /// Parallel tables indexed by ability: entry i of the name, description, level and icon arrays
    /// describes the same ability; loadResources replaces the level entries with saved values.
    /// </summary>
    public static string[] abilitiesListName = {"Meat Magnet","Score Booster","Extra Power","Fearless Killer","Unbeatable Sprinter"};
    public static string[] abilitiesListDescription = {"All pieces of meat are collected automatically for the duration",
                                                        "All points are worth double for the duration",
                                                        "Dino's power increases during a VS fight",
                                                        "Dino has a possibility to eat many small dinosaurs during the duration and collect pieces of meat\nClick      to eat small dinosaurs and collect meat",
                                                        "Dino discovers a special platform without obstacles"};
    public static int[] abilitiesListLevel = {0,2,3,8,4};
    public static int[] abilitiesListLevelCost = {200,700,1700,5000,15000,35000,60000,120000,0};

    public static string[] abilitiesRoarOnOff = { "CaveScene/Abilities/abilities_icon_on", "CaveScene/Abilities/mnoznik_udek_icon", "CaveScene/Abilities/abilities_icon_on", "CaveScene/Abilities/abilities_icon_off" };
    public static string[] abilitiesListIcon = {"meat_magnes","score_booster","vs_speed","fearless_killer","unbeatable_sprinter"};


    /// <summary>
    /// Sized from the name table so each ability gets a slot; findSpritesAtlas fills it, leaving
    /// null where no atlas sprite matches.
    /// </summary>
    public static Sprite[] abilitiesIconSprites = new Sprite[abilitiesListName.Length];


    /// <summary>
    /// Item tables are parallel by index. Indices 0 and 1 are the packs, whose counts are not
    /// loaded from the save; loadResources refreshes counts 2..4.
    /// </summary>
    public static string[] itemsListName = {"Power Pack","Mega Power Pack","Indestructibility","Super Attack", "Extra Life"};
    public static string[] itemsListDescription = {"Get three powers in one pack\nx6 Indestructibilities\nx6 Super Attack\nx2 Extra Lives",
                                                   "Get three powers in one pack\nx15 Indestructibilities\nx15 Super Attack\nx5 Extra Lives", 
                                                   "Dino is indestructible for 8 seconds",
                                                   "Dino will win a VS fight",
                                                   "Dino can't lose his life during the game"};
    public static string[] itemsListMultiplier = {string.Empty, string.Empty, "x4" , "x4" ,"x2" }; 
    public static int[] itemsListCount = {0,0,2,3,5};
    public static int[] itemsMeatCost = {12000,26000,3000,3000,4000};
    public static string[] itemsListIcon = {"item_reborn","item_reborn","item_immortality","vs_power","item_life"};
    public static Sprite[] itemsIconSprites = new Sprite[5];

    public static string[] powerupsListName = {"Power Multipack","Double Jump","Tough Skin","Slow Motion"};
    public static string[] powerupsListDescription = {"Double Jump + Tough Skin + Slow Motion + 1000 pieces of meat\nSpecial offer. You can get three extra powers forever",
                                                       "Dino can jump twice as high\nGet Double Jump forever",
                                                       "Dino can withstand additional damage\nGet Tough Skin forever",
                                                       "Dino can slow down time\nGet Slow Motion forever"};
    public static int[] powerupsMeatCost = {110000,45000,45000,25000};
    /// <summary>
    /// Index 0 is the multipack, set true only when the other three are all unlimited; entries 1..3
    /// follow the doubleJump, toughSkin and timeSlow states.
    /// </summary>
    public static bool[] powerupsListIsBought = new bool[4];
    public static string[] powerupsListIcon = {"tough_skin","double_jump","tough_skin","slowmotion"};
    public static Sprite[] powerupsIconSprites = new Sprite[4];

    private static Sprite[] sprites;

    public bool isTest;
    private static PointsManager globalPanels;
    public static CollectionObject[] collectionObjects;
    /// <summary>
    /// Filled in fixed HeroStateCave1..5 order, so each index matches a currentDinoState value.
    /// </summary>
    private static PlatformerController2dCave[] dinoObjects;
    /// <summary>
    /// Index of the newest dino reached, 0..4; CaveCameraScript.Start reads it.
    /// </summary>
    public static int currentDinoState;
    public static bool newDinoUnlocked = false;



    public GameObject gameManagerPrefab;                                                        // GameManager with Game logics and management

    void Awake() {

        // Creates the GameManager from the prefab if none exists, because every later step reads
        // GameManagerScript.Instance.
        if (!GameManagerScript.Instance)
        {
          Instantiate(gameManagerPrefab);
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // Order matters: loadCollectionAndDinosStatesObject needs dinoObjects, newDinoUnlocked and
        // currentDinoState, which the calls before it set.
        setupSounds();
        findDinosOnScene();
        findSpritesAtlas();
        loadPanelResource();
        loadResources();
        getCurrentDino();
        loadCollectionAndDinosStatesObject();
    }

	void Start() {

        GameManagerScript.Instance.PlayMusic (SoundNames.CaveMusic_1, true);
    }

    private void setupSounds() {
        // The returned value is not used here.
        GameManagerScript.Instance.GetCurrentLevel();
  }

  //get current state
  private void getCurrentDino()
  {
       int levelId = 0;
       
       // Counts the completed levels before the first one that is not completed, e.g. levels 0..19
       // completed and 20 not gives levelId 20; if all are completed it ends at the array length.
       for(levelId = 0; levelId < GameManagerScript.Instance.gameLevels.gameLevelsArray.Length; levelId++)                                 //dolicza levele, poniewaz mam completed na 1
       {
           if (GameManagerScript.Instance.gameLevels.gameLevelsArray[levelId].LevelStatus != LevelStatuses.Completed)
           {
               break;
           }
       }

       // Every nine levels reaches the next dino: 9 gives 1, 20 gives 2, 45 gives 4. A levelId
       // above 45 matches no branch and leaves the previous static value in place.
       if(levelId < 9)
       {
          currentDinoState = 0;
       }
       else if(levelId < 18)
       {
          currentDinoState = 1;
       }
       else if(levelId < 27)
       {
          currentDinoState = 2;
       }
       else if(levelId < 36)
       {
          currentDinoState = 3;
       }
       else if(levelId <= 45)
       {
          currentDinoState = 4;
       }
  }

 

    private void loadCollectionAndDinosStatesObject()
    {
        // Takes every CollectionObject under the CollectionObject root; their order must match the
        // heroGameState.collectionObject entries indexed by i.
        collectionObjects = GameObject.Find("CollectionObject").GetComponentsInChildren<CollectionObject>();
       
        if (!isTest)
        {
            bool playAnimation = false;


            // Index of the most recently unlocked collection piece, or -1 for none.
            int lastCollectionObjectIndex = GameManagerScript.Instance.heroGameState.lastCollectionObjectUnlocked;

            for (int i = 0; i < collectionObjects.Length; i++)
            {
                // Checked on every pass while the loop overwrites pieces from the save. Passes up
                // to that index see the piece's in-scene state, later passes see its saved state,
                // and any LOCKED reading sets playAnimation.
                if (lastCollectionObjectIndex != -1)
                {
                    if (collectionObjects[lastCollectionObjectIndex].state == CollectionObject.CollectionState.LOCKED)  //stan jaki posiadamy
                    {
                        playAnimation = true;
                    }
                }

                GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = false;

                // Each saved entry is converted to int and cast to the enum, so 0 is LOCKED and 1
                // is UNLOCKED.
                collectionObjects[i].state = (CollectionObject.CollectionState)System.Convert.ToInt32(GameManagerScript.Instance.heroGameState.collectionObject[i]); 
            }

            // Unlocks dinos 0 through currentDinoState, which must be at most 4 to stay inside
            // dinoObjects. The newest one stays LOCKED while the new-dino flag is set, e.g. state
            // 2 with the flag leaves dinos 0 and 1 unlocked and 2 locked.
            for (int i = 0; i <= currentDinoState; i++)
            {
                  dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;

                  if (i == currentDinoState)
                  {
                    if (newDinoUnlocked)
                    {
                      dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.LOCKED;
                    }
                  }
            }

 

            // The fanfare plays only when no new dino is pending.
            if (playAnimation)
            {
              collectionObjects[lastCollectionObjectIndex].startNewCollectionUnlockedAnimation();
              markManageCollection(true);

              if (!newDinoUnlocked)
              {
                
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
              }
            }
        }
        else
        {
          // Test mode ignores the save: it enables the collection collider, unlocks the first
          // three pieces, unlocks every dino and clears the new-dino flag.
          for (int i = 0; i < collectionObjects.Length;i++ )
          {
              GameObject.Find("CollectionObject").GetComponent<BoxCollider2D>().enabled = true;

              if (i < 3)
              {
                collectionObjects[i].state = CollectionObject.CollectionState.UNLOCKED;
              }
              else
              {
                  collectionObjects[i].state = CollectionObject.CollectionState.LOCKED;
              }
          }

          for (int i = 0; i < dinoObjects.Length; i++)
          {
              dinoObjects[i].stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;
              newDinoUnlocked = false;
          }
      }
   }

    private void loadPanelResource()
    {
      // Kept static so that the static noMoney can reach it, which means noMoney needs this Awake
      // to have run first.
      globalPanels = GameObject.Find("PointsFieldsManager").gameObject.GetComponent<PointsManager>();  
    }


    private void loadResources()
    {
      abilitiesListLevel[0] = GameManagerScript.Instance.heroGameState.magnetLevel;
      abilitiesListLevel[1] = GameManagerScript.Instance.heroGameState.scoreBoosterLevel;
      abilitiesListLevel[2] = GameManagerScript.Instance.heroGameState.vsPowerLevel;
      abilitiesListLevel[3] = GameManagerScript.Instance.heroGameState.fearlessKillerLevel;
      abilitiesListLevel[4] = GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel;

      itemsListCount[2] = GameManagerScript.Instance.heroGameState.indestructibilityCount;
      itemsListCount[3] = GameManagerScript.Instance.heroGameState.superAttackCount;
      itemsListCount[4] = GameManagerScript.Instance.heroGameState.extraLifeCount;

      // A power-up counts as bought only when its saved state is unlimited.
      powerupsListIsBought[1] = (GameManagerScript.Instance.heroGameState.doubleJumpState == HeroGameState.PowerUpState.unlimited ? true : false);
      powerupsListIsBought[2] = (GameManagerScript.Instance.heroGameState.toughSkinState == HeroGameState.PowerUpState.unlimited ? true : false);
      powerupsListIsBought[3] = (GameManagerScript.Instance.heroGameState.timeSlowState == HeroGameState.PowerUpState.unlimited ? true : false);
      
      // This never sets powerupsListIsBought[0] back to false, and the static array keeps its
      // values from earlier scene loads.
      if(powerupsListIsBought[1] && powerupsListIsBought[2] && powerupsListIsBought[3])
      {
           powerupsListIsBought[0] = true;
      }

      //NewDinoState
      newDinoUnlocked = GameManagerScript.Instance.heroGameState.newDinoUnlocked;
    }


    public static void setDinoUnlockedBoolToFalse()
    {
      // Writes and saves only while the saved flag is set, so repeated taps do not save again; the
      // static newDinoUnlocked is left unchanged.
      if(GameManagerScript.Instance.heroGameState.newDinoUnlocked )
      {
        GameManagerScript.Instance.heroGameState.setNewDinoUnlocked(false);
        GameManagerScript.Instance.SaveHero();
      }
    }

    private void findDinosOnScene()
    {
      // Fixed at five entries; a missing HeroStateCave object throws here.
      dinoObjects = new PlatformerController2dCave[5];
      
      dinoObjects[0] = GameObject.Find("HeroStateCave1").GetComponent<PlatformerController2dCave>();
      dinoObjects[1] = GameObject.Find("HeroStateCave2").GetComponent<PlatformerController2dCave>();
      dinoObjects[2] = GameObject.Find("HeroStateCave3").GetComponent<PlatformerController2dCave>();
      dinoObjects[3] = GameObject.Find("HeroStateCave4").GetComponent<PlatformerController2dCave>();
      dinoObjects[4] = GameObject.Find("HeroStateCave5").GetComponent<PlatformerController2dCave>();
    }


      private void findSpritesAtlas()
      {
        // Every atlas sprite is compared by name with each icon table. A name used by several
        // entries fills all of them, e.g. tough_skin fills powerup slots 0 and 2 and item_reborn
        // fills item slots 0 and 1. Slots with no match stay null.
        sprites = Resources.LoadAll<Sprite>("CaveScene/Atlas/CaveAtlas");

        for(int j = 0; j < sprites.Length; j ++)
        {
          for (int i = 0; i < powerupsListIcon.Length; i++)
          {
            if (sprites[j].name == powerupsListIcon[i])
            {
              powerupsIconSprites[i] = sprites[j];
            }
          }
            
            for (int i = 0; i < abilitiesListIcon.Length; i++)
            {
               
              if (sprites[j].name == abilitiesListIcon[i])
              {
                abilitiesIconSprites[i] = sprites[j];
              }
            }


            for (int i = 0; i < itemsListIcon.Length; i++)
            {
               
              if (sprites[j].name == itemsListIcon[i])
              {
                itemsIconSprites[i] = sprites[j];
              }
            }
      }
    }
	
    public bool buyForMeats(int cost)
    {
          bool result;

          // The save runs whether or not the purchase succeeded; the result only informs the
          // caller.
          result = GameManagerScript.Instance.heroGameState.buyForTheMeats(cost);
          GameManagerScript.Instance.SaveHero();

          return result;
    }

    /// <summary>
    /// Each increase method bumps the saved level and saves; the static abilitiesListLevel copy is
    /// not updated here.
    /// </summary>
    public void increaseMeatMagnetLevel()
    {
        GameManagerScript.Instance.heroGameState.magnetLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseScoreBoosterLevel()
    {
        GameManagerScript.Instance.heroGameState.scoreBoosterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseVSPowerLevel()
    {
        GameManagerScript.Instance.heroGameState.vsPowerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseFearlessLevel()
    {
        GameManagerScript.Instance.heroGameState.fearlessKillerLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    public void increaseUnbeatableSprinterLevel()
    {
        GameManagerScript.Instance.heroGameState.unbeatableSprinterLevel++;
        GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// Each of the three additions saves on its own, so one pack causes three saves.
    /// </summary>
    public void updateMultipackItems(int indestructibilityCount, int superAttackCount, int extraLifeCount)
    {
     updateIndestructibilityItems(indestructibilityCount);
     updateSuperAttackItems(superAttackCount);
     updateExtraLifeItems(extraLifeCount);
    }

    public void updateIndestructibilityItems(int count)
    {
      GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(count);
      GameManagerScript.Instance.SaveHero();
    }

    public void updateSuperAttackItems(int count)
    {
      GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(count);
      GameManagerScript.Instance.SaveHero();
    }

    public void updateExtraLifeItems(int count)
    {
      GameManagerScript.Instance.heroGameState.AddSlotExtraLife(count);
      GameManagerScript.Instance.SaveHero();
    }

    /// <summary>
    /// One save per power-up, and powerupsListIsBought is not refreshed here.
    /// </summary>
    public void buyMultipackPowerups()
    {
        buyDoubleJump();
        buyToughSkin();
        buySlowMotion();
    }

    public void buyDoubleJump()
    {
        GameManagerScript.Instance.heroGameState.enableDoubleJump();
        GameManagerScript.Instance.SaveHero();
    }

    public void buyToughSkin()
    {
        GameManagerScript.Instance.heroGameState.enableToughSkin();
        GameManagerScript.Instance.SaveHero();
    }

    public void buySlowMotion()
    {
        GameManagerScript.Instance.heroGameState.enableTimeSlow();
        GameManagerScript.Instance.SaveHero();
    }

    //AbilitiesManage
    public void markManageAbilities()
    {
       GameObject manageBtn = GameObject.Find("abilities_btn").transform.GetChild(0).gameObject;
       GameObject listAbilities = GameObject.Find("ListContainerAbilities").gameObject;

        bool foundNoReachedAndNeedMeats = false;

        // Row children start at index 1 of ListContainerAbilities, one per ability, so child 0 is
        // not treated as a row.
        for (int i = 1; i <= abilitiesListName.Length; i++)
        {
          RowScrollViewAbilities row = listAbilities.gameObject.transform.GetChild(i).GetComponent<RowScrollViewAbilities>();
          GameObject wykrznikButton = row.transform.FindChild("WykrzyknikObject").gameObject.transform.GetChild(0).gameObject;

          // A row shows its marker only when it is not maxed and the saved meat total covers its
          // cost, e.g. 5000 meats against a 1700 cost shows it and against 15000 hides it.
          if (!row.reachedMax)
          {
              if(GameManagerScript.Instance.heroGameState.currentMeatsCollected >= row.CostMeat)
              {
                 wykrznikButton.SetActive(true);
                 foundNoReachedAndNeedMeats = true;
              }
              else
              {
                 wykrznikButton.SetActive(false);
              }
           }
           else
           {
              wykrznikButton.SetActive(false);
           }
        }

      // The abilities button marker shows when at least one row qualifies.
      if (foundNoReachedAndNeedMeats)
      {
        manageBtn.SetActive(true);
      }
      else
      {
        manageBtn.SetActive(false);
      }
    }   


    /// <summary>
    /// Hiding the marker also sets the saved collection count to -1 and saves; showing it changes
    /// only the marker.
    /// </summary>
    public static void markManageCollection(bool show)
    {
      GameObject manageBtn = GameObject.Find("collection_btn").transform.GetChild(0).gameObject;

      if (show)
      {
        manageBtn.SetActive(true);
      }
      else
      {
        manageBtn.SetActive(false);

        GameManagerScript.Instance.heroGameState.setCollectionCount(-1);
        GameManagerScript.Instance.SaveHero();
      }
    }

    //PointsPanel
    public static void noMoney()
    {
        // Static access to the PointsManager found in loadPanelResource.
        globalPanels.tooFewMeat();
    }
}
