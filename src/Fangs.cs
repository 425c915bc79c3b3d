/*
 * Shows a rank by setting the sprites of the first rank child renderers to the done sprite.
 */
using UnityEngine;

public class Fangs : MonoBehaviour {

	public int rank;
	public Sprite doneSprite;

	void Awake(){
		RefreshFangs();
	}

	public void RefreshFangs(){
		SpriteRenderer[] rs = GetComponentsInChildren<SpriteRenderer>();
		// Clamping keeps the loop inside the renderer array.
		if(rank > rs.Length)rank = rs.Length;
		for(int i=0;i<rank;++i){
			rs[i].sprite = doneSprite;
		}
	}
}
