using System;

/// <summary>
/// The server's clock: the time the server sent at login, moved on by the time passed on this device.
/// </summary>
public static class ServerTime
{
	static DateTimeOffset serverAtStart = DateTimeOffset.Now;
	static DateTimeOffset clientAtStart = DateTimeOffset.Now;
	static TimeSpan offset = TimeZoneInfo.Local.BaseUtcOffset;

	public static void Initialize(DateTimeOffset serverNow, TimeSpan utcOffset) {
		serverAtStart = serverNow;
		clientAtStart = ClientTime.Now;
		offset = utcOffset;
	}

	/// <summary>Seconds since 1970 (UTC) on the server's clock.</summary>
	public static long TimeStamp {
		get { return Now.ToUnixTimeSeconds(); }
	}

	/// <summary>In the server's time zone.</summary>
	public static DateTimeOffset Now {
		get { return (serverAtStart + (ClientTime.Now - clientAtStart)).ToOffset(offset); }
	}
}

public static class ClientTime
{
	public static DateTimeOffset Now {
		get { return DateTimeOffset.Now; }
	}
}
