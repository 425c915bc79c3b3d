/*
 * Holds the top bar's Animator frozen at speed 0 until Show plays TopBarShow. StartPos freezes it
 * again and places the bar at world y 6.
 */
using UnityEngine;

[AddComponentMenu("Dino_Runner/VersusBattle/Deck/TopBarContainer")]
public class TopBarContainer : MonoBehaviour {

	private Animator anim;

	void Start () 
	{
		anim = GetComponent<Animator>();
		anim.speed = 0;
	}

	public void StartPos()
	{
		if(anim == null)
		{
			anim = GetComponent<Animator>();
		}
		anim.speed = 0;
		transform.position = new Vector3(transform.position.x,6f);
	}

	public void Show()
	{
		anim.speed = 1;
		anim.Play ("TopBarShow");
	}

	public void Hide()
	{
		anim.Play ("TopBarHide");
	}

}
