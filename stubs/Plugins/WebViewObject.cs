// Stand-in for the in-app web view plugin: it loads pages from the given URL (the sign-in pages of
// stubs/GameServer), follows redirects, raises its events, and when a page redirects with a code,
// calls back with that code instead of loading the redirect. Nothing is drawn. Outside sites that
// Resources/Plugins/WebView.json names are loaded from this machine instead. Typed text ('\n' sends
// it) goes to the page as its "input"; a tap on the view is a tap on its close button, when it has
// one, and calls back with "close".
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class WebViewObject : MonoBehaviour, Host.IScreenText
{
	public enum webEvent
	{
		StartLoading,
		FinishLoading,
		ConntectionError,
		CloseWebView,
		/// <summary>The same event as ConntectionError, under the other name the scripts use.</summary>
		FailLoad = ConntectionError,
	}

	public delegate void WebEvent(webEvent e, string url);

	public event WebEvent eventHandler;

	Action<string> onCode;
	bool visible = true;
	bool closeButton;
	string page = string.Empty;
	string pageURL = string.Empty;
	string input = string.Empty;

	public static WebViewObject OpenWebView(Rect rect, string url, Action<string> onCode) {
		WebViewObject view = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		view.onCode = onCode;
		view.LoadURL(url);
		return view;
	}

	/// <summary>The view keeps no cookies between pages, so there are none to clear.</summary>
	public static void ClearCookies() {
	}

	public void SetVisibility(bool visibility) {
		visible = visibility;
	}

	public void EnableCloseButton(bool enable) {
		closeButton = enable;
	}

	public void LoadURL(string url) {
		JsonData hosts = JsonMapper.ToObject(((TextAsset)Resources.Load("Plugins/WebView")).text)["hosts"];
		foreach (string site in hosts.Keys)
			if (url.StartsWith(site)) url = (string)hosts[site] + url.Substring(site.Length);
		StartCoroutine(Load(url));
	}

	void OnInput(string text) {
		foreach (char c in text) {
			if (c != '\n') input += c;
			else {
				LoadURL(pageURL + (pageURL.Contains("?") ? "&" : "?") + "input=" + Uri.EscapeDataString(input));
				input = string.Empty;
			}
		}
	}

	void OnClick() {
		if (closeButton) onCode("close");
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
		pageURL = url;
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
		get { return visible ? "web page \"" + page + "\"" + (closeButton ? "  [close]" : string.Empty) : null; }
	}
}
