/*
 * Moves a background mountain against the camera by speed times the camera's x change. Every 0.3 s
 * it recycles the mountain when it leaves the range from minus one tile to two tiles: it is placed
 * one to two tiles right and its sprite gets a random tint from colors.
 */
using UnityEngine;
using System.Collections;

public class MountainScript : MonoBehaviour {
	
	public float speed = 2;
	
	float tileWidth = DinoRunner.Constants.backgroundTileWidth; //with faktically widht of background
	
	private float lastCameraX;

	public Color[] colors = new Color[]{new Color(1, 0.7490196f, 0.9843137f), new Color(1, 0.8352941f, 0.47058824f), new Color(0.6313726f, 0.6313726f, 0.827451f), Color.white, new Color(0.6313726f, 0.6313726f, 0.827451f), new Color(0.78431374f, 0.78431374f , 0.78431374f)}; 
	
	Transform cameraTransform;
	float randomAvalancheStart;

	public bool started = false;

	public GameObject Mountain;

	// Use this for initialization
	void Start () {
		cameraTransform = Camera.main.transform;
		
		lastCameraX = cameraTransform.position.x;
		randomAvalancheStart = UnityEngine.Random.Range(-1f, 9f);
		StartCoroutine(checkIfReset());
	}
	
	// Update is called once per frame
	void Update () {
		float distance = (lastCameraX - cameraTransform.position.x);
		
		distance *= speed;
		// With speed 2, a camera step of 1 to the right moves the mountain 2 to the left in world
		// space.
		transform.position += Vector3.right * distance;
		
		lastCameraX = cameraTransform.position.x;
	}
	
	IEnumerator checkIfReset(){
		yield return new WaitForSeconds(0.3f);
		if(transform.localPosition.x <= -tileWidth || transform.localPosition.x > 2f * tileWidth){
			transform.localPosition = UnityEngine.Random.Range(tileWidth, 2f * tileWidth) * Vector3.right;
			// The int Random.Range excludes its upper bound, so any entry of colors can be picked.
			Mountain.GetComponent<SpriteRenderer>().color = colors[UnityEngine.Random.Range(0, colors.Length)];
			// This public flag is cleared on each recycle.
			started = false;
		}
		StartCoroutine(checkIfReset());
	}
}
