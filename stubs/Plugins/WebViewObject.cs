// Stand-in for the in-app web view plugin: it loads pages from the given URL (the sign-in pages of
// stubs/GameServer), follows redirects, raises its events, and when a page redirects with a code,
// calls back with that code instead of loading the redirect. Nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

public class WebViewObject : MonoBehaviour, Host.IScreenText
{
	public enum webEvent
	{
		StartLoading,
		FinishLoading,
		ConntectionError,
		CloseWebView,
	}

	public delegate void WebEvent(webEvent e, string url);

	public event WebEvent eventHandler;

	Action<string> onCode;
	bool visible = true;
	string page = string.Empty;

	public static WebViewObject OpenWebView(Rect rect, string url, Action<string> onCode) {
		WebViewObject view = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		view.onCode = onCode;
		view.LoadURL(url);
		return view;
	}

	public void SetVisibility(bool visibility) {
		visible = visibility;
	}

	public void EnableCloseButton(bool enable) {
	}

	public void LoadURL(string url) {
		StartCoroutine(Load(url));
	}

	void Raise(webEvent e, string url) {
		if (eventHandler != null) eventHandler(e, url);
	}

	IEnumerator Load(string url) {
		yield return null;
		Raise(webEvent.StartLoading, url);
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			Raise(webEvent.ConntectionError, url);
			yield break;
		}
		string location;
		if (www.responseHeaders.TryGetValue("LOCATION", out location)) {
			string code = Query(location, "code");
			if (code != null) onCode(code);
			else LoadURL(location);
			yield break;
		}
		page = www.text;
		Raise(webEvent.FinishLoading, url);
	}

	static string Query(string url, string key) {
		int q = url.IndexOf('?');
		if (q < 0) return null;
		foreach (string pair in url.Substring(q + 1).Split('&'))
			if (pair.StartsWith(key + "=")) return Uri.UnescapeDataString(pair.Substring(key.Length + 1));
		return null;
	}

	public string ScreenText {
		get { return visible ? "web page \"" + page + "\"" : null; }
	}
}
