/*
 * Drives the in-game HUD from the hero's game state. RestartUI starts two coroutines.
 * RestartUIView picks the rage bar in Standard or the run slider in other states, resets the
 * hearts and sets the score colour from SpawnerManager.day. UpdateUI then calls RefreshView every
 * 0.05 s. RefreshView updates the active bar on every tick but rebuilds the meat text and hearts
 * only when their values change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DinoRunner;
using GameStates = DinoRunner.Model.GameStates;

public class UIScript : MonoBehaviour
{
    HeroGameState hero;

    BarScript barScript;
    Slider sliderScript;

    BarShakeController barShake;
    BarShakeController sliderShake;
	
    TypogenicText scoreText;
    Transform LifePoints;
    
    void Start()
    {
        hero = GameManagerScript.Instance.heroGameState;
		
        barScript = GetComponentInChildren<BarScript>();
        sliderScript = GetComponentInChildren<Slider>();
        barShake = transform.Find("RageBar").GetComponent<BarShakeController>();
        sliderShake = transform.Find("SliderRunner").GetComponent<BarShakeController>();

        scoreText = GetComponentInChildren<TypogenicText>();

        LifePoints = transform.Find("LifePoints");
    }

    public void RestartUI()
    {
        StartCoroutine(RestartUIView());
        StartCoroutine(UpdateUI());
        // UpdateUI waits 0.05 s before its first RefreshView, so the builder ShowMeatsValue needs
        // is assigned before it is used.
        builder = new StringBuilder(32);
    }
	 

    IEnumerator RestartUIView()
    {
        // Setting both cached values to -1 makes the next RefreshView redraw the meat count and
        // hearts, unless those values are themselves -1.
        lastMeatValue = -1;
        lastPointsValue =- 1;

	
        yield return 0;
		
        if (Model.GAME_STATE == GameStates.State_Standard) {

            barScript.gameObject.SetActive(true);
            barScript.CurrentValue = hero.rageBarValue;
	
            sliderScript.gameObject.SetActive(false);
	
            barShake.ShakeActive(true);
            sliderShake.ShakeActive(false);


        }else{
	
            barScript.gameObject.SetActive(false);
	
            sliderScript.gameObject.SetActive(true);
            sliderScript.SetCurrentValue(hero.runBarValue);

            barShake.ShakeActive(false);
            sliderShake.ShakeActive(true);


            if (Model.GAME_STATE == GameStates.State_Chase)
            {
                // Puts the slider's start marker on opposite sides for Chase (+4.77) and Escape
                // (-4.77).
                sliderScript.transform.FindChild("SliderStart").transform.localPosition =  new Vector3(4.77f, 0 );
            }
            else if (Model.GAME_STATE == GameStates.State_Escape)
            {
                sliderScript.transform.FindChild("SliderStart").transform.localPosition =  new Vector3(-4.77f, 0 );
            }
	
        }



        ResetLifePoint();

        if (FindObjectOfType<SpawnerManager>() && FindObjectOfType<SpawnerManager>().day == true)
            scoreText.setColor(new Color(0.39f, 0.14f, 0.03f));
        else
            scoreText.setColor(Color.white);
    }

	IEnumerator UpdateUI()
    {
        yield return new WaitForSeconds(0.05f);
        RefreshView();
        // Starts a fresh copy of itself, so the refresh repeats every 0.05 s until coroutines on
        // this object stop.
        StartCoroutine(UpdateUI());
    }

    public void RefreshView(){
	
	
		
        if (Model.GAME_STATE == GameStates.State_Standard)
            barScript.CurrentValue = hero.rageBarValue;
        else
            sliderScript.SetCurrentValue(hero.runBarValue);

        if(lastMeatValue != this.hero.levelMeatsCollected)
                this.ShowMeatsValue();

        if(lastPointsValue != this.hero.currentLifePoints)
            this.ShowLifePoints();
		
		
    }

    int lastMeatValue = 0;
    int lastPointsValue = 0;
    StringBuilder builder;

    void ShowMeatsValue()
    {
        lastMeatValue = this.hero.levelMeatsCollected;
        builder.Length = 0;
        builder.Append(this.hero.levelMeatsCollected);
        scoreText.Text = builder.ToString();
    }

    public void ActiveUI(bool value)
    {
        if (Model.GAME_STATE == GameStates.State_Standard)
        {

            if (barShake)
            barShake.ShakeActive(value);

        }else{
            if (sliderShake)
             sliderShake.ShakeActive(value);
        }
    }

    public void ShowLifePoints()
    {
        lastPointsValue = this.hero.currentLifePoints;
		
        int points = this.hero.currentLifePoints;

        // Shows the first currentLifePoints heart children and hides the rest; e.g. 2 points with
        // 3 hearts shows two and hides the third.
        foreach (Transform child in this.LifePoints) {

            if (points > 0) {

                child.gameObject.SetActive(true);
                child.gameObject.GetComponent<HeartLifePoint>().Show();

            } else {
				
                child.gameObject.GetComponent<HeartLifePoint>().Hide(true);

            }

            points--;

        }
    }

    public void ResetLifePoint()
    {


        foreach (Transform child in this.LifePoints) {

           child.gameObject.GetComponent<HeartLifePoint>().Hide(false);
			
        }


    }
}
