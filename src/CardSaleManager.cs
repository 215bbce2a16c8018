using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The sale page: the album's cards that are neither locked nor in a card group. A tap picks or
/// drops a card (up to Common.MaxSaleCardNum); selling them through the server credits their price.
/// </summary>
public class CardSaleManager : MonoBehaviour
{
	public delegate void PageLeaveDelegate();

	public PageLeaveDelegate OnCardSalePageLeave;
	public GameObject cardList;
	public UILabel priceLabel;

	readonly List<Card> picked = new List<Card>();
	TouchScrollPanel panel;

	void Start() {
		panel = MainUIGeneral.ShowCardList(cardList, Offered(), false, OnCardClick);
		ShowPrice();
	}

	static List<Card> Offered() {
		PlayerData self = GameApp.Instance.SelfData;
		List<Card> cards = new List<Card>();
		foreach (Card card in self.CardAlbum.Values) {
			if (!card.IsLock && !self.IsCardInGroup(card.ID)) cards.Add(card);
		}
		return cards;
	}

	void ShowPrice() {
		int price = 0;
		foreach (Card card in picked) price += card.Info.Price;
		priceLabel.text = string.Format(MainUIGeneral.FormatString(5009106), picked.Count, price);
	}

	void OnCardClick(GameObject button) {
		Card card = GameApp.Instance.SelfData.CardAlbum[button.name];
		if (picked.Contains(card)) picked.Remove(card);
		else if (picked.Count < Common.MaxSaleCardNum) picked.Add(card);
		ShowPrice();
	}

	void OnSellClick() {
		if (picked.Count == 0) return;
		List<string> ids = new List<string>();
		foreach (Card card in picked) ids.Add(card.ID);
		GameApp.Instance.MsgHandler.SellCard(ids, (msg) => {
			if (msg.ErrorCode != ErrorCode.OK) return;
			picked.Clear();
			panel.Data = Offered().ToArray();
			ShowPrice();
			Main.Instance.RefreshUserInfo();
		});
	}

	void OnBackClick() {
		OnCardSalePageLeave();
	}
}
