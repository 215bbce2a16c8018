using UnityEngine;

/// <summary>
/// Asks the server for the customer-service form of the signed-in player: the device goes along, the
/// server adds the account. The answer's url and data (a query string) open the form.
/// </summary>
public class LoginReportIssuePost
{
	public string device = SystemInfo.deviceModel;
	public string os = SystemInfo.operatingSystem;
}
