/*
 * Each time it is enabled, hides the claws. After 0.5 s of IndependentTime it shows them and plays
 * the claw sound, and after another 0.5 s it asks the scene's ScreenFaderController to go to
 * VSScene.
 */
using UnityEngine;
using System.Collections;
using DinoRunner;

public class VSDialogController : MonoBehaviour 
{
    public GameObject vsSign;
    public GameObject claws;

    void OnEnable()
    {
        this.claws.SetActive(false);
        StartCoroutine(this.ShowClaws(0.5f));
    }

    IEnumerator ShowClaws(float delay = 0.0f)
    {
        float time = 0.0f;
        // The time is increased inside the condition; e.g. delay 0.5 with 0.2 s frames yields at
        // 0.2 and 0.4, then exits at 0.6.
        while ((time += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }

        this.claws.SetActive(true);
        GameManagerScript.Instance.PlayPauseSoundEffect(SoundNames.ClawSound_1);
        StartCoroutine(this.LoadVSScene(0.5f));
    }
    
    IEnumerator LoadVSScene(float delay = 0.0f)
    {
        float time = 0.0f;
        while ((time += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }

        FindObjectOfType<ScreenFaderController>().goToNextScene ("VSScene");
    }

}
