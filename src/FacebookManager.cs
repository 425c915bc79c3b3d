/*
 * Drives the Facebook SDK as one MonoBehaviour. FacebookInit starts the SDK, and its SetInit
 * callback either continues into OnLoggedIn or raises Cancel; logUser reaches the same fork
 * through LoginCallback. OnLoggedIn sends the profile and avatar requests, and their callbacks
 * fill static fields that the public getters expose before raising the matching events. Sign-in
 * and invite callbacks also grant one-time currency prizes through GameManagerScript. The score
 * methods fetch, sort and cache the leaderboard along with friends' pictures.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;
using System.Net;
using System.IO;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Written by AddPopupMessage: the text, its start time on the unscaled clock, and how many
	/// seconds it lasts.
	/// </summary>
	private string popupMessage;
	private float popupTime;
	private float popupDuration;
	public float ChallengeDisplayTime = 432000f;
	/// <summary>
	/// Added once to the hero's slot meats on first sign-in, guarded by
	/// heroGameState.isFBLoginPrizeRecived.
	/// </summary>
	const int FACEBOOK_LOGIN_PRIZE = 1000;
	const int FACEBOOK_FRIENDS_INVITE_PRIZE = 500;
	private delegate void LoadPictureCallback (Texture texture);
	
	private System.Threading.Thread initFB;
	
	/// <summary>
	/// Each event is raised by the protected method of the matching name. With no subscriber, that
	/// method calls an empty private fallback instead, so raising never hits a null event.
	/// </summary>
	public event ChangeEventHandler InitHandler;
	public event ChangeEventHandler LoginHandler;
	public event ChangeEventHandler AvatarHandler;
	public event ChangeEventHandler FriendsHandler;
	public event ChangeEventHandler ProfileHandler;
	public event ChangeEventHandler InviteHandler;
	public event ChangeEventHandler ScoreHandler;
	public event ChangeEventHandler ExceptionHandler;
	public event ChangeEventHandler ShareHandler;
	public event ChangeEventHandler ScoreSendHandler;
	public event ChangeEventHandler CancelHandler;

	/// <summary>
	/// Raised from OnLoggedIn right after the profile and picture requests are sent, so handlers
	/// run before userID, userName or avatar are filled. _isLogged is refreshed first because every
	/// getter that calls notifyIfNotLogged reads it.
	/// </summary>
	protected virtual void Logged (EventArgs e)
	{
		_isLogged = FB.IsLoggedIn; 

		// dodawanie nagrody
		if (!GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived)
		{
			// The flag is set and the hero saved in the same block, so the 1000 prize is paid only
			// once even if the player signs in again.
			GameManagerScript.Instance.heroGameState.AddSlotMeats (FACEBOOK_LOGIN_PRIZE);
			GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived = true;
			GameManagerScript.Instance.SaveHero();
			
			// przeładowanie popupa jesli jest
			MainMenuGUIController mmgc = FindObjectOfType<MainMenuGUIController>();
			// Unity's null check on the component, so an open main menu re-checks its popups and
			// shows the prize at once.
			if (mmgc)
				mmgc.checkPopupsToDisplay();
		}
		Debug.Log ("FB po:" + GameManagerScript.Instance.heroGameState.isFBLoginPrizeRecived);
		// koniec dodawania nagrody

		if (LoginHandler != null)
			LoginHandler (this, e);
		else
			afterLogin (this, e);
	}

	protected virtual void Avatar (EventArgs e)
	{
		if (AvatarHandler != null)
			AvatarHandler (this, e);
		else
			avatarLoaded (this, e);
	}
	
	protected virtual void Friends (EventArgs e)
	{
		if (FriendsHandler != null)
			FriendsHandler (this, e);
		else
			friendsLoaded (this, e);
	}

	/// <summary>
	/// Raised by APICallback after _userID, _username and _userEmail are set; Friends is raised
	/// only after this returns.
	/// </summary>
	protected virtual void Profile (EventArgs e)
	{
		if (ProfileHandler != null)
			ProfileHandler (this, e);
		else
			profileLoaded (this, e);

		// zapis na newsletter
		try{
			// Runs after the handlers, using the e-mail and name just loaded. singUpToNewsletter
			// marks it done only if sendRequest did not throw, so a failure is tried again on the
			// next profile load. The exception is logged and swallowed so it never reaches the SDK
			// callback.
			if(!GameManagerScript.Instance.heroGameState.isSingUpToNewsletter){
				Newsletter.sendRequest(_userEmail, _username);
				GameManagerScript.Instance.heroGameState.singUpToNewsletter();
			}
		}
		catch
		{
			Debug.LogError("Błąd zapisu na newsletter");
		}
	}

	protected virtual void InviteFriends (EventArgs e)
	{
		if (InviteHandler != null)
			InviteHandler (this, e);
		else
			afterFriendInvite (this, e);
	}

	protected virtual void ShareStory (EventArgs e)
	{
		if (ShareHandler != null)
			ShareHandler (this, e);
		else
			afterShare (this, e);
	}

	protected virtual void FBException (EventArgs e)
	{
				if (ExceptionHandler != null)
						ExceptionHandler (this, e);
				else
						facebookException (this, e);
	}

	protected virtual void Scores (EventArgs e)
	{
		if (ScoreHandler != null)
			ScoreHandler (this, e);
		else
			afterGetScores (this, e);
	}

	protected virtual void ScoresSend (EventArgs e)
	{
				if (ScoreSendHandler != null)
						ScoreSendHandler (this, e);
				else
						afterSendScores (this, e);
	}

	protected virtual void Init (EventArgs e)
	{
		if (InitHandler != null)
			InitHandler (this, e);
		else
			afterInit (this, e);
	}

	protected virtual void Cancel (EventArgs e)
	{
		if (CancelHandler != null)
			CancelHandler (this, e);
		else
			afterCancel (this, e);
	}

	private void afterLogin (object sender, EventArgs e)
	{
	}

	private void avatarLoaded (object sender, EventArgs e)
	{
	}

	private void friendsLoaded (object sender, EventArgs e)
	{
	}

	private void profileLoaded (object sender, EventArgs e)
	{
	}

	private void afterFriendInvite (object sender, EventArgs e)
	{
	}

	private void facebookException (object sender, EventArgs e)
	{
	}

	private void afterShare (object sender, EventArgs e)
	{
	}

	private void afterGetScores (object sender, EventArgs e)
	{
	}

	private void afterSendScores (object sender, EventArgs e)
	{
	}

	private void afterInit (object sender, EventArgs e)
	{
	}

	private void afterCancel (object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Does a blocking HTTP GET and returns the first 80 characters of the body when the status is
	/// 200 through 298, or an empty string for any other status that gets through. The whole
	/// 80-slot buffer is appended, so a shorter body leaves trailing '\0' characters. Any
	/// exception, including the WebException GetResponse raises for error statuses, becomes a
	/// parameterless FacebookException without the original error.
	/// </summary>
	public string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						//We are limiting the array to 80 so we don't have
						//to parse the entire html document feel free to 
						//adjust (probably stay under 300)
						char[] cs = new char[80];
						reader.Read(cs, 0, cs.Length);
						foreach(char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch
		{
			throw new FacebookException();
		}
		return html;
	}

	/// <summary>
	/// Keeps Unity from calling per-frame methods until SetInit re-enables the component once the
	/// SDK is ready.
	/// </summary>
	void Awake ()
	{
		enabled = false;
	}

	void Start ()
	{
		// Only raises Init; FB.Init is called only from FacebookInit.
		Init (EventArgs.Empty);
	}

	void test ()
	{
		Debug.Log ("test");
	}
	
	public void FacebookInitBg ()
	{
		FacebookInit ();
	}

	public void FacebookInit ()
	{
		FB.Init (SetInit, null);
	}

	/// <summary>
	/// An existing session goes straight into OnLoggedIn. Otherwise Cancel reports that no sign-in
	/// happened, the same outcome as a declined login.
	/// </summary>
	private void SetInit ()
	{
		enabled = true;
		if (FB.IsLoggedIn) {
			OnLoggedIn ();
		} else {
			Cancel (EventArgs.Empty);
		}
	}

	#region "getters"
	/// <summary>
	/// Static cache shared by all instances and filled by the callbacks below. Values stay null
	/// until loaded; _friendImages is keyed by user id.
	/// </summary>
	private static List<object> _friends = null;
	private static bool _isLogged = false;
	private static Texture _avatarTexture = null;
	private static Sprite _avatar = null;
	private static string _userID = null;
	private static string _username = null;
	private static string _userEmail = null;
	private static int _friendInvited = 0;
	private static List<object> _scores = null;
	private static Dictionary<string, Texture> _friendImages = new Dictionary<string, Texture> ();

	public static bool isLogged {
		get {
			return _isLogged;
		}
	}

	/// <summary>
	/// Builds a new Sprite on every read, covering the whole texture with a centered pivot. Returns
	/// null when signed out or before MyPictureCallback has stored a texture.
	/// </summary>
	public static Sprite avatar {
		get {
			if (notifyIfNotLogged ())
				return null;
			
			if (_avatarTexture == null) {
				FacebookUtil.Util.Log ("Avatar nie został pobrany");
				return null;
			}
			
			Texture2D avatarTex2D = _avatarTexture as Texture2D;
			Rect rect = new Rect (0, 0, _avatarTexture.width, _avatarTexture.height);
			Sprite retSprite = Sprite.Create (avatarTex2D, rect, new Vector2 (0.5f, 0.5f));
			return retSprite;
		}
	}

	public static string userID {
		get {
			if (notifyIfNotLogged ())
				return null;
			
			if (_userID == null) {
				FacebookUtil.Util.Log ("Dane profilowe nie zostały pobrane");
				return null;
			}
			return _userID;
		}
	}
	
	public static string userName {
		get {
			if (notifyIfNotLogged ())
				return null;
			
			if (_username == null) {
				FacebookUtil.Util.Log ("Dane profilowe nie zostały pobrane");
				return null;
			}
			return _username;
		}
	}
	
	public static string userEmail {
		get {
			if(notifyIfNotLogged ())
				return null;
			
			if(_userEmail == null){
				FacebookUtil.Util.Log("Dane profilowe nie zostały pobrane");
				return null;
			}
			return _userEmail;
		}
	}
	
	public static List<object> friends {
		get {
			if (notifyIfNotLogged ())
				return null;
			
			if (_friends == null) {
				FacebookUtil.Util.Log ("Dane profilowe nie zostały pobrane");
				return null;
			}
			return _friends;
		}
	}
	
	/// <summary>
	/// Number of recipients in the most recently sent invite, replaced on each send rather than
	/// summed.
	/// </summary>
	public static int friendInvited {
		get {
			return _friendInvited;
		}
	}
	
	/// <summary>
	/// Unlike the profile getters, friendImages and scores skip the sign-in check. friendImages
	/// starts empty and fills as pictures arrive.
	/// </summary>
	public static Dictionary<string, Texture> friendImages {
		get {
			if (_friendImages == null) {
				FacebookUtil.Util.Log ("Dane profilowe nie zostały pobrane");
				return null;
			}
			return _friendImages;
		}
	}
	
	public static List<object> scores {
		get {
			if (_scores == null) {
				FacebookUtil.Util.Log ("Dane profilowe nie zostały pobrane");
				return null;
			}
			
			return _scores;
		}
	}
	
	private static bool notifyIfNotLogged ()
	{
		if (!_isLogged) {
			FacebookUtil.Util.LogError ("Uzytkownik nie zalogowany");
			return true;
		}
		return false;
	}
	#endregion "getters"

	/// <summary>
	/// Runs logUser on the calling (main) thread, where the SDK's engine calls work; the login itself
	/// finishes later in LoginCallback.
	/// </summary>
	public void loguseringBg ()
	{
		logUser ();
	}

	/// <summary>
	/// Asks for e-mail and publishing permissions, and throws FacebookException if the SDK has not
	/// finished initializing.
	/// </summary>
	public void logUser ()
	{
		if (!FB.IsInitialized) {
			throw new FacebookException ("Facebook not initialized");
		}

		FB.Login ("email,publish_actions", LoginCallback);
	}

	/// <summary>
	/// Setting timeScale to 0 stops scaled time while the game is hidden; 1 restores normal speed.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Any result where the SDK still reports signed out, including a declined dialog, goes to
	/// Cancel.
	/// </summary>
	private void LoginCallback (FBResult result)
	{
		if (FB.IsLoggedIn) {
			OnLoggedIn ();
		} else {
			Cancel(EventArgs.Empty);
		}
	}
	
	/// <summary>
	/// Sends the profile query (at most 100 friends, each with id, first name and e-mail) and the
	/// 128 by 128 picture request, then raises Logged without waiting. Profile, Friends and Avatar
	/// follow later, in whatever order the responses arrive.
	/// </summary>
	private void OnLoggedIn ()
	{
		FacebookUtil.Util.Log ("Logged in. ID: " + FB.UserId);
		FB.API ("/me?fields=id,first_name,email,friends.limit(100).fields(id,first_name,email)", HttpMethod.GET, APICallback);
		
		LoadPictureAPI (FacebookUtil.Util.GetPictureURL ("me", 128, 128), MyPictureCallback);
		Logged(EventArgs.Empty);
	}
	
	private void APICallback (FBResult result)
	{
		// On error it raises FBException and re-sends the same query, so this callback repeats
		// until a request succeeds or the SDK reports uninitialized, which throws.
		if (result.Error != null) {
			FacebookUtil.Util.LogError (result.Error);
			FBException(EventArgs.Empty);
			if (!FB.IsInitialized) {
				throw new FacebookException ("Facebook not initialized");
			}
			FB.API ("/me?fields=id,first_name,email,friends.limit(100).fields(id,first_name,email)", HttpMethod.GET, APICallback);
			return;
		}
		
		// The top-level fields come from SimpleJSON, while FacebookUtil parses the friends list
		// separately from the same text.
		JSONNode resultNode = JSON.Parse (result.Text);
		_userID = (string)resultNode ["id"];
		_username = (string)resultNode ["first_name"];
		_userEmail = (string)resultNode ["email"];
		Profile(EventArgs.Empty);
		
		_friends = FacebookUtil.Util.DeserializeJSONFriends (result.Text);
		Friends(EventArgs.Empty);
	}

	private void MyPictureCallback (Texture texture)
	{
		FacebookUtil.Util.Log ("MyPictureCallback");
		// A null texture restarts the whole two-step picture fetch; otherwise the texture is
		// cached and Avatar is raised.
		if (texture == null) {
			if (!FB.IsInitialized) {
				throw new FacebookException ("Facebook not initialized");
			}
			LoadPictureAPI (FacebookUtil.Util.GetPictureURL ("me", 128, 128), MyPictureCallback);
			return;
		}

		_avatarTexture = texture;
		Avatar(EventArgs.Empty);
	}
	
	private IEnumerator LoadPictureEnumerator (string url, LoadPictureCallback callback)
	{
		WWW www = new WWW (url);
		yield return www;
		callback (www.texture);
	}
	
	/// <summary>
	/// Works in two steps: a Graph API call whose JSON holds the real image address, then a
	/// coroutine that downloads that address. If the first call errors, only a log is written and
	/// the callback never runs, so MyPictureCallback's retry on null does not cover this case.
	/// </summary>
	private void LoadPictureAPI (string url, LoadPictureCallback callback)
	{
		FB.API (url, HttpMethod.GET, delegate (FBResult result) {
			if (result.Error != null) {
				FacebookUtil.Util.LogError (result.Error);
				return;
			}
			
			string finalUrl = FacebookUtil.Util.DeserializePictureURLString (result.Text);
			StartCoroutine (LoadPictureEnumerator (finalUrl, callback));
		});
	}
	
	private void LoadPictureURL (string url, LoadPictureCallback callback)
	{
		StartCoroutine (LoadPictureEnumerator (url, callback));
	}

	/// <summary>
	/// Opens a canvas payment for quantity 2 of the product at the given URL and only logs the
	/// response.
	/// </summary>
	public void Pay(){
		if(!FB.IsInitialized)
			throw new FacebookException("Facebook not initialized");

		FB.Canvas.Pay("http://www.friendsmash.com/opengraph/coin.html",
		              "purchaseitem", 2, null, null, null, null, null,
		              delegate(FBResult response) {
			// Tutaj to co ma się zdarzyć po zakupie
			Debug.Log(response.Text);
		});
	}
	
   /// <summary>
   /// Opens the app request dialog with a fixed message and title; appRequestCallback handles the
   /// result.
   /// </summary>
   public void inviteFriends ()
	{
		if (!FB.IsInitialized)
		{
			throw new FacebookException ("Facebook not initialized");
		}

		string message = "Come play Dino the Beast with me!";
		string title = "Dino The Beast";
		FB.AppRequest (message, null, null, null, "", title, appRequestCallback);

	}

	/// <summary>
	/// A response with "cancelled" is only logged. One with "request" counts the ids in "to",
	/// stores that count, passes it to addFriends and may pay the invite prize. A response with
	/// neither key does nothing.
	/// </summary>
	void appRequestCallback (FBResult result)
	{
		if (result != null) 
		{
			FbDebug.Log (result.Text);
			var dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
			object obj = 0;
			if(dict.TryGetValue ("cancelled", out obj)) {
				FacebookUtil.Util.Log ("Request cancelled");
			} else if (dict.TryGetValue ("request", out obj))	{
				AddPopupMessage ("Request Sent", 100f);
				Dictionary<string, object> jsonDict = Json.Deserialize(result.Text) as Dictionary<string, object>;
				var toToken = (IEnumerable<object>)jsonDict["to"];
				// pobranie ilości invitacji
				int invitedCount = 0;
				// Counts recipients by walking the list; three selected friends give invitedCount
				// 3.
				foreach(object tok in toToken){
					invitedCount++;
				}
				_friendInvited = invitedCount;

				//dodanie nagrody za zaproszenia
				GameManagerScript.Instance.heroGameState.addFriends(_friendInvited);
				// The 500 prize is paid once: after friendsInvited reaches 10, the flag is set and
				// the hero saved, so later invites add nothing more.
				if(GameManagerScript.Instance.heroGameState.friendsInvited >= 10 && !GameManagerScript.Instance.heroGameState.friendInvitePrizeRecived){
					GameManagerScript.Instance.heroGameState.AddSlotMeats(FACEBOOK_FRIENDS_INVITE_PRIZE);
					GameManagerScript.Instance.heroGameState.friendInvitePrizeRecived = true;
					GameManagerScript.Instance.SaveHero();
				}

				// koniec nagrody

				FacebookUtil.Util.Log ("Request sent");
				InviteFriends(EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// realtimeSinceStartup keeps the popup's clock running even while OnHideUnity has set
	/// timeScale to 0.
	/// </summary>
	public void AddPopupMessage (string message, float duration)
	{
		popupMessage = message;
		popupTime = Time.realtimeSinceStartup;
		popupDuration = duration;
	}
	
	private void LogCallback (FBResult response)
	{
		Debug.Log ("story: " + response.Text);
	}
	
	/// <summary>
	/// Posts a feed story with the given description, title and picture address to a fixed game
	/// link. LogCallback only logs the response.
	/// </summary>
	public void share (string description, string title = "Try to beat me!", string imgURL= "https://fbcdn-photos-c-a.akamaihd.net/hphotos-ak-xaf1/t39.2081-0/p128x128/11057043_1549919775270201_1628860505_n.png")
	{
		if (!FB.IsInitialized)
			throw new FacebookException ("Facebook not initialized");
		FB.Feed (
			"",
			"http://www.game-site.example/",
			title,
			"",
			description,
			imgURL,
			"",
			"",
			"",
			"",
			null,
			LogCallback
		);
	}

	public void getScores ()
	{
		if (!FB.IsInitialized) 
			throw new FacebookException ("Facebook not initialized");
		// Asks for the app's scores with their users; ScoresCallback parses, sorts and caches
		// them.
		FB.API ("/app/scores?fields=score,user.limit(20)", HttpMethod.GET, ScoresCallback);
	}
	
	public void setScore ()
	{
		// The cast truncates totalScore to int. The value is sent in both the path and the form
		// field, and SendScoresCallback raises ScoresSend whatever the result, errors included.
		int score = (int)GameManagerScript.Instance.heroGameState.totalScore;
		var queryString = new Dictionary<string,string> ();
		queryString ["score"] = score.ToString ();
		FB.API ("me/scores?score=" + score.ToString(), HttpMethod.POST, SendScoresCallback, queryString);
	}
	
	private int getScoreFromEntry (object obj)
	{
		Dictionary<string, object> entry = (Dictionary<string, object>)obj;
		// Convert.ToInt32 accepts whatever numeric type the JSON parser produced for "score".
		return Convert.ToInt32 (entry ["score"]);
	}
	
	private void SendScoresCallback (FBResult result)
	{
		ScoresSend (EventArgs.Empty);
	}
	
	private void ScoresCallback (FBResult result)
	{
		FacebookUtil.Util.Log ("ScoresCallback");
		// On error it returns without raising Scores, leaving any earlier _scores in place. On
		// success _scores is rebuilt from scratch.
		if (result.Error != null) {
			FacebookUtil.Util.LogError (result.Error);
			return;
		}
		
		_scores = new List<object> ();
		List<object> scoresList = FacebookUtil.Util.DeserializeScores (result.Text);
		
		Debug.Log (result.Text);
		
		// Get score for each friend playing the game, if user picture was not loaded yet, load it
		foreach(object score in scoresList) {
			var entry = (Dictionary<string,object>) score;
			var user = (Dictionary<string,object>)entry["user"];
			
			string userId = (string)user["id"];
			_scores.Add( entry );
			
			// Pictures are fetched only for ids not yet cached. The check runs before the
			// asynchronous download, and only non-null textures are added.
			if (!_friendImages.ContainsKey(userId))
			{
				LoadPictureAPI(FacebookUtil.Util.GetPictureURL(userId, 128, 128), delegate(Texture pictureTexture) {
					if (pictureTexture != null)
						_friendImages[userId] = pictureTexture;
				});
			}
		}
		
		// Sorts in descending order by negating the comparison: for 300 and 500,
		// 300.CompareTo(500) is -1, negated to 1, so 500 is placed first.
		_scores.Sort (delegate (object firstObj, object secondObj) {
			return -(getScoreFromEntry (firstObj).CompareTo (getScoreFromEntry (secondObj)));
		});
		
		// Raised once sorting is done, while friend pictures may still be loading, so friendImages
		// can lack some keys at this point.
		Scores(EventArgs.Empty);
	}

	/// <summary>
	/// Posts a like for the id given in both the path and the form field; LikeCallback only logs
	/// the response.
	/// </summary>
	public void likeTorvotor()
	{
        if(!FB.IsInitialized)
                throw new FacebookException("Facebook not initialized");

        var queryString = new Dictionary<string,string>();
        queryString["id"] = "FACEBOOK_PAGE_ID";
        FB.API("me/likes?id=FACEBOOK_PAGE_ID", HttpMethod.POST, LikeCallback, queryString);
	}

	private void LikeCallback (FBResult result)
	{
		Debug.Log("Wyslalem "+result.Text);
	}
}
