/*
 * Receives animation events for the outro. One event starts the credits through the camera's
 * OutroGameController. The other plays the music at the saved volume, fades to black at 77
 * seconds, colors ToBeContinuedText at 80 seconds, and polls the audio so the game returns to the
 * main menu when it stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class IceCrackController : MonoBehaviour {

    private OutroGameController outroController;
    private AudioSource audioSource;

    void Start()
    {
        outroController = Camera.main.GetComponent<OutroGameController>();
        audioSource = GetComponent<AudioSource>();
    }

    //animator code
    public void AnimatorStartCredits()
    {
        outroController.StartCredits();
    }
    public void AnimatorPlayMusic()
    {
		audioSource.volume = GameManagerScript.Instance.settings.MusicVolume;
        audioSource.Play();
        StartCoroutine(CheckIsAudioPlaying());
        StartCoroutine(FadeScreen(77f));
        StartCoroutine(ToBeContinued(80f));
    }

    IEnumerator FadeScreen(float wait)
    {
        yield return new WaitForSeconds(wait);
        FindObjectOfType<ScreenFaderController>().fadeToColor(0f, 0f, 0f, 1f);
    }

    IEnumerator ToBeContinued(float wait)
    {
        yield return new WaitForSeconds(wait);

        GameObject.Find("ToBeContinuedText").GetComponent<TypogenicText>().setColor(new Color(0.86f, 0, 0, 0.8f));
    }

    IEnumerator CheckIsAudioPlaying()
    {
        yield return new WaitForSeconds(0.1f); //wait time

        // Polled every 0.1 seconds by restarting itself. When the clip has ended, a previous scene
        // of MainMenuScene is replaced by IntroGameScene before the fade to the menu.
        if (!audioSource.isPlaying) //check if music stopped playing
        {
            //go to lobby
			if(GameManagerScript.Instance.previouslyLoadedScene == "MainMenuScene"){
				GameManagerScript.Instance.previouslyLoadedScene = "IntroGameScene";
			}
            FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
        }
        else //if still playing, go on checking
        {
            StartCoroutine(CheckIsAudioPlaying());
        }
    }
}
