/*
 * Runs the power-bar mini game in a fight. While it runs, each touch Finger reports as beginning
 * raises the shared PowerBar value, and every frame drains it, until the time limit passes or the
 * bar empties or fills. The outcome goes to VSModel.ATTACK_EFFECTIVNESS_HERO and the
 * GameVSController, then the hide animation plays and the object deactivates itself. Enabling
 * starts the show animation, and play begins only after its wait; difficulty, read in Start, sets
 * tap gain and time limit.
 */
using UnityEngine;
using System.Collections;

public class GamePowerBarController : Game {
	
	private VSBarScript bar;
	private bool isRun;
	private float timer;
	private float basePosY;
	
	private Animator animContainer;
	
	private GameVSController controller;

	private float decreaseFactor = 0.1f;
	private float increaseFactor = 10f;
	private float startValue = 35f;
	private float timeLimit = 5f;
	
	// Use this for initialization
	void Start () {
		controller = FindObjectOfType<GameVSController>();
		bar = GameObject.Find("PowerBar").GetComponent<VSBarScript>();
		bar.ResetBar(100, 0);
		animContainer = transform.parent.GetComponent<Animator>();

        // Lower difficulty gives more gain per tap and more time; normal adds 10 per tap over 5
        // seconds, while impossible adds only 2 over 3 seconds.
        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                increaseFactor = 15;
                timeLimit = 5;
            break;

            case VSDifficultLevel.gamesDifficultLevel.easy:
                increaseFactor = 12;
                timeLimit = 5;
            break;

            case VSDifficultLevel.gamesDifficultLevel.normal:
                increaseFactor = 10;
                timeLimit = 5;
            break;

            case VSDifficultLevel.gamesDifficultLevel.hard:
                increaseFactor = 4;
                timeLimit = 4;
            break;

            case VSDifficultLevel.gamesDifficultLevel.veryHard:
                increaseFactor = 3;
                timeLimit = 4;
            break;

            case VSDifficultLevel.gamesDifficultLevel.impossible:
                increaseFactor = 2;
                timeLimit = 3;
            break;
        }
	}
	
	/// <summary>
	/// OnEnable runs before Start on the first activation, so the references Show needs are looked
	/// up here too.
	/// </summary>
	void OnEnable () {
		controller = FindObjectOfType<GameVSController>();
		bar = GameObject.Find("PowerBar").GetComponent<VSBarScript>();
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
        bar.StartValue = startValue;
        isHide = false;
        animContainer.Play("GameContainerShow");
        StartCoroutine(AnimatorEndAnimation(0.5f));
    }

    /* 
    * Играем анимацию, плавно убаем/вводим в игру элемент  
    */
    IEnumerator AnimatorEndAnimation(float wait) {
        // isHide is read only after the wait, so whichever of Show or Hide ran last decides
        // whether the object deactivates or the game starts.
        yield return new WaitForSeconds(wait);
        if (isHide) {
            gameObject.SetActive(false);
        } else {
            InitGame();
        }
    }



    /* перемещаем элемент на нужное место */
    IEnumerator AnimateTo(Vector3 targetPos) {
        // Moves 30 units per second, starting a fresh coroutine each frame until the position
        // matches exactly, then hides or starts the game.
        yield return 0;
        if (transform.position != targetPos) {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 30 * Time.deltaTime);
            StartCoroutine(AnimateTo(targetPos));
        }
        else {
            if (isHide) {
                gameObject.SetActive(false);
            } else {
                InitGame();
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		if (isRun) {
			timer += Time.deltaTime;
			if (Finger.state == TouchPhase.Began) {
				bar.CurrentValue += increaseFactor;
			}
			// The drain is subtracted once per frame, not scaled by deltaTime. The timer is
			// checked first, so at the limit the result comes from the bar even if it is empty or
			// full.
			bar.CurrentValue -= decreaseFactor;
			
			if (timer >= timeLimit) {
				EndTimer();
			} else if (bar.CurrentValue <= 0) {
				MissAttack();
			} else if (bar.CurrentValue >= 100) {
				SuperAttack();
			}
		}
	}
	
	private void EndTimer() {
		audio.Stop();
		isRun = false;
		
		// Maps the fill to 0.5–1.5: for example, 75 of a MaxValue of 100 gives 1 + 0.75 - 0.5 =
		// 1.25.
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1 + (bar.CurrentValue/bar.MaxValue - 0.5f);
		controller.Attack(true);
		CloseGame();
	}
	
	private void SuperAttack() {
		audio.Stop();
		isRun = false;
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1.5f;
		controller.SuperAttack();
		CloseGame();
	}
	
	private void MissAttack() {
		audio.Stop();
		isRun = false;
		controller.MissAttack();
		CloseGame();
	}
	
	private void InitGame() {
		timer = 0;
		audio.Play();
		bar.CurrentValue = startValue;
		isRun = true;
	}
	
	private void GameOver() {
		audio.Stop();
		isRun = false;
		CloseGame();
	}
	
	private void GameWin() {
		audio.Stop();
		isRun = false;
		CloseGame();
	}
	
	private void CloseGame() {
		Hide();
	}

    public override void CancelGame()
    {
		audio.Stop();
		isRun = false;
        // Cancelling can happen before Start has run, so the controller may still be unset.
        if (controller == null) {
            controller = FindObjectOfType<GameVSController>();
        }


        controller.GetHeroController().VSPowerAttack();
		CloseGame();
    }
}
