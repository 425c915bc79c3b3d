/// <summary>
/// Tells the main menu whether the hero's meats can pay for anything the Cave sells for meat:
/// the next level of an ability, an item, or a power-up not bought for good yet.
/// </summary>
public class EnoughMeatsToBuy
{
	private HeroGameState hero = GameManagerScript.Instance.heroGameState;

	public bool checkForAll()
	{
		return checkAbilities() || checkItems() || checkPowerups();
	}

	private bool checkAbilities()
	{
		int[] levels = { hero.magnetLevel, hero.scoreBoosterLevel, hero.vsPowerLevel, hero.fearlessKillerLevel, hero.unbeatableSprinterLevel };

		foreach (int level in levels)
		{
			//level 8 is the last one
			if (level < 8 && canPay(CaveManager.abilitiesListLevelCost[level]))
				return true;
		}
		return false;
	}

	private bool checkItems()
	{
		foreach (int cost in CaveManager.itemsMeatCost)
		{
			if (canPay(cost))
				return true;
		}
		return false;
	}

	private bool checkPowerups()
	{
		//same order as CaveManager.powerupsMeatCost; the multipack [0] costs more than any single one
		return (hero.doubleJumpState != HeroGameState.PowerUpState.unlimited && canPay(CaveManager.powerupsMeatCost[1]))
			|| (hero.toughSkinState != HeroGameState.PowerUpState.unlimited && canPay(CaveManager.powerupsMeatCost[2]))
			|| (hero.timeSlowState != HeroGameState.PowerUpState.unlimited && canPay(CaveManager.powerupsMeatCost[3]));
	}

	private bool canPay(int cost)
	{
		return hero.currentMeatsCollected >= cost;
	}
}
