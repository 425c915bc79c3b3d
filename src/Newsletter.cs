using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// Signs the player up to the newsletter: posts e-mail and name to the address in the
/// environment variable NEWSLETTER_URL and waits for the answer. Throws when the sign-up
/// is not made (no address set, no connection, an error answer), so the caller tries again
/// on the next profile load.
/// </summary>
public static class Newsletter {

	public static void sendRequest(string email, string name)
	{
		string url = Environment.GetEnvironmentVariable("NEWSLETTER_URL");

		if (string.IsNullOrEmpty(url))
		{
			throw new InvalidOperationException("Newsletter: NEWSLETTER_URL is not set, sign-up not sent");
		}

		byte[] data = Encoding.UTF8.GetBytes("email=" + Uri.EscapeDataString(email) + "&name=" + Uri.EscapeDataString(name));
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
		req.Method = "POST";
		req.ContentType = "application/x-www-form-urlencoded";
		req.Timeout = 10000;
		using (Stream stream = req.GetRequestStream())
		{
			stream.Write(data, 0, data.Length);
		}
		using (req.GetResponse())
		{
			Debug.Log("Newsletter: " + email + " signed up");
		}
	}
}
