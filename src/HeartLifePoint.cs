/*
 * Shows one life heart, or hides it either at once by deactivation or by playing a break animation
 * once.
 */
using UnityEngine;

public class HeartLifePoint : MonoBehaviour {

	bool isActive=true;


	public void Show(){
		isActive = true;
		animation.Play("HearLifePointIdle");
	}

	public void Hide(bool animate = false){
		if(animate){
			if(isActive){
				isActive = false;
				animation.Play("HearLifePointBreak");
			}
		}else{
			gameObject.SetActive(false);
		}
	}
}
