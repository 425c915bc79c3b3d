/*
 * Rewarded video ad whose role depends on the loaded scene. In menu scenes (any scene other than
 * RunnerScene and VSScene), a watched ad grants the current prizeForAds award. Every menu outcome
 * hides the free-reward icon and starts a cooldown of adMinuteInterval minutes, and showButton
 * waits out that cooldown before showing the icon again. In RunnerScene and VSScene, outcomes
 * instead close the resurrect ads UI through GUIController. One persistent instance is loaded from
 * the Ads/RewardAds prefab on first access, and every outcome is logged to analytics.
 */
using UnityEngine;
using System;
using System.Collections;

public class RewardAds : Ads {
    private static RewardAds _instance; 
    
    public static RewardAds instance
    {
        get
        {
            if (!_instance)
            {
                _instance = Instantiate(Resources.Load<RewardAds>("Ads/RewardAds")) as RewardAds;
                Debug.Log("zrobione");
            }
            return _instance;
        }
    }

    public GameObject iconObject;

    /// <summary>
    /// Static and shared by all instances; until the first menu outcome it holds DateTime's
    /// default, which lies in the past, so the first showButton wait is zero.
    /// </summary>
    private static DateTime nextAdShowTime;
    /// <summary>
    /// Cooldown in minutes after a menu ad outcome; the default is 5.
    /// </summary>
    public double adMinuteInterval = 5;

    void Awake()
    {
        base.Awake();
        createInstance();
    }

    void Start()
    {
        // At scene start in a menu, the icon mirrors whether an ad is ready now, with no cooldown
        // check.
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            if (adIsReady)
            {
                setIconActive(true);
            }
            else
            {
                setIconActive(false);
            }
        }
    }

    public void CheckIsMenuAdsReady()
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            if (adIsReady)
            {
                // Coroutines started by name are stopped by the same name, and stopping first
                // keeps only one pending timer.
                StopCoroutine("showButton");
                StartCoroutine("showButton");
            }
        }
    }
    void createInstance()
    {
        
        if(_instance != null && _instance != this){
            Destroy(gameObject);
        }else{
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        // The reward popup starts hidden and is shown only by reciveReward.
        transform.Find("RewardInfo").gameObject.SetActive(false);
    }

    public void show(bool pauseOnShow = true)
    {
        ShowAd(pauseOnShow);
    }
    
    public override void adReady()
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            StopCoroutine("showButton");
            StartCoroutine("showButton");
        }
    }
    
    public override void adShownSuccess()
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            // The cooldown is set before the reward is granted, so it applies even if reciveReward
            // fails.
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
            reciveReward();
            setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward", Application.loadedLevelName, 1);
        }
        else
        {
            // In gameplay scenes, a watched or a skipped ad closes the resurrect ads UI, while a
            // failure calls CloseResurrectAdsFailed instead.
            GUIController guiController = FindObjectOfType<GUIController>();
            if (guiController != null)
            {
                guiController.CloseResurrectAds();
            }
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree Resurrection", Application.loadedLevelName, 1);
        }
    }
    
    public override void adSkipped()
    {
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
            setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward", Application.loadedLevelName, 1);
        }
        else
        {
            GUIController guiController = FindObjectOfType<GUIController>();
            if (guiController != null)
            {
                guiController.CloseResurrectAds();
            }
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree Resurrection", Application.loadedLevelName, 1);
        }
    }
    public override void adShownFailed()
    {
        Debug.Log("adShownFailed");
        if (Application.loadedLevelName != "RunnerScene" && Application.loadedLevelName != "VSScene")
        {
            nextAdShowTime = DateTime.Now.AddMinutes(adMinuteInterval);
            setIconActive(false);
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree MenuReward Failed", Application.loadedLevelName, 1);
        }
        else
        {
            GUIController guiController = FindObjectOfType<GUIController>();
            if (guiController != null)
            {
                guiController.CloseResurrectAdsFailed();
            }
            GameManagerScript.Instance.googleAnalytics.LogEvent("RewardAds", "GetFree Resurrection Failed", Application.loadedLevelName, 1);
        }
    }

    IEnumerator showButton()
    {
        // Remaining cooldown in minutes, clamped at zero; with 3.5 minutes left the coroutine
        // waits 210 seconds before showing the icon.
        TimeSpan diff = nextAdShowTime.Subtract(DateTime.Now);
        float floatDiff = (float)diff.TotalMinutes;
        if (floatDiff < 0)
        {
            floatDiff = 0;
        }

        Debug.Log("czas do wysweitlenia: " + floatDiff);

        yield return new WaitForSeconds(floatDiff*60);

            setIconActive(true);
      
    }
    void reciveReward()
    {
        try
        {
            // Award amounts are one slot each for VS power, extra life and indestructibility, or
            // 1000 meat; unlisted kinds add nothing.
            switch (GameManagerScript.Instance.prizeForAds)
            {
                case AwardKind.VS_Power:
                    {
                        GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(1);
                        break;
                    }
                case AwardKind.Extra_Life:
                    {
                        GameManagerScript.Instance.heroGameState.AddSlotExtraLife(1);
                        break;
                    }
                case AwardKind.Indestructibility:
                    {
                        GameManagerScript.Instance.heroGameState.AddSlotIndestructibility(1);
                        break;
                    }
                case AwardKind.Meat:
                    {
                        GameManagerScript.Instance.heroGameState.AddSlotMeats(1000);
                        break;
                    }
            }
            // Activating RewardInfo runs its OnEnable handlers immediately, so they read
            // prizeForAds before the GameManagerScript calls below; the hero is then saved.
            transform.Find("RewardInfo").gameObject.SetActive(true);
            GameManagerScript.Instance.getRandomPrize();
            GameManagerScript.Instance.SaveHero();
        }
        catch (Exception)
        {
            // Any exception, such as a missing GameManagerScript.Instance, skips the remaining
            // steps and is logged.
            Debug.LogError("Brak Game Managera");
        }
    }

    void setIconActive(bool state)
    {
        try
        {
            // iconObject may be unassigned. The tutorial hint is requested only when the icon is
            // being shown and a MainMenuGUIController exists in the scene.
            if (iconObject != null)
            {
                iconObject.SetActive(state);
            }

            if (state)
            {

                MainMenuGUIController tController = FindObjectOfType<MainMenuGUIController>();
                if (tController != null)
                {
                    tController.ShowTutorialGetFree();
                }
            }
        }
        catch (Exception)
        {
            Debug.LogWarning("Brak ikony do otwarcia reklamy");
        }
    }
}
