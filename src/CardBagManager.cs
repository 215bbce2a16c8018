using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The card bag: the album, where a tap on a card locks or unlocks it. The changes are kept in
/// m_CardIDList and m_CardValueList (the card's lock now) for the page to send when it closes.
/// </summary>
public class CardBagManager : MonoBehaviour
{
	public delegate void PageLeaveDelegate();

	public PageLeaveDelegate OnPageLeaveFunction;
	public List<string> m_CardIDList = new List<string>();
	public List<bool> m_CardValueList = new List<bool>();
	public GameObject cardList;

	TouchScrollPanel panel;

	void Start() {
		panel = MainUIGeneral.ShowCardList(cardList, MainUIGeneral.GetCardAlbumList(), true, OnCardClick);
	}

	void OnCardClick(GameObject button) {
		Card card = GameApp.Instance.SelfData.CardAlbum[button.name];
		card.IsLock = !card.IsLock;
		int index = m_CardIDList.IndexOf(card.ID);
		if (index < 0) {
			m_CardIDList.Add(card.ID);
			m_CardValueList.Add(card.IsLock);
		} else {
			m_CardValueList[index] = card.IsLock;
		}
		panel.Data = panel.Data;
	}

	void OnBackClick() {
		if (OnPageLeaveFunction != null) OnPageLeaveFunction();
	}
}
