using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// A row of the card table (Resources/Data/Cards): what every card of this kind shares. The stats
	/// are the level 1 values and the gain of each further level.
	/// </summary>
	public class CardInfo
	{
		/// <summary>The two skill slots: the normal skill and the special (NPC) skill.</summary>
		public enum SkillType
		{
			Normal,
			Npc,
		}

		public class AppearanceInfo
		{
			public string BodyName = string.Empty;
		}

		public int ID;
		public string Name = string.Empty;
		/// <summary>0 white, 1 green, 2 blue, 3 purple.</summary>
		public int Quality;
		public int No;
		public int MaxLevel;
		public int Cost;
		/// <summary>The string id of the usage text; 0 is none.</summary>
		public int Usage;
		public int Rank;
		/// <summary>0 Wei, 1 Shu, 2 Wu, 3 Han.</summary>
		public int Camp;
		public CardType Type;
		/// <summary>"spear", "sword", "punch", "heavy" or "pair"; empty for equipment.</summary>
		public string Weapon = string.Empty;
		public AppearanceInfo Appearance = new AppearanceInfo();
		public int[] HealthPoint, AttackValue, SkillPoint, IntPoint;
		/// <summary>The experience each level needs to rise, as the stats: level 1's, then the gain a level.</summary>
		public int[] LevelExp;
		/// <summary>What selling the card pays, the experience it gives when fed to another card, and what feeding it costs (silver coins).</summary>
		public int Price, FeedExp, FeedCost;
		public float Defence;
		/// <summary>The skill id of each SkillType slot; 0 is none.</summary>
		public int[] Skills;

		internal static int[] Ints(JsonData list) {
			int[] values = new int[list.Count];
			for (int i = 0; i < values.Length; ++i) values[i] = (int)list[i];
			return values;
		}

		public static Dictionary<int, CardInfo> ReadTable(JsonData table) {
			Dictionary<int, CardInfo> infos = new Dictionary<int, CardInfo>();
			foreach (JsonData r in table) {
				CardInfo info = new CardInfo();
				info.ID = (int)r["id"];
				info.Name = (string)r["name"];
				info.Quality = (int)r["quality"];
				info.No = (int)r["no"];
				info.MaxLevel = (int)r["maxLevel"];
				info.Cost = (int)r["cost"];
				info.Usage = (int)r["usage"];
				info.Rank = (int)r["rank"];
				info.Camp = (int)r["camp"];
				info.Type = (CardType)(int)r["type"];
				info.Weapon = (string)r["weapon"];
				info.Appearance.BodyName = (string)r["body"];
				info.HealthPoint = Ints(r["hp"]);
				info.AttackValue = Ints(r["atk"]);
				info.SkillPoint = Ints(r["sp"]);
				info.IntPoint = Ints(r["int"]);
				info.Defence = (int)r["def"];
				info.Skills = Ints(r["skills"]);
				info.LevelExp = Ints(r["levelExp"]);
				info.Price = (int)r["price"];
				info.FeedExp = (int)r["feedExp"];
				info.FeedCost = (int)r["feedCost"];
				infos[info.ID] = info;
			}
			return infos;
		}
	}

	/// <summary>Stat gains: a skill's on one card, or the sum of several.</summary>
	public class CardDataUpgrade
	{
		public int m_HealthPoint;
		public int m_AttackValue;
		public int m_IntValue;
		public int m_SkillPoint;

		public void Add(CardDataUpgrade other) {
			m_HealthPoint += other.m_HealthPoint;
			m_AttackValue += other.m_AttackValue;
			m_IntValue += other.m_IntValue;
			m_SkillPoint += other.m_SkillPoint;
		}
	}
}
