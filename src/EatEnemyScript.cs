/*
 * Each time the object is enabled, fades a child sprite and a child text out together in steps,
 * then recycles the object.
 */
using UnityEngine;
using System.Collections;

public class EatEnemyScript : MonoBehaviour {

	TypogenicText text;
	SpriteRenderer meatSprite;
	float alpha;

	void OnEnable(){

		text = GetComponentInChildren<TypogenicText>();
		meatSprite = GetComponentInChildren<SpriteRenderer>();
		StartCoroutine(AlphaCoroutine());
	}

	IEnumerator AlphaCoroutine(){

		alpha = 1;

		while(alpha > 0){
			yield return new WaitForSeconds(0.1f);
			// Steps of 0.06 every 0.1 s need 17 steps (about 1.7 s) to reach zero, then a further
			// 1 s passes before recycling.
			alpha = Mathf.MoveTowards(alpha, 0, 0.06f);
			meatSprite.color = new Color(1, 1, 1, alpha);
			text.setColor(new Color(0.45490196f, 0.047058824f, 0.22745098f, alpha));
		}

		yield return new WaitForSeconds(1f);
		this.gameObject.Recycle();
	}
}
