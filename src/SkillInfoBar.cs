using UnityEngine;
using Game;

/// <summary>
/// Shows one skill of a card: its name, level and what it does. With no card, or no skill in that
/// slot, the bar is blank.
/// </summary>
public class SkillInfoBar : MonoBehaviour
{
	public GameObject skillName;
	public GameObject skillLV;
	public GameObject skillDesc;

	/// <summary>skillIndex is the card's skill slot (CardInfo.SkillType).</summary>
	public void ShowSkillInfomation(Card card, int skillIndex)
	{
		SkillLvInfo skill = card != null ? card.GetSkillLevelInfo(skillIndex) : null;
		skillName.GetComponent<UILabel>().text = skill != null ? skill.m_Name : string.Empty;
		skillLV.GetComponent<UILabel>().text = skill != null ? CommonData.Instance.TranslatedString(5000071) + skill.m_Level : string.Empty;
		skillDesc.GetComponent<UILabel>().text = skill != null ? skill.m_Description : string.Empty;
	}
}
