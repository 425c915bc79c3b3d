using System;
using UnityEngine;

/// <summary>
/// Signs the player up to the newsletter: posts e-mail and name to the address in the
/// environment variable NEWSLETTER_URL. Unset, nothing is sent.
/// </summary>
public static class Newsletter {

	public static void sendRequest(string email, string name)
	{
		string url = Environment.GetEnvironmentVariable("NEWSLETTER_URL");

		if (string.IsNullOrEmpty(url))
		{
			Debug.Log("Newsletter: NEWSLETTER_URL is not set, sign-up not sent");
			return;
		}

		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("name", name);
		new WWW(url, form);
	}
}
