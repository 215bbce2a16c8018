using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The feeding page: the first card tapped is the card to increase (IncreaseCard; a tap on it
/// again drops it), the next ones are fed to it (FeedCard, up to Common.MaxFeedCardNum, neither
/// locked nor in a card group). It shows the cost and the experience gained; feeding goes through
/// the server. Short of silver coins, the player may go to the money store; the gold button leads
/// to the gold store.
/// </summary>
public class FeedCardManager : MonoBehaviour
{
	public delegate void PageDelegate();

	public PageDelegate OnBackFn;
	public PageDelegate OnEnterStoreFn;
	public PageDelegate OnEnterGoldStoreFn;
	public GameObject cardList;
	public CardButton target;
	public UILabel targetLabel;
	public UILabel costLabel;
	public UILabel expLabel;

	Card increaseCard;
	List<Card> feedCard = new List<Card>();
	TouchScrollPanel panel;

	public Card IncreaseCard {
		get { return increaseCard; }
		set {
			increaseCard = value;
			ShowFeed();
		}
	}

	public List<Card> FeedCard {
		get { return feedCard; }
		set {
			feedCard = value;
			ShowFeed();
		}
	}

	void Start() {
		panel = MainUIGeneral.ShowCardList(cardList, MainUIGeneral.GetCardAlbumList(), true, OnCardClick);
		ShowFeed();
	}

	int Cost {
		get {
			int cost = 0;
			foreach (Card card in feedCard) cost += card.Info.FeedCost;
			return cost;
		}
	}

	void ShowFeed() {
		if (target == null) return;
		int exp = 0;
		foreach (Card card in feedCard) exp += card.Info.FeedExp;
		target.ShowNonLabelButton(increaseCard, string.Empty, false);
		targetLabel.text = increaseCard == null ? string.Empty
			: increaseCard.Info.Name + " " + string.Format(MainUIGeneral.FormatString(5000216), increaseCard.Level, increaseCard.MaxLV);
		costLabel.text = string.Format(MainUIGeneral.FormatString(5009105), Cost);
		expLabel.text = string.Format(MainUIGeneral.FormatString(5009107), exp);
	}

	void OnCardClick(GameObject button) {
		PlayerData self = GameApp.Instance.SelfData;
		Card card = self.CardAlbum[button.name];
		if (increaseCard == null) {
			increaseCard = card;
		} else if (card == increaseCard) {
			increaseCard = null;
			feedCard.Clear();
		} else if (feedCard.Contains(card)) {
			feedCard.Remove(card);
		} else {
			if (!card.IsLock && !self.IsCardInGroup(card.ID) && feedCard.Count < Common.MaxFeedCardNum) feedCard.Add(card);
		}
		ShowFeed();
	}

	void OnFeedClick() {
		if (increaseCard == null || feedCard.Count == 0) return;
		if (GameApp.Instance.SelfData.SilverCoin < Cost) {
			MainUIGeneral.ShowNotEnoughMoney(gameObject, Cost, () => OnEnterStoreFn());
			return;
		}
		List<string> ids = new List<string>();
		foreach (Card card in feedCard) ids.Add(card.ID);
		GameApp.Instance.MsgHandler.FeedCard(increaseCard.ID, ids, (msg) => {
			if (msg.ErrorCode != ErrorCode.OK) return;
			feedCard = new List<Card>();
			IncreaseCard = GameApp.Instance.SelfData.CardAlbum[increaseCard.ID];
			panel.Data = MainUIGeneral.GetCardAlbumList().ToArray();
			Main.Instance.RefreshUserInfo();
		});
	}

	void OnGoldClick() {
		OnEnterGoldStoreFn();
	}

	void OnBackClick() {
		OnBackFn();
	}
}
