using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card menu: each menu button calls the MenuBtnFunction of its index (edit the deck, feed,
/// rank up, the card bag, sell), and the group button picks the card group the deck editor opens.
/// </summary>
public class CardMenuManager : MonoBehaviour
{
	public delegate void MenuBtnDelegate();

	public List<MenuBtnDelegate> MenuBtnFunction;

	/// <summary>The menu buttons, in the order of MenuBtnFunction; their messages come to OnMenuClick.</summary>
	public List<GameObject> menuButtons;
	public CardMenu menu;
	public UILabel groupLabel;

	int currentGroup;

	/// <summary>The level card group chosen (the arena's is edited from the arena).</summary>
	public int CurrentGroup {
		get { return currentGroup; }
	}

	/// <summary>The menu shown, or null.</summary>
	public GameObject CurrentMenu {
		get { return menu != null ? menu.gameObject : null; }
	}

	void Awake() {
		currentGroup = Game.GameApp.Instance.SelfData.CurrentGroupID % Game.Common.MaxLevelCardGroupNum;
		ShowGroup();
	}

	void OnMenuClick(GameObject button) {
		int index = menuButtons.IndexOf(button);
		if (MenuBtnFunction != null && index >= 0 && index < MenuBtnFunction.Count) MenuBtnFunction[index]();
	}

	void OnGroupClick() {
		currentGroup = (currentGroup + 1) % Game.Common.MaxLevelCardGroupNum;
		ShowGroup();
	}

	void ShowGroup() {
		groupLabel.text = string.Format(MainUIGeneral.FormatString(5009101), currentGroup + 1);
	}
}
