/*
 * Builds the world selection row. loadStage groups the game's levels into stages of nine and
 * counts completed levels. It then instantiates one stage object per group across the screen and
 * marks each Completed, Unlocked or Locked with a matching label and look. Finally it asks the
 * LevelsWidgetScript on the same object to load levels. The getters return what loadStage filled
 * in and hold defaults until it has run.
 */
using UnityEngine;
using DinoRunner;

public class WorldsWidgetScript : MonoBehaviour {

    //Amount of levels in a world
    private int StagesCount;

    [SerializeField]
    public Sprite[] stages_sprite;      //Backgrounds

    public GameObject world;            //Stage Object

    private float screenWidth;          //World screen 
    private float screenHeight;         //World screen

    private GameObject StageLayout;     //Stages layout where the levels will be drawn
    private GameStage[] stages;

    public Sprite padlock;              //Padlock sprite

    private int _completedLvl;          //Amount of completed levels
    private bool _isCompleted;          //Are all levels completed?

	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

    //Return completed level
    public int completedLevel()
    {
        return _completedLvl;
    }

    //Return Stages
    public GameStage[] getStages()
    {
        return stages;
    }

    //Check completion
    public bool isCompleted()
    {
        return _isCompleted;
    }

    #region draw Levels in a Stage level

    public void loadStage()
    {
        GameLevel[] levelsArr = GameManagerScript.Instance.gameLevels.gameLevelsArray;    //Get levels
        int levelsArrLength = levelsArr.Length;                           //Determine levels arr lenght
        // Integer division drops any remainder, so 30 levels give 3 stages and the last 3 levels
        // get no stage.
        StagesCount = levelsArrLength / 9;

        stages = new GameStage[StagesCount];
        StageLayout = transform.Find("StagesLayout").gameObject;

        //Refresh the saved settings
        int completedLvlCount = 0;
        _completedLvl = 0;
        for (int j = 0; j < levelsArrLength; j++)
        {
            if (levelsArr[j].LevelStatus == LevelStatuses.Completed)
            {
                completedLvlCount++;
                _completedLvl++;
            }
        }

        // Set only when every level in the array is completed.
        if (completedLvlCount == levelsArrLength)
            _isCompleted = true;

        // Each slot is one eighth of the camera's visible width. The first stage starts 3.5 slots
        // left of the widget's x scale, and each next one sits 1.5 slots further right.
        float width = Camera.main.orthographicSize * Camera.main.aspect * 2;
        width = width / 8;
        float height = transform.localScale.y * 0.2f;
        float positionX = transform.localScale.x - width * 3.5f;

        for (int i = 0; i < StagesCount; i++)
        {
            Vector3 stagePosition = new Vector3(positionX, height);
            stages[i] = new GameStage();
            GameObject newStage = (GameObject)Instantiate(world, stagePosition, Quaternion.identity);
            newStage.name = "Stage_" + (i + 1);
            Vector3 newScale = newStage.transform.localScale;

            //Normalize the size of the world
            newScale *= Camera.main.aspect * Camera.main.orthographicSize / 10.24f;

            // The factor is the camera's half-width over 10.24, so a half-width of 10.24 units
            // keeps the prefab's size.
            newStage.transform.localScale = newScale;

            //Określenie wyniku ukończonych levels dla danego stage
            int levelsUpToStage = levelsArrLength / StagesCount;
            levelsUpToStage *= (i + 1);
            // Example with 27 levels and 12 completed: stage 0 (up to 9) is Completed at 9/9,
            // stage 1 (up to 18) is Unlocked at 12 - 9 = 3/9, and stage 2 (up to 27) is Locked
            // because 27 - 9 > 12.
            int completedLvlCountInStage = 0;

            //Completed
            if (levelsUpToStage <= completedLvlCount)
            {
                completedLvlCountInStage = 9;
                stages[i].StageStatus = StageStatuses.Completed;
            }else if ((levelsUpToStage - 9) > completedLvlCount) //locked
            {
                stages[i].StageStatus = StageStatuses.Locked;
                completedLvlCountInStage = 0;
            }else //Unlocked
            {
                completedLvlCountInStage = completedLvlCount - (9 * i);
                stages[i].StageStatus = StageStatuses.Unlocked;
            }
            newStage.GetComponentInChildren<TypogenicText>().Text = completedLvlCountInStage + "/" + 9; //Write lvl status
            newStage.GetComponent<SpriteRenderer>().sprite = stages_sprite[i];

            //Set the stage as unlocked, if the previous stage status was Completed
            if (i != 0)
            {
                // Any stage after a Completed one ends up Unlocked, replacing whatever status was
                // set above.
                if(stages[i - 1].StageStatus == StageStatuses.Completed)
                {
                    stages[i].StageStatus = StageStatuses.Unlocked;
                }
            }

            SpriteRenderer[] children = newStage.GetComponentsInChildren<SpriteRenderer>();

            //Change the stages sprites on which levels are
            switch (stages[i].StageStatus)
            {
                case StageStatuses.Unlocked:
                    newStage.GetComponent<SpriteRenderer>().sprite = stages_sprite[i];
                    break;
                case StageStatuses.Locked:
                    // Locked stages are darkened, lose their count label and get the padlock at
                    // 0.7 scale on the second renderer found.
                    newStage.GetComponent<SpriteRenderer>().renderer.material.color = new Color(0.1f, 0.1f, 0.1f);
                    newStage.GetComponentInChildren<TypogenicText>().Text = string.Empty;
                    children[1].sprite = padlock;
                    children[1].transform.localScale = new Vector3(0.7f, 0.7f, 0);
                    break;
                case StageStatuses.Completed:
                    break;
                default:
                    break;
            }

            // Parenting after Instantiate keeps the computed world position under StagesLayout.
            newStage.transform.parent = StageLayout.transform;
            positionX += (width * 1.5f);
        }

        // Runs only after every stage has its final status, which getStages exposes.
        this.GetComponent<LevelsWidgetScript>().loadLevels();
    }

    #endregion
}
