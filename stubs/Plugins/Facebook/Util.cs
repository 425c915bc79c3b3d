// Stand-in for the Facebook SDK's FacebookUtil.Util (sign-in service): logging, the Graph picture
// path, and reading the Graph answers the game asks for (parsed by Facebook.MiniJSON.Json).
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

namespace FacebookUtil
{
	public static class Util
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}

		public static string GetPictureURL(string id, int width, int height)
		{
			return "/" + id + "/picture?width=" + width + "&height=" + height + "&redirect=false";
		}

		// The "friends.data" list of a profile answer.
		public static List<object> DeserializeJSONFriends(string response)
		{
			var profile = (Dictionary<string, object>)Json.Deserialize(response);
			return (List<object>)((Dictionary<string, object>)profile["friends"])["data"];
		}

		// The "data.url" of a picture answer.
		public static string DeserializePictureURLString(string response)
		{
			var picture = (Dictionary<string, object>)Json.Deserialize(response);
			return (string)((Dictionary<string, object>)picture["data"])["url"];
		}

		// The "data" list of a scores answer; each entry is a Dictionary<string, object>.
		public static List<object> DeserializeScores(string response)
		{
			return (List<object>)((Dictionary<string, object>)Json.Deserialize(response))["data"];
		}
	}
}
