/*
 * Each request method builds a message and hands it to Send, which stamps it with a new GUID,
 * shows the connecting dialog, makes the request through the IWebAPI and, when the answer comes,
 * fills in the error code and message. On an OK answer the message reads its own data; on any
 * error the error dialog may be shown. Then the caller's callback runs. SendToListener methods
 * route the answer to a handler on the shared MsgListener, and Load methods pair a URL with a
 * reader that stores the answer in the player's or activity data. Each dialog delegate may be left
 * null, which skips that step.
 */
using System;
using System.Collections.Generic;
using Game;
using WebService;

/// <summary>
/// Sends the game's requests and hands the answers on. While a request runs the connecting dialog
/// is shown; an error shows the error dialog unless HandleErrorByCallback leaves it to the caller.
/// </summary>
public class MessageHandler
{
	/// <summary>
	/// ShowErrorDialog is called with the box info only, so its callbacks array arrives empty.
	/// </summary>
	public delegate UIMessageBox ErrorDialog(UIMessageBoxInfo info, params Action[] callbacks);

	readonly IWebAPI api;
	readonly MsgListener listener = new MsgListener();

	/// <summary>
	/// When true, errors reach only the callback; for sends with a null callback the failure is
	/// then not reported at all.
	/// </summary>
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

	/// <summary>
	/// The connecting dialog is hidden before the error dialog is shown, so the two never overlap
	/// for one request.
	/// </summary>
	void Send(WebMsg msg, Action<WebMsg> callback) {
		// A fresh GUID on each call, so sending the same message object twice gives two GUIDs.
		msg.GUID = Guid.NewGuid().ToString();
		if (ShowConnectingDialog != null) ShowConnectingDialog(msg.ActionUrl);
		api.Request(msg, (result) => {
			if (HideConnectingDialog != null) HideConnectingDialog(msg.ActionUrl);
			if (result.IsError) {
				// A transport failure takes the Network code, whatever the server might have said,
				// and keeps the transport's error text.
				msg.ErrorCode = ErrorCode.Network;
				msg.ErrorMessage = result.Error;
			} else {
				// An answer with no errorcode field counts as OK; an answer holding a non-OK code
				// skips Deserialize, so the message keeps only the values it was built with.
				msg.ErrorCode = (ErrorCode)result.jsonValue.Get<int>("errorcode", (int)ErrorCode.OK);
				msg.ErrorMessage = result.jsonValue.Get<string>("msg", string.Empty);
				if (msg.ErrorCode == ErrorCode.OK) msg.Deserialize(result.jsonValue);
			}
			// The error dialog comes before the callback, so a callback that opens its own dialog
			// opens it over the error box.
			if (msg.ErrorCode != ErrorCode.OK && !HandleErrorByCallback && ShowErrorDialog != null) ShowErrorDialog(ErrorInfo(msg));
			if (callback != null) callback(msg);
		});
	}

	/// <summary>
	/// Network, Version and Session errors each get their own text; every other code shares one
	/// general text.
	/// </summary>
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
		// The handler is fetched only when the answer arrives, so it is the handler set at that
		// moment, not at send time; if none is set, the answer is dropped after any error dialog.
		Send(msg, (m) => {
			MsgListener.Callback cb = callback();
			if (cb != null) cb(m);
		});
	}

	public void EnterLevel(int levelID, int groupID, string helperID) {
		SendToListener(new EnterLevelMsg(levelID, groupID, helperID), () => listener.OnEnterLevel);
	}

	public void LeaveLevel(bool win, List<List<int>> drops, int money, bool cheat) {
		SendToListener(new LeaveLevelMsg(win, drops, money, cheat), () => listener.OnLeaveLevel);
	}

	public void LeavePVPLevel(bool win, bool cheat, Action<WebMsg> callback) {
		Send(new LeavePVPLevelMsg(win, cheat), callback);
	}

	public void GetPromoReward(string kind) {
		SendToListener(new GetPromoReward(kind), () => listener.OnGetPromoReward);
	}

	public void Logout() {
		Send(new LogoutMsg(), null);
	}

	/// <summary>playerID 0 is the signed-in account's player, the one the server answers with.</summary>
	public void GetPlayer(int playerID) {
		SendToListener(new GetPlayerMsg(), () => listener.OnPlayerEnter);
	}

	/// <summary>Stores the given card groups (by group index) and makes groupID the current group.</summary>
	public void FormCardGroup(int groupID, Dictionary<int, List<string>> groups) {
		SendToListener(new FormCardGroupMsg(groupID, groups), () => listener.OnFormCardGroup);
	}

	public void ValidateName(string name, Action<WebMsg> callback) {
		Send(new ValidateNameMsg(name), callback);
	}

	public void BindFbUser(string fbUserId, string accessToken, Action<WebMsg> callback) {
		Send(new BindFbUserMsg(fbUserId, accessToken), callback);
	}

	public void BuyGacha(GachaType type, int count) {
		SendToListener(new BuyGachaMsg(type, count), () => listener.OnBuyGacha);
	}

	/// <summary>
	/// These are read each time a reader runs, so answers go into whichever player and activity
	/// data GameApp holds at that moment.
	/// </summary>
	static PlayerData Self { get { return GameApp.Instance.SelfData; } }
	static ActivityData Activity { get { return GameApp.Instance.ActivityData; } }

	/// <summary>
	/// Each Get method below differs only in its URL and in which reader receives the answer's
	/// data.
	/// </summary>
	void Load(string actionUrl, Action<LitJson.JsonData> read, Action<WebMsg> callback) {
		Send(new DataMsg(actionUrl, read), callback);
	}

	public void GetCardAlbum(Action<WebMsg> cb) { Load("player/getCardAlbum", (d) => Self.ReadCardAlbum(d), cb); }
	public void GetCardGroup(Action<WebMsg> cb) { Load("player/getCardGroup", (d) => Self.ReadCardGroups(d), cb); }
	public void GetAvaliableActivities(Action<WebMsg> cb) { Load("activity/get", (d) => Activity.ReadActivities(d), cb); }
	public void GetContactList(Action<WebMsg> cb) { Load("contact/contactList", (d) => Self.ReadContacts(d), cb); }
	public void GetLevelRecord(Action<WebMsg> cb) { Load("player/getlevelRecords", (d) => Self.ReadLevelRecords(d), cb); }
	public void GetInstance(Action<WebMsg> cb) { Load("player/getInstance", (d) => Self.ReadInstance(d), cb); }
	public void GetNewbieGachaRecord(Action<WebMsg> cb) { Load("card/newbieGachaRecord", (d) => Self.ReadNewbieGachaRecord(d), cb); }
	public void GetPersonalInbox(Action<WebMsg> cb) { Load("mail/inbox", (d) => Self.ReadInbox(d), cb); }
	public void GetActivityReward(Action<WebMsg> cb) { Load("promo/getActivityReward", (d) => Activity.ReadActivityRewards(d), cb); }
	public void GetBulletins(Action<WebMsg> cb) { Load("bulletin/getBulletins", (d) => Activity.ReadBulletins(d), cb); }
	public void GetActivityRecord(Action<WebMsg> cb) { Load("activity/getactivityRecords", (d) => Activity.ReadActivityRecords(d), cb); }
	public void GetStoreEvents(Action<WebMsg> cb) { Load("store/getEvents", (d) => Activity.ReadStoreEvents(d), cb); }
	public void GetPrepaidEvents(Action<WebMsg> cb) { Load("store/gatPrepaidEvent", (d) => Activity.ReadPrepaidEvents(d), cb); }
	public void GetPrepaidEventRecords(Action<WebMsg> cb) { Load("store/getPrepaidRecord", (d) => Activity.ReadPrepaidRecord(d), cb); }
	public void GetSettings(Action<WebMsg> cb) { Load("player/getSettings", (d) => Self.ReadSettings(d), cb); }
	public void GetPVPEvents(Action<WebMsg> cb) { Load("pvp/getTodayPVPEvent", (d) => Activity.ReadPVPEvents(d), cb); }
	public void GetPVPEventRecords(Action<WebMsg> cb) { Load("pvp/getEventRecord", (d) => Self.ReadPVPRecords(d), cb); }

	/// <summary>
	/// Nothing waits for this answer; with HandleErrorByCallback off, the error dialog is the only
	/// sign of a failure.
	/// </summary>
	public void SetSettings(Dictionary<string, bool> settings) { Send(new SetSettingsMsg(settings), null); }

	public void ReadMail(int mailID) { Send(new MailMsg("mail/read", mailID), null); }
	public void GetAttachment(int mailID) { SendToListener(new GetAttachmentMsg(mailID), () => listener.OnGetAttachment); }
	public void DeleteMail(int mailID) { Send(new MailMsg("mail/delete", mailID), null); }
	public void Receive_ACupOfCoffee() { SendToListener(new Game.Receive_ACupOfCoffee(), () => listener.OnReceive_ACupOfCoffee); }

	/// <summary>Sends the card locks changed in the card bag; nothing waits for the answer.</summary>
	public void LockCard(System.Collections.Generic.List<string> ids, System.Collections.Generic.List<bool> values) {
		Send(new LockCardMsg(ids, values), null);
	}

	public void RankupCard(string cardID, Action<WebMsg> callback) {
		Send(new CardRankupMsg(cardID), callback);
	}

	public void SellCard(System.Collections.Generic.List<string> ids, Action<WebMsg> callback) {
		Send(new SellCardMsg(ids), callback);
	}

	public void FeedCard(string cardID, System.Collections.Generic.List<string> feedIDs, Action<WebMsg> callback) {
		Send(new FeedCardMsg(cardID, feedIDs), callback);
	}
}
