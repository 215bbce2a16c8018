using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle scene's controller, on the object tagged "main_control": the scene's values, the
/// player characters, the battle's assets and cameras, and the drops the main scene reads back
/// from CrossSceneDataModel after the battle.
/// </summary>
public class ABFMainController : MonoBehaviour
{
	/// <summary>A card a box drops: its index in the level's drop list and its card info.</summary>
	public class DropBoxInfo
	{
		public int _iIndex;
		public Game.CardInfo _pCardInfo;
	}

	public delegate void PlayerProcess(GameObject player);

	public bool IsLoadGameCompleted;
	public int SceneDayTime;
	public int SceneCondition;
	public int SceneLocation;

	public ABAssetModel AssetModelObj = new ABAssetModel();
	public GameObject MainPC;
	public HUDPlayerRewards HUDPlayerReward;
	public Camera UIHUDCamera;
	public Camera MainCamera;

	/// <summary>Runs the process on every player character (each fighter with an Influence).</summary>
	public void ProcessPlayer(PlayerProcess process)
	{
		foreach (Influence player in Object.FindObjectsOfType(typeof(Influence)) as Influence[])
			process(player.gameObject);
	}

	/// <summary>
	/// Gives the main player character the HP and SP a fighter's skill gave that fighter, within
	/// their maximums; when that fighter is the main character, it has them already.
	/// </summary>
	public void ModifyMainPlayerState(int hp, int sp, CharacterAttribute gainer)
	{
		CharacterAttribute attr = MainPC.GetComponent<CharacterAttribute>();
		if (attr == gainer) return;
		attr.HP = Mathf.Clamp(attr.HP + hp, 0, attr.MaxHP);
		attr.SP = Mathf.Clamp(attr.SP + sp, 0, attr.MaxSP);
	}

	static void AddDrop(string key, int index)
	{
		object drops;
		if (!CrossSceneDataModel.Instance.objectTable.TryGetValue(key, out drops))
			CrossSceneDataModel.Instance.objectTable[key] = drops = new List<int>();
		((List<int>)drops).Add(index);
	}

	public void AddChestDrop(int index)
	{
		AddDrop("ChestDrop", index);
	}

	public void AddRandomDropIndex(int index)
	{
		AddDrop("RandomMobDrop", index);
	}

	/// <summary>Drops the saved state and the kept drops of a battle, so the next battle starts anew.</summary>
	public static void ClearSave()
	{
		CrossSceneDataModel.Instance.intTable.Remove("BattleState");
		foreach (string key in new string[] { "BattleDrop", "ChestDrop", "RandomMobDrop" })
			CrossSceneDataModel.Instance.objectTable.Remove(key);
		CrossSceneDataModel.Instance.intTable.Remove("DropMoney");
	}
}
