using UnityEngine;

public class BoneMedal : MonoBehaviour {
	public bool scored;
	public Sprite emptybone;

	// Use this for initialization
	void Start () {
		if(!scored){
			SpriteRenderer sr = renderer as SpriteRenderer;
			sr.sprite = emptybone;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
