/*
 * Category tab button that redraws its sprite, then sets its transform: scaled to 1.2 and tilted
 * 11 degrees when SELECTED, and unit scale with no rotation in every other state.
 */
using UnityEngine;

public class GUIManagerToCategories : GUIManager {
	
	/// <summary>
	/// Reads _state after refresIcon, so callers must assign state before calling this.
	/// </summary>
	public void RefreshItem()
	{
		refresIcon();
		switch(_state)
		{
		case BUTTON_STATE.SELECTED : 
			this.gameObject.transform.localScale =  new Vector3 (1.2f,1.2f,1f);
			this.gameObject.transform.rotation = Quaternion.AngleAxis(11, Vector3.back);
			break;
		case BUTTON_STATE.HOVER : 
			this.gameObject.transform.localScale =  new Vector3 (1f,1f,1f);
			this.gameObject.transform.rotation = Quaternion.AngleAxis(0.0f, Vector3.back);
			break;
		default : 
			this.gameObject.transform.localScale =  new Vector3 (1f,1f,1f);
			this.gameObject.transform.rotation = Quaternion.AngleAxis(0.0f, Vector3.back);
			break;
		}
	}
}
