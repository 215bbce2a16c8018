using GLib;
using WebService;

/// <summary>
/// A request to the game server and, once answered, its result. ErrorCode is OK when the server
/// answered without an errorcode, Network when no answer came.
/// </summary>
public abstract class WebMsg : IWebMsg
{
	public ErrorCode ErrorCode = ErrorCode.OK;
	public string ErrorMessage = string.Empty;

	public virtual string MsgName {
		get { return GetType().Name; }
	}

	public abstract string ActionUrl { get; }

	public string GUID { get; set; }

	/// <summary>Adds the request's fields.</summary>
	public virtual bool Serialize(GUtJsSerializer serial) {
		return true;
	}

	/// <summary>Reads a successful answer into the message and the player's data.</summary>
	public virtual void Deserialize(CJsonValue json) {
	}
}

/// <summary>
/// The callbacks that get the answers of the requests that report to a listener.
/// </summary>
public class MsgListener
{
	public delegate void Callback(WebMsg msg);

	public Callback OnFormCardGroup;
	public Callback OnPlayerEnter;
	public Callback OnEnterLevel;
	public Callback OnLeaveLevel;
	public Callback OnGetPromoReward;
	public Callback OnGetAttachment;
	public Callback OnReceive_ACupOfCoffee;
	public Callback OnBuyGacha;
}
