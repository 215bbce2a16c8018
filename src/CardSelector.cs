using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// Picks a card of the album. Every album card is shown: those the caller's enable list disables
/// cannot be picked, and those in use are marked. A pick, back, and remove (when the caller allows
/// it) are handed to the caller, which closes the selector with LeaveFunction.
/// </summary>
public class CardSelector : UIPageControl
{
	public delegate void SelectorEvent(CardSelector selector);
	public delegate void CardSelectEvent(Card card, UILabel bottomLeft, UILabel bottomRight);
	public delegate Dictionary<string, CardEnable> EnableListEvent(List<Card> cardOnSelect, Dictionary<string, CardEnable> enableCardList);

	public class SingleProperties
	{
		public string titleStr = string.Empty;
		public List<Card> cardsInUsing = new List<Card>();
		public SelectorEvent OnBackFN;
		public bool hasRemove;
		public SelectorEvent OnCardRemove;
		public CardSelectEvent OnCardSelect;
		/// <summary>Given the cards shown and the selector's own enable list, returns the enable list to use.</summary>
		public EnableListEvent GetEnableListFN;
	}

	const int cardsPerRow = 5;

	public UILabel titleLabel;
	public GameObject removeButton;
	public GameObject cardGrid;
	public GameObject cardButtonPrefab;
	/// <summary>Handed to OnCardSelect for the caller to fill.</summary>
	public UILabel bottomLeft;
	public UILabel bottomRight;

	private SingleProperties properties;
	private readonly Dictionary<GameObject, Card> cardOfButton = new Dictionary<GameObject, Card>();

	public static CardSelector Show(GameObject parent, Vector3 pos, SingleProperties p)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/CardSelector") as GameObject);
		go.transform.localPosition = pos;
		CardSelector selector = go.GetComponent<CardSelector>();
		selector.Setup(p);
		return selector;
	}

	void Setup(SingleProperties p)
	{
		properties = p;
		titleLabel.text = p.titleStr;
		NGUITools.SetActive(removeButton, p.hasRemove);

		List<Card> album = MainUIGeneral.GetCardAlbumList();
		Dictionary<string, CardEnable> enableList = new Dictionary<string, CardEnable>();
		if (p.GetEnableListFN != null)
			enableList = p.GetEnableListFN(album, enableList);

		for (int i = 0; i < album.Count; ++i)
		{
			Card card = album[i];
			GameObject btn = NGUITools.AddChild(cardGrid, cardButtonPrefab);
			btn.name = "Card" + i;
			btn.transform.localPosition = new Vector3(125f * (i % cardsPerRow - 2), -160f * (i / cardsPerRow), 0f);

			CardButton.Property prop = new CardButton.Property();
			prop.card = card;
			CardEnable state;
			prop.enableState = enableList.TryGetValue(card.ID, out state) ? state : CardEnable.Normal;
			prop.isUsing = p.cardsInUsing.Contains(card);
			prop.sortType = SortType.Rank;
			btn.GetComponent<CardButton>().ShowCardButton(prop);

			if (prop.enableState != CardEnable.Disable)
			{
				cardOfButton[btn] = card;
				MainUIGeneral.AddUIButtonMessage(btn, gameObject, "OnCardClicked", UIButtonMessage.Trigger.OnClick);
				MainUIGeneral.AddUIButtonSoundPlayer(btn, MainUIGeneral.SoundAgree);
			}
		}
	}

	void OnCardClicked(GameObject btn)
	{
		if (properties.OnCardSelect != null)
			properties.OnCardSelect(cardOfButton[btn], bottomLeft, bottomRight);
	}

	void OnBackClicked(GameObject btn)
	{
		if (properties.OnBackFN != null)
			properties.OnBackFN(this);
	}

	void OnRemoveClicked(GameObject btn)
	{
		if (properties.OnCardRemove != null)
			properties.OnCardRemove(this);
	}
}
