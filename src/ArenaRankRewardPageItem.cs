/*
 * Fills one rank reward entry. Awake hides every card button and sets a placeholder label;
 * SetupCardBtn then shows all buttons, gives each the reward at the same position in the Data, and
 * writes the rank label as either one rank or a range.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Game;

public class ArenaRankRewardPageItem : MonoBehaviour 
{
	[SerializeField]
	CardButton[] btnList;
	
	[SerializeField]
	UILabel rankLabel;
	
	void Awake()
	{
		int i;
		for (i = 0;i < btnList.Length;++i)
		{
			NGUITools.SetActive(btnList[i].gameObject,false);
		}
		rankLabel.text = CommonData.Instance.TranslatedString(5001573);
	}
	
	void SetupReward(CardButton _cardBtn, PVPReward _reward, StringBuilder stringBuilder)
	{
		// Rewards of kind None only log a warning, and their button keeps whatever state it
		// already had.
		if (_reward.attchmentKind == AttachmentKind.None)
		{
			Debug.LogWarning("Reward Kind :" + _reward.attchmentKind.ToString() + ", Please Check Your Reward Table");
			return;
		}
		
		CardButton.Property prop = Main.Instance.GenerateMailAttatchmentProp(_reward.attchmentKind, _reward.attchmentID, _reward.attchmentAmount);
		prop.isBottomShow = false;
		int formatID = 5001574;
		// Indexed by the kind's integer value, so only kinds 0 to 5 have an entry, and index 1
		// uses the card's name when the property carries a card.
		string[] rewardTypes = new string[]
		{
			string.Empty,
			prop.card != null ? prop.card.Info.Name : string.Empty,
			CommonData.Instance.TranslatedString(3),
			CommonData.Instance.TranslatedString(4),
			CommonData.Instance.TranslatedString(5),
			CommonData.Instance.TranslatedString(32)
		};
		stringBuilder.Append(string.Format(MainUIGeneral.FormatString(formatID), rewardTypes[(int)_reward.attchmentKind], _reward.attchmentAmount));
		_cardBtn.ShowCardButton(prop);
		_cardBtn.SetBottomNumber(_reward.attchmentAmount);
		_cardBtn.BottomTweenEnabled = false;
	}
	
	public void SetupCardBtn(ArenaRankRewardPage.Data data)
	{
		List<PVPReward> rewardList = data.rewards;
		StringBuilder stringBuilder = new StringBuilder();
		int i;
		CardButton.Property prop = new CardButton.Property();
		for(i = 0;i < btnList.Length;++i)
		{
			NGUITools.SetActive(btnList[i].gameObject,true);
			// Buttons past the last reward are shown with an empty property instead of being
			// hidden.
			if (i >= rewardList.Count)
			{
				btnList[i].ShowCardButton(prop);
				continue;
			}
			
			SetupReward(btnList[i], rewardList[i], stringBuilder);
		}
		
		// Equal bounds print a single rank with format 5001571; otherwise format 5001572 prints
		// both start and end.
		if (data.start == data.end)
		{
			rankLabel.text = string.Format(MainUIGeneral.FormatString(5001571),data.start);
		}else
		{
			rankLabel.text = string.Format(MainUIGeneral.FormatString(5001572),data.start,data.end);
		}
	}
}
