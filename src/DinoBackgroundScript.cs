/*
 * Scrolls a background element for parallax and recycles it once it drifts too far. Every 0.3 s a
 * coroutine checks the element and moves it back into view with a new size and facing.
 */
using UnityEngine;
using System.Collections;

public class DinoBackgroundScript : MonoBehaviour {

	float lastCameraX;
		public float speed = 2;
		float tileWidth = DinoRunner.Constants.backgroundTileWidth;
	Transform cameraTransform;
	
	public float minScale = 0.8f;
	public float maxScale = 1.3f;
	
	void Start () {
		lastCameraX = Camera.main.transform.position.x;
		StartCoroutine(checkIfReset());
		cameraTransform = Camera.main.transform;
	}
		void Update ()
		{
					// The element moves opposite the camera, scaled by speed. With speed 2, a
					// camera step of 1 unit to the right moves it 2 units to the left.
					float parallaxDist = (lastCameraX -  cameraTransform.position.x);
		    parallaxDist *= speed;
					
		    transform.position += Vector3.right * parallaxDist;
		    
		    lastCameraX = cameraTransform.position.x;
		}
		
		IEnumerator checkIfReset(){
			yield return new WaitForSeconds(0.3f);
			// Past two tile widths either way, the element jumps to a random x between one and two
			// tile widths at y -2.7. It also gets a random uniform scale within
			// minScale..maxScale.
			if(Mathf.Abs(transform.localPosition.x) > 2*tileWidth) {
				float randomX = Random.Range(tileWidth, 2*tileWidth);
				float randomFloat = Random.Range(minScale, maxScale);
				transform.localScale = new Vector3(randomFloat, randomFloat, 1);
								// Random.Range(0,2) yields the integer 0 or 1, which becomes a y
								// rotation of 0° or 180°.
								transform.eulerAngles = new Vector3(0, Random.Range(0,2)*180, 0);
								transform.localPosition = new Vector3(randomX, -2.7f, 0);
			}
			StartCoroutine(checkIfReset());
		}
}
