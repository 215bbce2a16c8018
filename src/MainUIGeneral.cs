using UnityEngine;
using Game;

/// <summary>
/// Helpers the screens share: string formatting, default cards and button set-up.
/// </summary>
public static class MainUIGeneral
{
	/// <summary>The sound of a button that agrees.</summary>
	public static string SoundAgree = "se_agree";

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
