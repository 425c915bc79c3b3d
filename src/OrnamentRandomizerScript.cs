/*
 * Gives an ornament sprite a one-off random rotation, uniform scale, position nudge and tint each
 * time Randomize is called.
 */
using UnityEngine;

public class OrnamentRandomizerScript : MonoBehaviour {
	
	public float minRotatation;
	public float maxRotation;

	public float xRandom;
	public float yRandom;

	public float minScale = 1f;
	public float maxScale = 1f;

	public void Randomize(){
		transform.eulerAngles = new Vector3(0, 0, Random.Range(minRotatation, maxRotation));
		float val = Random.Range(minScale, maxScale);
		transform.localScale = new Vector3(val, val, val);
		// Offsets add to the current position, so repeated calls accumulate; xRandom 2 gives a
		// shift from -1 to 1.
		transform.localPosition += new Vector3(Random.Range(-xRandom/2f, xRandom/2f), Random.Range(-yRandom/2f, yRandom/2f), 0);
		gameObject.GetComponent<SpriteRenderer>().color = new Color(Random.Range(0.8f, 1f), Random.Range(0.8f, 1f), Random.Range(0.5f, 1f));
	}
}
