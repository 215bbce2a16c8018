using System.Collections.Generic;
using LitJson;

/// <summary>
/// A rank-up (evolution) of a card info: the card info it becomes, the silver coins it costs and,
/// when the next rank is shown under another picture, that picture.
/// </summary>
public class RankupData
{
	public int m_InfoID;
	public int m_NextRankInfoID;
	public int m_Cost;
	public string DisplayPic = string.Empty;
}

/// <summary>The rank-up table (Resources/Data/RankupData): the rank-ups of each card info, in table order.</summary>
public class RankupDataTable
{
	readonly List<RankupData> rows = new List<RankupData>();

	public RankupDataTable(JsonData table) {
		foreach (JsonData r in table) {
			RankupData data = new RankupData();
			data.m_InfoID = (int)r["infoID"];
			data.m_NextRankInfoID = (int)r["nextRankInfoID"];
			data.m_Cost = (int)r["cost"];
			if (r.ContainsKey("displayPic")) data.DisplayPic = (string)r["displayPic"];
			rows.Add(data);
		}
	}

	/// <summary>The card info's first rank-up, or null when it has none.</summary>
	public RankupData GetFirstRankupData(int infoID) {
		foreach (RankupData data in rows)
			if (data.m_InfoID == infoID) return data;
		return null;
	}
}
