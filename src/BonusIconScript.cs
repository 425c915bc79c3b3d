using UnityEngine;
using System.Collections;

public class BonusIconScript : MonoBehaviour {

	private float maxValue = 100f;
	private float currentValue = 0f;
	private float oldValue = -1f;
	private Sprite barSprite;					// Sprite of the bar renderer
	private Texture2D barTexture;				// Texture of the bar renderer
	private float pixelsToUnits = DinoRunner.Constants.pixelToUnits;		// Size of one pixel in world units
	private SpriteRenderer barRenderer;
	private SpriteRenderer symbolRenderer;
	public Sprite[] sprites;
	Color colorBlink = new Color(1,1,1,0.5f);
	private bool blinking = false; //bonus will start blinking some time before finishing

	Vector2 pivot = new Vector2();

	void Awake()
	{
		barRenderer = this.transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>(); 
		barSprite = barRenderer.sprite;
		barTexture = barSprite.texture;
		barRenderer.gameObject.transform.localPosition -= new Vector3(0f, barSprite.bounds.max.y);

		SetActiveChilds(false);
    }

	void SetActiveChilds(bool active){
		foreach (Transform child in transform){
			child.gameObject.SetActive(active);	
		}
	}

	//startWorking
	public void StartWorking(BonusCollectScript.Bonuses bonus, float duration){
		SetActiveChilds(true);	
		symbolRenderer.sprite = sprites[(int)bonus];
		StopAllCoroutines();
		StartCoroutine(startCounting(duration)); //start countdown
	}

	public void ResetBonus(){
		SetActiveChilds(false);
		StopAllCoroutines();
		if(!symbolRenderer){
			symbolRenderer = this.transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>(); //bonus symbol
			barRenderer = this.transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>(); //background
		}
		symbolRenderer.sprite = null;
		barRenderer.color = Color.white;
		blinking = false;
	}

	//Only update the bar when there is something to update
	void UpdateBar(){
		if(oldValue != currentValue)
		{
			// Calculating the necessary UV space of the filling part of the sprite to draw it as a fraction of the whole sprite
			Rect uvRect = barSprite.rect;
			oldValue = currentValue;
			float   fillingRatio = currentValue / maxValue;
			fillingRatio = Mathf.Clamp(fillingRatio, 0f, 1f);
			uvRect.height *= fillingRatio;
			
			pivot.x = 0.5f;
			pivot.y = 0f;
			// Finally generating the new sprite
			Sprite runtimeSprite = Sprite.Create(barTexture, uvRect, pivot , pixelsToUnits);
			if(barRenderer.sprite != barSprite) Destroy(barRenderer.sprite);
			barRenderer.sprite = runtimeSprite;
			runtimeSprite = null;
		}
	}

	public IEnumerator startCounting(float duration){
		SetActiveChilds(true);
		var startTime = Time.time; //set countdown from now
		maxValue = duration;
		do{
			float delta = Time.time - startTime;
			currentValue = duration - delta; //update currentValue
			UpdateBar(); //refresh display
			yield return new WaitForSeconds(0.1f); //check every 1/10 of second
		}while (currentValue > 0); //continue counting while there is time left
		SetActiveChilds(false); //hide this powerup when time is up
	}


	public IEnumerator startBlinking(){
		SetActiveChilds(true);
		blinking = true;
		bool blink = false;
		do{
			blink = !blink;
			if(blink){
				barRenderer.color = Color.white;
			}else{
				barRenderer.color = colorBlink;
			}
			yield return new WaitForSeconds(0.33f); //blink rate
		}while(blinking); //until effect continues
		barRenderer.color = Color.white;
		SetActiveChilds(false);
	}



	public void StartWorking(BonusCollectScript.Bonuses currentBonus){
		maxValue = currentValue = 1f;
		UpdateBar();
		symbolRenderer.sprite = sprites[(int)currentBonus];
		StopAllCoroutines();
		StartCoroutine(startBlinking()); //start blinking
	}

	public void PatternTrigger(bool startPattern){
		if(startPattern){
			blinking = false; //move to the next phase of the effect
		}else{
			ResetBonus(); //if there was no next phase hide this bonus
		}
	}
}
