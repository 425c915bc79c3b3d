using UnityEngine;

/// <summary>
/// A bar of 0..MaxValue: its child "fill" is scaled along x to CurrentValue / MaxValue.
/// </summary>
public class BarScript : MonoBehaviour, IBar {

	[SerializeField]
	private float maxValue = 100;
	private float currentValue;

	public float CurrentValue {
		get { return currentValue; }
		set {
			currentValue = value;
			updateBar();
		}
	}

	public float MaxValue {
		get { return maxValue; }
		set {
			maxValue = value;
			updateBar();
		}
	}

	private void updateBar()
	{
		Transform fill = transform.Find("fill");
		fill.localScale = new Vector3(Mathf.Clamp01(currentValue / maxValue), fill.localScale.y, fill.localScale.z);
	}
}
