/*
 * Drives the cave scene's dinosaur selector and its UI overlays. Start reads CaveManager's static
 * current-dino index and new-dino flag, which CaveManager sets in its Awake; Unity runs every
 * Awake before any Start, so both values are current. Arrow presses swap the active hero by
 * setting run states on PlatformerController2dCave. Every arrow press ends in CheckDinoTap, which
 * enables the tap collider only when no GUICave panel is open and the hero is idle. The lock and
 * unlock methods toggle a shared overlay and GUICave's lock, and the purchase pair also shows or
 * hides the loading icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CaveCameraScript : MonoBehaviour
{

    public enum BackgroundStatus
    {
        NORMAL,
        CLOSE
    };

    /// <summary>
    /// Static, so every instance and other scripts read the same status; only assignments through
    /// setBackgroundStatus also fire the animator triggers.
    /// </summary>
    public static CaveCameraScript.BackgroundStatus currentStatus;
    BoxCollider2D dinoTapCollider;
    public GUICave guiCave;
    protected Animator backgroundAnimation;
    CaveManager caveManager;

    public bool zooming;
    public bool lockUI;

    GameObject purchaseLock;
    bool newDinoUnlocked = false;

    //DINOS
    protected bool isRightDirection = true;
    /// <summary>
    /// Index into dinos; the arrow methods wrap it within 0..4, so dinos needs at least five
    /// entries.
    /// </summary>
    int actualDinoCounter;        //POCZATKOWY
    public GameObject actualHero;      //POCZATKOWY 
    GameObject oldHero;
    public GameObject[] dinos;

    // Use this for initialization
    void Start ()
    {
        // Scene objects are located by name, and a missing one throws here. The tap collider and
        // the overlay both start off until CheckDinoTap or a lock call turns them on.
        dinoTapCollider = GameObject.Find("DinoTapCollider").GetComponent<BoxCollider2D>();
        dinoTapCollider.enabled = false;
        purchaseLock = GameObject.Find("PuchaseLockObject").transform.GetChild(0).gameObject;
        purchaseLock.SetActive(false);

        backgroundAnimation = GameObject.Find("Background").GetComponent<Animator>();
    
        currentStatus = BackgroundStatus.NORMAL;

        caveManager = FindObjectOfType(typeof(CaveManager)) as CaveManager;
        actualDinoCounter = CaveManager.currentDinoState;
        newDinoUnlocked = CaveManager.newDinoUnlocked;

        actualHero = dinos[actualDinoCounter];

        for (int i = 0; i < dinos.Length; i++)
        {
          dinos[i].GetComponent<PlatformerController2dCave>().enabled = true;
        }


        // A fresh unlock keeps lockUI set until the first tap on an idle hero in CheckDinoTap
        // clears it and the saved flag.
        if (newDinoUnlocked)
        {
          lockUI = true;
          actualHero.GetComponent<PlatformerController2dCave>().unlockDino = true;
        }
	}



    public BackgroundStatus setBackgroundStatus
    {
        set
        {
            currentStatus = value;
            // The status is stored even when no Animator was found; only the triggers are skipped.
            if (currentStatus == BackgroundStatus.NORMAL)
            {
                if(backgroundAnimation != null)
                {
                   backgroundAnimation.SetTrigger("hide");
                }
            }
            else
            if (currentStatus == BackgroundStatus.CLOSE)
            {
               if(backgroundAnimation != null)
               {
                 backgroundAnimation.SetTrigger("show");
                 // setZoomState clears zooming two seconds later; each CLOSE starts another
                 // coroutine, and each one clears the flag on its own timer.
                 zooming = true;
                 StartCoroutine(setZoomState());
                }
            }
        }
        get
        {
            return currentStatus;
        }
    }


    public void CheckDinoTap()
    {
      // Any open GUICave panel disables the collider at once; otherwise colliderDelay applies the
      // change after 0.5 s.
      if(!guiCave.buttonAbilities && !guiCave.buttonCollection && !guiCave.buttonPowerups && !guiCave.buttonItems)
      {
        // Only an idle hero becomes tappable; for a running hero the collider is switched off
        // after the delay.
        if (actualHero.GetComponent<PlatformerController2dCave>().state == PlatformerController2dCave.RunStatus.IDLE)
        {
          StartCoroutine(colliderDelay(true));
          lockUI = false;

          //If newDinoTap, change dinoUnlockedState to false
          CaveManager.setDinoUnlockedBoolToFalse();
        }
        else
        {
            StartCoroutine(colliderDelay(false));
        }
      }
      else
      {
        dinoTapCollider.enabled = false;
      }
    }

    IEnumerator setZoomState()
    {
        yield return new WaitForSeconds(2.0f);
        zooming = false;
    }

    IEnumerator colliderDelay(bool colliderEnabled)
    {
      yield return new WaitForSeconds(0.5f);
      dinoTapCollider.enabled = colliderEnabled;
    }



    //<<<ARROW NAVIGATION METHODS>>>

    public void LeftArrow()
    {
        // Ignored while the current hero's isActive is true, so a swap cannot start mid-swap;
        // CheckDinoTap still runs either way.
        if (!actualHero.GetComponent<PlatformerController2dCave>().isActive)
        {
            isRightDirection = false;

            oldHero = actualHero;
            actualDinoCounter--;
            // Wraps left from 0 to 4, e.g. counter 0 becomes 4 and 3 becomes 2.
            if (actualDinoCounter < 0)
            {
                actualDinoCounter = 4;
            }

            isRightDirection = false;

            oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_LEFT;

            actualHero = dinos[actualDinoCounter];
            actualHero.SetActive(true);
            // The new hero enters at x = 15 on the right and runs to the middle, while the old one
            // runs from the middle to the left.
            actualHero.transform.position = new Vector3(15, 1, 2);
            actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_RIGHT_MID;
            
        }

         CheckDinoTap();
    }

    public void RightArrow()
    {
        if (!actualHero.GetComponent<PlatformerController2dCave>().isActive)
        {
            isRightDirection = true;

            oldHero = actualHero;
            actualDinoCounter++;
            // Wraps right from 4 back to 0.
            if (actualDinoCounter > 4)
            {
                actualDinoCounter = 0;
            }

            isRightDirection = true;

            oldHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_MID_RIGHT;

            actualHero = dinos[actualDinoCounter];
            actualHero.SetActive(true);
            // Mirror of LeftArrow: the new hero enters from x = -15 on the left.
            actualHero.transform.position = new Vector3(-15, 1, 2);
            actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;
            
        }

        CheckDinoTap();
    }

    public void actualDinoOutOfScreen()
    {
        actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.GO_OUT;
    }

    public void actualDinoComeBackToScreen()
    {
        // A hero at or right of x = 0 is reactivated and sent GO_IN; one left of centre runs in
        // from the left instead.
        if(actualHero.transform.position.x >= 0)
        {
            actualHero.SetActive(true);
            actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.GO_IN;
        }
        else
        {
            actualHero.GetComponent<PlatformerController2dCave>().state = PlatformerController2dCave.RunStatus.RUN_LEFT_MID;
        }
    }


    public void dinoJump()
    {
        actualHero.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,20),ForceMode2D.Impulse);
    }

    public void dinoHit()
    {
        actualHero.GetComponent<Animator>().SetTrigger("Hit2");
    }


    public static void enableLoadingIcon()
    {
        // Static and looked up by name on each call, so it needs no instance; the icon is the
        // first child of LoadingObject.
        GameObject loadingIcon = GameObject.Find("LoadingObject").gameObject.transform.GetChild(0).gameObject;
        loadingIcon.SetActive(true);
    }

    public static void disableLoadingIcon()
    {
        GameObject loadingIcon = GameObject.Find("LoadingObject").gameObject.transform.GetChild(0).gameObject;
        loadingIcon.SetActive(false);
    }


    public void unlockUIPurchase()
    {
      lockUI = false;
      guiCave.unlockUI();
      purchaseLock.SetActive(false);
      disableLoadingIcon();
    }

    public void lockUIPurchase(int sortingLayerOrder)
    {
      lockUI = true;
      guiCave.lockUI();
      purchaseLock.SetActive(true);
      // The overlay is moved to the UI sorting layer at the caller's order, so the caller decides
      // which UI elements it covers.
      purchaseLock.GetComponent<Renderer>().sortingLayerName = "UI";
      purchaseLock.GetComponent<Renderer>().sortingOrder = sortingLayerOrder;

      enableLoadingIcon();
    }

    /// <summary>
    /// Same as lockUIPurchase but without the loading icon; pair it with unlockUIInfo.
    /// </summary>
    public void lockUIInfo(int sortingLayerOrder)
    {
      lockUI = true;
      guiCave.lockUI();
      purchaseLock.SetActive(true);
      purchaseLock.GetComponent<Renderer>().sortingLayerName = "UI";
      purchaseLock.GetComponent<Renderer>().sortingOrder = sortingLayerOrder;
    }


    public void unlockUIInfo()
    {
      lockUI = false;
      guiCave.unlockUI();
      purchaseLock.SetActive(false);
    }
}
