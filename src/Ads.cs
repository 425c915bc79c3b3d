/*
 * Base for ad components. On Awake it initializes Unity Ads with the stored game id when the
 * platform supports it, then polls every second until the adRegion placement is ready and calls
 * adReady once. Subclasses call ShowAd and get the outcome through adShownSuccess, adSkipped or
 * adShownFailed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// 
/// Klasa obsługujaca reklamy unity
/// 
abstract public class Ads : MonoBehaviour
{
    public string adRegion;
    /// <summary>
    /// init reads this flag, but this class never sets it, so initialization runs unless a subclass
    /// sets it to true before base Awake.
    /// </summary>
    protected bool _adIsReady = false;
    private string ANDROID_GAME_ID = "YOUR_ANDROID_GAME_ID";
    private string IOS_GAME_ID = "YOUR_IOS_GAME_ID";
    /// <summary>
    /// Static, so all Ads instances share one id; Awake assigns the iOS value on an iOS device and the
    /// Android value otherwise.
    /// </summary>
    static private string GAME_ID;

    public virtual bool adIsReady
    {
        /// <summary>
        /// czy reklama gotowa do zagrania
        /// </summary>
        get
        {
            // Asks the SDK on every read for adRegion instead of returning _adIsReady.
            return Advertisement.isReady(adRegion);
        }
    }

    /// <summary>
    /// A subclass overriding Awake must call base.Awake, or ads are never initialized.
    /// </summary>
    protected virtual void Awake()
    {
        GAME_ID = Application.platform == RuntimePlatform.IPhonePlayer ? IOS_GAME_ID : ANDROID_GAME_ID;
        init();
    }

    /// <summary>
    /// Zainicjuj obsluge reklam
    /// </summary>
    private void init()
    {
        print("_adIsReady: " + _adIsReady);
        if (!_adIsReady)
        {
            if (Advertisement.isSupported)
            { // If the platform is supported, initialize
                Advertisement.allowPrecache = true;
                // The second argument turns test mode off.
                Advertisement.Initialize(GAME_ID, false);
                StartCoroutine(checkIsReady());
            }
            else
            { // If the platform is not supported, don't initialize
                Debug.LogWarning("Platform not supported");
            }
            Debug.Log("inicjuje reklamy, GAME_ID: " + GAME_ID + ", this.adRegion: " + adRegion);
        }
    }

    /// <summary>
    /// Waits one second and then either calls adReady or starts a fresh copy of itself, so polling
    /// goes on until the placement becomes ready.
    /// </summary>
    private IEnumerator checkIsReady()
    {
        yield return new WaitForSeconds(1);
        if (Advertisement.isReady(adRegion))
        {
            adReady();
        }
        else
        {
            StartCoroutine(checkIsReady());
        }
    }

    /// <summary>
    /// pokaz reklamę
    /// </summary>
    /// <param name="pauseOnShow">czy "pauzować fizykę" w trakcie wyświetlania reklamy</param>
    protected void ShowAd(bool pauseOnShow = true)
    {
        Debug.Log("ShowAd(), this.adRegion: " + adRegion);
        // pauseOnShow goes into ShowOptions.pause, and the callback sends each ShowResult to
        // exactly one abstract hook.
        Advertisement.Show(adRegion,
            new ShowOptions
            {
                pause = pauseOnShow,
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Failed:
                            {
                                adShownFailed();
                                break;
                            }
                        case ShowResult.Finished:
                            {
                                adShownSuccess();
                                break;
                            }
                        case ShowResult.Skipped:
                            {
                                adSkipped();
                                break;
                            }
                    }
                }
            });
    }
    /// <summary>
    /// wywołane, gdy reklama jest gotowa o wyświetlenia
    /// </summary>
    abstract public void adReady();

    /// <summary>
    /// wywołane, gdy reklama obejrzana do końca
    /// </summary>
    abstract public void adShownSuccess();

    /// <summary>
    /// wywołane, gdy reklama pominięta
    /// </summary>
    abstract public void adSkipped();

    /// <summary>
    /// wywołane, gdy coś nie tak z reklamą
    /// </summary>
    abstract public void adShownFailed();
}
