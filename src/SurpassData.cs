using System.Collections.Generic;
using LitJson;

/// <summary>How often a card info's limit can be broken (surpassed).</summary>
public class SurpassData
{
	public int m_InfoID;
	public int m_MaxTimes;
}

/// <summary>The limit-break table (Resources/Data/SurpassData).</summary>
public class SurpassDataTable
{
	readonly Dictionary<int, SurpassData> rows = new Dictionary<int, SurpassData>();

	public SurpassDataTable(JsonData table) {
		foreach (JsonData r in table) {
			SurpassData data = new SurpassData();
			data.m_InfoID = (int)r["infoID"];
			data.m_MaxTimes = (int)r["maxTimes"];
			rows[data.m_InfoID] = data;
		}
	}

	/// <summary>The card info's limit-break row, or null when its limit cannot be broken.</summary>
	public SurpassData GetSurpassData(int infoID) {
		SurpassData data;
		return rows.TryGetValue(infoID, out data) ? data : null;
	}
}
