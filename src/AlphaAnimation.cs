/*
 * Fades a sprite's alpha back and forth between 1 and 0 in steps of 0.1 every 0.1 seconds, but
 * only while the renderer is visible.
 */
using UnityEngine;
using System.Collections;

public class AlphaAnimation : MonoBehaviour
{
	SpriteRenderer sprite;
	float alpha;
	float target;

	void Awake ()
	{
		sprite = GetComponent<SpriteRenderer>();
	}

	void OnBecameVisible ()
	{
		target = alpha = 1;
		StartCoroutine(AlphaCoroutine());
	}

	void OnBecameInvisible ()
	{
		StopAllCoroutines();
	}

	IEnumerator AlphaCoroutine () //This is pretty slick
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f); //Change alpha every 0.1 seconds
			alpha = Mathf.MoveTowards(alpha, target, 0.1f);
			sprite.color = new Color(1, 1, 1, alpha);
			// Direction flips at each end, so one full fade out or in takes ten steps, about one
			// second.
			if (alpha == target)
			{
				if (target == 1) { target = 0; }
				else { target = 1; }
			}
		}
	}
}
