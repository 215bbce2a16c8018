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
