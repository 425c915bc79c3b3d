/*
 * Builds the level ahead of the camera by switching between two modes: free spawning by the
 * platform and random-object spawners, and pattern prefabs laid out piece by piece by a coroutine.
 * Update keeps this object 15 units right of the camera. When it passes startPatternX, a small
 * state machine on platformSpawned and PlatformsLeft places a random run of patterns back to back,
 * then hands the level back to the spawners. SpawnPattern, spawnPattern and ChoosePattern share
 * patternEndX, startPatternX and LastColor. ResetLevel clears that state and restarts the spawners
 * for initialGameState. The class also drives the chasing enemy, loads the hero and times a bonus
 * pattern.
 */
using System;
using DinoRunner;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameStates = DinoRunner.Model.GameStates;
using Object = UnityEngine.Object;


public class SpawnerManager : MonoBehaviour
{
    

    public enum activeButtonsModes
    {
        all = 0,
        three = 1,
        two = 2,
        one = 3,
        none = 4
    }

    private RandomObjectsSpawner randomObjectsSpawnerScript;
    private RandomOrnamentsScript randomOrnamentsScript;
    /// <summary>
    /// Taken from RandomObjectsSpawner in Awake; only entries 0 and 1 are used, and the pattern
    /// logic compares and sets both of their end X values.
    /// </summary>
    private PlatformSpawnerScript[] platforms;
    [NonSerialized]
    public float patternEndX;
    /// <summary>
    /// Update takes the next pattern step once this object's X reaches this value.
    /// </summary>
    private float startPatternX;
    private float outsideElementsWidth = Constants.OutsidePlatformWidth;
    private float middleElementWidth = Constants.MiddlePlatformWidth;
    private Transform enemiesRoot;
    private Transform platformsRoot;
	
    private GameObject LeftBlock;
    [Range(0,100)] public int levelNo; 
    private Color LastColor;
    private bool platformSpawned = false;
    public Color[] colorsArray = 
    {
        new Color(174.0f/255.0f,131.0f/255.0f,44.0f/255.0f),
        new Color(190.0f/255.0f,137.0f/255.0f,25.0f/255.0f),
        new Color(98.0f/255.0f,114.0f/255.0f,45.0f/255.0f),
        new Color(114.0f/255.0f,114.0f/255.0f,103.0f/255.0f),
        new Color(188.0f/255.0f,98.0f/255.0f,14.0f/255.0f),
        new Color(224.0f/255.0f,129.0f/255.0f,49.0f/255.0f)
    };
	
    public GameObject[] patternsArray;
    public GameObject[] patternsEnemiesArray;
	
    public float randomPatternWidth = 50.0f;
    public int minPatternLength = 1;
    public int maxPatternLength = 1;

    public float minEnemiesDistance = 300.0f;
    public float maxEnemiesDistance = 300.0f;


    /// <summary>
    /// Patterns still to place in the current back-to-back run; 0 makes Update roll a new run
    /// length.
    /// </summary>
    private int PlatformsLeft;
	
    /// <summary>
    /// Once this object's X reaches this threshold, ChoosePattern returns an enemy pattern and
    /// pushes the threshold forward.
    /// </summary>
    private float currentEnemiesSpawnX;

    public GameStates initialGameState;
	
    public GameObject chasingEnemy; 
    public GameObject finalBoss;
	
	
	
    public activeButtonsModes activeButtonsMode;
    /// <summary>
    /// Indices of up to the last two ordinary patterns picked, which ChoosePattern avoids when it
    /// has more than three to choose from.
    /// </summary>
    private List<int> lastRandoms =  new List<int>();


    void Awake()
    {
        LeftBlock = ObjectPool.findPrefabByName("PlatformLeftBlock");
        randomObjectsSpawnerScript = GetComponent<RandomObjectsSpawner>();
        randomOrnamentsScript = GetComponent<RandomOrnamentsScript>();
        
        var chara = FindObjectOfType<CharacterBehaviourScript>();
        if (!chara)
        {
            LoadHero();

        }
        
        platforms = randomObjectsSpawnerScript.platforms;

	
        // After this line the field holds the object that Spawn returns, and every later chase
        // call acts on that object.
        if (chasingEnemy) chasingEnemy = chasingEnemy.Spawn();
        if (GameManagerScript.CURRENT_VS_ENEMY != 0 && initialGameState == GameStates.State_Escape)
        {
            chasingEnemy.SetActive(false);
        }
     
        Constants.BONE_COLLECT_VALUE = boneCollectValue;
    }

    public GameObject Hero { get; private set; }

 

    // Use this for initialization
    void Start()
    {
    
        enemiesRoot = platforms[0].enemiesRoot;
        platformsRoot = platforms[0].platformsRoot;
        _cameraTransform = Camera.main.transform;
    }

    public GameObject TutorialPrefab;
    public GameObject bonusPrefab;
    private static float bonusPrefabTime = 0;
    static bool bonusPrefabSpawned = false;

    Transform _cameraTransform;
    void Update()
    {
        // Stays 15 units right of the camera, so patterns are triggered that far ahead of the
        // view.
        transform.position = _cameraTransform.position + Vector3.right * 15;

        // Example with PlatformsLeft rolled as 2: first trigger spawns and leaves 1; second
        // trigger sets up chaining; third spawns and leaves 0; fourth takes the final branch and
        // resumes free spawning.
        if (transform.position.x >= startPatternX)
        { 
            if (!platformSpawned){ // primera vez que se spawnea
				
                platformSpawned = true;
                if (PlatformsLeft == 0)
                    PlatformsLeft = UnityEngine.Random.Range(this.minPatternLength, this.maxPatternLength + 1);

                SpawnPattern();

                PlatformsLeft--;

            }
            else if (PlatformsLeft > 0)
            {
                // Between chained patterns, lines both spawners up with the pattern's end and
                // moves the trigger 20.48 before it; e.g. an end of 100 gives 79.52. The next
                // pattern is therefore placed before this object reaches the current pattern's
                // end.
                platforms[0].platformEndX = patternEndX;
                platforms[1].platformEndX = patternEndX - this.middleElementWidth;
                startPatternX = patternEndX - 20.48f;
                platformSpawned = false;


            }else{
				
                // The run is finished. The next run waits until randomPatternWidth past the end,
                // while the spawners fill that gap starting from patternEndX.
                platformSpawned = false;
                startPatternX = patternEndX + this.randomPatternWidth;

                platforms[0].restartSpawning(patternEndX,PlatformSpawnerScript.SpawnedElementType.Middle);
                platforms[1].restartSpawning(patternEndX,PlatformSpawnerScript.SpawnedElementType.Right);
				
                randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);

            
            }
		
        }	


	
    }
	
	
    public void ResetLevel(){
	
        gameObject.SetActive(true);
	
        // Cancels any pattern still being laid out and any pending bonus wait before the level is
        // rebuilt.
        StopAllCoroutines();

        // Each state restarts platforms[0] with a length, copies its end to platforms[1] so both
        // start level, and chooses which random objects spawn. State_VS leaves the spawners
        // untouched.
        switch (initialGameState)
        {
            case GameStates.State_Chase:
                chasingEnemy.GetComponent<EnemyChasingController>().ResetState(true);
		
                //Hack
                if (GameManagerScript.CurrentLevelNumber == 45)
                    platforms[0].restart(50);
                else
                    platforms[0].restart(30);
			
                platforms[1].platformEndX = platforms[0].platformEndX;
                randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
			
                break;
            case GameStates.State_Standard:
		
                platforms[0].restart(40);
                platforms[1].platformEndX = platforms[0].platformEndX;
                randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
                break;
            case GameStates.State_VS:
                break;
            case GameStates.State_Escape:
                // A fresh escape resets the chaser and uses the escape length with ornaments only.
                // A resumed or resurrected run hides the chaser and plays as in the standard
                // state.
                if (!GameManagerScript.IsResumedOrRessurect)
                {
                    chasingEnemy.GetComponent<EnemyChasingController>().ResetState(false);
                    platforms[0].restart(Constants.EscapePlatfromLength);
			
                    platforms[1].platformEndX = platforms[0].platformEndX;
                    randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
                }
                else
                {
                    chasingEnemy.SetActive(false);
				
                    platforms[0].restart(40);
                    platforms[1].platformEndX = platforms[0].platformEndX;
                    randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
                }
                break;


            default:
                platforms[0].restart(40);
                platforms[1].platformEndX = platforms[0].platformEndX;
                randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.All);
                break;
        }
        
        // Clears the pattern state so patterns begin at platforms[0]'s new end, then places one
        // pattern at once instead of waiting for Update.
        this.platformSpawned = false;
        this.startPatternX = platforms[0].platformEndX;
        this.PlatformsLeft = 0;
        this.LastColor = this.colorsArray[UnityEngine.Random.Range(0, this.colorsArray.Length)] ;
        this.currentEnemiesSpawnX = UnityEngine.Random.Range(this.minEnemiesDistance, this.maxEnemiesDistance);

        CollectionPrefabSpawnCheck();
	
        this.SpawnPattern();
    }

    /// <summary>
    /// Schedules the bonus pattern. It finds the first of the 9 collection slots whose level equals
    /// levelNo and, if the hero lacks that object, waits for a random level time. The time and the
    /// spawned flag are static, so a resumed or resurrected run keeps the earlier time and does not
    /// place a bonus that was already spawned.
    /// </summary>
    void CollectionPrefabSpawnCheck()
    {

        if (bonusPrefab)
        {
            for (int i = 0; i < 9; i++)
            {
                if (Constants.collectionObjectsLevels[i] == levelNo)
                {
                    if (!GameManagerScript.Instance.heroGameState.collectionObject[i])
                    {
                        if (GameManagerScript.IsResumedOrRessurect == false)
                        {
                            bonusPrefabSpawned = false;
                            bonusPrefabTime = UnityEngine.Random.Range(Constants.bonusPrefabTimes[0], Constants.bonusPrefabTimes[1]);
                        }
                                
                        if (!bonusPrefabSpawned)
                            StartCoroutine(WaitForBonusPrefab());
                    }
                    break;
                }
            }

                     
        }
    }

    IEnumerator WaitForBonusPrefab()
    {
        // The do-while always waits at least one second, then polls once a second; e.g. a time of
        // 12.5 spawns at the first check after the level time reaches 12.5.
        do
        {
            yield return new WaitForSeconds(1.0f);
        }
        while (bonusPrefabSpawned == false && (RunnerGameController.LevelTime() < bonusPrefabTime));

        bonusPrefabSpawned = true;
        SpawnSpecialPattern(bonusPrefab);
    }

    /// <summary>
    /// Places one pattern where the further-right of the two spawners ends, with ties going to
    /// platforms[0], and stops all spawners while it is laid out. An end of PositiveInfinity marks
    /// the first call and is replaced by patternEndX.
    /// </summary>
    void SpawnPattern(GameObject pattern = null)
    {
        if (platforms[0].platformEndX == float.PositiveInfinity) // first time
            platforms[0].platformEndX = patternEndX;

        GameObject platformToSpawn;
	
        if (pattern)
            platformToSpawn = pattern;
        else
            platformToSpawn = this.ChoosePattern();

        if (platforms[0].platformEndX == float.PositiveInfinity) // first time
            platforms[0].platformEndX = patternEndX;

        if (platforms[1].platformEndX == float.PositiveInfinity) // first time
            platforms[1].platformEndX = patternEndX;
			
        if (platforms[0].platformEndX >= platforms[1].platformEndX)
        {
            // Recycles platforms[0]'s last spawned element so the pattern starts where that
            // element stood.
            platforms[0].spawnedElement.Recycle();

            this.startPatternX = platforms[0].platformEndX;
            this.patternEndX = platforms[0].platformEndX;
			
            // The coroutine runs synchronously up to its first yield, so patternEndX already
            // includes the pattern's width when StartCoroutine returns.
            this.StartCoroutine(spawnPattern(platformToSpawn,new Vector3(platforms[0].platformEndX - this.middleElementWidth/2,0,0)));
		
        }
        else
        {
            this.startPatternX = platforms[1].platformEndX ;
            this.patternEndX = platforms[1].platformEndX;

            // Places a left edge block one middle width plus half an outside width before the end,
            // at platforms[0]'s height; e.g. end 100 with widths 4 and 2 gives X 95.
            GameObject tmp = this.LeftBlock.Spawn(platformsRoot, new Vector3(startPatternX - this.middleElementWidth - this.outsideElementsWidth / 2,platforms[0].transform.position.y,0) );
			

            tmp.GetComponentInChildren<SpriteRenderer>().color =  platforms[0].LastColor; ;
            tmp.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
			
            this.StartCoroutine(spawnPattern(platformToSpawn,new Vector3(platforms[1].platformEndX - this.middleElementWidth/2,0,0)));

        }

        randomObjectsSpawnerScript.stopSpawning();
        platforms[0].stopSpawning();
        platforms[1].stopSpawning();
    }
    
    
    /// <summary>
    /// Returns an ordinary pattern until this object's X reaches currentEnemiesSpawnX, or whenever
    /// no enemy patterns exist. patternsArray must not be empty when that branch is taken.
    /// </summary>
    GameObject ChoosePattern(){
		
        if(transform.position.x < currentEnemiesSpawnX || patternsEnemiesArray.Length == 0){

            int toSpawn = 0;
            if (patternsArray.Length > 3)
            {
                toSpawn = UnityEngine.Random.Range(0, patternsArray.Length);
                // With more than three patterns, at least two indices are always outside the
                // remembered ones, so this loop ends; e.g. after picks 2 and 5, the next pick is
                // neither.
                while (lastRandoms.Contains(toSpawn))
                    toSpawn = UnityEngine.Random.Range(0, patternsArray.Length);
		
                lastRandoms.Add(toSpawn);
                if (lastRandoms.Count > 2)
                    lastRandoms.RemoveAt(0);
            }
            else
            {
                toSpawn = UnityEngine.Random.Range(0, patternsArray.Length);
            }
            return patternsArray[toSpawn];

        }else{
		
            // Example: min and max both 300 with the threshold at 300. The first pick made at or
            // after X 300 is an enemy pattern and moves the threshold to 600.
            this.currentEnemiesSpawnX += UnityEngine.Random.Range(minEnemiesDistance,maxEnemiesDistance);
            return patternsEnemiesArray[UnityEngine.Random.Range(0, patternsEnemiesArray.Length)];
        }
    }
	
    /// <summary>
    /// True while spawnPattern runs; SpecialPatternCoroutine waits on it so that two patterns are
    /// not laid out at once.
    /// </summary>
    public bool platformIsSpawning = false;

    IEnumerator spawnPattern(GameObject platformToSpawn,Vector3 position, bool added = false)
    {
        platformIsSpawning = true;
        bool firstPattern = true;

		// This loop runs before the first yield and adds the end X of each final-platform child to
		// patternEndX.
		foreach (Transform child in platformToSpawn.transform) { // get the total platform end width
		
			PlatformBlockGenerator script = child.GetComponent<PlatformBlockGenerator>();
			if (script != null)
			if(script.finalPlatform == true)
			this.patternEndX += script.getPlatformEndX();
		}

		

		foreach (Transform child in platformToSpawn.transform) {
		
			PlatformBlockGenerator script = child.GetComponent<PlatformBlockGenerator>();
		 
			if (script != null){
			
				bool platform = (child.name == "PlatformPattern");

                // The first platform keeps platforms[0]'s colour so the pattern joins the ground
                // before it seamlessly, and later platforms get random colours. A final platform
                // writes its colour back so what follows matches.
                if (platform) {  
                    if (!firstPattern)
                        this.LastColor = this.colorsArray[UnityEngine.Random.Range(0, this.colorsArray.Length)];
                    else 
                    {
                            this.LastColor= this.platforms[0].LastColor;
                            firstPattern = false;
                    }

                    if(script.finalPlatform == true)
                        this.platforms[0].LastColor= this.LastColor;

                    // Each platform and loose piece waits 0.05 s, so a pattern's pieces appear
                    // over several frames.
                    yield return new WaitForSeconds(0.05f);
					
					randomOrnamentsScript.spawnOrnaments(script.length, position + child.transform.localPosition , this.platformsRoot);

				}	

			    // SPAWN DE LOS HIJOS
				foreach (Transform child2 in child.transform) { 
				
					// Each grandchild is spawned from the prefab that ObjectPool returns for it,
					// at the pattern position plus both local offsets, under platformsRoot.
					GameObject tmp = ObjectPool.findPrefabByName(child2.gameObject);
					
					tmp = tmp.Spawn(this.platformsRoot, position + child.transform.localPosition + child2.transform.localPosition,child2.transform.rotation);

					if (platform)
					tmp.GetComponentInChildren<SpriteRenderer>().color =  LastColor; // color del background
				}

			}
			else{
				
				yield return new WaitForSeconds(0.05f);

				GameObject tmp = ObjectPool.findPrefabByName(child.gameObject);
				GameObject spawned = tmp.Spawn(position + child.transform.localPosition,child.transform.rotation);
			
				// Children without a PlatformBlockGenerator are parented under enemiesRoot.
				spawned.transform.parent = this.enemiesRoot;
			}

			

			
		}

        platformIsSpawning = false;
    }

    public Color getRandomColor()
    {
        return this.colorsArray[UnityEngine.Random.Range(0, this.colorsArray.Length)];
    }
    /// <summary>
    /// Returns platforms[0]'s end X as it was before the ending platform of length 75 is spawned.
    /// </summary>
    public float SpawnEndPlatfrom()
    {
        if (platforms[0].platformEndX == float.PositiveInfinity) // first time
            platforms[0].platformEndX = patternEndX;

        var platW = platforms[0].platformEndX;
	
        randomObjectsSpawnerScript.StartSpawning(RandomObjectsSpawner.SpawnModes.OnlyOrnaments);
        platforms[0].SpawnEndingPlatform(75);
        this.PlatformsLeft = 0;
        // With an infinite trigger, Update never starts another pattern.
        startPatternX = float.PositiveInfinity;
        platforms[1].stopSpawning();
        return platW;
    }

    public void EnemyRunEnd()
    {
        if (this.initialGameState == GameStates.State_Escape)
            chasingEnemy.GetComponent<EnemyChasingController>().Slow();
        else
            chasingEnemy.GetComponent<EnemyChasingController>().RunFast();

    }


    public void startEndChase()
    {
        print("startEndChase(): ----                      startEndChase");
        this.chasingEnemy.transform.position = Camera.main.transform.position + Constants.enemyChasingInitialPosition;
        this.chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x,chasingEnemy.transform.position.y,0);
        this.chasingEnemy.GetComponent<EnemyChasingController>().ChaseEnd();
        
    }

    public void StartCutSceneChase()
    {
        this.chasingEnemy.transform.position = transform.position + Constants.enemyChasingCutScene1Init;
        this.chasingEnemy.transform.position = new Vector3(chasingEnemy.transform.position.x, chasingEnemy.transform.position.y, 0);
        this.chasingEnemy.GetComponent<EnemyChasingController>().CutScene(1);
    }



    private void LoadHero()
    {
        // Records the requested state in GameManagerScript even if that prefab fails to load and
        // the HeroState1 fallback is used.
        GameObject heroPrefab = Resources.Load<GameObject>("HeroStates/HeroState" + HeroState);
        GameManagerScript.Instance.currentHeroState = HeroState;

        if (heroPrefab != null)
        {
                
            heroPrefab = Instantiate(heroPrefab) as GameObject;

            heroPrefab.name = "HeroState" + this.HeroState;


        }
        else
        {

            Debug.LogError("Failed to load hero:" + this.HeroState);
            Debug.LogError("Trying to load Default hero:");
            heroPrefab = (GameObject)Instantiate(Resources.Load("HeroStates/HeroState1"));


            if (heroPrefab == null)
                Debug.LogError("Failed to load Default Level");

        }

        this.Hero = heroPrefab;
  
   
    }

    public void winChase()
    {

        // Puts the chaser 15 units right of and 2 units above the character before enabling it.
        chasingEnemy.transform.position = FindObjectOfType<CharacterBehaviourScript>().transform.position + Vector3.right * 15 + Vector3.up * 2;
        chasingEnemy.SetActive(true);
        chasingEnemy.GetComponent<EnemyChasingController>().SlowToWin();
    }

    public bool day = true;

    public void SpawnSpecialPattern(GameObject pattern, bool stopGeneratePattern = false)
    {
        if (pattern != null)
        {
            StartCoroutine(SpecialPatternCoroutine(pattern));
            if (stopGeneratePattern)
            randomObjectsSpawnerScript.stopSpawning();
        }
        else
        {
            Debug.LogError("special pattern is null");
        }
    }

    IEnumerator SpecialPatternCoroutine(GameObject pattern)
    {
        while (platformIsSpawning)
            yield return 0;
        // Marking a pattern as just spawned makes Update treat the special pattern like one in a
        // run. If PlatformsLeft is above 0 the next pattern chains after it; otherwise free
        // spawning resumes after it.
        platformSpawned = true;
        SpawnPattern(pattern);
    }

    /// <summary>
    /// Picks the HeroStates/HeroState resource that LoadHero instantiates when the scene has no
    /// CharacterBehaviourScript.
    /// </summary>
    [Range(1,5)]
    public int    HeroState = 1;

    public float boneCollectValue = 5f;
}
