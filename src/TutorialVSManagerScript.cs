/*
 * Drives a VS tutorial whose scene is mostly animation. It freezes and thaws the Animator and
 * every Animation component under the Enemy object, and shows or hides a finger hint. Awake finds
 * the finger, and OnEnable freezes the scene and thaws it 0.7 s later. Power tutorials skip the
 * freeze and only show the finger after one second.
 */
using UnityEngine;
using System.Collections;
using System;
using DinoRunner;

public class TutorialVSManagerScript : MonoBehaviour {

	private GameObject finger;

	private GameObject enemy;

	public bool vsPowerTutorial;

	void Awake()
	{
		enemy = transform.Find("SceneObjects/Enemy").gameObject;

		// The finger lives under FingerObject for spin, power-bar and power-button scenes and is a
		// direct child named finger otherwise; the choice depends on the name of the enemy's first
		// child.
		if (enemy.transform.GetChild(0).gameObject.name.Equals("VSGameSpin") || enemy.transform.GetChild(0).gameObject.name.Equals("VSGamePowerBar") || enemy.transform.GetChild(0).gameObject.name.Equals("ButtonVsPower"))
        {
            finger = enemy.transform.Find("FingerObject").transform.GetChild(0).gameObject;
		}
		else
		{
			finger = enemy.transform.Find("finger").gameObject;
		}
		
	}
    
    private void OnEnable()
	{
       if (!vsPowerTutorial)
       {
           stopTutorial();
           startTutorial(0.7f);
       }
       else
       {
           StartCoroutine(showFinger());
       }
        
	}

    public void startTutorial(float delay)
	{
		StartCoroutine(startWithDelay(delay));
	}

    IEnumerator startWithDelay(float delay)
	{ 
		yield return new WaitForSeconds(delay);
		resumeTutorial();
	}

	 IEnumerator showFinger()
    {
        yield return new WaitForSeconds(1);
        finger.SetActive(true);
    }

	
	void Update()
	{
	}
	

	public void exitButton()
	{
		gameObject.SetActive(false);
	}




    public void stopTutorial()
	{
        if (!vsPowerTutorial)
        {

            enemy.gameObject.GetComponent<Animator>().enabled = false;
            foreach (Animation animation in enemy.gameObject.GetComponentsInChildren<Animation>())
            {
                animation.enabled = false;
            }
        }
        finger.gameObject.SetActive(false);
        // Also cancels any pending delayed resume or finger display.
        StopAllCoroutines();
	}

	public void resumeTutorial()
	{
        if (!vsPowerTutorial)
        {

            enemy.gameObject.GetComponent<Animator>().enabled = true;
            foreach (Animation animation in enemy.gameObject.GetComponentsInChildren<Animation>())
            {
                animation.enabled = true;
            }
        }
        // Thawing shows the finger again, including in power tutorials.
        finger.gameObject.SetActive(true);
	}

}
