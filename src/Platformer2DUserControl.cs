/*
 * Turns touch or keyboard input into per-frame action flags and passes them to
 * PlatformerCharacter2D.Move every frame. On touch devices, vertical strips at the screen's left
 * and right edges act as four buttons, each working only while its button object is active. On
 * keyboard, the button mode read from SpawnerManager decides which keys count. TurnOff and TurnOn
 * switch input handling while Move keeps being called.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class Platformer2DUserControl : MonoBehaviour {

    private PlatformerCharacter2D character;
    bool userControl = true;
    bool jump;
    bool attack;
    bool crouch;
    bool down;
    bool slow;
    public ButtonRunnerTouchEffect[] buttons { get; private set; }
    float screenWidth;
    float moveSpeed;
    private float touchDuration;
    Touch touch;
    float doubleTapTimeX;

    SpawnerManager.activeButtonsModes buttonMode;

    private void Awake() {
        character = GetComponent<PlatformerCharacter2D>();
        Camera camera = Camera.main;
        // Aspect times orthographic size gives half the visible width in world units.
        screenWidth = camera.aspect * camera.orthographicSize;
        buttons = GameObject.FindObjectOfType<RunnerGameController>().ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
    }

    void OnEnable() {
        StartCoroutine(SetButtonMode());
    }

    IEnumerator SetButtonMode() {
        // Waits one frame before reading the mode; without a SpawnerManager it falls back to all.
        yield return 0;
        if (FindObjectOfType<SpawnerManager>()) {
            buttonMode = FindObjectOfType<SpawnerManager>().activeButtonsMode;
        } else {
            Debug.LogWarning("Spawner manager not found button mode set to all");
            buttonMode = SpawnerManager.activeButtonsModes.all;

        }
    }

    private void Update() {
        // Flags reset each frame, but slow does not, so it keeps its last keyboard value.
        jump = false;
        crouch = false;
        attack = false;
        down = false;
        moveSpeed = 1;

        if (userControl) {
            if (Input.touchSupported) {
                if (Input.touchCount > 0) {
                    for (int i = 0; i < Input.touchCount; i++) {
                        CheckTouchPosition(Input.GetTouch(i));
                    }
                } else {
                    // With no touches, the crouch hold timer starts over.
                    touchDuration = 0;
                }
            } else {
                // Jump works in every mode. two adds crouch and down, three also adds slow, and
                // all also adds attack.
                jump = Input.GetKeyDown(KeyCode.Space);
                if (buttonMode == SpawnerManager.activeButtonsModes.all || buttonMode == SpawnerManager.activeButtonsModes.three || buttonMode == SpawnerManager.activeButtonsModes.two) {
                    crouch = Input.GetKey(KeyCode.C);
                    down = Input.GetKey(KeyCode.V);
                }
                if (buttonMode == SpawnerManager.activeButtonsModes.all || buttonMode == SpawnerManager.activeButtonsModes.three) {
                    slow = Input.GetKey(KeyCode.X);
                }
                if (buttonMode == SpawnerManager.activeButtonsModes.all) {
                    attack = Input.GetKey(KeyCode.Z);
                }
                if (slow)
                    moveSpeed = 0.5f;
            }
        }
        // Still called when control is off, with cleared flags and full speed.
        character.Move(moveSpeed, crouch, jump, attack, down, false);
    }

    void CheckTouchPosition(Touch touch) {
        Vector3 touchPosition = touch.position;
        // Subtracting the camera position puts x in the range -screenWidth to screenWidth.
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(touchPosition) - Camera.main.transform.position;

        // With screenWidth 8.9: x < -6.4 is jump (button 0), x < -3.9 is the crouch/down button 1,
        // x > 6.4 is attack (button 3) and x > 3.9 is slow (button 2).
        if (worldPosition.x < -screenWidth + 2.5f) {
            if (buttons[0].gameObject.activeInHierarchy) {
                if (touch.phase == TouchPhase.Began)
                    jump = true;
                buttons[0].setTouched();
            }
        } else if (worldPosition.x < -screenWidth + 5) {
            // Releasing within 0.3 s gives down; holding past 0.1 s gives crouch. The timer field
            // is shared by all touches.
            if (buttons[1].gameObject.activeInHierarchy) {
                if (touch.phase == TouchPhase.Began)
                    touchDuration = 0;
                buttons[1].setTouched();
                touchDuration += Time.deltaTime;
                if (touch.phase == TouchPhase.Ended && touchDuration < 0.3f)
                    down = true;
                else if (touchDuration > 0.1f)
                    crouch = true;
            }
        } else if (worldPosition.x > screenWidth - 2.5f) {
            if (buttons[3].gameObject.activeInHierarchy) {
                attack = true;
                buttons[3].setTouched();
            }
        } else if (worldPosition.x > screenWidth - 5) {
            if (buttons[2].gameObject.activeInHierarchy) {
                moveSpeed = 0.5f;
                buttons[2].setTouched();
            }
        }
    }

    public void TurnOff() {
        userControl = false;
    }

    public void TurnOn() {
        // Looks up the buttons again if Awake left none.
        if (buttons == null || buttons.Length == 0) {
            buttons = GameObject.FindObjectOfType<RunnerGameController>().ControlButtons.GetComponentsInChildren<ButtonRunnerTouchEffect>();
        }
        userControl = true;
    }
}
