/*
 * Runs the timing mini game: a shared SliderTiming moves while the game runs, and the first new
 * touch stops it and settles the attack. A hit scores by the slider's effectiveness and becomes a
 * super attack at or above superAttackLevel; a miss or running out of time reports a missed attack
 * to GameVSController. Show and Hide play the container animations, and after the wait the game
 * either starts or the slider is reset and the object deactivates. Difficulty, read in Start, only
 * sets the time limit.
 */
using UnityEngine;
using System.Collections;

public class GameSliderTimingController : Game {
	
	private SliderTiming slider;
	private bool isRun;
	private float timer;
	private float basePosY;
    private float superAttackLevel = 0.9f;
	
	private Animator animContainer;
	
	private GameVSController controller;

	private float timeLimit = 5f;
	
	// Use this for initialization
	void Start () {
        slider = GameObject.Find("SliderTiming").GetComponent<SliderTiming>();
        animContainer = transform.parent.GetComponent<Animator>();
        controller = FindObjectOfType<GameVSController>();

        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                timeLimit = 5;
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
	
	void OnEnable () {
		slider = GameObject.Find("SliderTiming").GetComponent<SliderTiming>();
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
            // Resetting before deactivation leaves the slider at its start for the next round.
            slider.ResetSliderPos();
            gameObject.SetActive(false);
        } else {
            InitGame();
        }
    }
	
	// Update is called once per frame
	void Update () {
		if (isRun) {
			timer += Time.deltaTime;
			
			// The timeout is checked before input, so a touch in the frame that crosses the limit
			// counts as a miss.
			if (timer >= timeLimit) {
				EndTimer();
			}
			else if (Finger.state == TouchPhase.Began) {
                // bug fix for click error
                audio.Stop();
                GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.VSSliderTimingTouch);
				slider.StopSlider();
				if (slider.CheckIsWin()) {
					GameWin();
				} else {
					GameOver();
				}
			}
		}
	}
	
	private void EndTimer() {
		isRun = false;
		slider.StopSlider();
		controller.MissAttack();
		CloseGame();
	}
	
	private void SuperAttack() {
		isRun = false;
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
		controller.SuperAttack();
		CloseGame();
	}
	
	private void MissAttack() {
		isRun = false;
		controller.MissAttack();
		CloseGame();
	}
	
	private void InitGame() {
		timer = 0;
        audio.Play();
		slider.Init();
		isRun = true;
	}
	
	private void GameOver() {
		isRun = false;
		MissAttack();
		CloseGame();
	}
	
	private void GameWin() {
		isRun = false;
		float per = slider.GetAttackEffectiveness();
		if (per >= superAttackLevel) {
			SuperAttack();
		} else {
			// Example: per 0.7 gives 1 + 0.7 - 0.5 = 1.2, while a per of 0.9 or more takes the
			// super attack branch with 1.5 instead.
			VSModel.ATTACK_EFFECTIVNESS_HERO = 1 + per - 0.5f;
			controller.Attack(true);
		}
		CloseGame();
	}
	
	private void CloseGame() {
		Hide();
	}

    public override void CancelGame()
    {
        isRun = false;
        
        if(controller == null){
            // The controller is set in Start, which may not have run yet when the game is
            // cancelled.
            controller = FindObjectOfType<GameVSController>();
        }


        controller.GetHeroController().VSPowerAttack();
        CloseGame();
    }
}
