/*
 * Lists the album cards that have a rank-up entry, shows the picked card beside the card it
 * becomes and the silver-coin cost, and asks the server to rank it up. Setting CardOnRankUp
 * redraws the target and next buttons and the info and cost labels; Start builds the list and
 * draws once. After a successful rank-up the card is read again from the album, the list is
 * rebuilt and the user info refreshed. Going to a store or leaving runs the delegates the caller
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The rank-up page: the album's cards that have a rank-up; the card picked (CardOnRankUp), the
/// card it becomes and the cost. Ranking up goes through the server; short of silver coins, the
/// player may go to the money store. The gold button leads to the gold store.
/// </summary>
public class CardRankUpManager : MonoBehaviour
{
	public delegate void ManagerDelegate(CardRankUpManager manager);

	public ManagerDelegate OnCardRankUpLeave;
	public ManagerDelegate OnEnterStoreFn;
	public ManagerDelegate OnEnterGoldStoreFn;
	public GameObject cardList;
	public CardButton target;
	public CardButton next;
	public UILabel infoLabel;
	public UILabel costLabel;

	Card cardOnRankUp;
	TouchScrollPanel panel;

	public Card CardOnRankUp {
		get { return cardOnRankUp; }
		set {
			cardOnRankUp = value;
			ShowCard();
		}
	}

	void Start() {
		panel = MainUIGeneral.ShowCardList(cardList, Candidates(), false, OnCardClick);
		ShowCard();
	}

	/// <summary>
	/// Rebuilt after each rank-up, so the list follows the album as it is then.
	/// </summary>
	static List<Card> Candidates() {
		List<Card> cards = new List<Card>();
		foreach (Card card in GameApp.Instance.SelfData.CardAlbum.Values)
			if (CommonData.Instance.RankupDataTable.GetFirstRankupData(card.InfoID) != null) cards.Add(card);
		return cards;
	}

	RankupData Rankup {
		get { return cardOnRankUp == null ? null : CommonData.Instance.RankupDataTable.GetFirstRankupData(cardOnRankUp.InfoID); }
	}

	void ShowCard() {
		// The setter can run before the views are assigned; until then there is nothing to draw.
		if (target == null) return;
		RankupData rankup = Rankup;
		target.ShowNonLabelButton(cardOnRankUp, string.Empty, false);
		next.ShowNonLabelButton(rankup == null ? null : MainUIGeneral.GenerateDefaultCard(rankup.m_NextRankInfoID), string.Empty, false);
		infoLabel.text = cardOnRankUp == null ? string.Empty : cardOnRankUp.Info.Name + (rankup == null ? string.Empty : " > " + CommonData.Instance.CardInfoTable[rankup.m_NextRankInfoID].Name);
		costLabel.text = rankup == null ? string.Empty : string.Format(MainUIGeneral.FormatString(5009105), rankup.m_Cost);
	}

	void OnCardClick(GameObject button) {
		CardOnRankUp = GameApp.Instance.SelfData.CardAlbum[button.name];
	}

	void OnRankUpClick() {
		RankupData rankup = Rankup;
		if (rankup == null) return;
		// When short of coins, no request is sent; the prompt can open the money store through
		// OnEnterStoreFn.
		if (GameApp.Instance.SelfData.SilverCoin < rankup.m_Cost) {
			MainUIGeneral.ShowNotEnoughMoney(gameObject, rankup.m_Cost, () => OnEnterStoreFn(this));
			return;
		}
		GameApp.Instance.MsgHandler.RankupCard(cardOnRankUp.ID, (msg) => {
			// On an error the page stays as it was.
			if (msg.ErrorCode != ErrorCode.OK) return;
			// Reads the card again by its ID, so the page shows the album's entry after the
			// rank-up.
			CardOnRankUp = GameApp.Instance.SelfData.CardAlbum[cardOnRankUp.ID];
			panel.Data = Candidates().ToArray();
			Main.Instance.RefreshUserInfo();
		});
	}

	void OnGoldClick() {
		OnEnterGoldStoreFn(this);
	}

	void OnBackClick() {
		OnCardRankUpLeave(this);
	}
}
