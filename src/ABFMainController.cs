/// <summary>The battle scene's controller. The main scene only clears the battle it saved.</summary>
public class ABFMainController
{
	/// <summary>Drops the saved state of a battle, so the next battle starts anew.</summary>
	public static void ClearSave() {
		CrossSceneDataModel.Instance.intTable.Remove("BattleState");
	}
}
