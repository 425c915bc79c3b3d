/*
 * Builds the social rewards list. It adds one row for each social action the saved hero state has
 * not yet claimed: inviting friends, liking two Facebook pages, visiting a web page, following on
 * Twitter and subscribing on YouTube. Each row's button runs a method that opens the link, records
 * the reward in the hero state and removes the row. Loading reports from the base scroll view are
 * passed on, inverted, through listLoading to the shop screen.
 */
using UnityEngine;
using System;
using Shop;

public class SocialScrollView : UIScrollView<SocialRow> {

	private FacebookManager fb;
	
	private static bool inviteRewardRecived = false;


    /// <summary>
    /// Indices passed to reciveSocialPrize. Inviting has no entry here because it is not claimed
    /// through that call.
    /// </summary>
    private enum socialPrizes
    {
        LIKE_DINO = 0,
        LIKE_TORVOTOR = 1,
        VISIT_TORVOTOR = 2,
        FOLLOW_TORVOTOR = 3,
        SUBSCRIBE_TORVOTOR = 4
    };

	public SocialRow prefab;
	
	public event Action<bool> listLoading;
	
	/// <summary>
	/// Inverts the flag: load(true) raises listLoading(false), which the shop screen treats as
	/// still loading and uses to lock its buttons.
	/// </summary>
	public void load(bool state) {
		listLoading(!state);
	}

	/// <summary>
	/// Slot 0 holds the invite row and slots 1 to 5 the link rows. Slots for rewards already
	/// claimed stay null.
	/// </summary>
	private SocialRow[] list = new SocialRow[6];

	private void Awake(){
		fb = GameObject.FindObjectOfType<FacebookManager>();
		loadAction += load;

        // Each row is built only while its flag in the hero state is false, so rewards already
        // claimed never reappear.
        if (GameManagerScript.Instance.heroGameState.friendInvitePrizeRecived == false)
        {
            SocialRow row0 = Instantiate(prefab) as SocialRow;
            addItemToList(row0.gameObject);
            row0.itemDescription = "Invite 10 friends";
            row0.itemButton = "Invite";
            row0.buttonAction += inviteFriend;
            row0.itemReward = "x500";

            list[0] = row0;
        }

        if (GameManagerScript.Instance.heroGameState.likeDinoFBPage == false)
        {
            SocialRow row1 = Instantiate(prefab) as SocialRow;
            addItemToList(row1.gameObject);
            row1.itemDescription = "Like Dino the Beast on Facebook";
            row1.itemButton = "Like";
            row1.buttonAction += likeDino;

            list[1] = row1;
        }
        
        if (GameManagerScript.Instance.heroGameState.likeTorvotorFBPage == false)
        {
            SocialRow row2 = Instantiate(prefab) as SocialRow;
            addItemToList(row2.gameObject);
            row2.itemDescription = "Like TORVOTOR on Facebook";
            row2.itemButton = "Like";
            row2.buttonAction += likeTorvotor;

            list[2] = row2;
        }

        if (GameManagerScript.Instance.heroGameState.visitTorvotorPage == false)      
        {
            SocialRow row3 = Instantiate(prefab) as SocialRow;
            addItemToList(row3.gameObject);
            row3.itemDescription = "Visit TORVOTOR webpage";
            row3.itemButton = "Visit";
            row3.buttonAction += visitTorvotor;


            list[3] = row3;
        }

        if (GameManagerScript.Instance.heroGameState.followTorvotorTwitterPage == false)
        {
            SocialRow row4 = Instantiate(prefab) as SocialRow;
            addItemToList(row4.gameObject);
            row4.itemDescription = "Follow TORVOTOR on Twitter";
            row4.itemButton = "Follow";
            row4.buttonAction += followTorvotor;

            list[4] = row4;
        }

        if (GameManagerScript.Instance.heroGameState.subscribeTorvotorYT == false)
        {
            SocialRow row5 = Instantiate(prefab) as SocialRow;
            addItemToList(row5.gameObject);
            row5.itemDescription = "Subscribe TORVOTOR on Youtube";
            row5.itemButton = "Subscribe";
            row5.buttonAction += subscribeTorvotor;

            list[5] = row5;
        }


		
		createScrollCollider();
		
	}
	
	
	void Update () {
		base.Update();

	}
	
	
	/// <summary>
	/// Each tap moves one step forward. The first initialises the SDK, the next logs in, and only
	/// with a logged-in user does a tap send invites and remove the row. No reward is recorded
	/// here.
	/// </summary>
	private void inviteFriend(){
		if(!FB.IsInitialized){
			fb.FacebookInit();
		} else if(!FB.IsLoggedIn){
			fb.logUser();
		} else {
			fb.inviteFriends();
            removeItemFromList(list[0].gameObject);
		}
	}

    /// <summary>
    /// The reward is recorded as soon as the link is opened. Enum values sit one below the list
    /// slots: value 0 belongs to the row in list[1], and the same offset holds for the four methods
    /// below.
    /// </summary>
    private void likeDino()
    {
        Application.OpenURL("fb://page/1000000000000001");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.LIKE_DINO);
        removeItemFromList(list[1].gameObject);
    }

    private void likeTorvotor()
    {
        Application.OpenURL("fb://page/1000000000000002");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.LIKE_TORVOTOR);
        removeItemFromList(list[2].gameObject);
    }

    private void visitTorvotor()
    {
        Application.OpenURL("http://www.studio.example");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.VISIT_TORVOTOR);
        removeItemFromList(list[3].gameObject);
    }

    private void followTorvotor()
    {
        Application.OpenURL("https://twitter.com/studioexample");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.FOLLOW_TORVOTOR);
        removeItemFromList(list[4].gameObject);
    }

    private void subscribeTorvotor()
    {
        Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID/feed");
        GameManagerScript.Instance.heroGameState.reciveSocialPrize((int)socialPrizes.SUBSCRIBE_TORVOTOR);
        removeItemFromList(list[5].gameObject);
    }
}
