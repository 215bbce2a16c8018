using System;
using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// An arena (PVP) event: when it runs and its rewards. m_RewardGroups holds the reward groups by
	/// key; m_TopRewardGroups gives, best rank bracket first, the key of each bracket's group.
	/// </summary>
	public class PVPEvent
	{
		public int m_EventID;
		public DateTimeOffset m_StartTime;
		public DateTimeOffset m_EndTime;
		public Dictionary<int, List<PVPReward>> m_RewardGroups = new Dictionary<int, List<PVPReward>>();
		public List<int> m_TopRewardGroups = new List<int>();

		public static PVPEvent FromJson(JsonData d) {
			PVPEvent e = new PVPEvent();
			e.m_EventID = (int)d["id"];
			e.m_StartTime = DateTimeOffset.Parse((string)d["start"]);
			e.m_EndTime = DateTimeOffset.Parse((string)d["end"]);
			foreach (string key in d["rewardGroups"].Keys) {
				List<PVPReward> rewards = new List<PVPReward>();
				foreach (JsonData r in d["rewardGroups"][key])
					rewards.Add(new PVPReward { attchmentKind = (AttachmentKind)(int)r["kind"], attchmentID = (int)r["id"], attchmentAmount = (int)r["amount"] });
				e.m_RewardGroups[int.Parse(key)] = rewards;
			}
			foreach (JsonData key in d["topRewardGroups"]) e.m_TopRewardGroups.Add((int)key);
			return e;
		}
	}

	/// <summary>One reward: a card (attchmentID is its card info) or an amount of a currency.</summary>
	public class PVPReward
	{
		public AttachmentKind attchmentKind;
		public int attchmentID;
		public int attchmentAmount;
	}

	/// <summary>The player's record in one arena event. Rank is 0 while the player is unranked.</summary>
	public class GladiatorInfo
	{
		public int EventID;
		public int Score;
		public int BattleCount;
		public int Victory;
		public int Rank;
	}
}
