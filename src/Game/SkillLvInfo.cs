using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// A skill at one level, a row of the skill table (Resources/Data/Skills): when it holds
	/// (m_Codition: the condition, then its value), whom it serves (m_Target) and what it does.
	/// </summary>
	public class SkillLvInfo
	{
		/// <summary>The condition codes of m_Codition[0].</summary>
		public enum CoditionType
		{
			AllPass		= 0,
			HP25PCBelow	= 10,
			HP100PCOver = 20,
			HP80PCOver	= 21,
			HP60PCOver	= 22,
			Combo50		= 30,
			Combo		= 31,
			AtkDamage	= 40,
			AtkEnemy	= 41,
			ChangePC	= 50,
			Guts		= 60,
			SceneDayTime	= 70,
			SceneCondition	= 71,
			SceneLocation	= 72,
			HPBelow		= 80,
		}

		/// <summary>
		/// One effect. id 1 raises a stat by parameter[1] percent of the card's own, id 2 by the flat
		/// parameter[1]; for both, parameter[0] picks the stat: 0 HP, 1 attack, 2 int, 3 skill points.
		/// The other ids are worked out in battle (Influence, FightingFomula).
		/// </summary>
		public class Function
		{
			public int id;
			public int[] parameter;
		}

		public int m_ID;
		public int m_Level;
		public string m_Name = string.Empty;
		/// <summary>What the skill does, as the skill bars show it.</summary>
		public string m_Description = string.Empty;
		public int[] m_Codition;
		/// <summary>0 all, 1 Wei, 2 Shu, 3 Wu, 4 Han, 5 equipment, 6 spear, 7 sword, 8 punch, 9 heavy, 10 pair.</summary>
		public int m_Target;
		public List<Function> m_Function = new List<Function>();

		/// <summary>The table by skill id, then level.</summary>
		public static Dictionary<int, Dictionary<int, SkillLvInfo>> ReadTable(JsonData table) {
			Dictionary<int, Dictionary<int, SkillLvInfo>> skills = new Dictionary<int, Dictionary<int, SkillLvInfo>>();
			foreach (JsonData r in table) {
				SkillLvInfo info = new SkillLvInfo();
				info.m_ID = (int)r["id"];
				info.m_Level = (int)r["level"];
				info.m_Name = (string)r["name"];
				info.m_Description = (string)r["desc"];
				info.m_Codition = CardInfo.Ints(r["condition"]);
				info.m_Target = (int)r["target"];
				foreach (JsonData f in r["functions"])
					info.m_Function.Add(new Function { id = (int)f["id"], parameter = CardInfo.Ints(f["parameter"]) });
				if (!skills.ContainsKey(info.m_ID)) skills[info.m_ID] = new Dictionary<int, SkillLvInfo>();
				skills[info.m_ID][info.m_Level] = info;
			}
			return skills;
		}
	}
}
