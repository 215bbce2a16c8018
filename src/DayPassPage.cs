using System;

/// <summary>
/// The daily pass. Only its day is kept here: the page itself is not in this program.
/// </summary>
public static class DayPassPage
{
	/// <summary>The server's day the daily pass counts from.</summary>
	public static DateTime CurrentDay { get; private set; }

	/// <summary>Starts the count at the server's today.</summary>
	public static void ResetCurrentDay() {
		CurrentDay = ServerTime.Now.Date;
	}
}
