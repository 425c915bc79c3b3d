/*
 * Loads the Facebook leaderboard and builds its rows. Start shows the loading indicator and begins
 * at the step that fits the Facebook state: init, login, or sending the score. The handlers chain
 * init to login, login to sending the score, and sending to fetching scores. Once the scores
 * arrive, getImages polls once a second until any friend image has loaded, then builds one row per
 * score entry and hides the indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DinoRunner;

public class LeaderboardTableGenerator : TableGenerator<LeaderboardRow>, ISocialbe {

	public FacebookManager facebook;

	public string inviteTitle;
	public string inviteMessage;

	public void afterInit (object sender, System.EventArgs e) {
		facebook.logUser ();
	}
	public void afterLogin (object sender, System.EventArgs e) {
		facebook.setScore ();
	}
	public void afterSendScores (object sender, System.EventArgs e) {
		facebook.getScores ();
	}
	public void avatarLoaded (object sender, System.EventArgs e) {

	}
	public void friendsLoaded (object sender, System.EventArgs e) {
	
	}
	public void profileLoaded (object sender, System.EventArgs e) {

	}
	public void prizeAfterFriendInvite (object sender, System.EventArgs e) {
	
	}
	public void facebookException (object sender, System.EventArgs e){
	
	}

	public void afterShare (object sender, System.EventArgs e) {
	
	}

	public void afterGetScores (object sender, System.EventArgs e) {
		Debug.Log ("Get avatars");
		StartCoroutine(getImages());
	}

	public void afterCancel (object sender, System.EventArgs e) {
		indicator.enabled = false;
	}

	IEnumerator getImages(){
		yield return new WaitForSeconds(1);
		Debug.Log(FacebookManager.friendImages.Count);
		// Polling restarts itself with no limit while the image count stays at zero.
		if(FacebookManager.friendImages.Count == 0){
			StartCoroutine(getImages());
		} else {
			tableGenerator();
			indicator.enabled = false;
		}
	}

	// Use this for initialization
	void Awake () {
		rowPrefab = (LeaderboardRow)Resources.Load("Scores/table_row", typeof(LeaderboardRow));
		// The handlers are added in Awake, so they are in place before Start triggers the first
		// Facebook call.
		facebook.InitHandler += afterInit;
		facebook.LoginHandler += afterLogin;
		facebook.AvatarHandler += avatarLoaded;
		facebook.ProfileHandler += profileLoaded;
		facebook.InviteHandler += prizeAfterFriendInvite;
		facebook.ExceptionHandler += facebookException;
		facebook.ScoreHandler += afterGetScores;
		facebook.ScoreSendHandler += afterSendScores;
		facebook.CancelHandler += afterCancel;
	}

	void Start() {
		indicator.enabled = true;
		if(!FB.IsInitialized) {
			facebook.FacebookInit();
		} else if (!FB.IsLoggedIn) {
			facebook.logUser();
		} else {
			facebook.setScore();
		}
	}

	public void inviteFriends(){
		facebook.inviteFriends();
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void tableGenerator() {
		int childCount = 0;
		foreach (var item in FacebookManager.scores) 
		{
			var go = GameObject.Instantiate(rowPrefab) as LeaderboardRow;
			// Each score entry is read as a dictionary whose "user" entry holds "id" and "name";
			// "score" is read with TryGetValue.
			Dictionary<string, object> data = (Dictionary<string, object>)item;
			Dictionary<string, object> user = (Dictionary<string, object>)data["user"];
			object score;
			data.TryGetValue("score", out score);
			
			if(childCount % 2 == 0) {
				go.isReversed = true;
			}
			
			Texture friendObject;
			// A friend without a loaded image leaves friendObject null.
			FacebookManager.friendImages.TryGetValue((string)user["id"], out friendObject);
			
			Texture2D texture = friendObject as Texture2D;
			
			// A null texture tests false, giving an empty rect and a null sprite, so the row is
			// shown without an avatar.
			Rect rect = texture ? new Rect(0,0,texture.width,texture.height) : new Rect();
			
			Sprite sprite = texture ? Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f)) : null;
			
			// The displayed index is one-based: the first entry is 1.
			go.index = childCount + 1;
			go.score = score.ToString();
			go.avatar = sprite;
			go.name = (string)user["name"];
			
			go.gameObject.transform.parent = gameObject.transform;
			go.gameObject.transform.localPosition = new Vector2(0, zeroPosition - childCount++ * distance);
		}

		StartCoroutine(AssignCoroutine());
	}
	
	IEnumerator AssignCoroutine () {
		yield return 0; //wait one frame for Destroy completition
		assingChild();
	}
}
