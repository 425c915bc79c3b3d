/*
 * Drives the meat and lottery panels. Awake caches UI children and hooks DinoIAP purchase events,
 * which credit meat packs and hide the loading indicator, and shopReady fills in pack prices. One
 * coroutine steps the shown meat count toward the saved currentMeatsCollected with a grow-and-glow
 * effect. Another counts down from beginTime and initSecondsLeft and grants one lottery ticket at
 * zero. refreshLotsCount keeps the egg badge and isLotteryActive in step with lotsCount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;
using DinoRunner;
using Shop;

public class PointsManager : MonoBehaviour
{
    /// <summary>
    /// States returned by GetCurrentState: buyMeatsDialog while the purchase dialog is active in
    /// the hierarchy, none otherwise.
    /// </summary>
    public enum guiStates
    {
        none,
        buyMeatsDialog,
    }

    public GameObject SlotMachine;
    public GameObject Points;

    private GameObject screenFader;
    private GameObject BuyMeatsDialog;
    private GameObject MeatsAmount;
    private GameObject TimeLeft;
    private GameObject CanvasOfPoints;
    private GameObject plus;
    /// <summary>
    /// Meat value currently shown; the counter coroutine steps it toward the saved total. It is
    /// static, so every instance shares it across scene loads, and Start reloads it from the saved
    /// total.
    /// </summary>
    static int meats;
    /// <summary>
    /// Seconds left before the counter highlight starts fading. Each step that changes the shown
    /// value resets it to 0.8, and every frame lowers it by IndependentTime.deltaTime.
    /// </summary>
    float glowTime;
    private GameObject PointsAmount;
    /// <summary>
    /// Last countdown value worked out by the clock coroutine and returned by getSecondsLeft; it
    /// stays 0 until that coroutine has run once.
    /// </summary>
    float secondsLeft;
    private GameObject eggPic;
    private GameObject circlePic;
    private GameObject lotsCounter;

    public string zeroTimerText;
    /// <summary>
    /// Second last written to the clock label; setTimeDisplay returns early when called again with
    /// the same value, which saves rebuilding the string on every 0.1 s tick.
    /// </summary>
    private long lastDrawClock;
    private bool meatChangerRunning;

    private DinoIAP purchaseData;
    private bool isShopReady;
    LoadingIndicator indicator;
    public Text buy3kText;
    public Text buy12kText;
    public Text buy200kText;

    StoreManager store;
	
    /// <summary>
    /// Children are found by fixed names, so a missing child makes Find return null and the
    /// following .gameObject access throws.
    /// </summary>
    void Awake()
    {
        zeroTimerText = "00:00";
        MeatsAmount = Points.transform.FindChild("GuiText").FindChild("PointsAmount").gameObject;
        TimeLeft = SlotMachine.transform.FindChild("GuiText").FindChild("TimeLeft").gameObject;
        CanvasOfPoints = Points.transform.FindChild("GuiText").gameObject;
        eggPic = SlotMachine.transform.FindChild("eggPic").gameObject;
        PointsAmount = Points.transform.FindChild("GuiText").FindChild("PointsAmount").gameObject;
        plus = Points.transform.FindChild("Plus").gameObject;
        circlePic = SlotMachine.transform.FindChild("kolko").gameObject;
        lotsCounter = SlotMachine.transform.FindChild("GuiText").FindChild("losCount").gameObject;
        BuyMeatsDialog = gameObject.transform.Find("BuyMeatsDialog").gameObject;
        // GameObject.Find only returns active objects, so the dialog is switched on while the
        // three price labels are looked up and switched off again afterwards.
        BuyMeatsDialog.SetActive(true);

        buy3kText = GameObject.Find("BuyMeat3kText").GetComponent<Text>();
        buy12kText = GameObject.Find("BuyMeat12kText").GetComponent<Text>();
        buy200kText = GameObject.Find("BuyMeat200kText").GetComponent<Text>();

        BuyMeatsDialog.SetActive(false);
        // The purchase callbacks hang on a DinoIAP found in the scene; without one,
        // FindObjectOfType returns null and the first subscription throws.
        purchaseData = FindObjectOfType<DinoIAP>();
        purchaseData.shopReady += shopReady;
        purchaseData.itemPurchaseSuccess += succes;
        purchaseData.itemPurchaseCanceled += canceled;
        purchaseData.itemPurchaseFailed += failed;

        // The loading object is activated so GetComponentInChildren, which skips inactive objects
        // by default, can find the LoadingIndicator; the indicator is then hidden.
        gameObject.transform.Find("loading").gameObject.SetActive(true);
        indicator = GetComponentInChildren<LoadingIndicator>();
        indicator.gameObject.SetActive(false);
        BuyMeatsDialog.SetActive(false);
    }
    /// <summary>
    /// Failure and cancel only log and hide the indicator; no meat is credited.
    /// </summary>
    void failed()
    {
        Debug.LogError("Purchase failed");
        indicator.gameObject.SetActive(false);
    }
    void canceled(PurchasableItem obj)
    {
        Debug.LogError("Purchase canceled");
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Credits the pack whose id matches, e.g. dino.shop.meat12000 adds 12000 through AddSlotMeats.
    /// In StoreScene nothing is credited here and only the indicator is hidden.
    /// </summary>
    void succes(PurchaseEvent obj)
    {
        if (Application.loadedLevelName != "StoreScene")
        {
            switch (obj.PurchasedItem.Id)
            {
                case "dino.shop.meat3000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(3000);
                    break;
                case "dino.shop.meat12000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(12000);
                    break;
                case "dino.shop.meat200000":
                    GameManagerScript.Instance.heroGameState.AddSlotMeats(200000);
                    break;
                default:
                    Debug.LogWarning("obj.PurchasedItem.Id:" + obj.PurchasedItem.Id + " not working");
                    break;
            }
        }
        indicator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts each meat pack's localized price into its buy label; ids not listed leave the labels
    /// unchanged.
    /// </summary>
    void shopReady(UnibillState obj)
    {
       foreach(PurchasableItem item in Unibiller.AllConsumablePurchasableItems)
       {
           if(item.Id == "dino.shop.meat3000")
           {
               this.buy3kText.text = item.localizedPriceString;
           }
           else if(item.Id == "dino.shop.meat12000")
           {
               this.buy12kText.text = item.localizedPriceString;
           }
           else if(item.Id == "dino.shop.meat200000")
           {
               this.buy200kText.text = item.localizedPriceString;
           }
       }
    }

    void Start()
    {
        this.screenFader = GameObject.FindGameObjectWithTag("fader");
        // The shown value starts equal to the saved total, so only later changes are animated.
        meats = GameManagerScript.Instance.heroGameState.currentMeatsCollected;
        // On first start it resets lottery bookkeeping and starts a zero-second countdown. The
        // first clock pass then ends at once and grants the first ticket through the firstStart
        // branch.
        if (GameManagerScript.Instance.heroGameState.firstStart)
        {
            GameManagerScript.Instance.heroGameState.startedSlotMachine = 0;
            GameManagerScript.Instance.heroGameState.resetLotsCounts();

            this.StartTimer(0);
            circlePic.GetComponent<Renderer>().enabled = false;
            lotsCounter.SetActive(false);
        }

        // The clock is not run in RunnerScene, and the meat counter is not animated in
        // SlotMachine.
        if (Application.loadedLevelName != "RunnerScene")
        {
            startSlotMachineRefresh();
        }

        if (Application.loadedLevelName != "SlotMachine")
        {
            refreshMeatCounter();
        }
        refreshLotsCount();
    }

    /// <summary>
    /// Each buy button starts a Unibill purchase for its pack id; the outcome arrives later through
    /// succes, canceled or failed.
    /// </summary>
    public void BuyMeat3k()
    {
        Unibiller.initiatePurchase("dino.shop.meat3000", string.Empty);
    }
    public void BuyMeat12k()
    {
        Unibiller.initiatePurchase("dino.shop.meat12000", string.Empty);

    }
    public void BuyMeat200k()
    {
        Unibiller.initiatePurchase("dino.shop.meat200000", string.Empty);
    }
    /// <summary>
    /// kliknieto wyskakujace mieso w menu lub manageScene
    /// </summary>
    public void pointsClicked()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        indicator.gameObject.SetActive(false);
        // In StoreScene the store's own meat button is used instead of the dialog; StoreManager is
        // looked up on the first click and cached in store.
        if (Application.loadedLevelName == "StoreScene")
        {
            if (!this.store)
            {
                this.store = FindObjectOfType<StoreManager>();
            }
            if (this.store)
            {
                this.store.meatButton();
            }
        }
        else
        {
            BuyMeatsDialog.SetActive(true);
            // In ScoresScene the highscore slider is disabled while the dialog is open, and
            // closeMeatDialog enables it again.
            if (Application.loadedLevelName == "ScoresScene")
            {
                GameObject.Find("highscores_region").GetComponent<TableSlider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// klikniecie w X okna kupna miesa - wyjscie
    /// </summary>
    public void closeMeatDialog()
    {
        BuyMeatsDialog.SetActive(false);

        if (Application.loadedLevelName == "ScoresScene")
        {
            GameObject.Find("highscores_region").GetComponent<TableSlider>().enabled = true;
        }
    }

    public void goToShop()
    {
        // Does nothing when already in StoreScene.
        if (Application.loadedLevelName != "StoreScene")
        {
            screenFader.GetComponent<ScreenFaderController>().goToNextScene("StoreScene");
        }
    }
    /// <summary>
    /// nacisnieto jajko - przejdz do maszyny losujacej
    /// </summary>
    public void slotMachineClicked()
    {
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
        // The egg shrinks to 90% as click feedback before the fade; StartTimer and
        // refreshLotsCount set it back to scale 1.
        Vector3 eggScale = eggPic.transform.localScale;
        eggPic.transform.localScale = eggScale * 0.9f;
        if (Application.loadedLevelName != "SlotMachine")
            GameManagerScript.Instance.previouslyLoadedScene = Application.loadedLevelName;
        screenFader.GetComponent<ScreenFaderController>().goToNextScene("SlotMachine");
    }

    /// <summary>
    /// pojawienie sie paneli z miesem i zegarkiem
    /// </summary>
    public void showPanels()
    {
        // ScreenRelativePosition reads these margins: 0 here shows both panels, and hidePanels
        // uses -30.
        this.Points.GetComponent<ScreenRelativePosition>().verticalMargin = 0;
        this.SlotMachine.GetComponent<ScreenRelativePosition>().verticalMargin = 0;
    }

    /// <summary>
    /// schowanie sie paneli z miesem i zegarkiem
    /// </summary>
    public void hidePanels()
    {
        this.Points.GetComponent<ScreenRelativePosition>().verticalMargin = -30;
        this.SlotMachine.GetComponent<ScreenRelativePosition>().verticalMargin = -30;
    }

    /// <summary>
    /// ustala ile jest miesa
    /// </summary>
    public void setPoints(int p)
    {
        eggPic = SlotMachine.transform.FindChild("eggPic").gameObject;
        MeatsAmount.GetComponent<Text>().text = p.ToString();
    }

    /// <summary>
    /// ustala tekst napisu - pozostaly czas do konca loterii
    /// </summary>
    private void setTimeDisplay(int seconds)
    {
        if (lastDrawClock == seconds) return;
        lastDrawClock = seconds;
        string secDivider;
        if (seconds % 60 < 10)
        {
            secDivider = ":0";
        }
        else
        {
            secDivider = ":";
        }

        string hourDivider;
        int hmins = ((seconds / 60) % 60);
        if (hmins < 10)
        {
            hourDivider = "0";
        }
        else
        {
            hourDivider = String.Empty;
        }
        if ((seconds / 3600) > 0)
        {
            TimeLeft.GetComponent<Text>().text = (seconds / 3600).ToString() +
                ":" + hourDivider + hmins.ToString() + secDivider + (seconds % 60).ToString();
        }
        else if (seconds / 60 > 0)
        {
            TimeLeft.GetComponent<Text>().text = hourDivider + hmins.ToString() +
                secDivider + (seconds % 60).ToString();
        }
        else
        {
            TimeLeft.GetComponent<Text>().text = "00" + secDivider + (seconds % 60).ToString();
        }

        // Zero or negative input replaces the text with zeroTimerText, so an overdue countdown
        // never shows negative digits.
        if (seconds <= 0)
        {
            TimeLeft.GetComponent<Text>().text = zeroTimerText;
        }
    }

    /// <summary>
    /// Rozpoczyna licznik z podanymi sekundami do konca
    /// </summary>
    public void StartTimer(int seconds)
    {
        // beginTime becomes the days since 1 January of the year 1 times 86400 plus hour, minute and
        // second seconds, and the clock coroutine builds the current time the same way, so a countdown
        // runs on across a month's end. For example, StartTimer(3600) at 10:00:00 stores D * 86400 +
        // 36000, so at 10:30:00 the same day the elapsed time is 1800 and the display reads 30:00.
        GameManagerScript.Instance.heroGameState.beginTime = 0;

        DateTime t = DateTime.Now;
        GameManagerScript.Instance.heroGameState.beginTime += t.Ticks / TimeSpan.TicksPerDay * 24 * 60 * 60;
        GameManagerScript.Instance.heroGameState.beginTime += t.Hour * 60 * 60;
        GameManagerScript.Instance.heroGameState.beginTime += t.Minute * 60;
        GameManagerScript.Instance.heroGameState.beginTime += t.Second;

        GameManagerScript.Instance.heroGameState.initSecondsLeft = seconds;
        // Clearing addedLots lets the end of this countdown grant one ticket again.
        GameManagerScript.Instance.heroGameState.addedLots = false;

        eggPic.transform.localScale = new Vector3(1, 1, 1);
        GameManagerScript.Instance.isLotteryActive = false;

        // On first start, Start launches the clock itself outside RunnerScene, so StartTimer does
        // not start it.
        if (!GameManagerScript.Instance.heroGameState.firstStart)
        {
            startSlotMachineRefresh();
        }
    }

    /// <summary>
    /// zaswiecenie napisu za malo miesa (gdy chce sie przejsc do manageScene)
    /// </summary>
    public void tooFewMeat()
    {

        // Plays whichever animation the label has: the default clip of a legacy Animation, or
        // otherwise the Animator state noMoney.
        if (PointsAmount.GetComponent<Animation>() != null)
        {
            PointsAmount.GetComponent<Animation>().Play();
        }
        else if (PointsAmount.GetComponent<Animator>() != null)
        {
            PointsAmount.GetComponent<Animator>().Play("noMoney");
        }
    }
    /// <summary>
    /// Runs without end. Each pass waits 0.3 s of IndependentTime, then moves meats toward the
    /// saved total one step per frame until the inner loop ends, and starts over.
    /// </summary>
    IEnumerator refreshMeatCoroutine()
    {
        while (true)
        {
            float start = 0;
            float delay = 0.3f;
            while ((start += IndependentTime.deltaTime) < delay) { yield return 0; }

            while ((GameManagerScript.Instance.heroGameState.currentMeatsCollected).ToString() != MeatsAmount.GetComponent<Text>().ToString())
            {
                yield return 0;
                meatChangerRunning = true;

                // A step is taken only while the label text differs from the saved total;
                // otherwise the branch below fades the highlight.
                if ((GameManagerScript.Instance.heroGameState.currentMeatsCollected).ToString() != MeatsAmount.GetComponent<Text>().text.ToString())
                {

                    int dif = GameManagerScript.Instance.heroGameState.currentMeatsCollected - meats;
                    glowTime = 0.8f;
                    // Step size shrinks with the gap, so large changes finish fast. Going from 0
                    // to 12000 takes one step of 5000, 24 of 250, 90 of 10, 99 of 1 and a final 1.
                    if (dif > 1)
                    {
                        if (dif > 10000) meats += 5000;
                        else if (dif > 1000) meats += 250;
                        else if (dif > 100) meats += 10;
                        else meats += 1;

                    }
                    else if (dif < -1)
                    {
                        if (dif < -10000) meats -= 5000;
                        else if (dif < -1000) meats -= 250;
                        else if (dif < -100) meats -= 10;
                        else meats -= 1;
                    }
                    else
                    {
                        // A gap of -1, 0 or 1 is closed exactly, and a final gain pops the label
                        // to scale 1.4.
                        meats += dif;
                        if (dif > 0)
                        {
                            CanvasOfPoints.transform.localScale = new Vector3(1.4F, 1.4F);
                        }
                    }

                    // While gaining, the label grows by 0.01 per step up to 1.4, turns yellow and
                    // tilts 10 degrees; losses get no effect.
                    if (dif > 0)
                    {
                        if (CanvasOfPoints.transform.localScale.x < 1.4F)
                            CanvasOfPoints.transform.localScale = new Vector3(CanvasOfPoints.transform.localScale.x + 0.01f, CanvasOfPoints.transform.localScale.y + 0.01f);

                        CanvasOfPoints.transform.GetComponentInChildren<Text>().color = new Color(1, 1, 0);
                        CanvasOfPoints.transform.eulerAngles = new Vector3(0, 0, 10);
                    }


                    // Once the gap is within one, meats is set straight to the saved total.
                    if (dif < 1 && dif > -1)
                    {
                        meats = GameManagerScript.Instance.heroGameState.currentMeatsCollected;
                    }
                    setPoints(meats);
                }
                else if (glowTime <= 0)
                {
                    CanvasOfPoints.transform.eulerAngles = new Vector3(0, 0, 0);
                    if (CanvasOfPoints.transform.localScale.x > 1)
                        CanvasOfPoints.transform.localScale = new Vector3(CanvasOfPoints.transform.localScale.x - 0.01f, CanvasOfPoints.transform.localScale.y - 0.01f);
                    else
                    {
                        CanvasOfPoints.transform.GetComponentInChildren<Text>().color = new Color(0.34F, 0.17F, 0);
                    }
                }
                glowTime -= IndependentTime.deltaTime;
            }
            meatChangerRunning = false;
        }
    }

    /// <summary>
    /// Coroutines stop when their game object is deactivated, so OnEnable calls this again to
    /// restart the counter.
    /// </summary>
    public void refreshMeatCounter()
    {
        StartCoroutine(refreshMeatCoroutine());
    }

    /// <summary>
    /// Every 0.1 s it rebuilds the current time in StartTimer's form and shows
    /// initSecondsLeft minus the time elapsed since beginTime. The do-while ends after the first
    /// pass that yields zero or less.
    /// </summary>
    IEnumerator refreshSlotMachineClockCoroutine()
    {
        do
        {
            long nowSeconds = 0;
            DateTime t = DateTime.Now;
            nowSeconds += t.Ticks / TimeSpan.TicksPerDay * 24 * 60 * 60;
            nowSeconds += t.Hour * 60 * 60;
            nowSeconds += t.Minute * 60;
            nowSeconds += t.Second;

            long seconds = nowSeconds - GameManagerScript.Instance.heroGameState.beginTime;
            secondsLeft = GameManagerScript.Instance.heroGameState.initSecondsLeft - seconds;

            // A value above 14400 is set to 14000 for this pass, and beginTime is moved to 14000 s
            // before now.
            if (secondsLeft > 14400)
            {
                GameManagerScript.Instance.heroGameState.beginTime = nowSeconds - 14000;
                secondsLeft = 14000;
            }
            setTimeDisplay((int)secondsLeft);

            yield return new WaitForSeconds(0.1f);
        }
        while (secondsLeft > 0);

        // The countdown is over: the lottery is marked active and one ticket is added. The
        // firstStart flag guards the first run and addedLots guards later ones, so each countdown
        // grants at most one, and the hero is saved after a grant.
        GameManagerScript.Instance.isLotteryActive = true;
        GameManagerScript.Instance.heroGameState.usedLots = false;

        if ((GameManagerScript.Instance.heroGameState.firstStart))
        {
            GameManagerScript.Instance.heroGameState.AddLots(1);
            GameManagerScript.Instance.heroGameState.addedLots = true;
            GameManagerScript.Instance.heroGameState.firstStart = false;
            GameManagerScript.Instance.SaveHero();
        }
        else if (!GameManagerScript.Instance.heroGameState.addedLots)
        {
            GameManagerScript.Instance.heroGameState.AddLots(1);
            GameManagerScript.Instance.heroGameState.addedLots = true;
            GameManagerScript.Instance.SaveHero();
        }
        refreshLotsCount();
    }

    public void startSlotMachineRefresh()
    {
        StartCoroutine(refreshSlotMachineClockCoroutine());
    }

    /// <summary>
    /// Shows the ticket count on the badge and hides badge and circle at zero or below; 10 or more
    /// shows 9+, so 12 tickets reads 9+.
    /// </summary>
    public void refreshLotsCount()
    {
        if (lotsCounter != null && circlePic != null)
        {
            int count = GameManagerScript.Instance.heroGameState.lotsCount;
            if (count < 10)
            {
                lotsCounter.GetComponent<Text>().text = count.ToString();
            }
            else
            {
                lotsCounter.GetComponent<Text>().text = "9+";
            }

            if (count <= 0)
            {
                circlePic.GetComponent<Renderer>().enabled = false;
                lotsCounter.SetActive(false);
            }
            else
            {
                circlePic.GetComponent<Renderer>().enabled = true;
                lotsCounter.SetActive(true);
            }
        }

        // With any ticket, the lottery is active and the egg shows its free marker and plays its
        // animation; otherwise all three are turned off.
        if (GameManagerScript.Instance.heroGameState.lotsCount > 0)
        {
            GameManagerScript.Instance.isLotteryActive = true;
            transform.Find("SlotMachine/eggPic/free").gameObject.SetActive(true);
            eggPic.transform.localScale = new Vector3(1, 1, 1);
            eggPic.GetComponent<Animation>().enabled = true;
            eggPic.GetComponent<Animation>().Play();
        }
        else
        {
            GameManagerScript.Instance.isLotteryActive = false;
            transform.Find("SlotMachine/eggPic/free").gameObject.SetActive(false);
            eggPic.GetComponent<Animation>().enabled = false;
            eggPic.GetComponent<Animation>().Stop();
        }
    }

    void OnEnable()
    {
        // Skipped in SlotMachine, as in Start.
        if (Application.loadedLevelName != "SlotMachine")
        {
            refreshMeatCounter();
        }
    }

    /// <summary>
    /// Zwraca ile sekund zostalo do wylosowania darmowej puli
    /// </summary>
    public float getSecondsLeft()
    {
        return this.secondsLeft;
    }

    /// <summary>
    /// Stan GUI mięsa
    /// </summary>
    public guiStates GetCurrentState()
    {
        // Returns buyMeatsDialog only while the dialog is active in the hierarchy, so a
        // deactivated parent also gives none.
        if (BuyMeatsDialog == null)
        {
            return guiStates.none;
        }

        if (BuyMeatsDialog.gameObject.activeInHierarchy)
        {
            return guiStates.buyMeatsDialog;
        }

        return guiStates.none;
    }
}
