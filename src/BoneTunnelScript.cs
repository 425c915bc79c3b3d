/*
 * Tunnel obstacle that, one frame after being enabled, sets its scale and offset from the level
 * number. It reports any trigger contact other than the hero's head to the shared
 * CharacterBehaviourScript.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoneTunnelScript : MonoBehaviour 
{
    #region Hide Methods
	private void OnEnable(){
		StartCoroutine(Resize());
		if(!characterBehaviourScript){
			characterBehaviourScript = FindObjectOfType<CharacterBehaviourScript>();
		}
	}

	IEnumerator Resize(){
		yield return 0;
		// Levels 9 and below use scale 0.9 and shift up 0.25; higher levels use 0.75 and shift
		// down 0.175.
		if (GameManagerScript.CurrentLevelNumber <= 9) {
			transform.localScale = new Vector3 (0.9f, 0.9f);
			transform.localPosition += Vector3.up * 0.25f;
		}else{
			transform.localScale = new Vector3 (0.75f, 0.75f);
			transform.localPosition -= Vector3.up * 0.175f;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag != "HeroHead") 
		{
			characterBehaviourScript.BoneTunnelHit(collider2D);	
		}
	}



    #endregion Hide Methods

    #region others

	private static CharacterBehaviourScript characterBehaviourScript;

    #endregion others
}
