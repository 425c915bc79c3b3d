/*
 * Runs the spinner mini game. InitGame enables and initialises the shared Spinner and starts a
 * self-renewing timer coroutine. When the time limit passes, the spinner's effectiveness becomes
 * the hero's attack effectiveness and an Attack message goes to the main camera. Results are sent
 * to the main camera by SendMessage, while cancelling calls the GameVSController directly. After
 * the show or hide animation's wait, the game either starts, or the spinner is reset and the
 * object deactivates.
 */
using UnityEngine;
using System.Collections;

public class GameSpinController : Game {
	

	private Spinner spinner;
	private bool isRun;
	private Animator animContainer;
	private float timer;
	
	private GameVSController controller;

	private float timeLimit = 5f;
	
	// Use this for initialization
	void Start () {
		spinner = GameObject.Find("Spinner").GetComponent<Spinner>();
		animContainer = transform.parent.GetComponent<Animator>();
		controller = FindObjectOfType<GameVSController>();

        // Difficulty only sets the time limit, from 6 seconds on very easy down to 1.5 on
        // impossible.
        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                timeLimit = 6;
            break;

            case VSDifficultLevel.gamesDifficultLevel.easy:
                timeLimit = 5;
            break;

            case VSDifficultLevel.gamesDifficultLevel.normal:
                timeLimit = 4;
            break;

            case VSDifficultLevel.gamesDifficultLevel.hard:
                timeLimit = 3;
            break;

            case VSDifficultLevel.gamesDifficultLevel.veryHard:
                timeLimit = 2;
            break;

            case VSDifficultLevel.gamesDifficultLevel.impossible:
                timeLimit = 1.5f;
            break;
        }
	}
    
    void OnEnable() {
        spinner = GameObject.Find("Spinner").GetComponent<Spinner>();
        if (animContainer == null) {
            animContainer = transform.parent.GetComponent<Animator>();
        }
        Show();
        
    }

    /* реализиуем возможность скрыть окно на постоянной основе*/
    private bool isHide = true;
    private void Hide() {
        isHide = true;
        animContainer.Play("GameContainerHide");
        StartCoroutine(AnimatorEndAnimation(1));
    }
    private void Show() {
        isHide = false;
        animContainer.Play("GameContainerShow");
        StartCoroutine(AnimatorEndAnimation(0.5f));
    }

    /* 
    * Играем анимацию, плавно убаем/вводим в игру элемент  
    */
    IEnumerator AnimatorEndAnimation(float wait) {
        yield return new WaitForSeconds(wait);
        if (isHide) {
            spinner.ResetSpinner();
            gameObject.SetActive(false);
        } else {
            InitGame();
        }
    }

    
    /// <summary>
    /// Measures the time actually passed across the 0.05 second wait and adds it, then starts a new
    /// copy of itself while the game still runs; once isRun is false the chain ends.
    /// </summary>
    private IEnumerator UpdateTimer() {
        float waitStart = Time.time;
        yield return new WaitForSeconds(0.05f);
        if (isRun) {
            timer += Time.time - waitStart;
            if (timer >= timeLimit) {
                EndTimer();
            } else {
                StartCoroutine(UpdateTimer());
            }
        }
    }
	
	private void EndTimer() {
		audio.Stop();
		isRun = false;
		spinner.enabled = false;
		// Stops the timer chain; CloseGame then starts the hide coroutine afresh, so that
		// coroutine is not cut off.
		StopAllCoroutines();
		VSModel.ATTACK_EFFECTIVNESS_HERO = spinner.GetEffectivenes();
		Camera.main.SendMessage("Attack", true);
		CloseGame();
	}
	
	public void SuperAttack() {
		StopAllCoroutines();
		isRun = false;
		audio.Stop();
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
		Camera.main.SendMessage("SuperAttack");
		CloseGame();
	}
	
	private void MissAttack() {
		StopAllCoroutines();
		isRun = false;
		audio.Stop();
		Camera.main.SendMessage("MissAttack");
		CloseGame();
	}
	
	private void InitGame() {
		timer = 0;
		// The spinner component is enabled only while a round runs and is disabled again when time
		// runs out.
		spinner.enabled = true;
		spinner.Init();
		audio.Play();
		isRun = true;
		StartCoroutine(UpdateTimer());
	}
	
	private void GameOver() {
		StopAllCoroutines();
		isRun = false;
		audio.Stop();
		MissAttack();
		CloseGame();
	}
	
	private void GameWin() {
		StopAllCoroutines();
		isRun = false;
		audio.Stop();
		Camera.main.SendMessage("Attack", true);
		CloseGame();
	}
	
	private void CloseGame() {
		Hide();
	}

    public override void CancelGame()
    {
		StopAllCoroutines();
		isRun = false;
		audio.Stop();
        if (controller == null) {
            controller = FindObjectOfType<GameVSController>();
        }


        controller.GetHeroController().VSPowerAttack();
		CloseGame();
    }
}
