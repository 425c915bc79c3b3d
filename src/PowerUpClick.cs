using UnityEngine;
using System.Collections;

public class PowerUpClick : MonoBehaviour {

	private float lastTouch;
	public float maxValue = 100f;
	public float currentValue = 0f;
	private float oldValue = -1f;
	private float rechargeStep = 0.1f;
	private SpriteRenderer barRenderer;
	private SpriteRenderer symbolRenderer;
	private Sprite barSprite;			// Sprite of the bar renderer
	private Texture2D barTexture;		// Texture of the bar renderer
	private float pixelsToUnits = DinoRunner.Constants.pixelToUnits;	// Size of one pixel in world units
	private GUIController GUIController;
	private Vector2 startPosition;
	public bool clickable;				// Clickable only in lobby
	private Vector3 initialScale;
	
	void Awake()
	{
		// Caching the necessary variables
		GUIController = GUIController.getInstance();
		barRenderer = this.transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>(); 
		symbolRenderer = this.transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>(); 
		barSprite = barRenderer.sprite;
		barTexture = barSprite.texture;

		//change position to start in y = 0
		barRenderer.gameObject.transform.localPosition -= new Vector3(0f, barSprite.bounds.max.y);
		initialScale = transform.localScale;
	}

	void OnEnable(){
		RefreshView();
	}

	void Update(){
		if(clickable)
		{
			if (Input.touchSupported) 
			{
				if( Input.touchCount == 1)
				{
					Touch touchOnScreen = Input.GetTouch(0);
					Vector2 tPosition = Camera.main.ScreenToWorldPoint(touchOnScreen.position);
					if(touchOnScreen.phase == TouchPhase.Began)
					{
						if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(tPosition))
						{
							OnClick();
							transform.localScale = initialScale*0.9f;
						}
					}else
					{
						transform.localScale = initialScale;
					}
				}else
				{
					transform.localScale = initialScale;
				}
			}else //if touch isn't supported then it is a mouse click
			{
				if(Input.GetMouseButton(0))
				{
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePos))
					{
						transform.localScale = initialScale * 0.9f;
					}else
					{
						transform.localScale = initialScale;
					}
				}
				else if(Input.GetMouseButtonUp(0))
				{
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePos))
					{
						OnClick();
					}
				}else
				{
					transform.localScale = initialScale;
				}
			}
		}
	}

	IEnumerator UpdateBar()
	{
		yield return 0;
		while(true)
		{
			// Refreshing the bar only with significant changes
			if(oldValue != currentValue)
			{
				RefreshView();
			}
			// Dealing with the possible rounding errors on the whole system by simply refreshing the tiling 10 times a second
			yield return new WaitForSeconds(0.1f);
		}
	}

	// Manual tiling is used to prevent stretching in the sprite
	void RefreshView()
	{
		// Calculating the necessary UV space of the filling part of the sprite to draw it as a fraction of the whole sprite
		Rect uvRect = barSprite.rect;
		oldValue = currentValue;
		float   fillingRatio = currentValue / maxValue;
		fillingRatio = Mathf.Clamp(fillingRatio, 0f, 1f);
		uvRect.height *= fillingRatio;
		
		// Finally generating the new sprite
		Sprite runtimeSprite = Sprite.Create(barTexture, uvRect, new Vector2(0.5f, 0.0f), pixelsToUnits);
		if(barRenderer.sprite != barSprite) Destroy(barRenderer.sprite);
		barRenderer.sprite = runtimeSprite;
		runtimeSprite = null;
	}

	void OnClick(){
		GUIController.ButtonClick (gameObject.name);
	}

	//used in Lobby
	public void startRecharging(float timeToFull = 0f,float rechargeValue = 0f){
		currentValue = rechargeValue;
		StopAllCoroutines ();
		StartCoroutine(Recharge(timeToFull, 1f));
		StartCoroutine (UpdateBar ());
	}

	//used in Lobby
	public void startUnloading(float time = 0f){
		currentValue = 100f;
		StopAllCoroutines ();
		StartCoroutine(Recharge(time,-1f));
		StartCoroutine(UpdateBar());
	}

	//If no power-up is being used at the moment start charging the bar 
	IEnumerator Recharge (float time,float direction = 1f){ 
		yield return 0;

		var step = direction * rechargeStep;
		symbolRenderer.color = new Color (1f, 1f, 1f, 0.4f); 	// set the color like unavailable
		do{
			yield return new WaitForSeconds(rechargeStep); 		// wait for a while
			currentValue += (step/time)*maxValue; 				// charging the bar
		}while(currentValue <= maxValue && currentValue >= 0f);

		currentValue = maxValue;
		symbolRenderer.color = Color.white;						// set the color like available
		RefreshView();
		StopAllCoroutines ();
	}

}
