// Part of the sign-in stand-ins (Facebook, UC, Baidu): they sign the device's user in against the
// sign-in service of stubs/GameServer, named with the user in Resources/Plugins/SignIn.json, and
// report back in a later frame, as the SDKs do.
using System;
using System.Collections;
using LitJson;
using UnityEngine;

internal static class SignIn
{
	class Runner : MonoBehaviour
	{
	}

	static Runner runner;

	static JsonData Settings {
		get { return JsonMapper.ToObject(((TextAsset)Resources.Load("Plugins/SignIn")).text); }
	}

	/// <summary>Asks the sign-in service for the device's user; null, with the error, when it fails.</summary>
	public static JsonData Ask(string service, out string error) {
		JsonData settings = Settings;
		WWW www = new WWW((string)settings["url"] + service + "?user=" + Uri.EscapeDataString((string)settings["user"]));
		error = www.error;
		if (error != null) return null;
		JsonData answer = JsonMapper.ToObject(www.text);
		if (answer.ContainsKey("error")) {
			error = (string)answer["error"];
			return null;
		}
		return answer;
	}

	/// <summary>
	/// In the next frame, signs in to the channel and gives the sid, or the error, to the callback
	/// that is set then.
	/// </summary>
	public static void SidLater(string service, Func<Action<string>> onSucceed, Func<Action<string>> onFail) {
		Later(() => {
			string error;
			JsonData answer = Ask(service, out error);
			Action<string> callback = answer != null ? onSucceed() : onFail();
			if (callback != null) callback(answer != null ? (string)answer["sid"] : error);
		});
	}

	/// <summary>Runs the action in the next frame.</summary>
	public static void Later(Action action) {
		if (runner == null) {
			GameObject go = new GameObject("SDKCallbacks");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(Next(action));
	}

	static IEnumerator Next(Action action) {
		yield return null;
		action();
	}
}
