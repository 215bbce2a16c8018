using System;
using Game;
using WebService;

/// <summary>
/// Sends the game's requests and hands the answers on. While a request runs the connecting dialog
/// is shown; an error shows the error dialog unless HandleErrorByCallback leaves it to the caller.
/// </summary>
public class MessageHandler
{
	public delegate UIMessageBox ErrorDialog(UIMessageBoxInfo info, params Action[] callbacks);

	readonly IWebAPI api;
	readonly MsgListener listener = new MsgListener();

	public bool HandleErrorByCallback;
	public WebAPI.ConnectionAction ShowConnectingDialog;
	public WebAPI.ConnectionAction HideConnectingDialog;
	public ErrorDialog ShowErrorDialog;

	public MessageHandler(IWebAPI api) {
		this.api = api;
	}

	public MsgListener Listener {
		get { return listener; }
	}

	void Send(WebMsg msg, Action<WebMsg> callback) {
		msg.GUID = Guid.NewGuid().ToString();
		if (ShowConnectingDialog != null) ShowConnectingDialog(msg.ActionUrl);
		api.Request(msg, (result) => {
			if (HideConnectingDialog != null) HideConnectingDialog(msg.ActionUrl);
			if (result.IsError) {
				msg.ErrorCode = ErrorCode.Network;
				msg.ErrorMessage = result.Error;
			} else {
				msg.ErrorCode = (ErrorCode)result.jsonValue.Get<int>("errorcode", (int)ErrorCode.OK);
				msg.ErrorMessage = result.jsonValue.Get<string>("msg", string.Empty);
				if (msg.ErrorCode == ErrorCode.OK) msg.Deserialize(result.jsonValue);
			}
			if (msg.ErrorCode != ErrorCode.OK && !HandleErrorByCallback && ShowErrorDialog != null) ShowErrorDialog(ErrorInfo(msg));
			if (callback != null) callback(msg);
		});
	}

	static UIMessageBoxInfo ErrorInfo(WebMsg msg) {
		UIMessageBoxInfo info = new UIMessageBoxInfo();
		info.title = CommonData.Instance.TranslatedLocalString(6);
		switch (msg.ErrorCode) {
			case ErrorCode.Network: info.infomation = CommonData.Instance.TranslatedLocalString(7); break;
			case ErrorCode.Version: info.infomation = CommonData.Instance.TranslatedLocalString(15); break;
			case ErrorCode.Session: info.infomation = CommonData.Instance.TranslatedString(5000073); break;
			default: info.infomation = CommonData.Instance.TranslatedString(5000075); break;
		}
		info.okString = CommonData.Instance.TranslatedLocalString(204);
		return info;
	}

	/// <summary>The listener is read when the answer comes.</summary>
	void SendToListener(WebMsg msg, Func<MsgListener.Callback> callback) {
		Send(msg, (m) => {
			MsgListener.Callback cb = callback();
			if (cb != null) cb(m);
		});
	}

	public void EnterLevel(int levelID, int groupID, string helperID) {
		SendToListener(new EnterLevelMsg(levelID, groupID, helperID), () => listener.OnEnterLevel);
	}

	public void Logout() {
		Send(new LogoutMsg(), null);
	}
}
