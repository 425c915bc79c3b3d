/*
 * Drives an on-screen button that spends indestructibility charges. It shows the remaining count
 * and tints itself by whether any charges remain, and it detects presses by touch or mouse with a
 * 2D overlap test against its own collider. A press runs a coroutine that switches
 * indestructibility on in the shared hero state, attaches an aura effect to the object tagged Hero
 * and plays a looping sound for a fixed duration, then reverses all of it. The clickable flag
 * gates Update, so input is ignored while the effect runs or when no charges are left.
 */
using UnityEngine;
using System.Collections;

public class ButtonImmortality : MonoBehaviour {
	GUIController GUIController;
	public bool clickable;
	TypogenicText counterText;
	HeroGameState heroGameState;
	SpriteRenderer spriteRenderer;
	/// <summary>
	/// Index 0 is dim yellow text when no charges remain, index 1 is full yellow text when charges
	/// remain, and index 2 is a translucent white sprite tint for the empty state.
	/// </summary>
	Color[] colors = {new Color(1, 1, 0, 0.4f), new Color(1, 1, 0, 1), new Color(1, 1, 1, 0.4f)};
	Vector3 initialScale;
	GameObject AuraFX;
	
	void Awake () {
		GUIController = GUIController.getInstance();
		counterText = GetComponentInChildren<TypogenicText>();
		heroGameState = GameManagerScript.Instance.heroGameState;
		spriteRenderer = GetComponent<SpriteRenderer>();
		initialScale = transform.localScale;
		// The aura child is looked up by name and hidden until used. RefreshView in OnEnable
		// relies on these references, and Unity runs Awake before the first OnEnable.
		AuraFX = transform.Find("AuraFX").gameObject;
		AuraFX.SetActive(false);
	}
	
	void OnEnable () {
		RefreshView();
	}
	
	void RefreshView(){
		// The displayed count is capped at 99, so 150 charges show "99" and 42 show "42".
		counterText.Text = ((heroGameState.indestructibilityCount<100)?heroGameState.indestructibilityCount:99).ToString();
		if(heroGameState.indestructibilityCount > 0){
			spriteRenderer.color = Color.white;
			counterText.setColor(colors[1]);
			clickable = true;
		}else{
			spriteRenderer.color = colors[2];
			counterText.setColor(colors[0]);
			clickable = false;
		}
	}
	
	void Update () {
		if(clickable){
			//Touch Controls
			if(Input.touchSupported) {
				if(Input.touchCount == 1) {
					Touch touch = Input.GetTouch(0);
					
					Vector2 touchPos = Camera.main.ScreenToWorldPoint(touch.position);
					
					if(touch.phase == TouchPhase.Began) {
						// A touch counts as a press only on its Began frame, and the button
						// shrinks to 90% as feedback. Any later phase, or a touch count other than
						// one, restores the full scale.
						if(collider2D == Physics2D.OverlapPoint(touchPos)){
							OnClick();
							transform.localScale = initialScale*0.9f;
						}
					}else{
						transform.localScale = initialScale;
					}
				}else{
					transform.localScale = initialScale;
				}
			}else{
				//Mouse Controls
				if(Input.GetMouseButton(0)) {
					Vector2 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if(collider2D == Physics2D.OverlapPoint(touch)){
						transform.localScale = initialScale*0.9f;
					}else{
						transform.localScale = initialScale;
					}
				}else if (Input.GetMouseButtonUp(0)){
					Vector2 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if(collider2D == Physics2D.OverlapPoint(touch)){
						OnClick();
					}
				}else{
					transform.localScale = initialScale;
				}
			}
		}
	}
	
	void OnClick (){
		if(heroGameState.indestructibilityCount>0){
			// Stopping first means only one UseIndestructibility coroutine runs at a time.
			StopAllCoroutines();
			StartCoroutine(UseIndestructibility());
		}
	}
	private IEnumerator UseIndestructibility(){
		heroGameState.SetIndestructibility(true);
		// The display refreshes right after the state change, so it shows whatever count
		// SetIndestructibility leaves.
		RefreshView();
		
		// The aura is reparented to the hero and centred on it, so it follows the hero and is no
		// longer a child of this button.
		AuraFX.transform.parent = GameObject.FindGameObjectWithTag("Hero").transform;
		AuraFX.transform.localPosition = Vector3.zero;
		AuraFX.SetActive(true);
		
		// Cleared after RefreshView, because RefreshView sets clickable to true whenever charges
		// remain.
		clickable = false;
		GameManagerScript.Instance.PlayImmortalityLoop(true);
		yield return new WaitForSeconds(DinoRunner.Constants.indestructibilityDuration);
		
		heroGameState.SetIndestructibility(false);
		TurnOffAura();
		GameManagerScript.Instance.PlayImmortalityLoop(false);
		
		// The button becomes clickable again only if charges are still left after the effect ends.
		if(heroGameState.indestructibilityCount>0){
			clickable = true;
		} 
	}
	
	/// <summary>
	/// Unity's implicit bool test skips the call when AuraFX is null or destroyed. The method is
	/// public, so the aura can also be hidden from outside the coroutine.
	/// </summary>
	public void TurnOffAura(){
		if(AuraFX) AuraFX.SetActive(false);
	}
}
