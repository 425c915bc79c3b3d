using UnityEngine;

public class StoneShake : MonoBehaviour {

	// Update is called once per frame
	void Update () {
			transform.localPosition += UnityEngine.Random.insideUnitSphere * 0.01f;
	}
}
