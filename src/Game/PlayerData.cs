using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// The signed-in player as the server reported it.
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

		public ContactList Friends = new ContactList();
		/// <summary>Each group holds Common.MaxCardGroupMemberNum slots; an empty slot is null.</summary>
		public List<List<Card>> CardGroupDataList = new List<List<Card>>();
		public int CurrentGroupID;

		/// <summary>The last card group is the arena's.</summary>
		public List<Card> PVPCardGroupData {
			get { return CardGroupDataList[Common.MaxCardGroupNum - 1]; }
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
