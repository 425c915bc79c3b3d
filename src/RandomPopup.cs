/*
 * Shows one randomly picked effect object and hides it two seconds later; calling Show again hides
 * the current one first.
 */
using System.Collections;
using UnityEngine;

public class RandomPopup : MonoBehaviour
{

	public GameObject[] effects;
	private int currentEffect;
	// Use this for initialization
	void Start()
	{

	}

	public void Show()
	{
		Hide();
		// Cancels a pending auto-hide so it cannot switch off the new effect early.
		StopAllCoroutines();
		// The integer Range excludes its upper bound, so the index stays inside the array.
		currentEffect = UnityEngine.Random.Range(0, effects.Length);
		effects[currentEffect].SetActive(true);
		StartCoroutine(AutoHide());
	}

	public void Hide()
	{
		effects[currentEffect].SetActive(false);
	}

	IEnumerator AutoHide()
	{
		yield return new WaitForSeconds(2);
		Hide();
	}
}
