/*
 * Drives the quick-tap circle with an Animator. Every time the object is enabled, it takes its
 * playback speed from the parent GameQuickTap, resets to Idle and starts the Loading state. A call
 * to AnimatorFullProgress reports a timeout to the controller. Clicked instead passes how far
 * Loading had played to ClosePoint.
 */
using UnityEngine;

[AddComponentMenu("Dino_Runner/VersusBattle/QuickTap/ProgressCircleAnimator")]
public class ProgressCircleAnimator : MonoBehaviour {

	private GameQuickTap controller;
	private Animator anim;
	private bool isRun;
	private GameObject pointBg;

	private float speed = 1f;

	
	void Start () 
	{
		controller = GetComponentInParent<GameQuickTap>();
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		controller = GetComponentInParent<GameQuickTap>();
		speed = controller.GetLoadingSpeed();
		Reset();
		StartProgress();
	}

	public void Reset()
	{
		isRun = false;
		transform.rotation = Quaternion.AngleAxis( 0,Vector3.forward);
		if(anim == null)
		{
			anim = GetComponent<Animator>();
		}
		anim.Play("Idle");
	}

	public void StartProgress()
	{
		isRun = true;
		if(anim == null)
		{
			anim = GetComponent<Animator>();
		}

		collider2D.enabled = true;
		anim.speed = speed;
		anim.Play("Loading");
	}


	public void AnimatorFullProgress()
	{
		controller.EndTime();
	}

	public void Clicked()
	{
		isRun = false;

		// normalizedTime is the fraction of the current state already played, for example 0.4 when
		// tapped 40% into Loading. It must be read before Play("PawAttack") replaces the state.
		float effectiveness = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;

		collider2D.enabled = false;
		// Gives the paw attack a random angle on each tap. Reset puts the rotation back to 0
		// before the next round.
		transform.rotation = Quaternion.AngleAxis(Random.Range(0,360),Vector3.forward);
		anim.speed = 1;
		anim.Play("PawAttack");

		GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.VSGameQuickTap);

		controller.ClosePoint(effectiveness);

	}
}
