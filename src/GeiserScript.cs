/*
 * Runs a geyser's eruption cycle once the camera comes within 20 units. After a short delay it
 * shows the particle effect, plays a water or lava sound, turns the collider on for the particle
 * duration, then hides both. Non-tutorial geysers wait a random 0.3 to 1 s and repeat without end;
 * tutorial ones wait a fixed 0.3 s and erupt once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeiserScript : MonoBehaviour {
	
	public enum GeiserTypes
	{
		Water,
		Lava
	}

	public GameObject colider;
	public ParticleSystem ParticleSystem;
	public bool isTutorial;

	public GeiserTypes geiserType;

	void OnEnable(){
		ParticleSystem.gameObject.SetActive(false);
		colider.SetActive(false);

		StartCoroutine(CheckIfStart());

	}

	IEnumerator CheckIfStart(){
		// Checks every 0.5 s; a geyser more than 20 units right of the camera stays idle.
		if(transform.position.x - Camera.main.transform.position.x < 20f){
			StartCoroutine(GeiserBehaviour());
		} else{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(CheckIfStart());
		}
	}

	IEnumerator GeiserBehaviour(){
		if(!isTutorial){
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 1f));
		} else{	
			yield return new WaitForSeconds(0.3f);
		}
		ParticleSystem.gameObject.SetActive(true);
		switch(geiserType){
		case GeiserTypes.Water:
			GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.GeiserFlush);
			break;
		case GeiserTypes.Lava:
			GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.GeiserFire);
			break;
		}
		// The collider turns on 0.5 s after the particles appear and turns off 0.5 s before they
		// are hidden.
		yield return new WaitForSeconds(0.5f);
		colider.SetActive(true);
		yield return new WaitForSeconds(ParticleSystem.duration);
		colider.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		ParticleSystem.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		if(!isTutorial){
			StartCoroutine(GeiserBehaviour());	
		}
	}
}
