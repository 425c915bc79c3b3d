/*
 * Gives brief visual feedback for a touch. setTouched swaps in the pressed sprite and a fixed
 * rotation, and Update restores the original sprite and zero rotation once more than 0.05 seconds
 * pass without another setTouched call.
 */
using UnityEngine;

public class ButtonRunnerTouchEffect : MonoBehaviour {
	enum TouchPhases { inactive, started, active };
	
	/// <summary>
	/// The started state lasts one Update. Each repeated setTouched refreshes timeTouched and so
	/// extends the effect.
	/// </summary>
	TouchPhases phase;
	public Sprite onSprite;
	Sprite offSprite;
	SpriteRenderer spriteRenderer;
	public float Rotation;
	float timeTouched;
	Vector3 rotationVector;
	
	// Use this for initialization
	void Awake () {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		offSprite = spriteRenderer.sprite;
		phase = TouchPhases.inactive;
		// Rotation is read only here, so changing it after Awake has no effect.
		rotationVector = new Vector3( 0, 0, Rotation);
	}
	
	public void setTouched()
	{
		timeTouched = Time.time;
		if (phase == TouchPhases.inactive) 
		{
			phase = TouchPhases.started;
			transform.eulerAngles = rotationVector;
			spriteRenderer.sprite = onSprite;
		}
	}
	
	void Update()
	{
		if (phase == TouchPhases.started) 
		{
			phase = TouchPhases.active;
		}
		
		//terminar o efeito
		if (phase == TouchPhases.active && Time.time - timeTouched > 0.05f) 
		{
			transform.eulerAngles = Vector3.zero;
			spriteRenderer.sprite = offSprite;
			phase = TouchPhases.inactive;
		}
	}
	
}
