// Stand-ins for the UC and Baidu channel SDKs: Login signs the device's user in against the
// sign-in service of stubs/GameServer and reports the session id (sid) it hands out, or the error.
using System;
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
		SignIn.SidLater("uc", () => OnUCLoginSucceed, () => OnUCLoginFail);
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
		SignIn.SidLater("baidu", () => OnBDLoginSucceed, () => OnBDLoginFail);
	}
}
