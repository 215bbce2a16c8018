using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The result of a won level, as the main scene keeps it after the battle: the level, the money
/// and the cards dropped, the experience and level gained, then the confirm button, which leaves.
/// </summary>
public class BattleResultManager : MonoBehaviour, BattleResultState
{
	public delegate void PageLeave();

	public PageLeave OnPageLeaveFunction;

	public UILabel titleLabel;
	public UILabel levelLabel;
	public UILabel rewardLabel;
	public UILabel lvUpLabel;
	public UILabel cardsLabel;
	public GameObject confirmButton;

	int state;

	void Start() {
		EnterStateWork();
	}

	public void EnterStateWork() {
		state = 0;
		confirmButton.SetActive(false);
		ShowStartBattleResult();
	}

	/// <summary>Each step shows its part and goes on to the next, up to the confirm button.</summary>
	public void DisplayNext() {
		switch (++state) {
			case 1: ShowLevelInfo(); break;
			case 2: ShowRewardInfo(); break;
			case 3: ShowLVUpInfo(); break;
			case 4: ShowRewardIcon(); break;
			case 5: ShowConfirmButton(); break;
		}
	}

	public void ShowStartBattleResult() {
		titleLabel.text = MainUIGeneral.FormatString(5100011);
		DisplayNext();
	}

	public void ShowLevelInfo() {
		Instance instance = CrossSceneDataModel.Instance.objectTable["BattleInstance"] as Instance;
		LevelInfo level = instance == null ? null : CommonData.Instance.LevelTable.FindLevelInfo(instance.m_InfoID);
		levelLabel.text = level == null ? string.Empty : level.Name;
		DisplayNext();
	}

	public void ShowRewardInfo() {
		int money;
		CrossSceneDataModel.Instance.intTable.TryGetValue("BattleDropMoney", out money);
		rewardLabel.text = string.Format(MainUIGeneral.FormatString(5100012), money);
		DisplayNext();
	}

	public void ShowLVUpInfo() {
		PlayerData self = GameApp.Instance.SelfData;
		int before;
		CrossSceneDataModel.Instance.intTable.TryGetValue("bfLeaveBattleLV", out before);
		lvUpLabel.text = self.Level > before ? string.Format(MainUIGeneral.FormatString(5100013), self.Level) : string.Empty;
		DisplayNext();
	}

	public void ShowRewardIcon() {
		object cards;
		CrossSceneDataModel.Instance.objectTable.TryGetValue("BattleDropCards", out cards);
		List<Card> list = cards as List<Card>;
		cardsLabel.text = string.Format(MainUIGeneral.FormatString(5100014), list == null ? 0 : list.Count);
		DisplayNext();
	}

	public void ShowConfirmButton() {
		confirmButton.SetActive(true);
	}

	/// <summary>The confirm button leaves the result.</summary>
	public void EndState() {
		if (OnPageLeaveFunction != null) OnPageLeaveFunction();
	}
}
