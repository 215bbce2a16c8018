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
		public int Exp;
		public int Stamina;
		public int GoldCoin;
		public int SilverCoin;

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
		public Dictionary<string, bool> Settings = new Dictionary<string, bool>();
		public List<PVPRecord> PVPRecords = new List<PVPRecord>();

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
			Stamina = (int)p["stamina"];
			GoldCoin = (int)p["goldCoin"];
			SilverCoin = (int)p["silverCoin"];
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
		}

		public void ReadSettings(JsonData d) {
			Settings.Clear();
			foreach (string key in d["settings"].Keys) Settings[key] = (bool)d["settings"][key];
		}

		public void ReadPVPRecords(JsonData d) {
			PVPRecords.Clear();
			foreach (JsonData r in d["records"]) PVPRecords.Add(new PVPRecord { EventID = (int)r["eventID"], Score = (int)r["score"], HonorValue = (int)r["honor"] });
		}
	}

	public class Card
	{
		public string ID = string.Empty;
		public int InfoID;
		public int Level = 1;
		public int Exp;

		public static Card FromJson(JsonData d) {
			if (d == null) return null;
			Card card = new Card();
			card.ID = (string)d["id"];
			card.InfoID = (int)d["infoID"];
			card.Level = (int)d["level"];
			card.Exp = (int)d["exp"];
			return card;
		}
	}

	public class ContactInfo
	{
		public string ID = string.Empty;
		public string Name = string.Empty;
		public int Level;
		public ContactType Type = ContactType.undefined;

		public static ContactInfo FromJson(JsonData d) {
			if (d == null) return null;
			ContactInfo info = new ContactInfo();
			info.ID = (string)d["id"];
			info.Name = (string)d["name"];
			info.Level = (int)d["level"];
			return info;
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
			return mail;
		}
	}

	public class PVPRecord
	{
		public int EventID;
		public int Score;
		public int HonorValue;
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
