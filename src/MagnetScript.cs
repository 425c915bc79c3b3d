/*
 * Works as a timed pickup magnet on the hero. StartWorking activates it, adds a trigger circle of
 * radius 10 and runs a countdown that keeps it on the hero until time runs out, then deactivates
 * it. Each BoneCollect object that enters the circle is pulled toward the hero at 12 units/s by
 * its own coroutine. The coroutines are kept in a dictionary by transform so leaving the circle
 * can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetScript : MonoBehaviour {
	private CircleCollider2D collider2d;

	private Transform target;
	private float timeLeft;
	private float forceRadius = 10;
	private float forceMultiplier = 12;
	private Dictionary<Transform, IEnumerator> pulls = new Dictionary<Transform, IEnumerator>();

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag.Equals("BoneCollect"))
		{
			StartCoroutine(pulls[other.transform] = Magnet(other.transform));
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.tag.Equals("BoneCollect"))
		{
			StopCoroutine(pulls[other.transform]);
		}
	}

	void OnDisable(){
		timeLeft = 0;
	}

	IEnumerator Magnet(Transform t){
		// Moves the object each frame until it is deactivated or the magnet time reaches zero.
		do{
			yield return 0;
			
			Vector2 distance = (Vector2)(target.position - t.position);

			t.position = Vector3.MoveTowards(t.position, target.position, forceMultiplier * Time.deltaTime);
		}while(t.gameObject.activeInHierarchy && timeLeft > 0);
	}
	
	IEnumerator ZasysaczMiesa(){
		while(timeLeft > 0){
			timeLeft -= Time.deltaTime;
			yield return 0;
			transform.position = target.transform.position;
		}
		
		gameObject.SetActive(false);
	}
	
	public void StartWorking(int level){
		gameObject.SetActive(true);
		if(!collider2d){
			collider2d = gameObject.AddComponent<CircleCollider2D>();
		}
		collider2d.isTrigger = true;
		collider2d.radius = forceRadius;
		if(target == null){
			target = FindObjectOfType<CharacterBehaviourScript>().transform;	
		}
		StopCoroutine("ZasysaczMiesa");
		// Duration is the base booster duration plus the level. The running countdown is stopped
		// first, so repeated calls reset the time rather than stacking countdowns.
		timeLeft = DinoRunner.Constants.boostersBaseDuration + level;
		StartCoroutine("ZasysaczMiesa");
	}
}
