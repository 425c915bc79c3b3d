/*
 * Runs one looping tutorial scene. A hero walks toward an enemy and freezes at a set x position,
 * then a pulsing button and a finger prompt the player, and the action the player picks is played.
 * Start registers this object in GUIController.Instance and records the start positions, then
 * freezes the scene and resumes it one second later. From then on, a startScene coroutine
 * reschedules itself each tick: it moves the hero and runs the stage checks for the variant chosen
 * by vsTutorial, boneTutorial or downDinoTutorial. stopTutorial and resumeTutorial freeze and thaw
 * the hero and the enemy, with the enemy handled by its name. restartTutorial puts everything back
 * at the start once the hero passes restartSceneAtX.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;

public class TutorialManagerScript : GUIController
{

    private GameObject finger;
    public Animator buttonAnimator;
    private string buttonName;
    private GameObject enemy;
    private TutorialCharacterPlatformController hero;
    /// <summary>
    /// Hero local x at which a pass is over; startScene then restarts the scene or closes it.
    /// </summary>
    public float restartSceneAtX = 3.5f;

    /// <summary>
    /// Hero local x at which the scene freezes and the player is prompted.
    /// </summary>
    public float stopSceneAtX;

    /// <summary>
    /// Speed captured in Start and restored on resume, after a crouch and after a slow; it is 0 in
    /// immortality tutorials because dinoSpeed is zeroed before the capture.
    /// </summary>
    private float startSpeed;
    private bool flag;
    /// <summary>
    /// Generation counter for startScene chains: each new chain bumps it, so any older chain quits
    /// at its next tick.
    /// </summary>
    private int sceneLoop;

    private bool tutorialEnded;
    public bool vsTutorial;
    /// <summary>
    /// Set once the VS prompt has been shown; vsScene uses it to tell the prompt stage from the
    /// fight stage.
    /// </summary>
    private bool runToFight;
    /// <summary>
    /// Static, so one setting covers every tutorial instance; when set, a finished pass closes the
    /// tutorial instead of replaying it. TutorialsSceneManager clears it in its Awake.
    /// </summary>
    public static bool automaticCloseTutorial = false;
    public bool downDinoTutorial;
    private bool wasJumped;
    public bool boneTutorial;
    public bool immortalityTutorial;

    private TutorialImmortalityButton buttonImmortality;

    private void OnEnable()
    {
        // Looks up scene parts by fixed child paths; enemy and finger are the first child under
        // their holders, and Start and stopTutorial need these lookups to have succeeded.
        enemy = transform.Find("SceneObjects/Enemy").transform.GetChild(0).gameObject;
        finger = transform.Find("Buttons/FingerObject").transform.GetChild(0).gameObject;
        hero = transform.Find("SceneObjects/TutorialDino").transform.GetComponentInChildren<TutorialCharacterPlatformController>();

      

    }

    private void Start()
    {
        // Stores this instance in the static GUIController.Instance, replacing whatever was there.
        GUIController.Instance = this;
        buttonName = buttonAnimator.gameObject.name;
        if (hero != null)
        {
            startDinoPosition = hero.transform.localPosition;
            startEnemyPosition = enemy.transform.localPosition;
        }

        if (immortalityTutorial)
        {
            buttonImmortality = GameObject.Find("ButtonImmortalityTutorial").gameObject.GetComponent<TutorialImmortalityButton>();
            // Immortality tutorials start with the hero standing; startSpeed is copied from
            // dinoSpeed below, so resumes in this variant keep speed 0.
            dinoSpeed = 0;
            StartCoroutine(showFinger());
        }
        startSpeed = dinoSpeed;
        // Freeze first so hero and enemy hold still during the one-second wait in startTutorial.
        stopTutorial();
        startTutorial(1);
    }
    /// <summary>
    /// Speed passed to hero.Move on every tick: 0 while frozen, 0.6 during a crouch, 0.1 during a
    /// slow, otherwise startSpeed.
    /// </summary>
    public float dinoSpeed = 0.2f;
    
    
  
    private bool crouch;
    private bool down;
    private bool jump;
    private bool canMove;
    private bool wasPlaying;
    private bool wasButtonHitted;

    /// <summary>
    /// Flipped by every restartTutorial, so boneScene alternates between an unprompted pass (true,
    /// the first pass) and a prompted pass (false).
    /// </summary>
    private bool jumpState = true;

    public void startTutorial(float delay)
    {
        StartCoroutine(startWithDelay(delay));
    }

    IEnumerator startWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        resumeTutorial();
        // resumeTutorial has already started a chain, and this second start bumps sceneLoop again,
        // so only one chain survives. Example: the first chain gets loop 1 and this one loop 2;
        // after 0.01 s the first sees 1 != 2 and exits.
        StartCoroutine(startScene(0.01f));
    }

    IEnumerator startScene(float delay)
    {
        // Captures this chain's generation before waiting; any startScene started in the meantime
        // makes the check below end this chain.
        int loop = ++sceneLoop;
        yield return new WaitForSeconds(delay);
        if (loop != sceneLoop) yield break;
        if (hero != null && enemy != null)
        {
            // Runs every tick; while frozen dinoSpeed is 0, so the hero holds its place while the
            // checks below keep running.
            hero.Move(dinoSpeed, crouch, false, false, false, true);
            if (vsTutorial)
            {
                vsScene();
            }

            else if (boneTutorial)
            {
                boneScene();
            }
            else if (downDinoTutorial)
            {
                downDinoScene();
            }
            else
            {
                // Plain variant: freeze once at stopSceneAtX. wasPlaying, set by the player's
                // action, keeps the scene from freezing again in the same pass.
                if (hero.transform.localPosition.x >= stopSceneAtX && !wasPlaying)
                {
                    stopTutorial();
                    buttonAnimator.SetBool("pulse", true);
                    finger.SetActive(true);
                    canMove = true;
                }
            }
          

            // End of a pass. Without automaticCloseTutorial the scene always replays. With it,
            // bone and VS tutorials replay until their prompted stage sets tutorialEnded and then
            // close, and every other variant closes after its first pass. Example for bone: pass 1
            // has jumpState true and no prompt, so it restarts; pass 2 prompts and sets
            // tutorialEnded, so it closes.
            if (hero.transform.localPosition.x >= restartSceneAtX)
            {
                if (automaticCloseTutorial)
                {
                    if ((boneTutorial || vsTutorial) && !tutorialEnded)
                    {
                        restartTutorial();
                    }
                    else if ((boneTutorial || vsTutorial) && tutorialEnded)
                    {
                        turnOffTutorialObject();
                    }

                    else if (!boneTutorial && !vsTutorial)
                    {
                        turnOffTutorialObject();
                    }
                    
                }
                else
                {
                   restartTutorial();
                }
                
            }


        }
        // Reschedules with the same delay while the object is active; this chaining is what turns
        // startScene into a loop.
        if (gameObject.active)
        {
            StartCoroutine(startScene(delay));
        }
    }

    private void turnOffTutorialObject()
    {
        // Deactivates the whole tutorial and cancels its coroutines, which ends the startScene
        // chain.
        gameObject.SetActive(false);
        StopAllCoroutines();
    }

    /// <summary>
    /// Two prompts in one pass, each only while no prompt is open (canMove false). The first, at
    /// stopSceneAtX before anything has been played, swaps the crouch button for the jump button
    /// and points buttonAnimator, buttonName and the finger at it. With wasPlaying set the first
    /// branch is skipped, and at x 1.5 the second branch swaps back to crouch, marks the jump stage
    /// done and ends the tutorial.
    /// </summary>
    private void downDinoScene()
    {
        if (hero.transform.localPosition.x >= stopSceneAtX && !wasPlaying && !canMove)
        {
            stopTutorial();
            buttonAnimator.transform.parent.transform.Find("ButtonCrouch").gameObject.SetActive(false);
            buttonAnimator.transform.parent.transform.Find("ButtonJump").gameObject.SetActive(true);
            buttonAnimator = buttonAnimator.transform.parent.transform.Find("ButtonJump").GetComponent<Animator>();
            buttonName = buttonAnimator.gameObject.name;
            buttonAnimator.SetBool("pulse", true);
            finger.SetActive(true);
            canMove = true;
            // The finger holder moves to the button's world x at a fixed y of -1.
            finger.transform.parent.position = new Vector2(buttonAnimator.gameObject.transform.position.x, -1);
        }

       else if (hero.transform.localPosition.x >= 1.5f && !wasJumped && !canMove)
        {
            stopTutorial();
            buttonAnimator.transform.parent.transform.Find("ButtonJump").gameObject.SetActive(false);
            buttonAnimator.transform.parent.transform.Find("ButtonCrouch").gameObject.SetActive(true);
            buttonAnimator = buttonAnimator.transform.parent.transform.Find("ButtonCrouch").GetComponent<Animator>();
            buttonName = buttonAnimator.gameObject.name;
            buttonAnimator.SetBool("pulse", true);
            finger.SetActive(true);
            canMove = true;
            wasJumped = true;
            tutorialEnded = true;
            finger.transform.parent.position = new Vector2(buttonAnimator.gameObject.transform.position.x, -1); ;
        }
    }

    /// <summary>
    /// The first stage, at stopSceneAtX, shows the prompt and sets runToFight; it only freezes when
    /// no prompt is open yet. The second stage, at x of 0 or more with runToFight set and nothing
    /// played, schedules a restart three seconds later. It also freezes the hero, marks the
    /// tutorial ended and triggers the fight animation.
    /// </summary>
    private void vsScene()
    {
        if (hero.transform.localPosition.x >= stopSceneAtX && !wasPlaying && !runToFight)
        {
            if (!canMove)
            {
                 stopTutorial();
            }
              
            buttonAnimator.SetBool("pulse", true);
            finger.SetActive(true);
            canMove = true;
            runToFight = true;
        }

        else if (hero.transform.localPosition.x >= 0 && !wasPlaying && runToFight)
        {
            startCorountineRestart();
            stopTutorial();
            wasPlaying = true;
            tutorialEnded = true;
            fightWithDino();
        }
    }

    /// <summary>
    /// With jumpState true the pass only sets wasPlaying at x 0, so the hero runs through
    /// unprompted; with jumpState false it freezes at stopSceneAtX, prompts and marks the tutorial
    /// ended.
    /// </summary>
    private void boneScene()
    {
        if (hero.transform.localPosition.x >= stopSceneAtX && !wasPlaying && !jumpState)
        {
            stopTutorial();
            buttonAnimator.SetBool("pulse", true);
            finger.SetActive(true);
            canMove = true;
            tutorialEnded = true;
        }

        else if (hero.transform.localPosition.x >= 0 && !wasPlaying && jumpState == true)
        {
            wasPlaying = true;
        }
    }
    /// <summary>
    /// Keyboard mapping: Space jumps, C crouches, V attacks and X slows, each only while the
    /// prompted button matches and nothing has been played. C is also accepted once wasJumped is
    /// set, and releasing C after a played crouch calls endCrouch. The local jump and crouch here
    /// hold key states and are separate from the fields of the same names.
    /// </summary>
    void manageKeys()
    {
        bool jump = Input.GetKey(KeyCode.Space);
        if (jump && !wasPlaying && buttonName.Equals("ButtonJump") && !enemy.name.Contains("ButtonTimeSlow"))
        {
            wasButtonHitted = true;
            jumpDino();
        }

        bool crouch = Input.GetKey(KeyCode.C);
        if (crouch == true)
        {
            if ((!wasPlaying && buttonName.Equals("ButtonCrouch")) || wasJumped)
            {
                wasButtonHitted = true;
                    crouchDino();
            }
        }
      
        else if(crouch == false && wasPlaying && wasButtonHitted)
        {
            wasButtonHitted = true;
            endCrouch();
        }
        bool attack = Input.GetKeyDown(KeyCode.V);
        if (attack && !wasPlaying && buttonName.Equals("ButtonAttack"))
        {
            wasButtonHitted = true;
            attackDino();
        }

        bool slow = Input.GetKeyDown(KeyCode.X) ;
        if (slow && !wasPlaying && buttonName.Equals("ButtonSlow"))
        {
            wasButtonHitted = true;
            slowDino();
        }
    }


    public void jumpDino()
    {
        // Every action method follows one pattern. It acts only while a prompt is open (canMove),
        // thaws the scene, and sets wasPlaying so the stage checks do not fire again this pass.
        // Then it issues the action and clears the prompt.
        if (canMove)
        {
            resumeTutorial();
            wasPlaying = true;
            hero.Move(dinoSpeed, crouch, true, false, down, false);
            canMove = false;

            buttonAnimator.SetBool("pulse", false);
            finger.SetActive(false);
        }
    }

    public void crouchDino()
    {
        if (!downDinoTutorial)
        {
            if (canMove)
            {
                resumeTutorial();
                wasPlaying = true;
                crouch = true;
                // Set after resumeTutorial has restored startSpeed, so the faster crouch speed
                // holds until endCrouch.
                dinoSpeed = 0.6f;
                canMove = false;
                finger.SetActive(false);
                buttonAnimator.SetBool("pulse", false);
            }
        }
        else
        {
            // In the down-dino variant the crouch button drives downDino instead.
            downDino();
        }
     

    }

    public void endCrouch()
    {
        // Acts only once an action has been played, restoring crouch and speed to their normal
        // values.
        if (wasPlaying)
        {
            crouch = false;
            dinoSpeed = startSpeed;
        }
    }

    
    public void downDino()
    {
        if (canMove)
        {
            resumeTutorial();
            down = true;
            wasPlaying = true;
            hero.Move(dinoSpeed, crouch, false, false, true, false);
            canMove = false;
            finger.SetActive(false);
            buttonAnimator.SetBool("pulse", false);
        }
    }

    public void attackDino()
    {
        if (canMove)
        {
            resumeTutorial();
            wasPlaying = true;
            hero.Move(dinoSpeed, crouch, false, true, false, false);
            canMove = false;
            finger.SetActive(false);
            buttonAnimator.SetBool("pulse", false);
        }
    }

    public void slowDino()
    {
        if (canMove)
        {
            resumeTutorial();
            wasPlaying = true;
            // Overrides the speed that resumeTutorial restored; speedUpDino puts startSpeed back
            // after two seconds.
            dinoSpeed = 0.1f;

            if (enemy.name.Equals("Geiser") || enemy.name.Equals("LavaGeiser"))
            {
                // Enables the geyser's script for this pass; restartTutorial disables it again.
                enemy.GetComponent<GeiserScript>().enabled = true;

            }

            canMove = false;
            buttonAnimator.SetBool("pulse", false);
            StartCoroutine(speedUpDino());
            finger.SetActive(false);

        }
    }

    IEnumerator speedUpDino()
    {
        // WaitForSeconds counts scaled time, so this wait stretches while Time.timeScale is below
        // 1.
        yield return new WaitForSeconds(2);

        dinoSpeed = startSpeed;
        if (enemy.name.Equals("LavaGeiser"))
        {
            enemy.transform.Find("CFXM_FlameA").gameObject.SetActive(false);

        }
    }

    IEnumerator showFinger()
    {
        yield return new WaitForSeconds(1);
        finger.SetActive(true);
        // Needs buttonImmortality, which Start looks up only in immortality tutorials.
        buttonImmortality.RefreshView(true);
    }

    IEnumerator restartTutorialCorountine()
    {
        // Three seconds after the VS fight starts, either closes the tutorial or replays it,
        // depending on automaticCloseTutorial.
        yield return new WaitForSeconds(3);
        if (automaticCloseTutorial)
        {
            turnOffTutorialObject();
        }
        else
        {
            restartTutorial();
        }
      
    }

    public void startCorountineRestart() {
        finger.SetActive(false);
        StartCoroutine(restartTutorialCorountine());
    }

    public void slowMotionClick()
    {
        if (canMove)
        {
            // Half speed for the slow-motion button; restartTutorial and the browser's arrow and
            // back buttons set it back to 1.
            Time.timeScale = 0.5f;
            resumeTutorial();
            wasPlaying = true;
            canMove = false;
            buttonAnimator.SetBool("pulse", false);
            finger.SetActive(false);

        }
    }

    public void exitButton()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Hero and enemy local positions captured in Start and restored by restartTutorial.
    /// </summary>
    private Vector3 startDinoPosition;
    private Vector3 startDinoVelocity;
    private float startDinoAngularVelocity;
    private Vector3 startEnemyPosition;
    private Vector3 startEnemyVelocity;
    private float startEnemyAngularVelocity;
    /// <summary>
    /// Freezes the scene: speed goes to 0, the hero's physics velocity is zeroed, its animator is
    /// stopped, and the enemy is frozen in a way picked by its name. Geysers and names not listed
    /// get no enemy step. enemy must be set, since its name is read directly.
    /// </summary>
    public void stopTutorial()
    {
        dinoSpeed = 0;
        if (hero != null)
        {
            startDinoAngularVelocity = hero.GetComponent<Rigidbody2D>().rigidbody2D.angularVelocity;
            hero.GetComponent<Animator>().SetFloat("Speed",0);
            hero.GetComponent<Rigidbody2D>().rigidbody2D.velocity = Vector3.zero;
            hero.GetComponent<Rigidbody2D>().rigidbody2D.angularVelocity = 0;
            hero.GetComponent<Animator>().enabled = false;
        }
        switch (enemy.name)
        {
            case "Enemy6":
                enemy.transform.GetChild(0).gameObject.GetComponent<Animation>().enabled = false;
                break;

            default:
                break;

            case "Stone":
            case "LavaStone":
                if (enemy.name.Equals("LavaStone"))
                {
                    // LavaStone also stops emitting particles; resumeTutorial sets the rate back
                    // to 100.
                    enemy.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate = 0;
                }
                enemy.GetComponent<Animator>().enabled = false;
                break;

            case "Pterodactyl":
                enemy.GetComponent<Animator>().enabled = false;
                break;

            case "Geiser":
            case "LavaGeiser":
                break;
            case "Enemy1":
                enemy.GetComponent<Animator>().enabled = false;
                enemy.GetComponent<TutorialEnemyRunnerController>().enabled = false;
                break;
        }
    }

    public void hideUI()
    {
        transform.FindChild("Buttons").gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverses stopTutorial for the same enemy names and restores startSpeed. It then starts a
    /// fresh startScene chain, which retires any running chain through sceneLoop. Does nothing when
    /// enemy is null.
    /// </summary>
    public void resumeTutorial()
    {
        if (enemy != null)
        {
            dinoSpeed = startSpeed;
            flag = false;
            if (hero != null)
            {
                hero.GetComponent<Animator>().enabled = true;
            }

            switch (enemy.name)
            {
                case "Enemy6":
                    enemy.transform.GetChild(0).gameObject.GetComponent<Animation>().enabled = true;
                    break;

                default:
                    break;

                case "Stone":
                case "LavaStone":
                    enemy.GetComponent<Animator>().enabled = true;

                    if (enemy.name.Equals("LavaStone"))
                    {
                        enemy.transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate = 100;
                    }
                    break;

                case "Pterodactyl":
                    enemy.GetComponent<Animator>().enabled = true;
                    break;

                case "Geiser":
                case "LavaGeiser":
                    break;

                case "Enemy1":
                    enemy.GetComponent<Animator>().enabled = true;
                    enemy.GetComponent<TutorialEnemyRunnerController>().enabled = true;
                    break;
            }
           StartCoroutine( startScene(0.01f));
        }
    }

    public void fightWithDino()
    {
        // Finds the SceneObjects animator by name across the whole scene, not under this tutorial.
        GameObject.Find("SceneObjects").GetComponent<Animator>().SetTrigger("play");
        runToFight = false;
    }

    /// <summary>
    /// Puts the scene back to its start: time scale, hero position and an enemy reset picked by
    /// name, then resumeTutorial and the enemy position. The per-pass flags are cleared,
    /// tutorialEnded and runToFight are left as they are, and jumpState flips for the next bone
    /// pass.
    /// </summary>
    public void restartTutorial()
    {

        Time.timeScale = 1;
        if (hero != null)
        {
            hero.transform.localPosition = startDinoPosition;
        }
        switch (enemy.name)
        {
            case "Pterodactyl":
            case "ButtonTimeSlow":
            case "Stone":
            case "LavaStone":
                // Turning the object off and on again runs its OnDisable and OnEnable once more.
                enemy.SetActive(false);
                enemy.SetActive(true);
                break;
            case "Geiser":
            case "LavaGeiser":
                enemy.GetComponent<GeiserScript>().enabled = false;
                break;
            case "ButtonImmortalityTutorial":
                StartCoroutine(showFinger());
                break;
            case "BoneTunnel":
                enemy.SetActive(true);
                break;
            case "Enemy1":
                enemy.GetComponent<Animator>().SetFloat("Speed", 1.1f);
                enemy.GetComponent<TutorialEnemyRunnerController>().tutorialReset();
                break;

        }
        resumeTutorial();
        // Set after resumeTutorial; the new startScene chain only ticks after its 0.01 s wait, so
        // the enemy is back in place by then.
        enemy.transform.localPosition = startEnemyPosition;

        wasPlaying = false;
        canMove = false;
        crouch = false;
        wasJumped = false;
        flag = false;
        wasButtonHitted = false;
        jumpState = !jumpState;
        dinoSpeed = startSpeed;

    }

    /// <summary>
    /// Routes named UI buttons to the action methods; other names are ignored.
    /// </summary>
    public override void ButtonClick(string name)
    {
        switch (name)
        {
            case "ButtonJump": jumpDino(); break;
            case "ButtonCrouch": crouchDino(); break;
            case "ButtonSlow": slowDino(); break;
            case "ButtonAttack": attackDino(); break;
        }
    }
}
