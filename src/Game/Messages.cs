using GLib;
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
			self.Stamina = json.Get<int>("stamina");
		}
	}

	public class LogoutMsg : WebMsg
	{
		public override string ActionUrl { get { return "player/logout"; } }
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
