/*
 * Drives an ObjectLevelShaker from a bar's value. Once shaking is switched on, a coroutine rereads
 * the bar every second and scales shake and rotation by how far the value sits above 95. It then
 * reschedules itself until shaking is switched off, which returns the shaker to its base position.
 */
using UnityEngine;
using System.Collections;

public class BarShakeController : MonoBehaviour {

	private IBar bar;
	private ObjectLevelShaker shaker;
	private bool isShakeActive;

	// Use this for initialization
	void Awake () {
		if(GetComponent<BarScript>() != null){
			bar = GetComponent<BarScript>();
		}else if(GetComponent<Slider>() != null){
			bar = GetComponent<Slider>();
		}

		shaker = GetComponent<ObjectLevelShaker>();
	}

	private float barValue;
	private float barMax;
	private float shakeAmount = 0.1f;
	private float rotationAmount = 0.5f;

    public void ShakeActive(bool value)
    {
		if(value){ 
			// Only a change from off to on restarts the loop, so repeated true calls don't stack
			// extra coroutines.
			if(isShakeActive != value){
				isShakeActive = value;
				StopAllCoroutines();
				StartCoroutine(ShakeLevelUpdate(1f));
			}
		}else{
			isShakeActive = value;
			StopShaker();
		}
    }

	IEnumerator ShakeLevelUpdate(float wait){
		yield return new WaitForSeconds(wait);

		/*Measure intensity*/
		barValue = bar.CurrentValue - 95;
		barMax = bar.MaxValue - 95;

		barValue = Mathf.Clamp(barValue,0,100);
		barMax = Mathf.Clamp(barMax,0,100);

		// Example: value 97 and max 100 give 2 / 5 = 0.4, so the shake is 0.04 and the rotation is
		// 0.2.
		shakeAmount = 0.1f *  (barValue / barMax);
		rotationAmount = 0.5f * (barValue / barMax);

		/*Launch animation*/
		if(isShakeActive){
			shaker.Shake(new float[]{ 2f, shakeAmount,rotationAmount,0f});
			StartCoroutine(ShakeLevelUpdate(wait));
		}else{
			StopShaker();
		}


	}
	private void StopShaker(){
		shaker.BackToBasePos();
	}
}
