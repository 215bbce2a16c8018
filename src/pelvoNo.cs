using UnityEngine;

/// <summary>
/// The remembered pelvoNo account of this device, kept in PlayerPrefs: the username and password
/// the web sign-in knows, the uid, the relogin key and whether the account is bound.
/// </summary>
public static class pelvoNo
{
	public enum BindState
	{
		NOT_BOUND,
		BOUND,
	}

	public static string Username {
		get { return PlayerPrefs.GetString("pelvoNo.Username"); }
		set { PlayerPrefs.SetString("pelvoNo.Username", value); }
	}

	public static string Password {
		get { return PlayerPrefs.GetString("pelvoNo.Password"); }
		set { PlayerPrefs.SetString("pelvoNo.Password", value); }
	}

	public static string UID {
		get { return PlayerPrefs.GetString("pelvoNo.UID"); }
		set { PlayerPrefs.SetString("pelvoNo.UID", value); }
	}

	public static string Key {
		get { return PlayerPrefs.GetString("pelvoNo.Key"); }
		set { PlayerPrefs.SetString("pelvoNo.Key", value); }
	}

	public static BindState BindType {
		get { return (BindState)PlayerPrefs.GetInt("pelvoNo.BindType"); }
		set { PlayerPrefs.SetInt("pelvoNo.BindType", (int)value); }
	}

	public static string Redirect_Uri {
		get { return Game.GameApp.Instance.PelvoNoRedirectUri; }
	}
}
