/*
 * Fires the volcano's eruption trigger on request; an animation event vibrates the device and
 * sends a Shake message to the main camera.
 */
using UnityEngine;

public class VolcanoController : MonoBehaviour {

	private Animator anim;
	private GameManagerScript gameManager;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		gameManager = GameManagerScript.Instance;
	}
	public void Blow(){
		anim.SetTrigger("Bloow");
	}
	public void AnimatorShake()
	{
		gameManager.Vibrate();
		Camera.main.SendMessage( "Shake", new float[] { 0.2f, 0.4f, 0.1f });
	}
}
