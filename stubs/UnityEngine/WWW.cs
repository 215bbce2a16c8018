// Stand-in for Unity's WWW (HTTP GET and POST), the network reachability the player reports, and
// the blank art and editor types the scripts name. A WWW makes its request when it is created, so it
// is done before the code can yield on it; the game's coroutines go on in the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false }) {
			Timeout = TimeSpan.FromSeconds(15),
		};

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get; private set; }
		public string error { get; private set; }
		/// <summary>Header names are upper case, as the player reports them.</summary>
		public Dictionary<string, string> responseHeaders { get; private set; }

		public WWW(string url) : this(url, null, null) {
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			text = string.Empty;
			responseHeaders = new Dictionary<string, string>();
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				error = "Could not resolve host: no network";
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) {
						if (request.Content != null) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					} else {
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			try {
				using (HttpResponseMessage response = client.Send(request)) {
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					text = response.Content.ReadAsStringAsync().Result;
					int status = (int)response.StatusCode;
					if (status >= 400) error = status + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		/// <summary>Escapes for a URL or a form: a space becomes '+'.</summary>
		public static string EscapeURL(string s) {
			return Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public void Dispose() {
		}
	}

	/// <summary>Blank placeholder art.</summary>
	public class AnimationClip : Object
	{
	}

	public class GUIContent
	{
		public string text = string.Empty;
	}

	/// <summary>The clipboard of the editor; this player has none, so Paste gives an empty text.</summary>
	public class TextEditor
	{
		public GUIContent content = new GUIContent();

		public void Paste() {
			content.text = string.Empty;
		}
	}
}
