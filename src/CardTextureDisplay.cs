using Game;
using UnityEngine;

/// <summary>
/// Shows drawn cards over the screen, side by side, each by its name. A tap on the screen leaves: the
/// display goes and OnScreenClick gets it. While it shows, the bottom buttons show as bootomBtnState says.
/// </summary>
public class CardTextureDisplay : UIPageControl
{
	public enum DisplayType
	{
		MultiGacha,
	}

	public class Properties
	{
		public Card[] card;
		public UIPageEventHandler OnScreenClick;
		public DisplayType type;
		public bool bootomBtnState;
	}

	public GameObject cardPrefab;
	public float cardSpacing = 120;
	Properties properties;

	public static CardTextureDisplay Show(GameObject parent, Vector3 position, Properties properties) {
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/CardTextureDisplay") as GameObject);
		go.transform.localPosition = position;
		CardTextureDisplay display = go.GetComponent<CardTextureDisplay>();
		display.properties = properties;
		Main.Instance.HideBottomButtons(!properties.bootomBtnState);
		for (int i = 0; i < properties.card.Length; i++) {
			GameObject card = NGUITools.AddChild(go, display.cardPrefab);
			card.name = "Card" + (i + 1);
			card.transform.localPosition = new Vector3((i - (properties.card.Length - 1) / 2f) * display.cardSpacing, 0, -1);
			card.GetComponentInChildren<UILabel>().text = CardName(properties.card[i]);
		}
		return display;
	}

	/// <summary>The name a card is shown by.</summary>
	public static string CardName(Card card) {
		return card.Info.Name;
	}

	void OnClick() {
		LeaveFunction(properties.OnScreenClick);
	}
}
