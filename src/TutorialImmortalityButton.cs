/*
 * The tutorial immortality button shows a counter of "5" and stays dimmed until RefreshView(true)
 * makes it clickable. A click, which is a touch beginning or a mouse release over its collider,
 * asks the TutorialManagerScript to restart. It also shows an aura attached to the tutorial hero
 * for 2 seconds, after which the button stays unclickable.
 */
using UnityEngine;
using System.Collections;

public class TutorialImmortalityButton : MonoBehaviour
{
	private TypogenicText counterText;
	private SpriteRenderer spriteRenderer;
	private Vector3 initialScale;
	private GameObject AuraFX;
	public bool clickable = false;
	/// <summary>
	/// Index 0 is a dim yellow for the text when disabled, index 1 is a full yellow for the text
	/// when enabled, and index 2 is a dimmed white for the sprite when disabled.
	/// </summary>
	private Color[] colors = new Color[] { new Color(1, 1, 0, 0.4f), new Color(1, 1, 0), new Color(1, 1, 1, 0.4f) };

	private void Awake()
	{
		counterText = gameObject.GetComponentInChildren<TypogenicText>();
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		initialScale = gameObject.transform.localScale;
		AuraFX = transform.Find("AuraFX").gameObject;
		AuraFX.SetActive(false);
	}

	private void OnEnable()
	{
		// Every time the button is enabled it starts in the disabled, non-clickable look.
		RefreshView(false);
	}

	public void RefreshView(bool clickableB)
	{
		// The counter is set to "5" on every refresh, whichever state is chosen.
		counterText.Text = "5";
		if (clickableB)
		{
			spriteRenderer.color = Color.white;
			counterText.setColor(colors[1]);
			clickable = true;
		}
		else
		{
			spriteRenderer.color = colors[2];
			counterText.setColor(colors[0]);
			clickable = false;
		}
	}

	// Update is called once per frame
	private void Update()
	{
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
				// With the mouse held, the button is shrunk only while the pointer is over it; the
				// click itself happens on release.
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

	void OnClick()
	{
		// Stopping any earlier run keeps a new click from being cut short by an older 2-second
		// timer.
		StopAllCoroutines();
		StartCoroutine(UseIndestructibility());
		FindObjectOfType<TutorialManagerScript>().gameObject.GetComponent<TutorialManagerScript>().startCorountineRestart();
	}

	IEnumerator UseIndestructibility()
	{
		RefreshView(false);
		// The aura is reparented to the hero and centred at its local origin, and it stays a child
		// of the hero after being hidden.
		AuraFX.transform.parent = FindObjectOfType<TutorialCharacterPlatformController>().transform;
		AuraFX.transform.localPosition = Vector3.zero;
		AuraFX.SetActive(true);
		// Uses the same UI-layer, order 2 sorting as the other tutorial effects.
		if (AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>() == null)
		{
			AuraFX.transform.gameObject.AddComponent<ParticleSystemSortingLayerScript>();
		}
		AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
		AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
		AuraFX.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
		clickable = false;
		// Once this wait ends the aura is hidden; clickable stays false until RefreshView(true) is
		// called again.
		yield return new WaitForSeconds(2f);
		AuraFX.SetActive(false);
		clickable = false;
	}
}
