/*
 * Turns a sprite with a 2D collider into a cave menu button that reports presses to the GUICave
 * object. Each frame, Update hit-tests the touch or mouse position against this collider. While
 * pressed, the button shows OnSprite at 90% scale; otherwise it gets back its original sprite and
 * scale. A touch fires on press and a mouse click fires on release over the button; either way,
 * OnClick logs an analytics event and passes this object to GUICave.ButtonClick.
 */
using UnityEngine;

public class ButtonClickCave : MonoBehaviour {
	
	private float lastTouch;
	
	public Sprite OnSprite;
	private Sprite offSprite;
	SpriteRenderer renderer;
	private GUICave guiCave;
	private Vector2 startPosition;
	private bool onSpriteActive = false;
	private Vector3 initialScale;
	public bool scaleDown = true;

	void Start () {
		guiCave = GameObject.Find("GUICave").GetComponent<GUICave>();
		renderer = GetComponent<SpriteRenderer>();
		// Sprite swapping is enabled only when both a SpriteRenderer and OnSprite exist, and the
		// renderer's starting sprite becomes the released look.
		if(renderer && OnSprite){
			onSpriteActive = true;
			offSprite = renderer.sprite;
		}

		initialScale = transform.localScale;
	}
	
	void Update () {
		if(Input.touchSupported){
			if(Input.touchCount == 1){
				Touch touch = Input.GetTouch(0);
				var touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
				if(touch.phase == TouchPhase.Began){
					// Physics2D.OverlapPoint returns a single collider, so the button counts as
					// hit only when its own collider is the one returned at that point.
					var click = GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition);
					if(click) {
						OnClick();
						if(onSpriteActive){
							renderer.sprite = OnSprite;
						}
                        if (scaleDown)
                        {
                            transform.localScale = initialScale * 0.9f;
                        }
					}
				}else{
					// Any other phase of the single touch, such as Moved or Ended, brings back the
					// released look without clicking.
					if(onSpriteActive){
						renderer.sprite = offSprite;
					}
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
				}
			}else{
				if(onSpriteActive){
					renderer.sprite = offSprite;
				}
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
			}
		}else{
			// GetMouseButton is false on the frame the button is released, so that frame reaches
			// the GetMouseButtonUp branch and clicks if the pointer is still over the collider.
			if (Input.GetMouseButton(0)) {
				var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var click = GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePosition);
				if(click) {
					if(onSpriteActive){
						renderer.sprite = OnSprite;
					}
                    if (scaleDown)
                    {
                        transform.localScale = initialScale * 0.9f;
                    }
				}else{
					if(onSpriteActive){
						renderer.sprite = offSprite;
					}
                    if (scaleDown)
                    {
                        transform.localScale = initialScale;
                    }
				}
				
			}else if(Input.GetMouseButtonUp(0)){
				var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				var click = GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousePosition);
				if(click) {
					OnClick();
				}
			}else{
				if(onSpriteActive){
					renderer.sprite = offSprite;
				}
                if (scaleDown)
                {
                    transform.localScale = initialScale;
                }
			}
		}
	}
	
	void OnClick(){
		if(GameManagerScript.Instance){		
			GameManagerScript.Instance.googleAnalytics.LogEvent ("Button", guiCave.name , gameObject.name, 1);
		}
		guiCave.ButtonClick(gameObject);
	}
	
}
