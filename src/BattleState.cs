/// <summary>The battle scene's saved state, as the main scene hands it over: nothing saved.</summary>
public enum BattleState
{
	SAVE_STATE_NULL = (int)Game.BattleStateKind.None,
}

/// <summary>How the battle scene ended a battle (CrossSceneDataModel "BattleLeavelResult").</summary>
public enum BattleResult
{
	WIN,
	LOSE,
}
