/*
 * Runs the timing bar. The SliderArrow child is moved by its legacy Animation at a speed chosen by
 * difficulty, and the WinRange sprite is cropped to a centred fraction of its width. Init places
 * the arrow at the left edge and starts it; StopSlider freezes it. CheckIsWin and
 * GetAttackEffectiveness then judge the arrow's world x against a zone that is symmetric around x
 * = 0. SetWinRangeValue needs the sprite fields that Awake caches first.
 */
using UnityEngine;

[AddComponentMenu("Dino_Runner/VersusBattle/Spinner/SliderTiming")]
public class SliderTiming : MonoBehaviour {

	private GameObject sliderArrow;
	private float arrowStartPos;

	private GameObject winRange;
	private float winRangeBase;
	private float winRangeValue;

	private float sliderWidth;
	private float sliderHeight;	
	private float arrowWidth;
	
	private float sliderLeftX;
	private float sliderRightX;
	private float sliderMaxSlide;
	
	private float currentValue;
	private float sliderSpeed = 1;

	void Awake () 
	{
		sliderArrow = transform.Find("SliderArrow").gameObject;
		arrowStartPos = sliderArrow.transform.position.x - 50; 
		winRange = transform.Find("WinRange").gameObject;
		// Half the full bar's width in world units: the sprite's extent right of its pivot, times
		// the object's world scale.
		winRangeBase = winRange.GetComponent<SpriteRenderer>().sprite.bounds.max.x * transform.lossyScale.x;
		barRenderer = winRange.GetComponent<SpriteRenderer>();
		barSprite = barRenderer.sprite;
		barTexture = barSprite.texture;

		// Harder levels speed the arrow up and narrow the zone. For example, normal plays at speed
		// 1 and keeps 60% of the bar.
		switch(VSDifficultLevel.VS_DIFFICULT_LVL)
		{
			case VSDifficultLevel.gamesDifficultLevel.veryEasy:
				sliderSpeed = 0.7f;
				SetWinRangeValue(0.8f);
				break;
			case VSDifficultLevel.gamesDifficultLevel.easy:
				sliderSpeed = .8f;
				SetWinRangeValue(0.7f);
				break;
			case VSDifficultLevel.gamesDifficultLevel.normal:
				sliderSpeed = 1;
				SetWinRangeValue(0.6f);
				break;
			case VSDifficultLevel.gamesDifficultLevel.hard:
				sliderSpeed = 1.2f;
				SetWinRangeValue(0.5f);	
				break;
			case VSDifficultLevel.gamesDifficultLevel.veryHard:
				sliderSpeed = 1.4f;	
				SetWinRangeValue(0.4f);	
				break;
			case VSDifficultLevel.gamesDifficultLevel.impossible:
				sliderSpeed = 1.8f;		
				SetWinRangeValue(0.3f);	
				break;
			
		}

	}

	public void Init()
	{
		// Fallback lookup for when Awake has not filled the references yet.
		if(sliderArrow == null)
		{
			sliderArrow = transform.Find("SliderArrow").gameObject;
			arrowStartPos = sliderArrow.transform.position.x; 
			winRange = transform.Find("WinRange").gameObject;
			winRangeBase = winRange.GetComponent<SpriteRenderer>().sprite.bounds.max.x * transform.lossyScale.x;
		}

		// The arrow always starts at the left edge of the full bar, not of the cropped zone.
		sliderArrow.transform.position = new Vector3(-winRangeBase,sliderArrow.transform.position.y);
		StartSlider();
	}

	void Start () 
	{
	
	}

	
	void StartSlider()
	{
		// Enumerating the Animation yields each clip's state. Every clip gets the difficulty speed
		// before Play.
		foreach(AnimationState state in sliderArrow.animation)
		{
			state.speed = sliderSpeed;
		} 
		sliderArrow.animation.Play();
	}

	void PauseSlider()
	{
		sliderArrow.animation.Stop();
	}

	private SpriteRenderer barRenderer;
	private Sprite barSprite;
	private Texture2D barTexture;
	public void SetWinRangeValue(float value)
	{
		winRangeValue = value;
		Rect spriteRect = barSprite.rect;
		// Trace with a 200-pixel sprite and value 0.6: x moves by 100 - 60 = 40 and width becomes
		// 120, so the crop stays centred.
		spriteRect.x += spriteRect.width/2 - spriteRect.width*winRangeValue/2;
		spriteRect.width = spriteRect.width * winRangeValue;	

		Sprite funSprite = Sprite.Create(barTexture, spriteRect,new Vector2(0.5f, 0.5f), DinoRunner.Constants.pixelToUnits);
		barRenderer.sprite = funSprite;
	}

	public void StopSlider()
	{
		sliderArrow.animation.Stop();
	}

	public bool CheckIsWin()
	{
		float currentPos = sliderArrow.transform.position.x;
		// Half-width of the win zone. For example, winRangeBase 3 at 0.6 wins for x between -1.8
		// and 1.8.
		float rangeLimit = winRangeBase*winRangeValue;

		if((currentPos < -rangeLimit) || (currentPos > rangeLimit))
		{	
			return false;
		}

		return true;
	}

	public float GetAttackEffectiveness()
	{
		float currentPos = sliderArrow.transform.position.x;
		float rangeLimit = winRangeBase*winRangeValue;

		// Gives 1 at the centre, 0 at the zone edge and a negative value outside. For example, x =
		// 0.9 with limit 1.8 gives 0.5.
		return (rangeLimit - Mathf.Abs(currentPos))/rangeLimit;
	}


	public void ResetSliderPos()
	{
		sliderArrow.transform.position = new Vector3(-winRangeBase,sliderArrow.transform.position.y);
	}
}
