using UnityEngine;

/// <summary>
/// Shakes the object around the place it had on Awake: Shake({time, amount, rotation amount, ...})
/// jitters its position by up to amount and its z rotation by up to rotation amount degrees for
/// time seconds; BackToBasePos puts it back at once.
/// </summary>
public class ObjectLevelShaker : MonoBehaviour {

	private Vector3 basePosition;
	private Quaternion baseRotation;
	private float shakeTime;
	private float shakeAmount;
	private float rotationAmount;

	void Awake()
	{
		basePosition = transform.localPosition;
		baseRotation = transform.localRotation;
	}

	void Update()
	{
		if (shakeTime > 0)
		{
			shakeTime -= Time.deltaTime;
			transform.localPosition = basePosition + Random.insideUnitSphere * shakeAmount;
			transform.localRotation = baseRotation * Quaternion.Euler(0, 0, Random.Range(-rotationAmount, rotationAmount));

			if (shakeTime <= 0)
				BackToBasePos();
		}
	}

	public void Shake(float[] p)
	{
		shakeTime = p[0];
		shakeAmount = p[1];
		rotationAmount = p[2];
	}

	public void BackToBasePos()
	{
		shakeTime = 0;
		transform.localPosition = basePosition;
		transform.localRotation = baseRotation;
	}
}
