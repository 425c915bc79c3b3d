/*
 * Moves a palm against the camera like the other parallax layers. Every 0.3 s it recycles the palm
 * with a new random scale when it leaves the range from minus one to three tiles.
 */
using UnityEngine;
using System.Collections;

public class PalmBehaviourScript : MonoBehaviour {

	float lastCameraX;
	float startPositionX;
	Transform cameraTransform;
	float tileWidth = DinoRunner.Constants.backgroundTileWidth; //with faktically 20.48 !!! (FOR BACKGROUND WIDTH)
	
	public float speed = 2;

	public float minScale = 0.8f;
	public float maxScale = 1.3f;

	void Start () {
		cameraTransform = Camera.main.transform;
		lastCameraX = cameraTransform.position.x;
		startPositionX = transform.localPosition.x;
		StartCoroutine(checkIfReset());

	}

	void Update () {
		float distance = (lastCameraX - cameraTransform.position.x);
		
		distance *= speed;
		transform.position += Vector3.right * distance;

		lastCameraX = cameraTransform.position.x;
	}
	
	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		if(transform.localPosition.x <= -tileWidth){
			
			// Off the left edge it returns half a tile to one and a half tiles right. Smaller
			// palms sit lower: scale 0.8 gives y -0.4, and 1.3 gives 0.6.
			float x = UnityEngine.Random.Range(tileWidth/2f, 1.5f * tileWidth);
			float randomFloat = UnityEngine.Random.Range(minScale, maxScale);
			transform.localScale = new Vector3(randomFloat, randomFloat, 1f);
			
			transform.localPosition = new Vector3(x, -2f * (1- randomFloat), 0);
		}else if(transform.localPosition.x >= 3f * tileWidth){
			float randomFloat = UnityEngine.Random.Range(minScale, maxScale);
			transform.localScale = new Vector3(randomFloat, randomFloat, 1f);
			
			// Too far right, it goes back to two tiles past its original x.
			transform.localPosition = new Vector3(startPositionX + 2f * tileWidth, -2f * (1- randomFloat), 0);
		}
		StartCoroutine(checkIfReset());
	}
}
