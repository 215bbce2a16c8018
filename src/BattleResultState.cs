using UnityEngine;

//--------------------
// 스타트연출
//--------------------
public interface BattleResultState
{
    void ShowStartBattleResult();
    void ShowLevelInfo();
    void ShowRewardInfo();
    void ShowLVUpInfo();

	/// <summary>
	/// Shows the reward icon.
	/// </summary>
	void ShowRewardIcon();

	/// <summary>
	/// Shows the confirm button.
	/// </summary>
	void ShowConfirmButton();

	// to display card or icons
	void DisplayNext();

	// end this state
	void EndState();
    
	/// <summary>
	/// Runs the work of the current state once the state is entered.
	/// </summary>
	void EnterStateWork();
}
