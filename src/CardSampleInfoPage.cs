using UnityEngine;
using Game;

/// <summary>
/// A card picked from a list: its button, name and stats, with OK and cancel. Either button closes
/// the page and then runs its handler with the page.
/// </summary>
public class CardSampleInfoPage : UIPageControl
{
	public GameObject cardButtonPrefab;
	public UILabel nameLabel;
	public UILabel valueLabel;
	public UILabel infoLabel;

	private UIPageEventHandler onOK;
	private UIPageEventHandler onCancel;

	public UIPageEventHandler OnOKFunction
	{
		set { onOK = value; }
	}

	public UIPageEventHandler OnCancelFunction
	{
		set { onCancel = value; }
	}

	/// <summary>info is shown under the stats.</summary>
	public void ShowCardSamplePage(Card card, string info)
	{
		CardButton.Property prop = new CardButton.Property();
		prop.card = card;
		NGUITools.AddChild(gameObject, cardButtonPrefab).GetComponent<CardButton>().ShowCardButton(prop);
		nameLabel.text = card.Info.Name;
		valueLabel.text = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueHealth), card.HealthPoint) + " "
			+ string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueAttack), card.AttackValue) + " "
			+ string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueSkill), card.SKillPoint) + " "
			+ string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueInt), card.IntPoint);
		infoLabel.text = info;
	}

	void OnOKClicked(GameObject btn)
	{
		LeaveFunction(onOK);
	}

	void OnCancelClicked(GameObject btn)
	{
		LeaveFunction(onCancel);
	}
}
