/*
 * Moves a pair of hanging lianes as a parallax layer. Each frame it shifts by the camera's x
 * change times speed and sets its height from the camera's y, never below 5.25. Every 0.3 s a
 * check moves it back into range when it drifts more than one tile left or five tiles right, with
 * a new random offset, a random mirror and fresh random placement of both lianes.
 */
using UnityEngine;
using System.Collections;

public class LianeScript : MonoBehaviour {
	
	public float speed = 2;

	private Vector3 startPosition;
	float tileWidth = DinoRunner.Constants.backgroundTileWidth; //with faktically 20.48 !!! (FOR BACKGROUND WIDTH)
	
	private float lastCameraX;

	private float minY = 5.25f;
	float startY;

	public float relativeDistance = 1f;

	public GameObject liane1, liane2;
	Vector3 liane1Start;
	Vector3 liane2Start;
	Transform cameraTransform;
	Vector3 positionVector;

	// Use this for initialization
	void Start () {
		cameraTransform = Camera.main.transform;
		// startPosition gets a random x offset of up to one tile once; later resets build on it.
		startPosition = transform.localPosition + UnityEngine.Random.Range(0f, tileWidth) * Vector3.right;
		startY = transform.localPosition.y;
		lastCameraX = cameraTransform.position.x;

		liane1Start = liane1.transform.localPosition;
		liane2Start = liane2.transform.localPosition;
		RandomLianes();
		StartCoroutine(checkIfReset());

	}
	
	// Update is called once per frame
	void Update () {
		float distance = (lastCameraX - cameraTransform.position.x);
		
		positionVector = transform.localPosition;
		// distance is the negative of the camera's x move, so with speed 2 a camera step of 1 to
		// the right moves the layer 2 to the left.
		positionVector.x += distance * speed;
		// Height drops by relativeDistance per unit the camera rises, but never below 5.25; startY
		// 8, camera y 4 and relativeDistance 1 give 5.25, not 4.
		positionVector.y = Mathf.Max((startY - cameraTransform.position.y * relativeDistance), minY);

		transform.localPosition = positionVector;

		lastCameraX = cameraTransform.position.x;
	}

	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		if(transform.localPosition.x <= -tileWidth || transform.localPosition.x > 5f * tileWidth){
			// Lands 2 to 4 tile widths right of startPosition; a y rotation of 0 or 180 degrees
			// mirrors it at random.
			transform.localPosition = startPosition + UnityEngine.Random.Range(2f * tileWidth, 4f * tileWidth) * Vector3.right;
			transform.eulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 2) * 180f);
			RandomLianes();
		}
		StartCoroutine(checkIfReset());
	}

	void RandomLianes(){
		Vector3 pos = liane1Start;
		// Each liane moves -1 to 2 units in x and -1 to 5 in y from its original spot, and is
		// turned to 90 or -90 degrees at random.
		pos += new Vector3(UnityEngine.Random.Range(-1f, 2f), UnityEngine.Random.Range(-1f, 5f));

		liane1.transform.localPosition = pos;
		if(Random.value > 0.5f){
			liane1.transform.eulerAngles = new Vector3(0, 0, 90);
		}else{
			liane1.transform.eulerAngles = new Vector3(0, 0, -90);
		}

		pos = liane2Start;
		pos += new Vector3(UnityEngine.Random.Range(-1f, 2f), UnityEngine.Random.Range(-1f, 5f));
		if(Random.value > 0.5f){
			liane2.transform.eulerAngles = new Vector3(0, 0, 90);
		}else{
			liane2.transform.eulerAngles = new Vector3(0, 0, -90);
		}
		liane2.transform.localPosition = pos;

	}
}
