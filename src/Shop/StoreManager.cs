/*
 * Drives the shop screen. It switches between three scroll panels (paid store items, social
 * rewards and meat items) by setting each panel's Animator "show" flag and the states of the tab
 * buttons. Each scroll view reports loading through its listLoading event: false greys out and
 * locks the tab, ad and back buttons and shows the loading indicator, and true unlocks them and
 * reopens a tab. The handler delegate remembers the last tab method called, so a finished store
 * reload returns to that tab. Facebook callbacks decide whether the social panel or the store
 * panel is shown. Once isGUIActive is cleared by leaving for the main menu, no further tab changes
 * happen.
 */
using UnityEngine;
using System;

namespace Shop
{
	public class StoreManager : GUIController, ISocialbe
	{

		public GameObject adsButton;
		
		public GameObject AdsPrefab;
		
		public Header headerObject;
		
		public LoadingIndicator indicator;
		
		public GameObject storeScroll;
		public GameObject socialScroll;
		public GameObject meatScroll;
		
		public GUIManager storeButtonReference;
		public GUIManager socialButtonReference;
		public GUIManager meatButtonReference;
		public GUIManager adButtonReference;
		public GUIManager backButtonReference;
		
		private FacebookManager facebook;
		
		private Animator storeAnimator;
		private Animator socialAnimator;
		private Animator meatAnimator;
		
		private RewardAds ads;

		/// <summary>
		/// Cleared when leaving for the main menu. The tab methods and the Escape and back handlers
		/// check it, so the scene change is requested only once and no tab switches happen
		/// afterwards.
		/// </summary>
		private bool isGUIActive = true;

		private int elem = 10;

		private void OnDestroy()
		{
		}


	    private void Update()
	    {
	        // Escape is the platform back key. While the screen is still active, it takes the same
	        // route as the back button.
	        if (Input.GetKeyUp(KeyCode.Escape))
	        {
	            if (isGUIActive)
	            {
	                BackAction();
	                return;
	            }
	        }
	    }

	    private void BackAction()
	    {
	        isGUIActive = false;

	        FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
	    }

		public delegate void LastButtonDelegate ();
		
		/// <summary>
		/// Holds the tab method used last (storeButton, meatButton or socialButton). listLoaded
		/// calls it when the store list finishes loading, so the user returns to that tab.
		/// </summary>
		private LastButtonDelegate handler;

		private void Start()
		{
		    // Start runs after Awake, so the ad icon handed to RewardAds in Awake begins hidden.
		    ads.iconObject.SetActive(false);
		}

		void Awake()
		{
			// The store is the default tab to reopen after loading. It is replaced below by the
			// social tab when the store has not loaded and there is no connection.
			handler = storeButton;
			
			ads = RewardAds.instance;
			ads.iconObject = adsButton;
			ads.CheckIsMenuAdsReady();

			// Lets the device follow its system sleep setting while the shop is open.
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			// With neither a loaded store nor a connection, the store and meat tabs are locked, an
			// error dialog is shown, and the social tab becomes the one reopened later.
			if (!GameManagerScript.isStoreLoaded && !GameManagerScript.isConnected)
			{
				disableButton(storeButtonReference);
				disableButton(meatButtonReference);
				
				ErrorDialogScript.ShowErrorDialog();
				handler = socialButton;
			}

			facebook = FindObjectOfType<FacebookManager>();
			// Facebook results arrive through these events. afterInit shows the social panel once
			// the SDK is ready, and facebookException falls back to the store panel.
			facebook.InitHandler += afterInit;
			facebook.LoginHandler += afterLogin;
			facebook.InviteHandler += prizeAfterFriendInvite;
			facebook.ExceptionHandler += facebookException;

			indicator.enabled = true;

			if (!GameManagerScript.Instance)
			{
				Instantiate(gameManagerPrefab);
			}


			headerObject.title = "SHOP";
			
			storeAnimator = storeScroll.GetComponent<Animator>();
			socialAnimator = socialScroll.GetComponent<Animator>();
			meatAnimator = meatScroll.GetComponent<Animator>();
			
			// Each scroll view reports its own loading here. The three handlers differ in which
			// panel they show and which tab they open.
			storeScroll.GetComponentInChildren<StoreScrollView>().listLoading += listLoaded;
			meatScroll.GetComponentInChildren<MeatScrollView>().listLoading += listMeatLoaded;
			socialScroll.GetComponentInChildren<SocialScrollView>().listLoading += listSocialLoaded;
			
			// All tabs start locked and unlock only when a list reports that it has loaded.
			disableButton(storeButtonReference);
			disableButton(socialButtonReference);	
			disableButton(meatButtonReference);
		}
		
		/// <summary>
		/// Store list event. true shows the store panel, hides the indicator, unlocks all five
		/// buttons and reopens the tab held in handler. false hides the panel, shows the indicator
		/// and locks the buttons, which is what happens while a purchase is under way and until its
		/// result arrives.
		/// </summary>
		private void listLoaded(bool state){

			storeAnimator.SetBool("show", state);
			indicator.enabled = !state;
			if(state){
                Debug.Log("----------------- zakonczone");
				
				enableButton(storeButtonReference);
				enableButton(socialButtonReference);	
				enableButton(meatButtonReference);
				enableButton(adButtonReference);
				enableButton(backButtonReference);
				
				// handler is one of the tab methods, so this call also switches the animators and
				// button states for that tab.
				handler();
			} else {
                Debug.Log("======================= laduje");
				disableButton(storeButtonReference);
				disableButton(socialButtonReference);	
				disableButton(meatButtonReference);
				disableButton(adButtonReference);
				disableButton(backButtonReference);
			}
		}
		
		/// <summary>
		/// Works like listLoaded but for the meat panel, and it always opens the meat tab rather
		/// than the remembered one.
		/// </summary>
		private void listMeatLoaded(bool state){
			meatAnimator.SetBool("show", state);
			indicator.enabled = !state;
			if(state){
				
				enableButton(storeButtonReference);
				enableButton(socialButtonReference);	
				enableButton(meatButtonReference);
				enableButton(adButtonReference);
				enableButton(backButtonReference);
				
				meatButton();
			} else {
				disableButton(storeButtonReference);
				disableButton(socialButtonReference);	
				disableButton(meatButtonReference);
				disableButton(adButtonReference);
				disableButton(backButtonReference);
			}
		}
		
		/// <summary>
		/// Social variant. It never touches the meat tab button, so a meat tab locked in Awake
		/// stays locked unless another list unlocks it. It always opens the social tab.
		/// </summary>
		private void listSocialLoaded(bool state){
			socialAnimator.SetBool("show", state);
			indicator.enabled = !state;
			if(state){
				enableButton(storeButtonReference);
				enableButton(socialButtonReference);
				enableButton(adButtonReference);	
				enableButton(backButtonReference);
				
				socialButton();
			} else {
                Debug.Log("laduje");
				disableButton(storeButtonReference);
				disableButton(socialButtonReference);	
				disableButton(adButtonReference);
				disableButton(backButtonReference);
			}
		}
		
		/// <summary>
		/// Runs once the Facebook SDK is initialised, which socialButton requests when needed. It
		/// finishes what socialButton's else branch does when the SDK is already ready.
		/// </summary>
		public void afterInit(object sender, EventArgs e)
		{
			indicator.enabled = false;
			
			socialAnimator.SetBool("show", true);
			
			socialButtonReference.state = GUIManager.BUTTON_STATE.HOVER;
			storeButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
			meatButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
						
		}
		
		public void afterLogin(object sender, EventArgs e)
		{
		}
		
		public void avatarLoaded(object sender, EventArgs e)
		{
		}
		
		public void friendsLoaded(object sender, EventArgs e)
		{
		}
		
		public void profileLoaded(object sender, EventArgs e)
		{
		}
		
		public void prizeAfterFriendInvite(object sender, EventArgs e)
		{
			Debug.Log("zaproszonych: " + FacebookManager.friendInvited);
		}
		
		public void afterGetScores(object sender, EventArgs e)
		{
		}
		
		public void afterSendScores(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// On any Facebook error the social panel is closed and the store panel shown instead, with
		/// the indicator hidden. Tab button states are left as they were.
		/// </summary>
		public void facebookException(object sender, EventArgs e)
		{
			indicator.enabled = false;
			storeAnimator.SetBool("show", true);
			socialAnimator.SetBool("show", false);
			meatAnimator.SetBool("show", false);
		}
		
		public void afterShare(object sender, EventArgs e)
		{
		}
		
		public void afterCancel(object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Only the first press while active starts the scene change. The click sound plays on
		/// every press.
		/// </summary>
		public void backButton()
		{
			if (isGUIActive)
			{
				if (indicator.enabled)
				{
					indicator.enabled = false;
				}
				
                isGUIActive = false;
            
                FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
			}

		    GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.BtnClickSound);
        }


        /// <summary>
        /// Shows only the store panel, marks its tab as selected and stores itself in handler. Does
        /// nothing once the screen is leaving.
        /// </summary>
        public void storeButton()
        {
            if (!isGUIActive) 
                return;


            storeAnimator.SetBool("show", true);
            meatAnimator.SetBool("show", false);
            socialAnimator.SetBool("show", false);

            storeButtonReference.state = GUIManager.BUTTON_STATE.HOVER;
            socialButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
            meatButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;


            handler = storeButton;

            GameManagerScript.Instance.PlaySoundEffect(
                DinoRunner.SoundNames.BtnClickSound);
        }
		
		/// <summary>
		/// Meat counterpart of storeButton, with the same guard and the same handler update.
		/// </summary>
		public void meatButton()
        {
            if (!isGUIActive)
                return;


            meatAnimator.SetBool("show", true);
            socialAnimator.SetBool("show", false);
            storeAnimator.SetBool("show", false);

            meatButtonReference.state = GUIManager.BUTTON_STATE.HOVER;
            storeButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
            socialButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
			
			
            handler = meatButton;

            GameManagerScript.Instance.PlaySoundEffect(
                DinoRunner.SoundNames.BtnClickSound);
        }
		
		/// <summary>
		/// The social panel needs Facebook. If the SDK is not initialised, the indicator stays on
		/// and FacebookInit is called, and afterInit or facebookException later finishes the
		/// switch. Otherwise the panel is shown at once.
		/// </summary>
		public void socialButton()
        {
            if (!isGUIActive)
                return;


            meatAnimator.SetBool("show", false);
            storeAnimator.SetBool("show", false);
            indicator.enabled = true;

            if (!FB.IsInitialized)
                facebook.FacebookInit();
            else
            {
                indicator.enabled = false;
                socialAnimator.SetBool("show", true);

                socialButtonReference.state = GUIManager.BUTTON_STATE.HOVER;
                storeButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
                meatButtonReference.state = GUIManager.BUTTON_STATE.NORMAL;
            }



            // Stored even while initialisation is still pending, so a later store reload reopens
            // the social tab.
            handler = socialButton;

            GameManagerScript.Instance.PlaySoundEffect(
                DinoRunner.SoundNames.BtnClickSound);
        }
		
		/// <summary>
		/// Not guarded by isGUIActive, unlike the tab methods.
		/// </summary>
		public void adButton()
        {
            GameManagerScript.Instance.PlaySoundEffect(
                DinoRunner.SoundNames.BtnClickSound);

            RewardAds.instance.show(true);
        }
		
		/// <summary>
		/// Locks a button by setting its state to DISABLE and tinting its sprite mid grey, about
		/// 0.49 on each channel. enableButton undoes both, with state NORMAL and an untinted white
		/// colour.
		/// </summary>
		private void disableButton(GUIManager button){
			button.state = GUIManager.BUTTON_STATE.DISABLE;
			button.GetComponent<SpriteRenderer>().color = new Color(0.49019608f,0.49019608f,0.49019608f);
		}
		
		private void disableAdButton(){
			adsButton.SetActive(false);
		}
		
		private void enableButton(GUIManager button){
			button.state = GUIManager.BUTTON_STATE.NORMAL;
			button.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f);
		}
		
		public void LastButtonDelegateMethod(){
			Console.WriteLine("asda");
		}
	}
}
