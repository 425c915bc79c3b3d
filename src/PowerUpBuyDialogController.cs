/*
 * Shop dialog for three power-ups, each bought with real money through Unibill or with in-game
 * meat. OnEnable caches the game manager state and lays out the panels through
 * generateProposition. It then turns any limited power-up with no uses left to off. A panel shows
 * only when its unlocking level is not locked and the power-up is not unlimited. ShopReady records
 * localized prices; until it runs, price labels read "Connect" and money purchases open an error
 * dialog. Meat purchases add one use and rebuild the panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpBuyDialogController : MonoBehaviour {
	public GameObject jumpPanel;
	public GameObject skinPanel;
	public GameObject timePanel;
	public GameObject backButton;
	public GameObject pointsPanels;

	/// <summary>
	/// Returned by GetCurrentState to report which dialog it just closed.
	/// </summary>
	public enum guiStates { none, buyMeatsDialog, infoDialog }

	bool jumpPanelEnable = false;
	bool skinPanelEnable = false;
	bool timePanelEnable = false;

	GameManagerScript gm;

	HeroGameState heroGameState;

	/// <summary>
	/// Number of visible panels, 0 to 3; it picks the starting x in generateProposition.
	/// </summary>
	int amountOfActive = 0;

	public bool shopReady = false;

	/// <summary>
	/// Stay unset until ShopReady finds the matching product ids.
	/// </summary>
	string doubleJumpPrice;
	string toughSkinPrice;
	string timeSlowPrice = string.Empty;

	public RunnerGameController runnerGameController;

	/// <summary>
	/// Meat cost of one use, passed to buyForTheMeats.
	/// </summary>
	int onePlayPrizeInMeat = 1000;
	private GameObject infoPopup;

	void OnEnable()
	{
		gm = GameManagerScript.Instance;

		// Replaces any inspector-assigned reference with the first RunnerGameController found.
		runnerGameController = FindObjectOfType<RunnerGameController>();

		heroGameState = gm.heroGameState;

		generateProposition();

		// Shifts the shared points panel: slot machine margin -20 and sorting order 49.
		pointsPanels.transform.FindChild("SlotMachine").gameObject.GetComponent<ScreenRelativePosition>().verticalMargin = -20;
		pointsPanels.transform.FindChild("Points").gameObject.GetComponent<SpriteRenderer>().sortingOrder = 49;

		// A limited power-up with zero or fewer uses left becomes off; the same check follows for
		// the other two.
		if (heroGameState.doubleJumpCount<=0 && heroGameState.doubleJumpState == HeroGameState.PowerUpState.limited)
		{
			heroGameState.doubleJumpState = HeroGameState.PowerUpState.off;
		}

		if (heroGameState.toughSkinCount <= 0 && heroGameState.toughSkinState == HeroGameState.PowerUpState.limited)
		{
			heroGameState.toughSkinState = HeroGameState.PowerUpState.off;
		}

		if (heroGameState.timeSlowCount <= 0 && heroGameState.timeSlowState == HeroGameState.PowerUpState.limited)
		{
			heroGameState.timeSlowState = HeroGameState.PowerUpState.off;
		}

		// showInfo and closeInfoDialog use this reference, so OnEnable must run before them.
		infoPopup = transform.Find("InfoDialog").gameObject;
		
	}

	#region View methods

	public void generateProposition()
	{

		amountOfActive = 0;
		// Levels at indices 3, 7 and 17 unlock double jump, tough skin and time slow respectively.
		if (gm.gameLevels.gameLevelsArray[3].LevelStatus != DinoRunner.LevelStatuses.Locked && heroGameState.doubleJumpState != HeroGameState.PowerUpState.unlimited)
		{
			jumpPanelEnable = true;
			amountOfActive++;
		}
		else
		{
			jumpPanelEnable = false;
		}

		if (gm.gameLevels.gameLevelsArray[7].LevelStatus != DinoRunner.LevelStatuses.Locked && heroGameState.toughSkinState != HeroGameState.PowerUpState.unlimited)
		{
			skinPanelEnable = true;
			amountOfActive++;
		}
		else
		{
			skinPanelEnable = false;
		}

		
		if (gm.gameLevels.gameLevelsArray[17].LevelStatus != DinoRunner.LevelStatuses.Locked && heroGameState.timeSlowState != HeroGameState.PowerUpState.unlimited)
		{
			timePanelEnable = true;
			amountOfActive++;
		}
		else
		{
			timePanelEnable = false;
		}


		skinPanel.SetActive(skinPanelEnable);
		jumpPanel.SetActive(jumpPanelEnable);
		timePanel.SetActive(timePanelEnable);

		// Visible panels are laid out skin, jump, time, 5 units apart. With three they sit at -5,
		// 0 and 5, with two at -2.5 and 2.5, and a single panel sits at 0.
		float xPos = 0.0f;

		switch (amountOfActive)
		{
		case 1:
			xPos = 0;
			break;
		case 2:
			xPos = -2.5f;
			break;
		case 3:
			xPos = -5;
			break;
		default:
			break;
		}

		string symbols = null;

		if (skinPanelEnable)
		{
			skinPanel.transform.localPosition = new Vector3(xPos, 1.3f, 0);
			xPos += 5.0f;
			skinPanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);
			// Shows the stored price once the shop is ready, otherwise "Connect".
			skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? toughSkinPrice : "Connect";
			// With no uses left the meat purchase button shows; otherwise FreeYet shows the count,
			// for example "1 USE LEFT" or "3 USES LEFT".
			if (heroGameState.toughSkinCount == 0)
			{
				skinPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(true);
				skinPanel.transform.FindChild("FreeYet").gameObject.SetActive(false);
			}
			else
			{
				skinPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);
				skinPanel.transform.FindChild("FreeYet").gameObject.SetActive(true);
				if (heroGameState.toughSkinCount==1)
				{
					symbols = " USE LEFT";
				}
				else
				{
					symbols = " USES LEFT";
				}
				skinPanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text = heroGameState.toughSkinCount.ToString() + symbols;
			}

		}

		if (jumpPanelEnable)
		{
			jumpPanel.transform.localPosition = new Vector3(xPos, 1.3f, 0);
			xPos += 5.0f;
			jumpPanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);
			jumpPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? doubleJumpPrice : "Connect";
			if (heroGameState.doubleJumpCount == 0)
			{
				jumpPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(true);
				jumpPanel.transform.FindChild("FreeYet").gameObject.SetActive(false);
			}
			else
			{
				jumpPanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);
				jumpPanel.transform.FindChild("FreeYet").gameObject.SetActive(true);
				if (heroGameState.doubleJumpCount == 1)
				{
					symbols = " USE LEFT";
				}
				else
				{
					symbols = " USES LEFT";
				}

				jumpPanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text = heroGameState.doubleJumpCount.ToString() + symbols;
			}
		}

		if (timePanelEnable)
		{

			timePanel.transform.localPosition = new Vector3(xPos, 1.3f, 0);
			xPos += 5.0f;
			timePanel.transform.FindChild("BuyForMoney").gameObject.SetActive(true);
			timePanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? timeSlowPrice : "Connect";
			if (heroGameState.timeSlowCount == 0)
			{
				timePanel.transform.FindChild("BuyForMeat").gameObject.SetActive(true);
				timePanel.transform.FindChild("FreeYet").gameObject.SetActive(false);
			}
			else
			{
				timePanel.transform.FindChild("BuyForMeat").gameObject.SetActive(false);
				timePanel.transform.FindChild("FreeYet").gameObject.SetActive(true);
				if (heroGameState.timeSlowCount == 1)
				{
					symbols = " USE LEFT";
				}
				else
				{
					symbols = " USES LEFT";
				}
				timePanel.transform.FindChild("FreeYet").FindChild("GuiText").FindChild("UsesLeft").gameObject.GetComponent<Text>().text = heroGameState.timeSlowCount.ToString() + symbols;
			}

		}
	}

	/// <summary>
	/// i is 1-based and indexes the CaveManager lists at i - 1, so i = 0 is out of range.
	/// </summary>
	public void showInfo(int i)
	{
		infoPopup.GetComponent<PopupWindow>().titleText = CaveManager.powerupsListName[i-1];
		infoPopup.GetComponent<PopupWindow>().descriptionText = CaveManager.powerupsListDescription[i - 1];
		infoPopup.SetActive(true);
	}

	#endregion

	#region Buy methods
	public void BuyForMoneyToughSkinClick()
	{
		print("BuyForMoneyToughSkinClick");
		
		// Without a ready shop, an error dialog opens instead. On success the runner controller is
		// told first, then the purchase starts by product id; this method does not change any
		// counts.
		if(shopReady)
		{
			runnerGameController.PowerUpBuyDialogBuyClick();
			Unibiller.initiatePurchase("dino.cave.powerups.tough_skin");
		}
		else
		{
			ErrorDialogScript.ShowErrorDialog();
		}
	}

	public void BuyForMoneyTimeSlowClick()
	{

		print("BuyForMoneyTimeSlowClick");

		if(shopReady)
		{
			runnerGameController.PowerUpBuyDialogBuyClick();
			Unibiller.initiatePurchase("dino.cave.powerups.slow_motion");
		}
		else
		{
			ErrorDialogScript.ShowErrorDialog();
		}
	}
		
	public void BuyForMoneyDoubleJumpClick()
	{
		print("BuyForMoneyDoubleJumpClick");
		
		if(shopReady)
		{
			runnerGameController.PowerUpBuyDialogBuyClick();
			Unibiller.initiatePurchase("dino.cave.powerups.double_jump");
		}
		else
		{
			ErrorDialogScript.ShowErrorDialog();
		}
	}

	public void BuyForMeatToughSkinClick()
	{
		// buyForTheMeats reports whether 1000 meat was spent. On success one use is added and the
		// state becomes limited, which also turns an off power-up on; the panels are then rebuilt
		// to show uses left.
		if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
		{
			heroGameState.toughSkinCount++;
			heroGameState.toughSkinState = HeroGameState.PowerUpState.limited;
			generateProposition();
		}
		else
		{
			// On failure the points panel shows its too-little-meat response.
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
		}
	}

	public void BuyForMeatTimeSlowClick()
	{
		if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
		{
			heroGameState.timeSlowCount++;
			heroGameState.timeSlowState = HeroGameState.PowerUpState.limited;
			generateProposition();
			print("Bought time for meat");
		}
		else
		{
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
			print("sorry too few meat");
		}
	}

	public void BuyForMeatDoubleJumpClick()
	{
		if (heroGameState.buyForTheMeats(onePlayPrizeInMeat))
		{
			heroGameState.doubleJumpCount++;
			heroGameState.doubleJumpState = HeroGameState.PowerUpState.limited;
			generateProposition();
			print("Bought jump for meat");
		}
		else
		{
			pointsPanels.GetComponent<PointsManager>().tooFewMeat();
			print("sorry too few meat");
		}
	}
	#endregion

	/// <summary>
	/// Walks the consumable items, matches the three product ids and updates only the labels of
	/// visible panels. Hidden panels pick up the stored price the next time generateProposition
	/// runs.
	/// </summary>
	public void ShopReady(UnibillState obj)
	{
		shopReady = true;
		foreach (PurchasableItem pi in Unibiller.AllConsumablePurchasableItems)
		{
			if (pi.Id == "dino.cave.powerups.double_jump")
			{
				doubleJumpPrice = pi.localizedPriceString;
				if (jumpPanelEnable)
				{
					jumpPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? doubleJumpPrice : "Connect";
				}
			}
			
			else if (pi.Id == "dino.cave.powerups.slow_motion")
			{
				timeSlowPrice = pi.localizedPriceString;
				if (timePanelEnable)
				{
					timePanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? timeSlowPrice : "Connect";
				}
			}
			else if (pi.Id == "dino.cave.powerups.tough_skin")
			{
				toughSkinPrice = pi.localizedPriceString;
				if (skinPanelEnable)
				{
					skinPanel.transform.Find("BuyForMoney/GuiText/MoneyPrice").GetComponent<Text>().text = shopReady ? toughSkinPrice : "Connect";
				}
			}

		}
	}
		#region Dialogs processing

		public void closeInfoDialog(){
		infoPopup.SetActive(false);
	}

	/// <summary>
	/// Closes whichever dialog it finds open, checking the meat dialog first and then the info
	/// popup, and returns which one it closed, or none.
	/// </summary>
	public guiStates GetCurrentState()
	{

		if (pointsPanels.GetComponent<PointsManager>().GetCurrentState() == PointsManager.guiStates.buyMeatsDialog)
		{
			pointsPanels.GetComponent<PointsManager>().closeMeatDialog();
			return guiStates.buyMeatsDialog;
		}
		else if (infoPopup.activeInHierarchy)
		{
			closeInfoDialog();
			return guiStates.infoDialog;
		}
		
		return guiStates.none;
	}

	public void CloseMeatDialog()
	{
		pointsPanels.GetComponent<PointsManager>().closeMeatDialog();
	}
		#endregion
}
