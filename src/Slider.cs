using UnityEngine;

/// <summary>
/// The chase/escape bar of the runner (SliderRunner). UIScript puts its child "SliderStart" at
/// one end (x = 4.77 or -4.77); the child "SliderHandle" goes from that end to the other as the
/// value goes from 0 to MaxValue.
/// </summary>
public class Slider : MonoBehaviour, IBar {

	[SerializeField]
	private float maxValue = 100;
	private float currentValue;

	public float CurrentValue {
		get { return currentValue; }
		set { SetCurrentValue(value); }
	}

	public float MaxValue {
		get { return maxValue; }
		set { maxValue = value; }
	}

	public void SetCurrentValue(float value)
	{
		currentValue = value;
		float startX = transform.Find("SliderStart").localPosition.x;
		Transform handle = transform.Find("SliderHandle");
		handle.localPosition = new Vector3(Mathf.Lerp(startX, -startX, currentValue / maxValue), handle.localPosition.y, handle.localPosition.z);
	}
}
