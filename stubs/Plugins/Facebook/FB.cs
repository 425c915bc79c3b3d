// Stand-in for the Facebook SDK's FB class (sign-in service). Init always succeeds; Login signs in one
// local user taken from the environment (FB_USER_ID, FB_USER_NAME, FB_USER_EMAIL; friends in FB_FRIENDS
// as "id:name,id:name", a friend's score on the game's leaderboard as "id:name:score"). API answers the Graph paths the game sends (profile with friends, picture,
// app scores, posting a score) with JSON made from this state. Every answer goes to the callback at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using Newtonsoft.Json;
using UnityEngine;

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	static string userName;
	static string userEmail;
	static Dictionary<string, string> friends = new Dictionary<string, string>();
	// The scores posted so far, by user id.
	static readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	static int lastId;

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		UserId = Setting("FB_USER_ID", "1000");
		userName = Setting("FB_USER_NAME", "Player");
		userEmail = Setting("FB_USER_EMAIL", "player@example.com");
		var entries = Setting("FB_FRIENDS", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(':')).ToList();
		friends = entries.ToDictionary(f => f[0].Trim(), f => f.Length > 1 ? f[1].Trim() : f[0].Trim());
		foreach (var f in entries.Where(f => f.Length > 2)) scores[f[0].Trim()] = int.Parse(f[2]);
		IsLoggedIn = true;
		callback(Answer(new { user_id = UserId, granted_scopes = scope }));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		API(query, method, callback, null);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		if (!IsLoggedIn)
		{
			callback(new FBResult(null, "An active access token must be used to query Graph"));
			return;
		}
		string path = query.TrimStart('/').Split('?')[0];
		string[] parts = path.Split('/');
		object answer = null;
		if (method == HttpMethod.GET && path == "me")
			answer = new
			{
				id = UserId,
				first_name = userName.Split(' ')[0],
				email = userEmail,
				friends = new { data = friends.Select(f => new { id = f.Key, first_name = f.Value.Split(' ')[0] }) }
			};
		else if (method == HttpMethod.GET && parts.Length == 2 && parts[1] == "picture")
			answer = new { data = new { url = PictureAddress(parts[0] == "me" ? UserId : parts[0]), is_silhouette = true } };
		else if (method == HttpMethod.GET && path == "app/scores")
			answer = new { data = scores.Select(s => new { score = s.Value, user = new { id = s.Key, name = NameOf(s.Key) } }) };
		else if (method == HttpMethod.POST && path == "me/scores")
		{
			scores[UserId] = int.Parse(formData["score"]);
			answer = new { success = true };
		}
		callback(answer != null ? Answer(answer) : new FBResult(null, "Unsupported Graph request: " + method + " " + query));
	}

	// The request dialog: with no recipients named, every friend is picked.
	public static void AppRequest(string message, string actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
	{
		callback(Answer(new { request = NextId(), to = to ?? friends.Keys.ToArray() }));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		callback(Answer(new { id = UserId + "_" + NextId() }));
	}

	public static class Canvas
	{
		// No payment is ever made here: the order comes back cancelled.
		public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
			string requestId, string pricepointId, string testCurrency, FacebookDelegate callback)
		{
			callback(Answer(new { error_code = 1383010, error_message = "User canceled the order." }));
		}
	}

	static FBResult Answer(object json)
	{
		return new FBResult(JsonConvert.SerializeObject(json), null);
	}

	static string NameOf(string id)
	{
		return id == UserId ? userName : friends[id];
	}

	// Users here have no picture of their own: the address names a local file that does not exist,
	// so loading it gives a blank texture.
	static string PictureAddress(string id)
	{
		return "file://" + Path.Combine(Application.persistentDataPath, "facebook", id + ".png");
	}

	static string NextId()
	{
		return (++lastId).ToString();
	}

	static string Setting(string name, string plain)
	{
		return Environment.GetEnvironmentVariable(name) ?? plain;
	}
}
