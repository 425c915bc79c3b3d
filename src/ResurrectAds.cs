/*
 * Rewarded video ad for resurrection, kept as one persistent instance built from the
 * Ads/ResurrectAds prefab on first access. It targets the rewardedVideoZone region. Whether the ad
 * is watched or skipped, the scene's GUIController is told to close its resurrect ads; a failed
 * show is only logged.
 */
using UnityEngine;

class ResurrectAds : Ads {

    private static ResurrectAds _instance;

    public static ResurrectAds instance
    {
        get
        {
            if (!_instance)
            {
                _instance = Instantiate(Resources.Load<ResurrectAds>("Ads/ResurrectAds")) as ResurrectAds;
                Debug.Log("ResurrectAds prefab instantiate");
            }
            return _instance;
        }
    }
    /// <summary>
    /// Declared with new, so callers typed as ResurrectAds read _adIsReady while callers typed as
    /// Ads reach the base member.
    /// </summary>
    public new virtual bool adIsReady
    {
        get
        {
            return _adIsReady;
        }
    }

    protected override void Awake()
    {
        // Assigned before base.Awake() so the region is already set when the base initialisation
        // runs.
        adRegion = "rewardedVideoZone";
        base.Awake();
        createInstance();
    }

    void createInstance()
    {
        
        // A later copy is destroyed so the first instance stays the singleton.
        if(_instance != null && _instance != this){
            Destroy(gameObject);
        }else{
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void show(bool pauseOnShow = true)
    {
        ShowAd(pauseOnShow);
    }
    
    public override void adReady()
    {
        Debug.Log("adReady()");
    }
    
    public override void adShownSuccess()
    {
        Debug.Log("adShownSuccess()");
        GUIController guiController = FindObjectOfType<GUIController>();
        if (guiController != null)
        {
            guiController.CloseResurrectAds();
        }
    }
    
    public override void adSkipped()
    {
        Debug.Log("adSkipped()");

        GUIController guiController = FindObjectOfType<GUIController>();
        if (guiController != null)
        {
            guiController.CloseResurrectAds();
        }
               
    }
    public override void adShownFailed()
    {
        Debug.Log("adShownFailed()");
    }

}
