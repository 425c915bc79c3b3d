/*
 * Pooled bone pickup that restores its scale and collider whenever it is enabled and may turn into
 * a bonus pickup at that moment. When eaten, it shrinks to zero and then recycles itself. The last
 * bonus time is static and shared by every bone, so at most one bonus starts from bones per ten
 * seconds.
 */
using System.Collections;
using UnityEngine;


public class BoneCollectScript : MonoBehaviour
{
	#region Hide Methods

	private void Awake()
	{
		initScale = transform.localScale;
		systemParticles = GetComponentInChildren<ParticleSystem>();
		if (!runnerGameController)
		{
			runnerGameController = FindObjectOfType<RunnerGameController>();
		}
		heroGameState = GameManagerScript.Instance.heroGameState;
	}

	private void OnEnable()
	{
		transform.localScale = initScale;
		collider2D.enabled = true;

		// Rolls only when ten seconds have passed, no special platform is active and the hero is
		// alive. The chance equals BonusCollectScript's sum, 0.06 or 0.04.
		if (Time.time - lastBonusSpawnTime > 10 && !runnerGameController.specialPlatfrom && heroGameState.currentState == HeroGameState.HeroStates.alive)
		{
			float bonusSpawnProb = Random.Range(0f,1);
			if (bonusSpawnProb < BonusCollectScript.GetProbabilitiesSum()) //spawns bonus with probability of bonus drop + heart drop
			{
				lastBonusSpawnTime = Time.time;
				StartCoroutine(SpawnBonus());
			}
		}
	}

	IEnumerator SpawnBonus()
	{
		// Spawning the bonus and recycling this bone happen one frame later, not inside OnEnable
		// itself.
		yield return 0;
		bonusCollect.Spawn(transform.parent, transform.position);
		this.gameObject.Recycle();
	}
	public void EatAnim()
	{
		collider2D.enabled = false;
		systemParticles.Stop();
		StartCoroutine(ScaleToZero());
	}

	private void OnDisable()
	{

	}

	IEnumerator ScaleToZero(){
		yield return 0;
		transform.localScale = Vector3.MoveTowards(transform.localScale,Vector3.zero,Time.deltaTime*2);
		if(transform.localScale != Vector3.zero){
			StartCoroutine(ScaleToZero());
		}else{
			this.gameObject.Recycle();
		}
	}


    #endregion Hide Methods
	#region others
	private Vector3 initScale;
	private ParticleSystem systemParticles;
	public GameObject bonusCollect; //bonus that the collectable will evolve to
	private static RunnerGameController runnerGameController;
	private HeroGameState heroGameState;
	#endregion others

	private static float lastBonusSpawnTime = -10f;
}
