/*
 * Shakes a camera transform around the local position it had when this component was enabled, in
 * steps of about 0.05 s measured in real time, until the shake budget is spent, then puts it back.
 * makeShake marks a shake in progress and is cleared by StopShake or when the shake ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraShaker : MonoBehaviour
{
	public float shake = 0f;
	bool makeShake = false;
	
	public Transform camTransform;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	Vector3 originalPos;

	void OnEnable ()
	{
		originalPos = camTransform.localPosition;
	}
	
	void Shake (IList<float> array)
	{
		shake = array[0];
		shakeAmount = array[1];
		decreaseFactor = array[2];
		makeShake = true;
		
		if(GameManagerScript.Instance.settings.CameraShakeEnabled) StartCoroutine("MakeShake");
	}

	public void StopShake()
	{
		StopCoroutine("MakeShake");
		makeShake = false;
	}
	
	private IEnumerator MakeShake()
	{
		if(makeShake)
		{
			while (shake > 0)
			{
				float shakeTime = Time.realtimeSinceStartup;
				yield return new WaitForSeconds(0.05f);
				camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
				// The budget drops by the real time elapsed times decreaseFactor. With shake 1 and
				// factor 1, that is roughly 20 steps.
				shake -= (Time.realtimeSinceStartup - shakeTime) * decreaseFactor;
				yield return StartCoroutine("MakeShake");
			}
			// The original local position is restored once the budget is spent.
			camTransform.localPosition = originalPos;
			makeShake = false;
		}
	}
}
