/*
 * Marks the start or end of a bonus pattern when something enters the trigger. It copies
 * startPattern into the hero state, switches super speed to startPattern if the last bonus
 * activated was UnbeatableSprinter, and tells the bonus icon. The character and icon are found by
 * type on first use and cached in fields.
 */
using UnityEngine;

public class CollectionTrigger : MonoBehaviour {

	public bool startPattern;
	public bool enemyPattern;
	PlatformerCharacter2D platformerCharacter2D;
	BonusIconScript bonusIconScript;
	void OnTriggerEnter2D (Collider2D other) 
	{
		GameManagerScript.Instance.heroGameState.collectPattern = startPattern;
		if(FindObjectOfType<RunnerGameController>().lastBonusActivated == BonusCollectScript.Bonuses.UnbeatableSprinter)
		{
			getPlatformerCharacter2D().SuperSpeed(startPattern);
		}
		getBonusIconScript().PatternTrigger(startPattern);
	}
	
	PlatformerCharacter2D getPlatformerCharacter2D ()
	{
		if(platformerCharacter2D == null)
		{
			platformerCharacter2D = FindObjectOfType<PlatformerCharacter2D>();
		}
		return platformerCharacter2D;
	}
	BonusIconScript getBonusIconScript ()
	{
		if(bonusIconScript == null)
		{
			bonusIconScript = FindObjectOfType<BonusIconScript>();
		}
		return bonusIconScript;
	}
}
