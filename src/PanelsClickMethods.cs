/*
 * Exposes a public Click method that does nothing when called.
 */
using UnityEngine;


public class PanelsClickMethods : MonoBehaviour {

	#region Instance methods


	public void Click()
	{

	}
	


	

	#endregion
}
