// Stand-ins for the UC and Baidu channel SDKs: Login signs the device's user in against the
// sign-in service of stubs/GameServer and reports the session id (sid) it hands out, or the error.
using System;
using LitJson;
using UnityEngine;

public class UCMediator : MonoBehaviour
{
	public Action<string> OnUCLoginSucceed;
	public Action<string> OnUCLoginFail;
	public string mode = "release";

	public void Initialize() {
		Debug.Log("UC: initialized");
	}

	public void Login() {
		SignIn.Later(() => {
			string error;
			JsonData answer = SignIn.Ask("uc", out error);
			if (answer != null) {
				if (OnUCLoginSucceed != null) OnUCLoginSucceed((string)answer["sid"]);
			} else if (OnUCLoginFail != null) {
				OnUCLoginFail(error);
			}
		});
	}

	public void SubmitExtendData(string key, string json) {
		Debug.Log("UC: " + key + " " + json);
	}
}

public class BDMediator : MonoBehaviour
{
	public Action<string> OnBDLoginSucceed;
	public Action<string> OnBDLoginFail;
	/// <summary>Called when the user switches accounts in the SDK.</summary>
	public Action OnBDLoginChange;
	public string mode = "release";

	public void Initialize() {
		Debug.Log("Baidu: initialized");
	}

	public void Login() {
		SignIn.Later(() => {
			string error;
			JsonData answer = SignIn.Ask("baidu", out error);
			if (answer != null) {
				if (OnBDLoginSucceed != null) OnBDLoginSucceed((string)answer["sid"]);
			} else if (OnBDLoginFail != null) {
				OnBDLoginFail(error);
			}
		});
	}
}
