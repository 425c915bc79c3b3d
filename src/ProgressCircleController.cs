/*
 * Empties a mesh-drawn timer circle by lowering the material's _Cutoff from 1 to 0 on
 * IndependentTime. When it reaches 0, it calls EndTime on the parent GameQuickTap. Reset rewinds
 * lerpTime and must run before StartProgress starts a new round.
 */
using UnityEngine;

[AddComponentMenu("Jalrovex's_Scripts/VersusBattle/QuickTap/ProgressCircleController")]
public class ProgressCircleController : MonoBehaviour {

	private bool isRun;
	
	public float currentValue;

	private float startValue = 1;
	public float speed = 0.5f;
	private float lerpTime = 0;
	private GameQuickTap controller;

	// Use this for initialization
	void Start () 
	{
		GetComponent<MeshRenderer>().sortingLayerName = "UI";
		GetComponent<MeshRenderer>().sortingOrder = 5;
		controller = GetComponentInParent<GameQuickTap>();
	}

	void Update () 
	{
		if(isRun)
		{	
			lerpTime += IndependentTime.deltaTime * speed;
			// Mathf.Lerp clamps lerpTime at 1, so the value lands exactly on 0 and the equality
			// test fires. With speed 0.5 this takes 2 seconds.
			currentValue = Mathf.Lerp(1,0,lerpTime);
			renderer.material.SetFloat("_Cutoff",currentValue);
			if(currentValue == 0)
			{
				isRun = false;
				controller.EndTime();
			}
		}
	}

	public void Reset()
	{
		isRun = false;
		lerpTime = 0;
		currentValue = startValue;
		renderer.material.SetFloat("_Cutoff",currentValue);
	}


	public void StartProgress()
	{
		isRun = true;
	}
}
