using System;

/// <summary>
/// The daily pass. Only its day is kept here: the page itself is not in this program.
/// </summary>
public static class DayPassPage
{
	/// <summary>The server's day the daily pass counts from.</summary>
	public static DateTime CurrentDay { get; private set; }

	/// <summary>The server's day has changed since the count started.</summary>
	public static bool DayPast {
		get { return ServerTime.Now.Date > CurrentDay; }
	}

	/// <summary>Starts the count at the server's today.</summary>
	public static void ResetCurrentDay() {
		CurrentDay = ServerTime.Now.Date;
	}
}
