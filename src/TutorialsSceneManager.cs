/*
 * Runs the tutorials browser: a slider showing one tutorial prefab at a time, from either the VS
 * list or the game list as picked by the static isVSTutorials. An arrow click freezes the outgoing
 * tutorial and triggers the slide animation. The next prefab is instantiated 0.15 s later and the
 * previous one is then destroyed, while isAnimating blocks further arrow clicks for 0.2 s. Back
 * fades to the main menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DinoRunner;
using System.Collections.Generic;

public class TutorialsSceneManager : MonoBehaviour
{
    private bool isAnimating;
    private ScreenFaderController screenFader;

    public GameObject[] tutorialsGameList;
    public GameObject[] tutorialsVSList;
    private GameObject[] tutorialsList;
    private GameObject actualTutorial;
    private GameObject beforeTutorial;
    private GameObject sliders;

    private GameObject rightArrow;
    private GameObject leftArrow;


    private int listCounter;

    public GameObject gameManagerPrefab;

    public static bool isVSTutorials = true;

    // Use this for initialization
    void Awake()
    {
        // Creates the game manager from its prefab when none exists; the button sounds below go
        // through GameManagerScript.Instance.
        if (!GameManagerScript.Instance)
        {
            GameObject gameManager = Instantiate(gameManagerPrefab) as GameObject;
        }

        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        rightArrow = GameObject.Find("RightArrow").gameObject;
        leftArrow = GameObject.Find("LeftArrow").gameObject;
        sliders = GameObject.Find("TutorialsSlider").transform.Find("TutorialsSlide1").gameObject;
       
        if (isVSTutorials)
        {
            tutorialsList = tutorialsVSList;

        }
        else
        {
            tutorialsList = tutorialsGameList;
        }

        screenFader = GameObject.Find("ScreenFader").GetComponent<ScreenFaderController>();

        StopAllCoroutines();
        // Clears the static flag so tutorials in this browser replay instead of closing themselves
        // at the end of a pass.
        TutorialManagerScript.automaticCloseTutorial = false;
        // listCounter starts at 0, so the first entry is shown. The coroutine runs up to its wait
        // before beforeTutorial is cleared, so its later destroy step has nothing to remove.
        StartCoroutine(changeTutorial(0, tutorialsList[listCounter], true,true));
        beforeTutorial = null;
        blockLeftArrow();
       
    }

    void createTutorial(GameObject tutorial, bool isSlideRight)
    {
        // Stops every coroutine on this object first, replacing any pending change. Callers start
        // unlockScene only after this call; otherwise it would be cancelled and isAnimating would
        // stay true.
        StopAllCoroutines();
        StartCoroutine(changeTutorial(0.15f, tutorial, isSlideRight));
    }

    void destroyTutorialPrefab()
    {
        if(beforeTutorial != null){
            Destroy(beforeTutorial);
        }
       
        }
    

    IEnumerator changeTutorial(float delay, GameObject tutorial, bool isSlideRight, bool isStart = false)
    {
        yield return new WaitForSeconds(delay);
         
        GameObject tutorialObject = Instantiate(tutorial, new Vector2(0, 0), Quaternion.identity) as GameObject;
        // Parented under the slider's first child and placed at its local origin, so it moves with
        // the slide animation.
        tutorialObject.transform.parent = sliders.transform.GetChild(0).transform;
        tutorialObject.transform.localPosition = new Vector2(0, 0);

        actualTutorial = tutorialObject;

        // The close button's path differs between VS and game prefabs; the button and the prefab's
        // own EventSystem are both removed from the embedded copy.
        GameObject closeButton;
        if (!isVSTutorials)
        {
            closeButton = tutorialObject.transform.Find("TextInfo/Canvas/CloseButton").gameObject;

        }

        else
        {
            closeButton = tutorialObject.transform.Find("TextInfo/Canvas/CloseButtonTutorial").gameObject;
        }

        GameObject eventSystem = tutorialObject.transform.Find("EventSystem").gameObject;
        Destroy(closeButton);
        Destroy(eventSystem);
        // The previous tutorial is destroyed only once its replacement exists.
        destroyTutorialPrefab();
    }

    IEnumerator unlockScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        isAnimating = false;
    }

    IEnumerator destroyPrefab(float delay)
    {
        float start = 0f;
        // Adds up IndependentTime.deltaTime each frame until delay is reached, then destroys
        // beforeTutorial.
        while ((start += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }
        Destroy(beforeTutorial);

    }

    IEnumerator StartSceneTutorial(float delay, GameObject tutorial)
    {
        float start = 0f;
        // Same IndependentTime wait, then tells the current tutorial to start after 0.1 s.
        while ((start += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }
        actualTutorial.gameObject.GetComponent<TutorialManagerScript>().startTutorial(0.1f);
    }


    // Manage all buttons
    public void ButtonClick(string name)
    {
        switch (name)
        {
            case "LeftArrow":
                // Example with three entries: from index 1 a left click moves to 0, greys the left
                // arrow and lights the right one. Clicks during the 0.2 s lock make no sound, and
                // a click at the first entry plays the disabled sound.
                if (listCounter > 0 && !isAnimating)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                    // Clears any slow motion left by the outgoing tutorial.
                    Time.timeScale = 1;
                    listCounter--;
                    if (listCounter == 0)
                    {
                        blockLeftArrow();
                        unblockRightArrow();
                    }
                    else
                    {
                        unblockRightArrow();
                    }
                    // The outgoing tutorial is frozen, with its buttons also hidden for game
                    // tutorials, until changeTutorial destroys it.
                    beforeTutorial = actualTutorial;
                    if (!isVSTutorials)
                    {
                        beforeTutorial.GetComponent<TutorialManagerScript>().stopTutorial();
                        beforeTutorial.GetComponent<TutorialManagerScript>().hideUI();
                    }
                    else
                    {
                        beforeTutorial.GetComponent<TutorialVSManagerScript>().stopTutorial();
                    }
                    sliders.GetComponent<Animator>().SetTrigger("slideLeft");
                    createTutorial(tutorialsList[listCounter], false);
                    isAnimating = true;
                    StartCoroutine(unlockScene(0.2f));
                }
                else if(!isAnimating)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                }
                break;
                
            case "RightArrow":
                // Mirror of LeftArrow: reaching the last index, Length - 1, greys the right arrow.
                if (listCounter < tutorialsList.Length - 1 && !isAnimating)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                    Time.timeScale = 1;
                    listCounter++;
                    if (listCounter == tutorialsList.Length - 1)
                    {
                        blockRightArrow();
                        unblockLeftArrow();
                    }
                    else
                    {
                        unblockLeftArrow();
                    }
                    beforeTutorial = actualTutorial;
                    // On this side only game tutorials are frozen before the slide.
                    if (!isVSTutorials)
                    {
                        beforeTutorial.GetComponent<TutorialManagerScript>().stopTutorial();
                        beforeTutorial.GetComponent<TutorialManagerScript>().hideUI();

                    }
            
                    sliders.GetComponent<Animator>().SetTrigger("slideRight");
                    createTutorial(tutorialsList[listCounter], true);
                    isAnimating = true;
                    StartCoroutine(unlockScene(0.2f));
                }
               
                else if(!isAnimating)
                {
                    GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickDisable);
                }
                break;
                
            // Back works even during a slide and fades straight to the main menu scene.
            case "Back":
                GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
                Time.timeScale = 1;
                screenFader.goToNextScene("MainMenuScene");
                
                break;
        }
    }

    private void blockLeftArrow()
    {
        // Blocked arrows turn a translucent dark grey and unblocked ones an opaque green; this is
        // visual only, since ButtonClick checks listCounter's bounds itself.
        leftArrow.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 0.6f);
    }

    private void unblockLeftArrow()
    {
        leftArrow.GetComponent<SpriteRenderer>().color = new Color(0f, 254f / 255f, 148f / 255f, 1);
    }

    private void blockRightArrow()
    {
        rightArrow.GetComponent<SpriteRenderer>().color = new Color(0.1f, 0.1f, 0.1f, 0.6f);
    }

    void unblockRightArrow()
    {
        rightArrow.GetComponent<SpriteRenderer>().color = new Color(0f, 254f / 255f, 148f / 255f, 1);
    }

}
