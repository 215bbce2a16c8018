using System;
using System.Collections.Generic;

/// <summary>
/// The game's wrapper of the Facebook SDK.
/// </summary>
public static class FBEx
{
	[Flags]
	public enum Permissions
	{
		email = 1,
		publish_actions = 2,
	}

	/// <summary>The login scope: the names of the permissions, comma separated.</summary>
	public static string GetScope(Permissions permissions) {
		List<string> names = new List<string>();
		foreach (Permissions p in Enum.GetValues(typeof(Permissions)))
			if ((permissions & p) != 0) names.Add(p.ToString());
		return string.Join(",", names.ToArray());
	}

	/// <summary>How a post is made: Silence posts without asking the player.</summary>
	public enum FeedKind
	{
		Silence,
	}

	public class FeedInfo
	{
		public string message = string.Empty;
		public string link = string.Empty;
	}

	public static void Login(string scope, FacebookDelegate callback) {
		FB.Login(scope, callback);
	}

	/// <summary>Posts the message, with its link when withLink is set, to the player's feed.</summary>
	public static void Feed(FeedKind kind, bool withLink, FeedInfo info, FacebookDelegate callback) {
		FB.Feed(withLink ? info.link : string.Empty, info.message, callback);
	}

	/// <summary>The build offers Facebook: the "facebook" flag of the app settings.</summary>
	public static bool Enabled() {
		return Game.GameApp.Instance.CheckFlag("facebook");
	}

	public static void Init(Action onInit, Action<bool> onHideUnity) {
		FB.Init(() => onInit(), (shown) => onHideUnity(shown));
	}

	public static void ActivateApp() {
		FB.ActivateApp();
	}
}
