/// <summary>What the client tells the game server about itself.</summary>
public static class ServerInterface
{
	/// <summary>The client version every request carries (Resources/Config/AppSettings).</summary>
	public static string Version() {
		return WebService.CWebService.Version;
	}
}
