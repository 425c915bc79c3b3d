/*
 * Shows the win reward. show plays fireworks, computes points from the level, adds them through
 * collectMeats on the hero state, writes them to the label and reveals the reward labels; hide
 * turns those labels off.
 */
using UnityEngine;
using System.Collections;

public class WinTextController : MonoBehaviour {

    public GameObject pointText;
    public GameObject xText;
    public GameObject meetIcon;

    public ParticleSystem fireworks;
    public void hide()
    {
        pointText.SetActive(false);
        xText.SetActive(false);
        meetIcon.SetActive(false);
    }

    public void show()
    {

        fireworks.Play();

        // Level 25 gives (10 + 20/40*100)/5 = 12, times 5 = 60; level 1 gives 0, which is raised
        // to the minimum of 10.
        int points = Mathf.FloorToInt((10 + (GameManagerScript.CurrentLevelNumber - 5) / 40.0f * 100) / 5) * 5;
        if (points < 10)
            points = 10;
        
        int time;
	    if (GameManagerScript.CurrentLevelNumber <= 9)
	    {time = 1;}
	    else if (GameManagerScript.CurrentLevelNumber <= 18)
	    {time = 5;}
	    else if (GameManagerScript.CurrentLevelNumber <= 27)
	    {time = 5;}
	    else if (GameManagerScript.CurrentLevelNumber <= 36)
	    {time = 10;}
	    else
	    {time = 10;}

         // Integer Random.Range returns 0 to 4, so level 25 (time 5) adds 0 to 20 points.
         points += time * Random.Range(0, 5);


         // At level 45, when vsFinalBossFightCounter is 3, the reward is a fixed 500 that replaces
         // the random amount.
         if(GameManagerScript.CurrentLevelNumber == 45 && GameManagerScript.Instance.vsFinalBossFightCounter == 3)
         {
             points = 500;
         }

        //change value
        
       GameManagerScript.Instance.heroGameState.collectMeats(points);

        pointText.transform.FindChild("pointText").GetComponent<TypogenicText>().Text = points.ToString();
        StartCoroutine(DelayLabelsShow(0f));

    }


    IEnumerator DelayLabelsShow(float wait)
    {
        float timer = 0;
        while ((timer += IndependentTime.deltaTime) < wait)
            yield return 0;

        pointText.SetActive(true);
        xText.SetActive(true);
        meetIcon.SetActive(true);
       
    }

   



	
}
