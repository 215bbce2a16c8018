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

	public static void Init(Action onInit, Action<bool> onHideUnity) {
		FB.Init(() => onInit(), (shown) => onHideUnity(shown));
	}

	public static void ActivateApp() {
		FB.ActivateApp();
	}
}
