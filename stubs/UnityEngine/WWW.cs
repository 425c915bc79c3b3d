// Part of the stand-in for the Unity engine: WWW and WWWForm, a real HTTP request made in the background.
// Where the machine has no connection, the request ends with an error, as it would on a device offline.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;
		string failure;
		public string url { get; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			request = Fetch(url, postData);
		}
		async Task<byte[]> Fetch(string address, byte[] postData)
		{
			try
			{
				HttpResponseMessage response;
				if (postData == null) response = await client.GetAsync(address).ConfigureAwait(false);
				else
				{
					var content = new ByteArrayContent(postData);
					content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await client.PostAsync(address, content).ConfigureAwait(false);
				}
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
			catch (Exception e) { failure = e.GetBaseException().Message; return new byte[0]; }
		}
		/// <summary>
		/// Ignores version and caches nothing, unlike Unity, which reuses a cached download of that
		/// version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public bool isDone => request.IsCompleted;
		/// <summary>
		/// Jumps from 0 to 1, unlike Unity, which reports partial progress.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? request.Result : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// Does nothing, where Unity aborts an unfinished download.
		/// </summary>
		public void Dispose() { }
	}
}
