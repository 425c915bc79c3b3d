/*
 * Handles events raised by the intro animation. It shows and hides roar effect objects, shakes the
 * camera, vibrates the device, fades the screen, starts music and asks the camera object to play
 * the next scene. roar2Start begins a timed chain in which nextRoarStep advances roarStep and
 * reschedules itself with Invoke until the step number matches no case. shakeScreen starts a
 * similar chain in longDeviceVibration that gives three vibrations. Start has to run before the
 * shake and music methods because it caches the camera, game manager and audio source they use.
 */
using UnityEngine;

public class AnimationIntroController : MonoBehaviour
{
    public GameObject roar1;
    private int roarStep;
    private Camera mainCamera;

    private GameManagerScript gameManager;
    private int vibCounter;
    private AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
        gameManager = GameManagerScript.Instance;
        audioSource = GetComponent<AudioSource>();
    }

    public void endAnimation()
    {
        // The object is looked up by name on every call, and SendMessage lets whichever component
        // on it defines playNextScene handle the scene change.
        GameObject sceneManager = GameObject.Find("Main Camera");
        sceneManager.SendMessage("playNextScene");
    }
    public void BlackScreen()
    {
        GameObject fadeScript = GameObject.Find("ScreenFader");
        // The fader is found by name on each call rather than cached, and its top fade is set to
        // 1.
        fadeScript.GetComponent<ScreenFaderController>().setTopFade(1f);
    }

    public void roar1Start()
    {
        roar1.SendMessage("unhide");
        shakeScreen();
    }
    public void roar1End()
    {
        roar1.SendMessage("hide");
    }
    public void roar2Start()
    {
        // nextRoarStep increments before it switches, so resetting to 0 here makes the call below
        // run case 1 and lets the sequence restart from the beginning.
        roarStep = 0;
        nextRoarStep();
        shakeScreen();
    }

    //Restrict access because will be used as invoke, and can cause errors if used separatly
    private void nextRoarStep()
    {
        roarStep++;
        Debug.Log("next step");
        switch (roarStep)
        {
            case 1:
                GameObject.Find("Roar_2").SendMessage("unhide");
                // Each case schedules the next step by method name, so renaming nextRoarStep would
                // leave the Invoke calls pointing at nothing.
                Invoke("nextRoarStep", 0.75f);
                break;
            case 2:
                GameObject.Find("Grrr_1").SendMessage("unhide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 3:
                GameObject.Find("Grrr_2").SendMessage("unhide");
                GameObject.Find("Wrrr_2").SendMessage("unhide");
                GameObject.Find("Roar_2").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 4:
                GameObject.Find("Wrrr_1").SendMessage("unhide");
                GameObject.Find("Grrr_1").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 5:
                GameObject.Find("Roar_3").SendMessage("unhide");
                GameObject.Find("Wrrr_2").SendMessage("hide");
                GameObject.Find("Grrr_2").SendMessage("hide");
                Invoke("nextRoarStep", 0.75f);
                break;
            case 6:
                GameObject.Find("Wrrr_1").SendMessage("hide");
                Invoke("nextRoarStep", 0.5f);
                break;
            case 7:
                // Case 7 still schedules one more call, which raises roarStep to 8; no case
                // matches 8, so the chain stops there, 5 × 0.75 + 2 × 0.5 = 4.75 seconds after
                // case 1 ran.
                GameObject.Find("Roar_3").SendMessage("hide");
                Invoke("nextRoarStep", 0.5f);
                break;
        }
    }
    public void shakeScreen()
    {
        // Resetting the counter gives each shake a full set of three pulses.
        vibCounter = 0;
        longDeviceVibration();
        // The float array travels as the single SendMessage argument, and the camera's Shake
        // handler reads its three values.
        mainCamera.SendMessage("Shake", new float[] { 0.6f, 0.1f, 0.1f });
    }

    /// <summary>
    /// Counts its own calls. Cases 1 and 2 vibrate and reschedule after 0.8 s, and case 3 vibrates
    /// without rescheduling, so the pulses fall at 0, 0.8 and 1.6 seconds.
    /// </summary>
    private void longDeviceVibration() {
        vibCounter ++;
        switch (vibCounter) {
            case 1:
                gameManager.Vibrate();
                Invoke("longDeviceVibration", 0.8f);
                break;
            case 2:
                gameManager.Vibrate();
                Invoke("longDeviceVibration", 0.8f);
                break;
            case 3:
                gameManager.Vibrate();
                break;
        }
    }
    public void shortShakeScreen()
    {
        gameManager.Vibrate();
        // Sends the same Shake message as shakeScreen with a smaller first value, after a single
        // vibration instead of three.
        mainCamera.SendMessage("Shake", new float[] { 0.05f, 0.1f, 0.1f });
    }

    public void AnimatorPlayMusic()
    {
        // The volume is read from settings only at the moment playback starts.
        audioSource.volume = GameManagerScript.Instance.settings.MusicVolume;
        audioSource.Play();
    }
}
