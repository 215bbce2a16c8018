using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The deck editor: the group's slots (three generals, then four equipments) and the album's
/// cards. A tap on a slot picks it (a tap on the picked slot empties it, the leader's aside); a tap
/// on a card of the slot's type puts it there. Leaving saves a changed group with FormCardGroup.
/// In arena mode the arena's group is edited and the current group stays.
/// </summary>
public class EditGroupManager : MonoBehaviour
{
	public delegate void LeaveFinishDelegate();

	public LeaveFinishDelegate OnEditGroupLeaveFinish;
	public bool arena;
	public List<CardButton> slots;
	public GameObject cardList;
	public UILabel groupLabel;

	int currentGroup;
	List<string> group;
	int picked;
	bool changed;

	public int CurrentGroup {
		set { currentGroup = value; }
	}

	void Start() {
		group = new List<string>(GameApp.Instance.SelfData.AllCardGroupList[currentGroup]);
		groupLabel.text = arena ? MainUIGeneral.FormatString(5009102) : string.Format(MainUIGeneral.FormatString(5009101), currentGroup + 1);
		for (int i = 0; i < slots.Count; ++i)
			MainUIGeneral.AddUIButtonMessage(slots[i].gameObject, gameObject, "OnSlotClick", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.ShowCardList(cardList, MainUIGeneral.GetCardAlbumList(), false, OnCardClick);
		ShowSlots();
	}

	void ShowSlots() {
		for (int i = 0; i < slots.Count; ++i) {
			Card card;
			GameApp.Instance.SelfData.CardAlbum.TryGetValue(group[i], out card);
			slots[i].ShowNonLabelButton(card, string.Empty, false);
		}
	}

	void OnSlotClick(GameObject button) {
		int slot = slots.IndexOf(button.GetComponent<CardButton>());
		if (slot == picked && slot != 0 && group[slot] != string.Empty) {
			group[slot] = string.Empty;
			changed = true;
			ShowSlots();
		}
		picked = slot;
	}

	void OnCardClick(GameObject button) {
		Card card = GameApp.Instance.SelfData.CardAlbum[button.name];
		CardType type = picked < Common.MaxGeneralCardNum ? CardType.General : CardType.Equipment;
		if (card.Info.Type != type || group.Contains(card.ID)) return;
		group[picked] = card.ID;
		changed = true;
		ShowSlots();
	}

	void OnBackClick() {
		if (!changed) {
			Leave(null);
			return;
		}
		PlayerData self = GameApp.Instance.SelfData;
		self.AllCardGroupList[currentGroup] = group;
		if (!arena) self.CurrentGroupID = currentGroup;
		Dictionary<int, List<string>> groups = new Dictionary<int, List<string>>();
		groups[currentGroup] = group;
		GameApp.Instance.MsgHandler.Listener.OnFormCardGroup = Leave;
		GameApp.Instance.MsgHandler.FormCardGroup(self.CurrentGroupID, groups);
	}

	void Leave(WebMsg msg) {
		if (OnEditGroupLeaveFinish != null) OnEditGroupLeaveFinish();
	}
}
