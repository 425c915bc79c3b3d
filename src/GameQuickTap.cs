using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameQuickTap :  Game {

	public GameObject[] pointsArray;
    public float speed = 1;
    public int pointsNumber = 3;

    private ProgressCircleAnimator progressCircle;
    private int touchPointCount;

    private Animator animContainer;
    private List<int> pointsPool;

    private bool isRun;
    private int currentPointsNumber;
    
    private GameVSController controller;
    // Use this for initialization
    void Start () {
        animContainer = this.transform.parent.GetComponent<Animator>();
        controller = FindObjectOfType<GameVSController>();
        /* задаем количество точек для разных уровней сложности */

        switch (VSDifficultLevel.VS_DIFFICULT_LVL)
        {
            case VSDifficultLevel.gamesDifficultLevel.veryEasy:
                pointsNumber = Random.Range(1, 4);
                break;

            case VSDifficultLevel.gamesDifficultLevel.easy:
                pointsNumber = Random.Range(1, 5);
                break;

            case VSDifficultLevel.gamesDifficultLevel.normal:
                pointsNumber = Random.Range(3, 5);
                break;

            case VSDifficultLevel.gamesDifficultLevel.hard:
                pointsNumber = Random.Range(4, 7);
                break;

            case VSDifficultLevel.gamesDifficultLevel.veryHard:
                pointsNumber = Random.Range(5, 7);
                break;

            case VSDifficultLevel.gamesDifficultLevel.impossible:
                pointsNumber = Random.Range(6, 8);
                break;

        }

    }
	
	// Update is called once per frame
	void Update () {
        /* при каждом нажатии проверяем, попали ли в точку */
        if (isRun)
        {
            if ((Finger.state == TouchPhase.Began))
            {
                this.checkTouch(Finger.realPosition);
            }
        }

      
	}

    /* проверем, попали ли мы в какую-то из точек */
    private void checkTouch(Vector3 pos){
		Collider2D wasHit = Physics2D.OverlapPoint(pos);
		if (wasHit) {	
			if (wasHit.transform.gameObject.tag == "Enemy") {
				wasHit.transform.gameObject.SendMessage("Clicked",0,  SendMessageOptions.DontRequireReceiver);
		     }
        }
    }

    /* при включении */
    void OnEnable()
    {
        foreach (GameObject point in pointsArray)
        {
            point.SetActive(false);
        }
        
         animContainer = this.transform.parent.GetComponent<Animator>();
        pointsPool = new List<int>();
        for (int i = 0; i < pointsArray.Length; i++) {
            pointsPool.Add(i);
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
            gameObject.SetActive(false);
        } else {
            InitGame();
        }
    }
    

    /* 
     * возвращаем задаваемую скорость 
     */
	public float GetLoadingSpeed() {
		return speed;
	}

    /* 
     * Закрываем определенный pointsNumber когда "тыкнули" на него, когда закончили играть, закрываем игру
     */
	public void ClosePoint(float animDuration) {

        currentPointsNumber--;
		

		if (currentPointsNumber <= 0) {
			WinGame(animDuration);
		}
	}
	
    /* показываем рандомнке точки */
	private void InitGame() {
		currentPointsNumber = pointsNumber;
		
		for(int i = 0; i < pointsNumber; i++) {
			ShowRandomPoint();
		}
		isRun = true;
	}
	
	private void ShowRandomPoint() {
        /* из пула выдергиваем номер точки, что б в одну и туже точку не попадать */
        int tmpPoint = Random.Range(0, pointsPool.Count);
        pointsArray[pointsPool[tmpPoint]].SetActive(true);
        pointsPool.RemoveAt(tmpPoint);
	}

    /* срабатывает, когда закончилось время анимации */
	public void EndTime() {
        Camera.main.SendMessage("MissAttack");
		isRun = false;
		CloseGame();
	}

    /* срабатывает, когда мы заполнили метречи для победы */
	private void WinGame(float animDuration) {
		float per = Mathf.Clamp(Mathf.Abs(animDuration - 1) + 0.5f, 0f, 1f);
		VSModel.ATTACK_EFFECTIVNESS_HERO = 1 + per - 0.5f;
		print("VSModel.ATTACK_EFFECTIVNESS_HERO: " + VSModel.ATTACK_EFFECTIVNESS_HERO);
		controller.Attack(true);
		isRun = false;
		CloseGame();
		
	}
	
	private void CloseGame() {
		Hide();
	}

    /* Игра досрочно закончена */
    public override void CancelGame()
    {
        isRun = false;
        
        if (controller == null) {
            controller = FindObjectOfType<GameVSController>();
        }


        controller.GetHeroController().VSPowerAttack();
        CloseGame();
    }
}
