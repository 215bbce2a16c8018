using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers shared by the web requests: the cookie jar that keeps the server session, query strings
/// and the network check.
/// </summary>
public static class CWebCommon
{
	static readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

	public static bool IsConnectedToInternet {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	public static void ClearCookies() {
		cookies.Clear();
	}

	/// <summary>The Cookie header for a request, or null when the jar is empty.</summary>
	public static string CookieHeader {
		get {
			if (cookies.Count == 0) return null;
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> c in cookies) pairs.Add(c.Key + "=" + c.Value);
			return string.Join("; ", pairs.ToArray());
		}
	}

	/// <summary>Keeps the name=value of each Set-Cookie the response carries.</summary>
	public static void StoreCookies(Dictionary<string, string> responseHeaders) {
		string header;
		if (responseHeaders == null || !responseHeaders.TryGetValue("SET-COOKIE", out header)) return;
		foreach (string cookie in header.Split(',')) {
			string pair = cookie.Split(';')[0].Trim();
			int eq = pair.IndexOf('=');
			if (eq > 0) cookies[pair.Substring(0, eq)] = pair.Substring(eq + 1);
		}
	}

	public static string BuildQueryString(Dictionary<string, object> map) {
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, object> p in map) {
			if (sb.Length > 0) sb.Append('&');
			sb.Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(p.Value)));
		}
		return sb.ToString();
	}

	/// <summary>The decoded value of a query parameter of the url, or an empty string.</summary>
	public static string GetUrlQueryValue(string url, string key) {
		int q = url.IndexOf('?');
		if (q < 0) return string.Empty;
		foreach (string pair in url.Substring(q + 1).Split('&')) {
			int eq = pair.IndexOf('=');
			string name = eq < 0 ? pair : pair.Substring(0, eq);
			if (Uri.UnescapeDataString(name) == key)
				return eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		return string.Empty;
	}
}
