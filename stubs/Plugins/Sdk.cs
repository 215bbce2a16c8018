// Stand-ins for the platform SDKs that only take the game's calls: billing key selection
// (GooglePlay, AppleStore), analytics, ads and offer walls (UmengWrapper, Igaworks, ITapjoyAD) and push
// registration (RemoteNotification). Each logs what it is told; none reaches an outside service.
using UnityEngine;

public static class GooglePlay
{
	public static int KeyIndex;
}

public static class AppleStore
{
	public static int AppIDIndex;
}

public static class UmengWrapper
{
	public static void StartWithAppKeyAndChannelId(string appKey, string channelId) {
		Debug.Log("Umeng: started");
	}
}

public static class Igaworks
{
	public static void setUserId(string userId) {
		Debug.Log("Igaworks: user " + userId);
	}

	public static void setSensorLandscapeEnable(bool isEnable) {
		Debug.Log("Igaworks: sensor landscape " + isEnable);
	}

	static System.Action onClosedOfferWallPage;

	public static void setEventListener(System.Action onClosed) {
		onClosedOfferWallPage = onClosed;
	}

	/// <summary>There is no offer wall here: it is logged and closes at once.</summary>
	public static void openOfferWall() {
		Debug.Log("Igaworks: offer wall");
		if (onClosedOfferWallPage != null) onClosedOfferWallPage();
	}
}

public static class ITapjoyAD
{
	public static void Initialize(string appId, string secretKey) {
		Debug.Log("Tapjoy: initialized for " + appId);
	}

	public static void SetUserID(string userId) {
		Debug.Log("Tapjoy: user " + userId);
	}

	public static void ShowOffers() {
		Debug.Log("Tapjoy: offer wall");
	}
}

public class TapjoyEvent
{
}

public class TapjoyEventRequest
{
}

public class RemoteNotification
{
	public class Settings
	{
		public string SenderID;
		public string Host;
	}

	public static string ApplicationSenderID;
	public static string NotiServerHost;
	public static string AppID;

	static readonly RemoteNotification instance = new RemoteNotification();

	public static RemoteNotification Instance {
		get { return instance; }
	}

	public void Register() {
		Debug.Log("RemoteNotification: registered with sender " + ApplicationSenderID);
	}
}
