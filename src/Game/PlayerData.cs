using System;
using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// The signed-in player as the server reported it. Each Read method takes the answer of one of
	/// the requests that load the player's data.
	/// </summary>
	public class PlayerData
	{
		public string AccountID = string.Empty;
		public string Name = string.Empty;
		public int Level;
		/// <summary>The experience within the level, toward NextLvExp.</summary>
		public int Exp;
		public int GoldCoin;
		public int SilverCoin;
		/// <summary>The arena's currency.</summary>
		public int HonorValue;
		public List<string> Flags = new List<string>();

		/// <summary>The stamina as the server counted it at StaminaUpdateTime (seconds since 1970).</summary>
		public int RawStamina;
		public long StaminaUpdateTime;
		public int RawVitality;
		public long VitalityUpdateTime;

		/// <summary>The level the player is in, or null.</summary>
		public Instance LevelInstance;

		public Dictionary<string, Card> CardAlbum = new Dictionary<string, Card>();
		public int CardCapacity;
		/// <summary>The card ids of each card group; an empty slot is "". The last group is the arena's.</summary>
		public List<List<string>> AllCardGroupList = new List<List<string>>();
		public int CurrentGroupID;

		public ContactList Friends = new ContactList();
		public ContactList Helpers = new ContactList();
		public Dictionary<int, int> LevelRecords = new Dictionary<int, int>();
		public bool NewbieGachaRecord;
		public Dictionary<int, Mail> Inbox = new Dictionary<int, Mail>();
		/// <summary>Time.time of the last inbox fetch; the mail page fetches again 30 seconds later.</summary>
		public float MailLastGotTime;
		/// <summary>Mails counted as arrived on this device since the inbox was last fetched.</summary>
		public int SimulationMailCount;
		public Dictionary<string, bool> Settings = new Dictionary<string, bool>();
		/// <summary>The player's arena records, one per event.</summary>
		public List<GladiatorInfo> PVPRecords = new List<GladiatorInfo>();
		/// <summary>The first rank of each arena rank bracket, then the rank after the last bracket.</summary>
		public List<int> PVPTopRange = new List<int>();

		/// <summary>The cards of each card group, from the album; an empty slot is null.</summary>
		public List<List<Card>> CardGroupDataList {
			get {
				List<List<Card>> groups = new List<List<Card>>();
				foreach (List<string> ids in AllCardGroupList) {
					List<Card> group = new List<Card>();
					foreach (string id in ids) {
						Card card;
						group.Add(CardAlbum.TryGetValue(id, out card) ? card : null);
					}
					groups.Add(group);
				}
				return groups;
			}
		}

		public List<Card> PVPCardGroupData {
			get { return CardGroupDataList[Common.MaxCardGroupNum - 1]; }
		}

		PlayerLevelData LevelData {
			get { return CommonData.Instance.PlayerLevelDataTable.Get(Level); }
		}

		public int NextLvExp { get { return LevelData.m_Exp; } }
		public int MaxStamina { get { return LevelData.m_MaxStamina; } }
		public int MaxVitality { get { return LevelData.m_MaxVitality; } }

		/// <summary>The raw value with what has come back since the update time, up to the most.</summary>
		static int Recovered(int raw, long updateTime, int max, int amount, long time) {
			if (raw >= max) return raw;
			long ticks = (ServerTime.TimeStamp - updateTime) / time;
			return (int)Math.Min(max, raw + ticks * amount);
		}

		public int Stamina {
			get { return Recovered(RawStamina, StaminaUpdateTime, MaxStamina, LevelData.m_StaminaRecovery, LevelData.m_StaminaRecoveryTime); }
		}

		public int Vitality {
			get { return Recovered(RawVitality, VitalityUpdateTime, MaxVitality, LevelData.m_VitalityRecovery, LevelData.m_VitalityRecoveryTime); }
		}

		/// <summary>How often the level has been cleared.</summary>
		public int GetLevelRecord(int levelID) {
			int clears;
			return LevelRecords.TryGetValue(levelID, out clears) ? clears : 0;
		}

		public void ReadProfile(JsonData p) {
			AccountID = (string)p["id"];
			Name = (string)p["name"];
			Level = (int)p["level"];
			Exp = (int)p["exp"];
			ReadBalances(p);
			SilverCoin = (int)p["silverCoin"];
			HonorValue = (int)p["honorValue"];
			Flags.Clear();
			foreach (JsonData flag in p["flags"]) Flags.Add((string)flag);
			ReadStamina(p);
		}

		/// <summary>Reads the stamina and vitality the server counted and their update times.</summary>
		public void ReadStamina(JsonData p) {
			RawStamina = (int)p["stamina"];
			StaminaUpdateTime = (long)p["staminaTime"];
			RawVitality = (int)p["vitality"];
			VitalityUpdateTime = (long)p["vitalityTime"];
		}

		public bool IsLevelClear(int levelID) {
			return GetLevelRecord(levelID) > 0;
		}

		/// <summary>A level not cleared yet.</summary>
		public bool IsNewLevel(int levelID) {
			return !IsLevelClear(levelID);
		}

		/// <summary>Every level of the group is cleared.</summary>
		public bool IsLevelGroupClear(int groupID) {
			LevelGroupInfo group;
			if (!CommonData.Instance.LevelGroupTable.TryGetValue(groupID, out group)) return false;
			foreach (int levelID in group.m_LevelIDs)
				if (!IsLevelClear(levelID)) return false;
			return true;
		}

		/// <summary>No level of the group is cleared yet.</summary>
		public bool IsNewLevelGroup(int groupID) {
			foreach (int levelID in CommonData.Instance.LevelGroupTable[groupID].m_LevelIDs)
				if (IsLevelClear(levelID)) return false;
			return true;
		}

		/// <summary>The groups of the mode and the camp (-1: every camp) whose required group is cleared, in the table's order.</summary>
		public List<LevelGroup> GetAvaliableLevels(int mode, int camp) {
			List<Activity> activities = GameApp.Instance.ActivityData.GetActivities();
			List<LevelGroup> groups = new List<LevelGroup>();
			foreach (LevelGroupInfo info in CommonData.Instance.LevelGroupTable.Values) {
				if (info.m_Mode != mode || (camp >= 0 && info.m_Camp != camp)) continue;
				if (info.m_RequiredGroup != 0 && !IsLevelGroupClear(info.m_RequiredGroup)) continue;
				groups.Add(new LevelGroup(info, activities));
			}
			return groups;
		}

		public bool CheckAvaliableCampLevel(int mode, int camp) {
			return GetAvaliableLevels(mode, camp).Count > 0;
		}

		/// <summary>The group of the training battle at the index.</summary>
		public List<LevelGroup> GetAvaliableTrainingLevels(int index) {
			List<int> ids = CommonData.Instance.GameSettings.GetTrainingLevelGroupID(GameApp.Instance.PlayerTrainingDataKey);
			List<LevelGroup> groups = new List<LevelGroup>();
			if (index >= 0 && index < ids.Count)
				groups.Add(new LevelGroup(CommonData.Instance.LevelGroupTable[ids[index]], GameApp.Instance.ActivityData.GetActivities()));
			return groups;
		}

		/// <summary>
		/// Counts mails the server sent since the inbox was fetched, for the mail badge, and makes the
		/// mail page fetch the inbox again.
		/// </summary>
		public void ResetMailGotTime(int newMails) {
			SimulationMailCount += newMails;
			MailLastGotTime = float.NegativeInfinity;
		}

		/// <summary>Whether the card stands in one of the card groups.</summary>
		public bool IsCardInGroup(string cardID) {
			foreach (List<string> group in AllCardGroupList)
				if (group.Contains(cardID)) return true;
			return false;
		}

		public int FriendshipValue;

		/// <summary>The gacha currencies: gold, friendship points and honor.</summary>
		public void ReadBalances(JsonData d) {
			GoldCoin = (int)d["goldCoin"];
			FriendshipValue = (int)d["friendshipValue"];
			HonorValue = (int)d["honorValue"];
		}

		public void ReadCardAlbum(JsonData d) {
			CardCapacity = (int)d["capacity"];
			CardAlbum.Clear();
			foreach (JsonData c in d["cards"]) {
				Card card = Card.FromJson(c);
				CardAlbum[card.ID] = card;
			}
		}

		public void ReadCardGroups(JsonData d) {
			CurrentGroupID = (int)d["current"];
			AllCardGroupList.Clear();
			foreach (JsonData g in d["groups"]) {
				List<string> ids = new List<string>();
				foreach (JsonData id in g) ids.Add((string)id);
				AllCardGroupList.Add(ids);
			}
		}

		public void ReadContacts(JsonData d) {
			Friends.Read(d["friends"], ContactType.Friend);
			Helpers.Read(d["helpers"], ContactType.Stranger);
		}

		public void ReadLevelRecords(JsonData d) {
			LevelRecords.Clear();
			foreach (string id in d["records"].Keys) LevelRecords[int.Parse(id)] = (int)d["records"][id];
		}

		public void ReadInstance(JsonData d) {
			LevelInstance = Instance.FromJson(d["instance"]);
		}

		public void ReadNewbieGachaRecord(JsonData d) {
			NewbieGachaRecord = (bool)d["drawn"];
		}

		public void ReadInbox(JsonData d) {
			Inbox.Clear();
			foreach (JsonData m in d["mails"]) {
				Mail mail = Mail.FromJson(m);
				Inbox[mail.m_MailID] = mail;
			}
			MailLastGotTime = UnityEngine.Time.time;
		}

		public void ResetSimulationMailCount() {
			SimulationMailCount = 0;
		}

		public void ReadSettings(JsonData d) {
			Settings.Clear();
			foreach (string key in d["settings"].Keys) Settings[key] = (bool)d["settings"][key];
		}

		public void ReadPVPRecords(JsonData d) {
			PVPRecords.Clear();
			foreach (JsonData r in d["records"])
				PVPRecords.Add(new GladiatorInfo { EventID = (int)r["eventID"], Score = (int)r["score"], BattleCount = (int)r["battles"], Victory = (int)r["victories"], Rank = (int)r["rank"] });
			PVPTopRange.Clear();
			foreach (JsonData rank in d["topRange"]) PVPTopRange.Add((int)rank);
		}

		/// <summary>The player's record in the arena event; an empty record when the player has not fought in it.</summary>
		public GladiatorInfo GetPVPScoreRecord(int eventID) {
			foreach (GladiatorInfo r in PVPRecords)
				if (r.EventID == eventID) return r;
			return new GladiatorInfo { EventID = eventID };
		}
	}

	public class Card
	{
		public string ID = string.Empty;
		public int InfoID;
		public int Level = 1;
		public int Exp;
		/// <summary>A locked card cannot be sold or fed.</summary>
		public bool IsLock;

		public static Card FromJson(JsonData d) {
			if (d == null) return null;
			Card card = new Card();
			card.ID = (string)d["id"];
			card.InfoID = (int)d["infoID"];
			card.Level = (int)d["level"];
			card.Exp = (int)d["exp"];
			card.IsLock = d.ContainsKey("locked") && (bool)d["locked"];
			if (d.ContainsKey("surpassTimes")) card.SurpassTimes = (int)d["surpassTimes"];
			if (d.ContainsKey("surpassLevel")) card.SurpassLevel = (int)d["surpassLevel"];
			return card;
		}

		// ---- the card's kind, stats and skills (the card and skill tables) ----

		/// <summary>The card's row of the card table, or null when the table has none.</summary>
		public CardInfo Info {
			get {
				CardInfo info;
				return CommonData.Instance.CardInfoTable.TryGetValue(InfoID, out info) ? info : null;
			}
		}

		/// <summary>The level of each skill slot (CardInfo.SkillType).</summary>
		public List<int> SkillLevelList = new List<int> { 1, 1 };

		static int AtLevel(int[] stat, int level) {
			return stat[0] + stat[1] * (level - 1);
		}

		public int HealthPoint { get { return AtLevel(Info.HealthPoint, Level); } }
		public int AttackValue { get { return AtLevel(Info.AttackValue, Level); } }
		public int SKillPoint { get { return AtLevel(Info.SkillPoint, Level); } }
		public int IntPoint { get { return AtLevel(Info.IntPoint, Level); } }

		public bool IsSpear() { return Info.Weapon == "spear"; }
		public bool IsSword() { return Info.Weapon == "sword"; }
		public bool IsPunch() { return Info.Weapon == "punch"; }
		public bool IsHeavy() { return Info.Weapon == "heavy"; }
		public bool IsPair() { return Info.Weapon == "pair"; }

		/// <summary>The skill of the slot at its level, or null when the card has none there.</summary>
		public SkillLvInfo GetSkillLevelInfo(int index) {
			Dictionary<int, SkillLvInfo> levels;
			SkillLvInfo info;
			if (index >= Info.Skills.Length || !CommonData.Instance.SkillTable.TryGetValue(Info.Skills[index], out levels)) return null;
			return levels.TryGetValue(SkillLevelList[index], out info) ? info : null;
		}

		/// <summary>Whether a skill with this m_Target serves this card.</summary>
		bool IsSkillTarget(int target) {
			switch (target) {
			case 0: return true;
			case 1: case 2: case 3: case 4: return Info.Camp == target - 1;
			case 5: return Info.Type == CardType.Equipment;
			case 6: return IsSpear();
			case 7: return IsSword();
			case 8: return IsPunch();
			case 9: return IsHeavy();
			case 10: return IsPair();
			}
			return false;
		}

		/// <summary>
		/// What the skill's stat functions (ids 1 and 2) add to this card, when the card is the
		/// skill's target; the condition under which it is applied is the caller's to check.
		/// </summary>
		public CardDataUpgrade CaculateSkillUpdrade(SkillLvInfo skill, SkillLvInfo.CoditionType type) {
			CardDataUpgrade upgrade = new CardDataUpgrade();
			if (!IsSkillTarget(skill.m_Target)) return upgrade;
			foreach (SkillLvInfo.Function f in skill.m_Function) {
				if (f.id != 1 && f.id != 2) continue;
				int[] own = { HealthPoint, AttackValue, IntPoint, SKillPoint };
				int gain = f.id == 1 ? own[f.parameter[0]] * f.parameter[1] / 100 : f.parameter[1];
				switch (f.parameter[0]) {
				case 0: upgrade.m_HealthPoint += gain; break;
				case 1: upgrade.m_AttackValue += gain; break;
				case 2: upgrade.m_IntValue += gain; break;
				case 3: upgrade.m_SkillPoint += gain; break;
				}
			}
			return upgrade;
		}

		// ---- level, experience and limit breaks (the card pages) ----

		/// <summary>How often the card's limit was broken, and the levels the breaks added.</summary>
		public int SurpassTimes;
		public int SurpassLevel;

		/// <summary>The card's highest level: its kind's, raised by the limit breaks.</summary>
		public int MaxLV {
			get { return Info.MaxLevel + SurpassLevel; }
		}

		public bool IsMaxLevel {
			get { return Level >= MaxLV; }
		}

		/// <summary>The experience the level needs to rise; Exp counts toward it.</summary>
		public int RequiredExp {
			get { return AtLevel(Info.LevelExp, Level); }
		}

		public int ExpToNextLV {
			get { return RequiredExp - Exp; }
		}

		/// <summary>The highest level of the skill in the slot (0 when the card has none there).</summary>
		public int GetMaxSkillLevel(int index) {
			Dictionary<int, SkillLvInfo> levels;
			if (index >= Info.Skills.Length || !CommonData.Instance.SkillTable.TryGetValue(Info.Skills[index], out levels)) return 0;
			int max = 0;
			foreach (int level in levels.Keys) max = Math.Max(max, level);
			return max;
		}

		public int GetSkillLevel(int index) {
			return SkillLevelList[index];
		}

		public bool IsSkillMaxLevel(int index) {
			return GetSkillLevel(index) >= GetMaxSkillLevel(index);
		}

		/// <summary>Skills are not trained by experience in this program: none is held or needed.</summary>
		public int GetSkillExp(int index) {
			return 0;
		}

		public int GetSkillRequiredExp(int index) {
			return 0;
		}

		public int GetSkillExpToNextLV(int index) {
			return GetSkillRequiredExp(index) - GetSkillExp(index);
		}
	}

	public class ContactInfo
	{
		public string ID = string.Empty;
		public string Name = string.Empty;
		public int Level;
		public ContactType Type = ContactType.undefined;
		/// <summary>The contact's leader card, the one lent as a helper.</summary>
		public Card CardInfo;
		/// <summary>Server time (seconds) of the contact's last sign-in.</summary>
		public long LastAliveTime;
		/// <summary>Whether the friend points for choosing this contact as helper were already got today.</summary>
		public bool IsValueGotToday;

		public bool IsFriend {
			get { return Type == ContactType.Friend; }
		}

		public static ContactInfo FromJson(JsonData d) {
			if (d == null) return null;
			ContactInfo info = new ContactInfo();
			info.ID = (string)d["id"];
			info.Name = (string)d["name"];
			info.Level = (int)d["level"];
			if (d.ContainsKey("card")) info.CardInfo = Card.FromJson(d["card"]);
			if (d.ContainsKey("lastAlive")) info.LastAliveTime = (long)d["lastAlive"];
			return info;
		}

		public void SerializeToJSON(ref JSONObject json) {
			json.AddField("id", ID);
			json.AddField("name", Name);
			json.AddField("level", Level);
			json.AddField("type", (int)Type);
			if (CardInfo != null) json.AddField("card", CardInfo.InfoID);
		}
	}

	public class ContactList : List<ContactInfo>
	{
		/// <summary>The contact with the id, or null.</summary>
		public ContactInfo Find(string id) {
			foreach (ContactInfo c in this)
				if (c.ID == id) return c;
			return null;
		}

		public void Read(JsonData list, ContactType type) {
			Clear();
			foreach (JsonData c in list) {
				ContactInfo info = ContactInfo.FromJson(c);
				info.Type = type;
				Add(info);
			}
		}
	}

	/// <summary>
	/// A level the player has entered: the level's info id, whether it is an arena (PVP) battle, and
	/// the helper and the helper's card that come along.
	/// </summary>
	public class Instance
	{
		public int m_InfoID;
		public bool m_PVP;
		public ContactInfo m_Helper;
		public Card m_HelpCard;

		public static Instance FromJson(JsonData d) {
			if (d == null) return null;
			Instance instance = new Instance();
			instance.m_InfoID = (int)d["infoID"];
			instance.m_PVP = (bool)d["pvp"];
			instance.m_Helper = ContactInfo.FromJson(d["helper"]);
			instance.m_HelpCard = Card.FromJson(d["helpCard"]);
			return instance;
		}
	}

	public class Mail
	{
		public int m_MailID;
		public int m_SenderID;
		public string Sender = string.Empty;
		public string Title = string.Empty;
		public string Content = string.Empty;
		public DateTime SendTime;
		/// <summary>What the mail carries (None for a plain mail): a card's info id, or an amount of coins or points.</summary>
		public AttachmentKind AttachmentKind;
		public int AttachmentID;
		public int AttachmentAmount;
		/// <summary>Set once the mail was opened and its attachment, if any, taken.</summary>
		public bool AttachmentGot;

		public static Mail FromJson(JsonData d) {
			Mail mail = new Mail();
			mail.m_MailID = (int)d["id"];
			mail.m_SenderID = (int)d["senderID"];
			mail.Sender = (string)d["sender"];
			mail.Title = (string)d["title"];
			mail.Content = (string)d["content"];
			mail.SendTime = DateTimeOffset.Parse((string)d["sendTime"]).LocalDateTime;
			mail.AttachmentGot = (bool)d["attachmentGot"];
			JsonData a = d.ContainsKey("attachment") ? d["attachment"] : null;
			if (a != null) {
				mail.AttachmentKind = (AttachmentKind)(int)a["kind"];
				mail.AttachmentID = (int)a["id"];
				mail.AttachmentAmount = (int)a["amount"];
			}
			return mail;
		}
	}

	public enum BattleStateKind
	{
		None,
		InGame,
	}

	/// <summary>
	/// What the battle scene is handed: the level, the three characters and the help card, the four
	/// equipments and the helper.
	/// </summary>
	public class BattleInputData
	{
		public int LevelID;
		public Card[] Characters;
		public Card[] Equipments;
		public ContactInfo helperInfo;
	}
}
