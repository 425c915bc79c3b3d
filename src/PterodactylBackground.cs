using UnityEngine;

public class PterodactylBackground : MonoBehaviour {
 
	private Animator anim;

 	public float animationSpeed = 0.7f;

	private float tileWidth = DinoRunner.Constants.backgroundTileWidth;

	public float speed = 2;
	public float minScale = 0.8f;
	public float maxScale = 1.3f;

	
	// lastCameraX of the camera and move based on the difference
	private float lastCameraX;
	private Transform cameraTransform;
	
	// x move distance (camera transform.position.x - lastCameraX) * speed
	private float x_move;

	// Use this for initialization
	void Start () {

		cameraTransform = Camera.main.transform;
		GetComponent<Animator> ().speed = animationSpeed;

		// Set the last recorded position of the camera
		lastCameraX = cameraTransform.position.x;
	}
	
	// Update is called once per frame
	void Update () {

		x_move = lastCameraX - cameraTransform.position.x;

		// Now we want to adjust it using the speed
		x_move = x_move * speed;

		// Movement background (parallax)
		transform.position += Vector3.right * x_move;

		// Make the last camera x position is set to the current position for the next frame
		lastCameraX = cameraTransform.position.x;

		if (transform.localPosition.x >= tileWidth) {
			speed *= Random.Range (0.8f, 1.2f);

			float x = Random.Range (-3.5f * tileWidth, -0.5f * tileWidth);
			float scale = Random.Range (minScale, maxScale);

			transform.localScale = new Vector3 (scale, scale, 1f);
			transform.localPosition = new Vector3 (x, Random.Range (0f, 3f), 0f);
		}
	}
}
