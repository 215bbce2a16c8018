using UnityEngine;
using Game;

/// <summary>
/// Helpers the screens share: string formatting, default cards and button set-up.
/// </summary>
public static class MainUIGeneral
{
	/// <summary>The sound of a button that agrees.</summary>
	public static string SoundAgree = "se_agree";
	/// <summary>The sound of a button that cancels or goes back.</summary>
	public static string SoundCancel = "se_cancel";
	/// <summary>The colours of titles and of the text under them.</summary>
	public static Color TitleColor = new Color(1f, 0.85f, 0.4f);
	public static Color ContentColor = Color.white;

	/// <summary>Turns the escaped line breaks of the string tables into line breaks.</summary>
	public static string FormatString(string text) {
		return text == null ? string.Empty : text.Replace("\\n", "\n");
	}

	public static string FormatString(int id) {
		return FormatString(CommonData.Instance.TranslatedString(id));
	}

	/// <summary>A level 1 card of the given card info that no player owns.</summary>
	public static Card GenerateDefaultCard(int infoID) {
		Card card = new Card();
		card.InfoID = infoID;
		return card;
	}

	/// <summary>As GenerateDefaultCard(infoID); at the card's highest level when maxLevel.</summary>
	public static Card GenerateDefaultCard(int infoID, bool maxLevel) {
		Card card = GenerateDefaultCard(infoID);
		if (maxLevel && card.Info != null) card.Level = card.Info.MaxLevel;
		return card;
	}

	/// <summary>The player's cards.</summary>
	public static System.Collections.Generic.List<Card> GetCardAlbumList() {
		return new System.Collections.Generic.List<Card>(GameApp.Instance.SelfData.CardAlbum.Values);
	}

	/// <summary>
	/// What the group's cards' normal skills that always hold (AllPass) add to the card, which is the
	/// skill's target or not as each skill says.
	/// </summary>
	public static CardDataUpgrade CaculateGroupCardUpgrade(Card card, System.Collections.Generic.List<Card> group) {
		CardDataUpgrade upgrade = new CardDataUpgrade();
		foreach (Card member in group) {
			SkillLvInfo skill = member != null ? member.GetSkillLevelInfo((int)CardInfo.SkillType.Normal) : null;
			if (skill != null && skill.m_Codition[0] == (int)SkillLvInfo.CoditionType.AllPass)
				upgrade.Add(card.CaculateSkillUpdrade(skill, SkillLvInfo.CoditionType.AllPass));
		}
		return upgrade;
	}

	/// <summary>
	/// The cards as card buttons under parent, ten a page, with the value of the player's card sort;
	/// each button is named by its card's id, and a tap on one hands the button to clicked.
	/// isLockShow shows the locked cards' lock marks.
	/// </summary>
	public static TouchScrollPanel ShowCardList(GameObject parent, System.Collections.Generic.List<Card> cards, bool isLockShow, TouchScrollPanel.BtnClicked clicked) {
		TouchScrollPanel.Properties props = new TouchScrollPanel.Properties();
		props.itemPrefab = Resources.Load("UILocal/Prefabs/CardButton") as GameObject;
		props.itemsPerPage = 10;
		props.Data = cards.ToArray();
		props.layoutCallback = (items) => {
			for (int i = 0; i < items.Length; ++i) items[i].transform.localPosition = new Vector3(-360f + 180f * (i % 5), 100f - 200f * (i / 5), 0f);
		};
		props.makeItemCallback = (item, data, callbackAdapter) => {
			Card card = data as Card;
			NGUITools.SetActive(item, card != null);
			if (card == null) return;
			item.name = card.ID;
			item.GetComponent<CardButton>().ShowCardButton(new CardButton.Property { card = card, isLockShow = isLockShow, sortType = Main.Instance.CardSort });
			if (item.GetComponent<UIButtonMessage>() == null)
				AddUIButtonMessage(item, item.transform.parent.gameObject, callbackAdapter, UIButtonMessage.Trigger.OnClick);
		};
		props.btnClickedCallback = clicked;
		props.pageIdxLabelPrefab = Resources.Load("UILocal/Prefabs/SimpleLabel") as GameObject;
		props.pageIdxPosition = new Vector3(0f, -300f, -1f);
		return TouchScrollPanel.CreatePanel(parent, Resources.Load("UILocal/Prefabs/SimpleScrollPanel") as GameObject, props);
	}

	/// <summary>Tells that the silver coins do not reach the cost; OK goes to buy some (onBuy).</summary>
	public static UIMessageBox ShowNotEnoughMoney(GameObject parent, int cost, System.Action onBuy) {
		UIMessageBoxInfo info = new UIMessageBoxInfo();
		info.title = FormatString(5009103);
		info.infomation = string.Format(FormatString(5009104), cost);
		info.okString = FormatString(5000014);
		info.cancelBtnstring = FormatString(5000011);
		return UIMessageBox.Show(info, parent, onBuy, null);
	}

	public static void AddUIButtonMessage(GameObject button, GameObject target, string functionName, UIButtonMessage.Trigger trigger) {
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		message.trigger = trigger;
	}

	public static void AddCourseButton(GameObject button, string group, string id) {
		CourseButton course = button.AddComponent<CourseButton>();
		course.group = group;
		course.id = id;
	}

	public static void AddUIButtonSoundPlayer(GameObject button, string sound) {
		button.AddComponent<UIButtonSoundPlayer>().sound = sound;
	}

	public static void AddDoubleClickPreventer(GameObject button) {
		button.AddComponent<DoubleClickPreventer>();
	}
}

/// <summary>Plays its sound when the button is tapped.</summary>
public class UIButtonSoundPlayer : MonoBehaviour
{
	public string sound;

	void OnClick() {
		GameAudioManager.PlaySound(sound);
	}
}

/// <summary>
/// After a tap, turns the button's messages off for a moment, so a second tap does not run the
/// button's work twice.
/// </summary>
public class DoubleClickPreventer : MonoBehaviour
{
	public float interval = 0.5f;

	void OnClick() {
		foreach (UIButtonMessage message in GetComponents<UIButtonMessage>()) message.enabled = false;
		CancelInvoke("Release");
		Invoke("Release", interval);
	}

	void Release() {
		foreach (UIButtonMessage message in GetComponents<UIButtonMessage>()) message.enabled = true;
	}
}
