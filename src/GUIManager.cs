/*
 * Sprite-based button that shows the sprite for its current state and reacts to touches. When a
 * touch begins over this object's own 2D collider, it uses reflection to call the method named in
 * MethodToCall on the trigger object's MonoBehaviour. Assigning state redraws the sprite at once,
 * and a DISABLE state makes touches do nothing.
 */
using UnityEngine;
using System;

public class GUIManager : MonoBehaviour {
	
	public enum BUTTON_STATE
	{
		NORMAL = 0,   	// BUTTON_STATE.NORMAL = 0 
		HOVER, 			// BUTTON_STATE.HOVER = 1 
		ENABLE, 		// BUTTON_STATE.ENABLE = 2 
		DISABLE,		// BUTTON_STATE.DISABLE = 3 
		SELECTED
	}

	protected BUTTON_STATE _state;
	
	[HideInInspector]
	public string MethodToCall;
	public GameObject trigger;

	public Sprite defaultIcon;
	public Sprite hoverIcon;
	public Sprite enabledIcon;
	public Sprite disableIcon;

	/// <summary>
	/// The setter always calls refresIcon, so a state change is visible in the same frame. Writing
	/// _state directly from a subclass skips the redraw.
	/// </summary>
	public BUTTON_STATE state{
		set{
			_state = value;
			refresIcon();
		}
		get{
			return _state;
		}
	}

	void Awake(){
		refresIcon();
	}

	/// <summary>
	/// SELECTED reuses disableIcon. If the chosen sprite field is null, the current sprite stays as
	/// it is. A SpriteRenderer is added on demand before the sprite is assigned.
	/// </summary>
	public void refresIcon(){

		Sprite sprite;

		switch(_state)
		{
		case BUTTON_STATE.HOVER : sprite = hoverIcon;
			break;
		case BUTTON_STATE.ENABLE : sprite = enabledIcon;
			break;
		case BUTTON_STATE.DISABLE : sprite = disableIcon;
			break;
		case BUTTON_STATE.SELECTED : sprite = disableIcon;
			break;
		default : sprite= defaultIcon;
			break;
		}
		
		if (sprite != null) {
			
			if (GetComponent<SpriteRenderer>() == null) {
				gameObject.AddComponent<SpriteRenderer>();
			}
			
			SpriteRenderer sr = gameObject.renderer as SpriteRenderer;

			sr.sprite = sprite;
		}
		
	}

	void Update () {
		if (Finger.state == Finger.State.BEGAN)
		{

			Vector3 fingerpos = Finger.realPosition;
			Vector2 pos = new Vector2 (fingerpos.x, fingerpos.y);
			// OverlapPoint returns a single collider at the point. The click only fires when that
			// collider is this one, so another collider returned at the same spot blocks the
			// press.
			if(collider2D == Physics2D.OverlapPoint (pos))
			{
				callFunc ();
			}
		}
	}


	protected void callFunc()
	{
		if (_state != BUTTON_STATE.DISABLE) {
			//save analytics Event
			if (GameManagerScript.Instance){
				// Analytics are logged only when the game manager instance exists; the click goes
				// ahead either way.
				GameManagerScript.Instance.googleAnalytics.LogEvent("Button", trigger.name, gameObject.name, 1);
			}

			// MethodToCall must name a public, parameterless instance method on the type of the
			// first MonoBehaviour that GetComponent finds on trigger.
			trigger
				.GetComponent<MonoBehaviour>()
				.GetType()
				.GetMethod( MethodToCall,
		           System.Reflection.BindingFlags.Public |
		           System.Reflection.BindingFlags.Instance )
					.Invoke (trigger.GetComponent<MonoBehaviour>(), new System.Object[]{});
		}
	}
}
