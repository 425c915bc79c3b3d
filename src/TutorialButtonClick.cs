/*
 * Drives a recharge-bar button. The bar shows currentValue as a fraction of maxValue by cropping
 * the height of the bar sprite. The symbol is dimmed until the bar is full. When clickable and
 * pressed, the button calls TutorialManagerScript.slowMotionClick. startRecharging sets the value
 * to zero and runs a coroutine that refills the bar over a given time. Awake needs child objects
 * named "BackgroundLayer" and "Symbol".
 */
using UnityEngine;
using System.Collections;

public class TutorialButtonClick : MonoBehaviour
{
	private float lastTouch;
	private float rechargeStep = 0.1f;
	public float maxValue = 100f;
	public float defaultRechargeTime = 30f;
	public float currentValue = 0f;
	public bool emptyOnstart = false;
	/// <summary>
	/// Starting at -1 makes the first UpdateBar call build a sprite, because currentValue normally
	/// differs from it.
	/// </summary>
	private float oldValue = -1f;
	private SpriteRenderer barRenderer, symbolRenderer;
	private float pixelsToUnits = 100f;
	private Sprite barSprite;
	private Texture2D barTexture;
	private TutorialManagerScript controller;
	private Vector2 startPosition;
	public bool clickable = false;
	private Vector3 initialScale;

	private void Awake()
	{
		controller = FindObjectOfType<TutorialManagerScript>().GetComponent<TutorialManagerScript>();
		barRenderer = transform.Find("BackgroundLayer").gameObject.GetComponent<SpriteRenderer>();
		symbolRenderer = transform.Find("Symbol").gameObject.GetComponent<SpriteRenderer>();
		barSprite = barRenderer.sprite;
		barTexture = barSprite.texture;
		// Moves the bar down by the top extent of its sprite, to match the bottom-centre pivot
		// that UpdateBar gives the replacement sprites.
		barRenderer.gameObject.transform.localPosition -= new Vector3(0, barSprite.bounds.max.y);
		initialScale = gameObject.transform.localScale;
	}

	private void OnEnable()
	{
		if (emptyOnstart)
		{
			startRecharging(defaultRechargeTime);
		}
		// This is an exact comparison, so any value short of maxValue leaves the symbol at 0.4
		// alpha.
		if (currentValue != maxValue)
			symbolRenderer.color = new Color(1, 1, 1, 0.4f);
		else
			symbolRenderer.color = Color.white;
	}

	// Update is called once per frame
	private void Update()
	{
		UpdateBar();
		if (clickable)
		{
			if (Input.touchSupported)
			{
				if (Input.touchCount == 1)
				{
					Touch touch1 = Input.GetTouch(0);
					Vector2 touchPos1 = Camera.main.ScreenToWorldPoint(touch1.position);

					if (touch1.phase == TouchPhase.Began)
					{
						if (collider2D == Physics2D.OverlapPoint(touchPos1))
						{
							OnClick();
							transform.localScale = initialScale * 0.9f;
						}
					}
					else
					{
						transform.localScale = initialScale;
					}

				}
				else
				{
					transform.localScale = initialScale;
				}
			}
			else
			{
				if (Input.GetMouseButton(0))
				{
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if (collider2D == Physics2D.OverlapPoint(mousePos))
					{
						transform.localScale = initialScale * 0.9f;
					}
					else
					{
						transform.localScale = initialScale;
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

					if (collider2D == Physics2D.OverlapPoint(mousePos))
					{
						OnClick();
					}
				}
				else
				{
					transform.localScale = initialScale;
				}
			}
		}
	}

	void UpdateBar()
	{
		if (oldValue != currentValue)
		{
			Rect rect = barSprite.rect;
			oldValue = currentValue;
			// For example, currentValue 25 with maxValue 100 gives 0.25, so a 200-pixel-tall rect
			// becomes 50 pixels. The clamp keeps the fraction between 0 and 1.
			float value = currentValue / maxValue;
			value = Mathf.Clamp(value, 0, 1);
			rect.height = rect.height * value;

			// The bottom-centre pivot keeps the base of the bar in place while its height changes.
			Sprite sprite = Sprite.Create(barTexture, rect, new Vector2(0.5f, 0), pixelsToUnits);
			// Destroys the previously generated sprite so one is not leaked on every change, but
			// never destroys the original barSprite.
			if (barRenderer.sprite != barSprite) Destroy(barRenderer.sprite);
			barRenderer.sprite = sprite;
		}
	}

	void OnClick()
	{
		if (GameManagerScript.Instance)
			GameManagerScript.Instance.googleAnalytics.LogEvent("Button", controller.name, this.name, 1);
		controller.slowMotionClick();
	}

	public void startRecharging(float timeToFull = 0f)
	{
		// Passing 0, the default, means defaultRechargeTime is used.
		if (timeToFull == 0f)
		{
			timeToFull = defaultRechargeTime;
		}
		currentValue = 0;
		// Stopping first prevents two fill loops from adding to currentValue at once.
		StopAllCoroutines();
		StartCoroutine(Recharge(timeToFull));
	}

	IEnumerator Recharge(float time)
	{
		yield return 0;
		symbolRenderer.color = new Color(1, 1, 1, 0.4f);
		do
		{
			yield return new WaitForSeconds(rechargeStep);
			// Each 0.1 s step adds step/time of the range; with time 30 and maxValue 100 that is
			// about 0.33 per step. The loop runs until the value exceeds maxValue, and the next
			// line snaps it back to maxValue.
			currentValue += (rechargeStep / time) * maxValue;
		} while (currentValue <= maxValue);
		currentValue = maxValue;
		symbolRenderer.color = Color.white;
	}
}
