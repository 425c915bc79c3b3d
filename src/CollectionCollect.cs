/*
 * Shows the collection item that belongs to the current level and reports its pickup. On enable it
 * finds the level in Constants.collectionObjectsLevels and takes the sprite at the same index. It
 * recycles itself when none of the nine entries match.
 */
using UnityEngine;
using DinoRunner;

public class CollectionCollect : MonoBehaviour {
	int currentNumber;
	public Sprite[] Sprites = new Sprite[9];

	void OnEnable () 
	{
		int currentLevel = GameManagerScript.CurrentLevelNumber;
		// The first matching entry wins. If the level equals entry 3, index 3 picks Sprites[3],
		// and no match leaves -1.
		for(int i = 0; i < 9; i++)
		{
			if(Constants.collectionObjectsLevels[i] == currentLevel)
			{
				currentNumber = i;
				break;
			}
			currentNumber = -1;
		}
		if(currentNumber != -1)
		{
			GetComponent<SpriteRenderer>().sprite = Sprites[currentNumber];
		}
		else
		{
			Debug.LogError("Collection spawned in wrong level");
			gameObject.Recycle();
		}
	}

	void OnTriggerEnter2D (Collider2D other) 
	{
		// Any collider entering reports the item, with its index cast to the collection enum.
		GameManagerScript.Instance.heroGameState.catchCollectionObject((Constants.collectionObjects)currentNumber);
		gameObject.Recycle();
	}
}
