using System.Collections.Generic;
using LitJson;
using Game;

/// <summary>The level table (Resources/Data/Levels): every level by its id.</summary>
public class LevelTable
{
	public readonly Dictionary<int, LevelInfo> Data = new Dictionary<int, LevelInfo>();

	/// <summary>The level, or null when the table has none of that id.</summary>
	public LevelInfo FindLevelInfo(int id) {
		LevelInfo info;
		return Data.TryGetValue(id, out info) ? info : null;
	}
}

/// <summary>A row of the player level table: the experience to the next level and the stamina and vitality rules.</summary>
public class PlayerLevelData
{
	public int m_Level;
	public int m_Exp;
	public int m_MaxStamina;
	public int m_StaminaRecovery;
	public long m_StaminaRecoveryTime;
	public int m_MaxVitality;
	public int m_VitalityRecovery;
	public long m_VitalityRecoveryTime;
}

/// <summary>The player level table (Resources/Data/PlayerLevels).</summary>
public class PlayerLevelDataTable
{
	readonly List<PlayerLevelData> rows = new List<PlayerLevelData>();

	public PlayerLevelDataTable(JsonData table) {
		foreach (JsonData r in table) {
			PlayerLevelData row = new PlayerLevelData();
			row.m_Level = (int)r["level"];
			row.m_Exp = (int)r["exp"];
			row.m_MaxStamina = (int)r["maxStamina"];
			row.m_StaminaRecovery = (int)r["staminaRecovery"];
			row.m_StaminaRecoveryTime = (int)r["staminaRecoveryTime"];
			row.m_MaxVitality = (int)r["maxVitality"];
			row.m_VitalityRecovery = (int)r["vitalityRecovery"];
			row.m_VitalityRecoveryTime = (int)r["vitalityRecoveryTime"];
			rows.Add(row);
		}
	}

	/// <summary>The row of the level; above the table's last level, the last row.</summary>
	public PlayerLevelData Get(int level) {
		foreach (PlayerLevelData row in rows)
			if (row.m_Level == level) return row;
		return rows[rows.Count - 1];
	}

	public int GetMaxLevel() {
		return rows[rows.Count - 1].m_Level;
	}
}
