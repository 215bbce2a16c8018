using System.Collections.Generic;
using GLib;
using LitJson;
using WebService;

namespace Game
{
	/// <summary>Enters a level: the server spends the stamina and answers with the level instance.</summary>
	public class EnterLevelMsg : WebMsg
	{
		readonly int levelID, groupID;
		readonly string helperID;

		public EnterLevelMsg(int levelID, int groupID, string helperID) {
			this.levelID = levelID;
			this.groupID = groupID;
			this.helperID = helperID;
		}

		public override string ActionUrl { get { return "level/enter"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("levelID", levelID);
			serial.Add("groupID", groupID);
			serial.Add("helperID", helperID);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			PlayerData self = GameApp.Instance.SelfData;
			self.LevelInstance = Instance.FromJson(json.Data["instance"]);
			self.ReadStamina(json.Data["player"]);
		}
	}

	/// <summary>
	/// Leaves the level the player is in: the server credits the dropped cards (one list of card info
	/// ids per kind of drop) and money of a win and records the clear.
	/// </summary>
	public class LeaveLevelMsg : WebMsg
	{
		readonly bool win, cheat;
		readonly List<List<int>> drops;
		readonly int money;

		public List<Card> m_CardList = new List<Card>();
		public int m_DropMoney;
		public int m_LevelID;
		/// <summary>The level was won and credited.</summary>
		public bool m_Completed;

		public LeaveLevelMsg(bool win, List<List<int>> drops, int money, bool cheat) {
			this.win = win;
			this.drops = drops;
			this.money = money;
			this.cheat = cheat;
		}

		public override string ActionUrl { get { return "level/leave"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("win", win);
			serial.Add("cheat", cheat);
			serial.Add("money", money);
			serial.Data["drops"] = JsonMapper.ToObject(JsonMapper.ToJson(drops));
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			PlayerData self = GameApp.Instance.SelfData;
			m_Completed = json.Get<bool>("completed");
			m_LevelID = json.Get<int>("levelID");
			m_DropMoney = json.Get<int>("dropMoney");
			foreach (JsonData c in json.Data["cards"]) {
				Card card = Card.FromJson(c);
				m_CardList.Add(card);
				self.CardAlbum[card.ID] = card;
			}
			self.ReadProfile(json.Data["player"]);
			self.ReadLevelRecords(json.Data);
			self.LevelInstance = null;
		}
	}

	/// <summary>Leaves the arena battle the player is in: the server gives the honor and the score of the event that runs.</summary>
	public class LeavePVPLevelMsg : WebMsg
	{
		readonly bool win, cheat;

		public int m_HonorPoint;
		public int m_Score;
		public bool m_Win;
		public bool m_IsEventAvailable;
		public int m_EventID;

		public LeavePVPLevelMsg(bool win, bool cheat) {
			this.win = win;
			this.cheat = cheat;
		}

		public override string ActionUrl { get { return "pvp/leave"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("win", win);
			serial.Add("cheat", cheat);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			PlayerData self = GameApp.Instance.SelfData;
			m_HonorPoint = json.Get<int>("honor");
			m_Score = json.Get<int>("score");
			m_Win = json.Get<bool>("win");
			m_IsEventAvailable = json.Get<bool>("eventAvailable");
			m_EventID = json.Get<int>("eventID");
			self.ReadProfile(json.Data["player"]);
			self.ReadPVPRecords(json.Data);
			self.LevelInstance = null;
		}
	}

	/// <summary>Asks for a promotion's reward, which the server sends to the inbox once.</summary>
	public class GetPromoReward : WebMsg
	{
		public enum eActivityReward
		{
			Success,
			Already,
		}

		readonly string kind;
		/// <summary>Neither value until the server answers.</summary>
		public eActivityReward eResult = (eActivityReward)(-1);

		public GetPromoReward(string kind) {
			this.kind = kind;
		}

		public override string ActionUrl { get { return "promo/getPromoReward"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("kind", kind);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			eResult = (eActivityReward)json.Get<int>("result");
		}
	}

	public class LogoutMsg : WebMsg
	{
		public override string ActionUrl { get { return "player/logout"; } }
	}

	/// <summary>Sends card groups, each a list of card ids ("" for an empty slot), and the current group.</summary>
	public class FormCardGroupMsg : WebMsg
	{
		readonly int groupID;
		readonly Dictionary<int, List<string>> groups;

		public FormCardGroupMsg(int groupID, Dictionary<int, List<string>> groups) {
			this.groupID = groupID;
			this.groups = groups;
		}

		public override string ActionUrl { get { return "player/formCardGroup"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("groupID", groupID);
			JsonData all = new JsonData();
			all.SetJsonType(JsonType.Object);
			foreach (KeyValuePair<int, List<string>> g in groups) {
				JsonData ids = new JsonData();
				ids.SetJsonType(JsonType.Array);
				foreach (string id in g.Value) ids.Add(id);
				all[g.Key.ToString()] = ids;
			}
			serial.Data["groups"] = all;
			return true;
		}
	}
}

namespace Game
{
	/// <summary>Asks for the signed-in account's player; m_Exists is false when it has none yet.</summary>
	public class GetPlayerMsg : WebMsg
	{
		public bool m_Exists;

		public override string ActionUrl { get { return "player/getPlayer"; } }

		public override void Deserialize(CJsonValue json) {
			m_Exists = json.Get<bool>("exists");
			if (m_Exists) GameApp.Instance.SelfData.ReadProfile(json.Data["player"]);
		}
	}

	/// <summary>
	/// Asks whether a name may be taken. When not, m_Error1 says why ("player exist", "invalid
	/// characters", "invalid length") and m_Error2 gives the characters or the allowed length.
	/// </summary>
	public class ValidateNameMsg : WebMsg
	{
		readonly string name;
		public bool m_Result;
		public string m_Error1 = string.Empty;
		public string m_Error2 = string.Empty;

		public ValidateNameMsg(string name) {
			this.name = name;
		}

		public override string ActionUrl { get { return "player/validateName"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("name", name);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			m_Result = json.Get<bool>("result");
			m_Error1 = json.Get<string>("error1", string.Empty);
			m_Error2 = json.Get<string>("error2", string.Empty);
		}
	}

	/// <summary>One of the requests that load the player's data: the answer goes to read.</summary>
	public class DataMsg : WebMsg
	{
		readonly string actionUrl;
		readonly System.Action<LitJson.JsonData> read;

		public DataMsg(string actionUrl, System.Action<LitJson.JsonData> read) {
			this.actionUrl = actionUrl;
			this.read = read;
		}

		public override string ActionUrl { get { return actionUrl; } }

		public override void Deserialize(CJsonValue json) {
			read(json.Data);
		}
	}
}

namespace Game
{
	/// <summary>Sends the player's settings for the server to keep; player/getSettings gives them back.</summary>
	public class SetSettingsMsg : WebMsg
	{
		readonly Dictionary<string, bool> settings;

		public SetSettingsMsg(Dictionary<string, bool> settings) {
			this.settings = settings;
		}

		public override string ActionUrl { get { return "player/setSettings"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			JsonData d = new JsonData();
			d.SetJsonType(JsonType.Object);
			foreach (KeyValuePair<string, bool> s in settings) d[s.Key] = s.Value;
			serial.Data["settings"] = d;
			return true;
		}
	}

	/// <summary>A request about one mail of the inbox.</summary>
	public class MailMsg : WebMsg
	{
		readonly string actionUrl;
		protected readonly int mailID;

		public MailMsg(string actionUrl, int mailID) {
			this.actionUrl = actionUrl;
			this.mailID = mailID;
		}

		public override string ActionUrl { get { return actionUrl; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("mailID", mailID);
			return true;
		}
	}

	/// <summary>
	/// Takes a mail's attachment: the server moves it to the player and answers with the player's
	/// coins and the card the mail carried, if any. m_Result tells why a take was refused.
	/// </summary>
	public class GetAttachmentMsg : MailMsg
	{
		public AttachmentResult m_Result = AttachmentResult.OtherFault;

		public GetAttachmentMsg(int mailID) : base("mail/getAttachment", mailID) {
		}

		public override void Deserialize(CJsonValue json) {
			m_Result = (AttachmentResult)json.Get<int>("result");
			PlayerData self = GameApp.Instance.SelfData;
			self.ReadProfile(json.Data["player"]);
			Card card = Card.FromJson(json.Data["card"]);
			if (card != null) self.CardAlbum[card.ID] = card;
			Mail mail;
			if (self.Inbox.TryGetValue(mailID, out mail)) mail.AttachmentGot = true;
		}
	}

	/// <summary>The "a cup of coffee" event: the server answers the page to open.</summary>
	public class Receive_ACupOfCoffee : WebMsg
	{
		public string ResultURl = string.Empty;

		public override string ActionUrl { get { return "event/aCupOfCoffee"; } }

		public override void Deserialize(CJsonValue json) {
			ResultURl = json.Get<string>("url");
		}
	}
}

namespace Game
{
	/// <summary>
	/// Binds the signed-in account to a Facebook user. When result is false, error says why
	/// ("FbAccessToken", "AlreadyBind", "AlreadyBindSameId", "FbUserExists", "AccountType", ...).
	/// </summary>
	public class BindFbUserMsg : WebMsg
	{
		readonly string fbUserId, accessToken;
		public bool result;
		public string error = string.Empty;

		public BindFbUserMsg(string fbUserId, string accessToken) {
			this.fbUserId = fbUserId;
			this.accessToken = accessToken;
		}

		public override string ActionUrl { get { return "player/bindFbUser"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("fbUserId", fbUserId);
			serial.Add("accessToken", accessToken);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			result = json.Get<bool>("result");
			error = json.Get<string>("error", string.Empty);
		}
	}

	/// <summary>
	/// Draws count cards of a gacha: the server takes the charge in the gacha's currency and answers
	/// with the cards, which join the album, and the player's new balances.
	/// </summary>
	public class BuyGachaMsg : WebMsg
	{
		readonly GachaType type;
		readonly int count;
		public double m_Charge;
		public System.Collections.Generic.List<Card> m_CardList = new System.Collections.Generic.List<Card>();

		public BuyGachaMsg(GachaType type, int count) {
			this.type = type;
			this.count = count;
		}

		public override string ActionUrl { get { return "card/buyGacha"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("type", (int)type);
			serial.Add("count", count);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			PlayerData self = GameApp.Instance.SelfData;
			m_Charge = json.Get<double>("charge");
			foreach (LitJson.JsonData c in json.Data["cards"]) {
				Card card = Card.FromJson(c);
				self.CardAlbum[card.ID] = card;
				m_CardList.Add(card);
			}
			self.ReadBalances(json.Data);
			self.NewbieGachaRecord = json.Get<bool>("newbieGachaDrawn");
		}
	}
}
