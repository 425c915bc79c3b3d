using System.Collections;
using DinoRunner;
using UnityEngine;


public class BonusCollectScript : MonoBehaviour
{
	public enum Bonuses {Magnet, ScoreBooster,FearlessKiller, UnbeatableSprinter,LifePoint}
	#region Hide Methods

	private void Awake()
	{
		initScale = transform.localScale;
		runnerGameController = FindObjectOfType<RunnerGameController>();
		systemParticles = GetComponentInChildren<ParticleSystem>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	private void OnEnable()
	{
		transform.localScale = initScale;
		collider2D.enabled = true;
		RandomBonus();
	}

	private void RandomBonus()
	{
		float random = Random.Range(0f, GetProbabilitiesSum()); //Random between probabilities of life and bonus drop 
		float sum = 0;
		for (int i = 0; i < probabilities.Length; i++)
		{
			sum += probabilities[i];
			if (random < sum ) 
			{
				currentBonus = (Bonuses) i;
				spriteRenderer.sprite = sprites[i];
				if(currentBonus == Bonuses.LifePoint)
				{
					HeartSpawned = true;
				}
				break;
			}
		}
    }
	public static float GetProbabilitiesSum()
	{
		if (HeartSpawned) //if heart was spawned recently, change the probability that it will be spawned again
		{
			return 0.04f;
		}
		else
		{
			return 0.06f;
		}
	}
	public void Eat(){
		collider2D.enabled = false;
		systemParticles.Stop();
		StartCoroutine(ScaleToZero());
		runnerGameController.EatBonus(currentBonus);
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
	private RunnerGameController runnerGameController;
	private ParticleSystem systemParticles;
	private SpriteRenderer spriteRenderer;
	float[] probabilities = new float[] {Constants.magnetProbability,Constants.scoreBoosterProbability,Constants.fearlessKillerProbability,Constants.unbeatableSprinterProbability,Constants.lifePointProbability}; //probabilities that each bonus will be collected. Additional probability to collect a heart doesnt belong here
	public Sprite[] sprites = new Sprite[5]; //sprite array with sprites related to bonuses
	public Bonuses currentBonus; 
	public static bool HeartSpawned; //if heart was spawned recently
	#endregion others
}
