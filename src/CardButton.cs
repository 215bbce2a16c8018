using UnityEngine;
using Game;

/// <summary>
/// A button that shows a card, or a picture where it stands for something else (coins, points).
/// </summary>
public class CardButton : MonoBehaviour
{
	/// <summary>What a card button shows: the card, or displayPic when there is no card.</summary>
	public class Property
	{
		public Card card;
		public string displayPic = string.Empty;
		public CardEnable enableState;
		public bool isUsing;
		/// <summary>The card's value that the bottom label shows.</summary>
		public SortType sortType = SortType.LV;
		/// <summary>Whether a locked card shows the lock mark.</summary>
		public bool isLockShow;
		public bool isBottomShow = true;
	}

	/// <summary>The assets the card buttons load.</summary>
	public static readonly ABAssetModel AssetModel = new ABAssetModel();

	// ---- a card with its state: the arena team, the card selector, the rewards ----

	public UISprite face;
	public UILabel nameLabel;
	public UILabel bottomLabel;
	public UITweener bottomTween;
	public GameObject usingMark;
	public GameObject disableMark;

	Property property;

	/// <summary>The card's picture and name (or displayPic), its sortType value below, and whether it is in use or disabled.</summary>
	public void ShowCardButton(Property p) {
		property = p;
		Card card = p.card;
		face.spriteName = card != null ? "card_" + card.InfoID : p.displayPic;
		nameLabel.text = card != null ? card.Info.Name : string.Empty;
		bottomLabel.text = card != null && p.isBottomShow ? SortValue(card, p.sortType).ToString() : string.Empty;
		NGUITools.SetActive(usingMark, p.isUsing);
		NGUITools.SetActive(disableMark, p.enableState == CardEnable.Disable);
		NGUITools.SetActive(lockMark, p.isLockShow && card != null && card.IsLock);
	}

	static int SortValue(Card card, SortType type) {
		switch (type) {
			case SortType.HP: return card.HealthPoint;
			case SortType.SP: return card.SKillPoint;
			case SortType.STR: return card.AttackValue;
			case SortType.INT: return card.IntPoint;
			case SortType.Rank: return card.Info.Rank;
		}
		return card.Level;
	}

	/// <summary>As a team slot: an empty slot shows the empty-slot picture.</summary>
	public void DisplayEquiCard() {
		if (property.card == null) face.spriteName = "card_slot_empty";
	}

	/// <summary>Shows an amount in the bottom label.</summary>
	public void SetBottomNumber(int number) {
		bottomLabel.text = "x" + number;
	}

	/// <summary>Whether the bottom label blinks.</summary>
	public bool BottomTweenEnabled {
		set { bottomTween.enabled = value; }
	}

	/// <summary>Shows the store's item icon in place of a card.</summary>
	public void ShowISPIconButton() {
		face.spriteName = "ISP_icon";
	}

	// ---- the card pages' buttons ----

	public GameObject lockMark;
	public GameObject surpassPoints;

	/// <summary>
	/// Shows the card's picture, or displayPic when one is given, without the labels; the lock mark
	/// when isLockShow and the card is locked.
	/// </summary>
	public void ShowNonLabelButton(Card card, string displayPic, bool isLockShow) {
		face.spriteName = !string.IsNullOrEmpty(displayPic) ? displayPic : card != null ? "card_" + card.InfoID : string.Empty;
		NGUITools.SetActive(lockMark, isLockShow && card != null && card.IsLock);
	}

	/// <summary>A button that is off takes no taps: its collider is off.</summary>
	public bool isEnabled {
		get { return GetComponent<Collider>().enabled; }
		set { GetComponent<Collider>().enabled = value; }
	}

	public void EnableSurpassPoint(bool enable) {
		NGUITools.SetActive(surpassPoints, enable);
	}
}
