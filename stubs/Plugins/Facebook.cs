// Stand-in for the Facebook SDK (static FB API): Login signs the device's user in against the
// sign-in service of stubs/GameServer and gives the user id and access token it hands out.
using LitJson;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text = string.Empty;
	public string Error;
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
		SignIn.Later(() => onInitComplete());
	}

	public static void ActivateApp() {
	}

	/// <summary>The post is only logged: there is no feed to post to.</summary>
	public static void Feed(string link, string message, FacebookDelegate callback) {
		UnityEngine.Debug.Log("FB.Feed: " + message + " " + link);
		if (callback != null) callback(new FBResult());
	}

	public static void Logout() {
		IsLoggedIn = false;
		UserId = null;
		AccessToken = null;
	}

	public static void Login(string scope, FacebookDelegate callback) {
		SignIn.Later(() => {
			FBResult result = new FBResult();
			JsonData answer = SignIn.Ask("fb", out result.Error);
			if (answer != null) {
				UserId = (string)answer["userId"];
				AccessToken = (string)answer["accessToken"];
				IsLoggedIn = true;
				result.Text = answer.ToJson();
			}
			callback(result);
		});
	}
}
