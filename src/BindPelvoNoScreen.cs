using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using WebService;

/// <summary>
/// Binds the signed-in account to a pelvoNo account through the pelvoNo web sign-in the login uses:
/// the server hands out the sign-in address, the web view signs in there and brings back a code, and
/// the server binds the code's pelvoNo user to the account, which then signs in by pelvoNo too. The
/// outcome is told in a message box on the page the screen is added to; then onDone runs.
/// </summary>
public class BindPelvoNoScreen : MonoBehaviour
{
	Action onDone;
	WebViewObject webView;

	public void Bind(Action onDone) {
		this.onDone = onDone;
		Request(string.Empty);
	}

	void Request(string code) {
		JsonData dto = new JsonData();
		dto["code"] = code;
		CWebService.Request("player/bindPelvoNo", Guid.NewGuid().ToString(), dto, (result) => {
			if (result.IsError) {
				Done(5001328);
			} else if (result.jsonValue.Get<bool>("result")) {
				string uid = result.jsonValue.Get<string>("pelvono_uid");
				pelvoNo.Username = uid + "@login.example";
				pelvoNo.UID = uid;
				pelvoNo.Key = result.jsonValue.Get<string>("pelvono_key");
				pelvoNo.BindType = pelvoNo.BindState.BOUND;
				Done(5001322);
			} else if (result.jsonValue.Get<string>("authURL", string.Empty) != string.Empty) {
				SignIn(result.jsonValue.Get<string>("authURL"));
			} else {
				string error = result.jsonValue.Get<string>("error", string.Empty);
				Done(error == "AlreadyBind" ? 5001326 : error == "AlreadyBindSameId" ? 5001329 : error == "UserExists" ? 5001330 : 5001328);
			}
		});
	}

	void SignIn(string authURL) {
		if (string.IsNullOrEmpty(pelvoNo.Password)) pelvoNo.Password = Guid.NewGuid().ToString("N");
		Dictionary<string, object> map = new Dictionary<string, object>();
		map["username"] = pelvoNo.Username;
		map["password"] = pelvoNo.Password;
		map["state"] = "mobile";
		webView = WebViewObject.OpenWebView(new Rect(0, 0, Screen.width, Screen.height), authURL + "&" + CWebCommon.BuildQueryString(map), (code) => {
			Destroy(webView.gameObject);
			Request(code);
		});
		webView.eventHandler += (e, url) => {
			if (e == WebViewObject.webEvent.ConntectionError || e == WebViewObject.webEvent.CloseWebView) {
				Destroy(webView.gameObject);
				Done(5001328);
			}
		};
	}

	void Done(int messageID) {
		UIMessageBox.Show(GetComponent<UIPageManager.UIPage>().PagePanel, 5000031, messageID, 5000014, null);
		onDone();
	}
}
