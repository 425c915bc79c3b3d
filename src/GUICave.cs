/*
 * Runs the cave scene's menu. There are four toggle buttons: abilities, collection, items and
 * powerups. Each one opens or closes its own panel, and opening one first calls backAll, which
 * closes any other open panel by calling that panel's toggle again. Update reads the four flags
 * every frame to dim or undim the screen, switch the arrow colliders and set allButtonsOff.
 * BackButton uses allButtonsOff to choose between leaving for the main menu and closing panels.
 * Awake must find every named scene object before any handler runs, because the handlers use the
 * cached references.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;
using System;
using System.Collections.Generic;

public class GUICave: MonoBehaviour {

  #region POPUP 

  /// <summary>
  /// Hidden by backAll whenever it is active, so opening any panel or pressing back closes it.
  /// </summary>
  public GameObject popup;

  #endregion


  #region GameObjects

  private GameObject guiAbilitiesObject;
  private GameObject guiCollectionObject;
  private GameObject guiDinoHomeObject;
  private GameObject guiItemsObject;
  private GameObject guiPowerupsObject;
  private GameObject guiBackObject;
  /// <summary>
  /// Update enables and disables this arrow's BoxCollider2D on every frame, so the field must refer
  /// to an object that has one.
  /// </summary>
  public GameObject guiLeftObject;
  public GameObject guiRightObject;


  #endregion

  #region 

  /// <summary>
  /// Used both for dimming behind open panels and for fading out to another scene.
  /// </summary>
  private ScreenFaderController screenFader;

  #endregion

  #region GUI

  /// <summary>
  /// The state of each button is set to ENABLE while its panel is open and back to NORMAL when it
  /// closes.
  /// </summary>
  private GUIManager guiAbilities;
  private GUIManager guiCollection;
  private GUIManager guiItems;
  private GUIManager guiPowerups;

  /// <summary>
  /// Parent of the three scroll views. Its BoxCollider2D is on only while a list panel is open, and
  /// its ScrollController scrolls whichever list is stored in actualListOn.
  /// </summary>
  private GameObject ListObject;
  private GameObject Abilities;
  private GameObject Items;
  private GameObject Powerups;
  private CaveCameraScript cameraScript;

  #endregion

  #region ButtonOnOff

  /// <summary>
  /// Each flag is true while its panel is open. backAll and Update read these flags, so each one
  /// must be flipped exactly once per toggle.
  /// </summary>
  public bool buttonAbilities = false;
  public bool buttonCollection = false;
  public bool buttonItems = false;
  public bool buttonPowerups = false;
  /// <summary>
  /// Written only by Update: it becomes true once no list panel and no collection is open, and
  /// false once any list panel opens.
  /// </summary>
  public bool allButtonsOff = false;

  private bool fadeButtonsOff = false;
  /// <summary>
  /// Keeps fadeIn and fadeOut from restarting the fade on every frame that Update calls them.
  /// </summary>
  private bool isFaded = false;

  #endregion

  #region SCENESTATE

  /// <summary>
  /// Set once the fade to the main menu starts, so that repeated back presses do not start it
  /// again.
  /// </summary>
  private bool isEndingScene = false;

  #endregion

  /// <summary>
  /// While true, Escape closes the info dialog instead of acting as the back button.
  /// </summary>
  public bool infoDialogOn = false;

  /// <summary>
  /// GameObject.Find and FindChild return null for missing names, which makes the following
  /// .gameObject and GetComponent calls throw. All of these objects must therefore exist and be
  /// active in the scene.
  /// </summary>
  void Awake()
  {

    cameraScript =  Camera.main.GetComponent<CaveCameraScript>();
    screenFader =  GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();


    GameObject innerButtons = GameObject.Find("Buttons").gameObject;
    guiAbilitiesObject = innerButtons.gameObject.transform.FindChild("abilities_btn").gameObject;
    guiCollectionObject = innerButtons.gameObject.transform.FindChild("collection_btn").gameObject;
    guiDinoHomeObject = innerButtons.gameObject.transform.FindChild("dino_home_btn").gameObject;
    guiItemsObject = innerButtons.gameObject.transform.FindChild("items_btn").gameObject;
    guiPowerupsObject = innerButtons.gameObject.transform.FindChild("powerups_btn").gameObject;
    guiBackObject = innerButtons.gameObject.transform.FindChild("back_btn").gameObject;
    ListObject = GameObject.Find("ListObject").gameObject;

    Abilities = ListObject.gameObject.transform.FindChild("ScrollViewAbilities").gameObject;
    Items = ListObject.gameObject.transform.FindChild("ScrollViewItems").gameObject;
    Powerups = ListObject.gameObject.transform.FindChild("ScrollViewPowerups").gameObject;


    guiAbilities = guiAbilitiesObject.GetComponent<GUIManager>();
    guiCollection = guiCollectionObject.GetComponent<GUIManager>();
    guiItems = guiItemsObject.GetComponent<GUIManager>();
    guiPowerups = guiPowerupsObject.GetComponent<GUIManager>();

    // With no store data and no connection, the error dialog is shown and the three shop buttons
    // are greyed out. The collection button stays usable.
    if(!GameManagerScript.isStoreLoaded && !GameManagerScript.isConnected)
    {
      ErrorDialogScript.ShowErrorDialog();
      disableButtons();
    } 

  }

  /// <summary>
  /// 125/255 is about 0.49 per channel, a mid grey tint. Turning off ButtonClickCave on
  /// ItemsLeftList also stops that list's clicks from reaching ItemsButton.
  /// </summary>
  private void disableButtons()
  {
     guiAbilities.state = GUIManager.BUTTON_STATE.DISABLE;
     guiAbilities.GetComponent<SpriteRenderer>().color = new Color(125 / 255f, 125 / 255f, 125 / 255f);
     guiItems.state = GUIManager.BUTTON_STATE.DISABLE;
     guiItems.GetComponent<SpriteRenderer>().color = new Color(125 / 255f, 125 / 255f, 125 / 255f);
     guiPowerups.state = GUIManager.BUTTON_STATE.DISABLE;
     guiPowerups.GetComponent<SpriteRenderer>().color = new Color(125 / 255f, 125 / 255f, 125 / 255f);
     GameObject.Find("ItemsLeftList").gameObject.GetComponent<ButtonClickCave>().enabled = false;
  }

  #region GUIChangeStates

  /*
   * GUI - FUNCTIONS
  */

  public void AbilitiesButton()
  {
        // The click sound plays even while the camera has the UI locked. Only the toggle itself is
        // skipped.
        GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
   
    if(!cameraScript.lockUI)
    {
      if (!buttonAbilities)
	    {
	      // Runs while buttonAbilities is still false, so backAll closes only the other panels and
	      // does not re-enter this branch.
	      backAll();

	      guiAbilities.state = GUIManager.BUTTON_STATE.ENABLE;
	
	      // The first child of the scroll view is the list content, and ScrollController moves
	      // that child.
	      ListObject.GetComponent<ScrollController>().actualListOn = Abilities.transform.GetChild(0).gameObject;
       
        // The loading icon stays visible until the abilities generator reports that the shop has
        // loaded.
        if(!Abilities.transform.GetChild(0).GetComponent<AbilitiesListGenerator>().shopLoaded)
        {
          CaveCameraScript.enableLoadingIcon();
        }
        else
        {
          CaveCameraScript.disableLoadingIcon();
        }
        ListObject.GetComponent<BoxCollider2D>().enabled = true;

	      // Each time the panel opens, the content is reset to local position (-20, 0, 0), so an
	      // earlier scroll offset is discarded.
	      Abilities.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
	      Abilities.GetComponent<Animator>().SetBool("animate", true);
	    }
	    else
	    {
	      guiAbilities.state = GUIManager.BUTTON_STATE.NORMAL;
	      ListObject.GetComponent<BoxCollider2D>().enabled = false;
	      Abilities.GetComponent<Animator>().SetBool("animate", false);
        CaveCameraScript.disableLoadingIcon();
	    }
	
	    // The flag is flipped after the branch runs. backAll depends on this flag to know whether
	    // this panel needs closing.
	    buttonAbilities = !buttonAbilities;
    }

    // Called whether or not the UI was locked.
    cameraScript.CheckDinoTap();
  }

  /// <summary>
  /// Dims the scene to black at 0.8 alpha the first time a list panel opens. After that, isFaded
  /// blocks further calls until fadeOut clears it.
  /// </summary>
  private void fadeIn()
  {
    if(!isFaded)
    {
      screenFader.fadeToColor(0, 0, 0, 0.8f);
      isFaded = true;
    }
  }

  /// <summary>
  /// Undims only after Update has set fadeButtonsOff, fading to 0.1 alpha.
  /// </summary>
  private void fadeOut()
  {
    if(isFaded && fadeButtonsOff)
    {
      screenFader.fadeToColor(0, 0, 0, 0.1f);
      isFaded = false;
    }
  }

  public void LeftArrowButton()
  {
    cameraScript.LeftArrow();
  }

  public void RightArrowButton()
  {
    cameraScript.RightArrow();
  }

  /// <summary>
  /// This panel has no list. Opening it closes the cave background and sends the current dino off
  /// screen. Closing it restores the background and brings the dino back.
  /// </summary>
  public void CollectionButton()
  {
    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
    if(!cameraScript.lockUI)
    {
      if (!buttonCollection)
      {
        backAll();
        CaveManager.markManageCollection(false);
        guiCollection.state = GUIManager.BUTTON_STATE.ENABLE;
        cameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.CLOSE;
        Camera.main.GetComponent<CaveCameraScript>().actualDinoOutOfScreen();
      }
      else
      {
        guiCollection.state = GUIManager.BUTTON_STATE.NORMAL;
        cameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.NORMAL;
        Camera.main.GetComponent<CaveCameraScript>().actualDinoComeBackToScreen();
      }
      buttonCollection = !buttonCollection;
    }

    cameraScript.CheckDinoTap();
  }

  /// <summary>
  /// Only closes whatever panel is open.
  /// </summary>
  public void DinoHomeButton()
  {
    backAll();
  }

  /// <summary>
  /// Same toggle pattern as AbilitiesButton, but the items list is built lazily. It is generated on
  /// the first open after the shop reports ready, and isLoaded prevents it from being built twice.
  /// </summary>
  public void ItemsButton(){

    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
    if(!cameraScript.lockUI)
    {
      if (!buttonItems)
      {
        backAll();

        ItemsListGenerator iGen = Items.transform.GetChild(0).gameObject.GetComponent<ItemsListGenerator>();
        if(iGen.shopLoaded && !iGen.isLoaded)
        {
          iGen.generateList();
        }


        ListObject.GetComponent<ScrollController>().actualListOn = Items.transform.GetChild(0).gameObject;

       
        
        guiItems.state = GUIManager.BUTTON_STATE.ENABLE;
        ListObject.GetComponent<BoxCollider2D>().enabled = true;

        // If the shop is not ready yet, the panel still opens, empty, with the loading icon
        // showing.
        if(!iGen.shopLoaded)
        {
          CaveCameraScript.enableLoadingIcon();
        }
        else
        {
          CaveCameraScript.disableLoadingIcon();
        }

        Items.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
        Items.GetComponent<Animator>().SetBool("animate", true);
      }
      else
      {
        guiItems.state = GUIManager.BUTTON_STATE.NORMAL;
        ListObject.GetComponent<BoxCollider2D>().enabled = false;
        Items.GetComponent<Animator>().SetBool("animate", false);
        CaveCameraScript.disableLoadingIcon();
      }

      buttonItems = !buttonItems;
    }
    
    cameraScript.CheckDinoTap();
  }

  /// <summary>
  /// Same lazy generation as ItemsButton, using the powerups generator found under the Powerups
  /// scroll view.
  /// </summary>
  public void PowerupsButton(){
    if(!cameraScript.lockUI)
    {
      if (!buttonPowerups)
      {
        backAll();

        PowerupsListGenerator pGen = Powerups.transform.GetChild(0).gameObject.GetComponent<PowerupsListGenerator>();
        if(pGen.shopLoaded && !pGen.isLoaded)
        {
          pGen.generateList();
        }

        ListObject.GetComponent<ScrollController>().actualListOn = Powerups.transform.GetChild(0).gameObject;

        guiPowerups.state = GUIManager.BUTTON_STATE.ENABLE;
        ListObject.GetComponent<BoxCollider2D>().enabled = true;

        if(!Powerups.transform.GetChild(0).gameObject.GetComponent<PowerupsListGenerator>().shopLoaded)
        {
          CaveCameraScript.enableLoadingIcon();
        }
        else
        {
          CaveCameraScript.disableLoadingIcon();
        }

        Powerups.transform.GetChild(0).gameObject.transform.localPosition = new Vector3(-20, 0, 0);
        Powerups.GetComponent<Animator>().SetBool("animate", true);
      }
      else
      {
        guiPowerups.state = GUIManager.BUTTON_STATE.NORMAL;
        ListObject.GetComponent<BoxCollider2D>().enabled = false;
        Powerups.GetComponent<Animator>().SetBool("animate", false);
        CaveCameraScript.disableLoadingIcon();
      }

      buttonPowerups = !buttonPowerups;
    }

    cameraScript.CheckDinoTap();
  }

  /// <summary>
  /// Closes each open panel by calling that panel's own toggle, which takes the closing branch
  /// because its flag is true. Example: with items open, a tap on abilities runs AbilitiesButton,
  /// then backAll, then ItemsButton, which closes items and clears buttonItems; then the abilities
  /// panel opens.
  /// </summary>
  private void backAll()
  {
    if(buttonAbilities)
    {
      AbilitiesButton();
    }

    if(buttonCollection)
    {
      CollectionButton();
    }

    if(buttonItems)
    {
      ItemsButton();
    }

    if(buttonPowerups)
    {
      PowerupsButton();
    }

    if(popup.active)
      popup.SetActive(false);
    // Also clears any loading icon left by a panel that was opened before the shop loaded.
    CaveCameraScript.disableLoadingIcon();
  }
  #endregion

  /// <summary>
  /// Static iterator: nothing happens until a caller passes it to StartCoroutine. It plays the poof
  /// sound 0.1 s later.
  /// </summary>
  public static IEnumerator playInfoDialogCaveSound()
  {
    yield return new WaitForSeconds(0.1f);
    GameManagerScript.Instance.PlaySoundEffect(SoundNames.Poof);
  }

  /* 
   * TAP ON DINO
   * */
  public void DinoTap()
  {
    // Only an unlocked dino reacts. Random.Range with int arguments excludes the upper bound, so
    // it picks 0 or 1 with equal chance.
    if(cameraScript.actualHero.GetComponent<PlatformerController2dCave>().stateLocked == PlatformerController2dCave.ActveStatus.UNLOCKED)
    {
      int randomAnim = UnityEngine.Random.Range(0,2);
      switch(randomAnim)
      {
      case 0:
        // An airborne dino that rolls 0 does nothing for this tap.
        if(cameraScript.actualHero.GetComponent<PlatformerController2dCave>().grounded)
        {
          cameraScript.dinoJump();
        }
      break;
      case 1:
          cameraScript.dinoHit();
      break;
      }
    }
    else
    {
      // A locked dino answers every tap with the disabled click sound.
      GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
    }
  }

  public void UnlockCollectionObject()
  {
    GameObject parent = GameObject.Find("CollectionObject").gameObject;
    // Unlocks the collection entry found at child index 3, so the children of CollectionObject
    // must keep this order.
    parent.transform.GetChild(3).GetComponent<CollectionObject>().state = CollectionObject.CollectionState.UNLOCKED;
  }

  /* 
   * BACK BUTTON ON CAVE SCENE BEHAVIOUR
   * */

  public void BackButton()
  {
    if(!cameraScript.lockUI)
    {
      // allButtonsOff can still be true while the collection is open, because Update does not
      // clear it in that case. The extra check makes back close the collection instead of leaving
      // the scene.
      if(allButtonsOff && !buttonCollection)
      {
         if(isEndingScene == false)
      {
        screenFader.goToNextScene("MainMenuScene");
        isEndingScene = true;
      }
      }
      else
      {
        backAll();
      }
    }
    cameraScript.CheckDinoTap();
  }

  /// <summary>
  /// Polled every frame. While no list panel and no collection is open, a new EnableArrowsColliders
  /// coroutine starts on each frame, so the arrows become tappable 0.4 s after the last panel
  /// closes. While the collection or any list panel is open, both arrow colliders are forced off on
  /// every frame.
  /// </summary>
  void Update()
  {
    if(!buttonAbilities &&  !buttonPowerups && !buttonItems)
    {
      fadeOut();

      if(!buttonCollection)
      {
        allButtonsOff = true;
        fadeButtonsOff = true;
        StartCoroutine(EnableArrowsColliders(0.4f));
      }
      else
      {
        fadeButtonsOff = true;
        guiLeftObject.GetComponent<BoxCollider2D>().enabled = false;
        guiRightObject.GetComponent<BoxCollider2D>().enabled = false;
      }
    }
    else
    {
      fadeIn();
      allButtonsOff = false;
      guiLeftObject.GetComponent<BoxCollider2D>().enabled = false;
      guiRightObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    // On Android the hardware back key arrives as KeyCode.Escape, so it follows the same path as
    // the on-screen back button.
    if (Input.GetKeyUp(KeyCode.Escape))
    {
        BackAction();
        return;
    }
  }

  /// <summary>
  /// Priority order: an open meat-buying dialog closes first, then the normal back behaviour runs,
  /// and the info dialog is closed only when infoDialogOn is set.
  /// </summary>
  private void BackAction()
  {
      if(GameObject.FindObjectOfType<PointsManager>().GetCurrentState() == PointsManager.guiStates.buyMeatsDialog)
      {
        GameObject.FindObjectOfType<PointsManager>().closeMeatDialog();
      }
      else if(!infoDialogOn)
      {
        BackButton();
      }
      else
      {
        exitDialogInfo();
      }
  }

 /// <summary>
 /// Re-enables the arrow colliders after waitTime seconds. Update disables them again on any later
 /// frame where a panel is open.
 /// </summary>
 private IEnumerator EnableArrowsColliders(float waitTime)
 {
   yield return new WaitForSeconds(waitTime);
   guiLeftObject.GetComponent<BoxCollider2D>().enabled = true;
   guiRightObject.GetComponent<BoxCollider2D>().enabled = true;
 }

  public void lockUI()
  {
    
  }

  public void unlockUI()
  {
    
  }

  private void exitDialogInfo()
  {
    // GameObject.Find sees only active objects, so this must run while the dialog is showing.
    GameObject.Find("InfoDialogCave").SetActive(false);
    infoDialogOn = false;
    cameraScript.unlockUIInfo();
  }

  /// <summary>
  /// Dispatches on the clicked object's name. The names must match the scene objects exactly. Any
  /// other name only plays the click sound.
  /// </summary>
  public void ButtonClick(GameObject gameObject)
  {
    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
    switch(gameObject.name)
    {
      case "back_btn":
      BackButton();
      break;
      case "ExitButton":
      exitDialogInfo();
      break;
      case "grafikaPlus":
      screenFader.goToNextScene("StoreScene");
      break;
      case "dino_home_btn":
      DinoHomeButton();
      break;
      case "arrowLeft":
        LeftArrowButton();
        break;
      case "arrowRight":
        RightArrowButton();
        break;
      case "ItemsLeftList":
        ItemsButton();
        break;

      default: break;
    }
  }
}
