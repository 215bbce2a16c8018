using System.Collections.Generic;
using Game;

/// <summary>
/// The arena (PVP) battles and designations; the main scene holds one.
/// </summary>
[System.Serializable]
public class Arena
{
	/// <summary>Hands the arena card group to the battle scene as its battle data.</summary>
	public void SetupBattleDate() {
		PlayerData self = GameApp.Instance.SelfData;
		List<Card> group = self.PVPCardGroupData;
		BattleInputData data = new BattleInputData();
		data.LevelID = self.LevelInstance.m_InfoID;
		data.Characters = new Card[4];
		for (int i = 0; i < Common.MaxGeneralCardNum; ++i) data.Characters[i] = group[i];
		data.Equipments = group.GetRange(Common.MaxGeneralCardNum, Common.MaxEquipmentCardNum).ToArray();
		CrossSceneDataModel.Instance.objectTable["BattleData"] = data;
	}

	/// <summary>The string ID of the lowest designation's name; each next designation's follows it.</summary>
	const int FirstDesignationName = 5001601;

	/// <summary>
	/// The designation that the score reaches. The score becomes the points made since that designation,
	/// and required the points between it and the next one, or 0 at the highest designation.
	/// </summary>
	public int GetDesignationIdx(ref int score, out int required) {
		List<int> scores = CommonData.Instance.GameSettings.GetDesignationScores();
		int idx = 0;
		while (idx + 1 < scores.Count && score >= scores[idx + 1]) ++idx;
		score -= scores[idx];
		required = idx + 1 < scores.Count ? scores[idx + 1] - scores[idx] : 0;
		return idx;
	}

	/// <summary>The string ID of the designation's name.</summary>
	public int GetDesignationUIContent(int idx) {
		return FirstDesignationName + idx;
	}
}
