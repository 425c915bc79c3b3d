/*
 * Turns a sprite into a pressable button for the tutorials scene. Each frame it reads either the
 * single touch or the left mouse button and hit-tests that point against this object's 2D
 * collider. While pressed, it can swap in OnSprite and shrink the object. Clicks are reported to
 * the TutorialsSceneManager found on the main camera. A touch clicks on the frame it begins, while
 * the mouse clicks when the button is released over the collider.
 */
using UnityEngine;

public class ButtonClickTutorialScene : MonoBehaviour {
	private float lastTouch;
	public Sprite OnSprite;
	private Sprite offSprite;
	private SpriteRenderer renderer_;
	private TutorialsSceneManager tutorialsSceneManager;
	private Vector2 startPosition;
	private bool onSpriteActive;
	public bool scaleDown = true;
	private Vector3 initialScale;

	private void Start()
	{
		tutorialsSceneManager = Camera.main.GetComponent<TutorialsSceneManager>();
		renderer_ = gameObject.GetComponent<SpriteRenderer>();
		// The sprite swap is enabled only when both a renderer and OnSprite exist. offSprite keeps
		// the sprite the object started with, so it can be restored later.
		if (renderer_ && OnSprite)
		{
			onSpriteActive = true;
			offSprite = renderer_.sprite;
		}
		// The pressed size is relative to this captured scale; for example, a scale of 1 becomes
		// 0.9 while pressed.
		initialScale = gameObject.transform.localScale;
	}
	
	private void Update () {
		if(Input.touchSupported)
		{
			if (Input.touchCount == 1)
			{
				Touch touch1 = Input.GetTouch(0);
				Vector2 touchPos1 = Camera.main.ScreenToWorldPoint(touch1.position);

				if (touch1.phase == TouchPhase.Began)
				{
					// The press counts only when the collider OverlapPoint reports at that point
					// is this object's own collider.
					if (collider2D == Physics2D.OverlapPoint(touchPos1))
					{
						OnClick();
						if (onSpriteActive)
							renderer_.sprite = OnSprite;
						if (scaleDown)
							transform.localScale = initialScale * 0.9f;
					}
				}
				else
				{
					// Every touch phase other than Began restores the normal look, so with touch
					// the pressed look is shown for a single frame.
					if (onSpriteActive)
						renderer_.sprite = offSprite;
					if (scaleDown)
						transform.localScale = initialScale;
				}
			}
			else
			{
				if (onSpriteActive)
					renderer_.sprite = offSprite;
				if (scaleDown)
					transform.localScale = initialScale;
			}
		}
		else
		{
			if(Input.GetMouseButton(0))
			{
				Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				if (collider2D == Physics2D.OverlapPoint(mousePos))
				{
					if (onSpriteActive)
						renderer_.sprite = OnSprite;
					if (scaleDown)
						transform.localScale = initialScale * 0.9f;
				}
				else
				{
					if (onSpriteActive)
						renderer_.sprite = offSprite;
					if (scaleDown)
						transform.localScale = initialScale;
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				// The release frame does not reset the look; the final else branch does that on
				// the following frame.
				Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				if (collider2D == Physics2D.OverlapPoint(mousePos))
				{
					OnClick();
				}
			}
			else
			{
				if (onSpriteActive)
					renderer_.sprite = offSprite;
				if (scaleDown)
					transform.localScale = initialScale;
			}
		}
	}

	void OnClick()
	{
		if (GameManagerScript.Instance)
			GameManagerScript.Instance.googleAnalytics.LogEvent("Button", tutorialsSceneManager.name, this.name, 1);
		// The manager is told which button was clicked by this GameObject's name.
		tutorialsSceneManager.ButtonClick(gameObject.name);
	}
}
