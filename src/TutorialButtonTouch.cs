/*
 * A hold button driven by the shared Finger state. When a press begins over the collider, the
 * tutorial dino crouches and onSprite is shown. When the finger ends over the collider, the crouch
 * ends and the sprite captured in Awake is restored.
 */
using UnityEngine;

public class TutorialButtonTouch : MonoBehaviour {
	public Sprite onSprite;
    private Sprite offSprite;
	private SpriteRenderer spriteRenderer;
	public TutorialManagerScript tutorialScript;

	void Awake() {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		offSprite = spriteRenderer.sprite;
	}

	void Update()
	{
		switch (Finger.state)
		{
			case Finger.State.BEGAN:
				if (this.collider2D == Physics2D.OverlapPoint(Finger.realPosition))
				{
					tutorialScript.crouchDino();
					spriteRenderer.sprite = onSprite;
				}
				break;
			case Finger.State.MOVED:
				break;
			case Finger.State.STATIONARY:
				break;
			case Finger.State.ENDED:
				// The release is also hit-tested, so endCrouch runs only when the finger lifts
				// over this collider.
				if (this.collider2D == Physics2D.OverlapPoint(Finger.realPosition))
				{
					tutorialScript.endCrouch();
					spriteRenderer.sprite = offSprite;
				}
				break;
			default:
				break;
		}
	}
}
