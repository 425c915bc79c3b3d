/*
 * Interstitial ad kept as one persistent instance, created from the Ads/CommonAds prefab on first
 * use. show plays an ad only when adAllowed holds: the player is past level 1 and the hero's ad
 * counter is a multiple of an interval chosen by progress. The ad callbacks do nothing.
 */
using UnityEngine;

public class CommonAds : Ads {

    private static CommonAds _instance;

    public static CommonAds instance
    {
        get
        {
            if (!_instance)
            {
                _instance = Instantiate(Resources.Load<CommonAds>("Ads/CommonAds")) as CommonAds;
            }
            return _instance;
        }
    }

    private const int levelPerWorld = 9;
    private static int[] adInterval
    { get { return new int[]{ 5, 5, 4, 4, 4}; } }

    public static bool adAllowed
    {
        get
        {
            if (GameManagerScript.CurrentLevelNumber <= 1)
                return false;
            
            // With an interval of 4, counters 4, 8 and 12 allow an ad and 5 does not.
            bool isWatchable = GameManagerScript.Instance.heroGameState.currentAdCounter % currentAdInterval() == 0;
            return isWatchable;
        }
    }
    void Awake()
    {
        base.Awake();
        createInstance();
    }

    void createInstance()
    {
        
        if(_instance != null && _instance != this){
            Destroy(gameObject);
        }else{
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    private static int currentAdInterval()
    {
        // The first unlocked level sets the interval. If none is unlocked, 45 gives 45 / 9 - 1 = 4
        // and interval 4; a first unlocked level of 20 gives 19 / 9 - 1 = 1 and interval 5.
        int levelNumber = 45;
        foreach (DinoRunner.GameLevel gameLevel in GameManagerScript.Instance.gameLevels.gameLevelsArray)
        {
            if (gameLevel.LevelStatus == DinoRunner.LevelStatuses.Unlocked)
            {
                levelNumber = gameLevel.LevelNumber - 1;
                break;
            }
        }
        // Indices outside 0..4, such as -1 when the first unlocked level is below 10, fall back to
        // the first entry.
        try
        {
            return adInterval[levelNumber / levelPerWorld - 1];
        }
        catch (System.Exception)
        {
            return adInterval[0];
        }
        
    }
    public void show(bool pauseOnShow = true)
    {
        if (adAllowed)
        {
            ShowAd(pauseOnShow);
        }
    }
    public override void adReady()
    {

    }
    public override void adShownSuccess()
    {

    }
    public override void adSkipped()
    {

    }
    public override void adShownFailed()
    {

    }
}
