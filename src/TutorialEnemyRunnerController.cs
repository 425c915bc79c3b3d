/*
 * A tutorial enemy that is pushed rightward every physics step until the hero's head hits it. On
 * that hit it spawns blood on the UI layer, triggers Death_1 and stops moving itself. Every enable
 * resets the flags and replays the Run animation.
 */
using UnityEngine;

public class TutorialEnemyRunnerController : MonoBehaviour
{

	public float maxSpeed = 10f;
	public float moveSmoothTime = .3f;
	bool isKnocked = false;
	bool isDead = false;
	public GameObject BloodFx;
	protected float move;
	protected float moveVelocity;
	private Animator anim;
	private float randomShift;

	public bool grounded { get; private set; }

	void Awake()
	{
		// Setting up references.
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		tutorialReset();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "HeroHead")
		{
			// Once isDead is set, FixedUpdate stops calling Move and stops updating the Speed
			// parameter.
			isDead = true;
			GameObject blood = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(transform.position.x, transform.position.y, 0));
			blood.transform.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
			blood.transform.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
			blood.transform.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
			Hit();
		}
	}

	public void tutorialReset()
	{
		isKnocked = false;
		isDead = false;
		anim.SetBool("Ground", true);
		anim.Play("Run", 0);

	}

	private void Hit()
	{
		anim.SetTrigger("Death_1");
		isKnocked = true;
	}

	void FixedUpdate()
	{
		if (!isDead)
		{
			Move(1f, false, false);
			anim.SetFloat("Speed", move);
		}
	}

	private void Move(float newMove, bool jump, bool attack)
	{
		// Smoothing starts from a fixed 1.1 rather than the previous move, so each step's velocity
		// does not build on the last. With the default maxSpeed of 10, this gives about 10 to 11
		// units per second.
		move = Mathf.SmoothDamp(1.1f, newMove, ref moveVelocity, moveSmoothTime);
		rigidbody2D.velocity = new Vector2(move * maxSpeed, rigidbody2D.velocity.y);
		if (!isKnocked)
		{
			// A sine wobble of ±0.25 with a period of about 4.2 s (2π/1.5). It only changes move
			// after the velocity has been set, so it affects the Speed animator value.
			float modifier = Mathf.Sin((Time.time + randomShift) * 1.5f) * 0.25f;
			newMove += modifier;
			move = Mathf.SmoothDamp(move, newMove, ref moveVelocity, moveSmoothTime);
		}
	}
}
