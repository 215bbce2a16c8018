using System.Collections.Generic;
using Game;

/// <summary>
/// The arena (PVP) battles.
/// </summary>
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
}
