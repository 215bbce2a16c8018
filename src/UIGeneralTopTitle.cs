using UnityEngine;

/// <summary>
/// The title bar on top of a page: the title, a left (back) and a right button, each shown only
/// with a text; the battle page's bar also has the four camp tabs, of which the tapped one is
/// selected.
/// </summary>
public class UIGeneralTopTitle : MonoBehaviour
{
	/// <summary>left is true for the left button.</summary>
	public delegate void BtnCallBack(bool left);

	public UILabel title;
	public GameObject leftButton;
	public UILabel leftBtnLabel;
	public GameObject rightButton;
	public BattlePageTag HanBtn, WeiBtn, SuBtn, WuBtn;

	BtnCallBack leftCallBack, rightCallBack;
	BtnCallBack[] tabCallBacks;

	public static UIGeneralTopTitle ShowTopTitle(GameObject parent, string titleText, string leftText = null, BtnCallBack left = null,
	                                             string rightText = null, BtnCallBack right = null) {
		return Show(parent, "UILocal/Prefabs/TopTitle", titleText, leftText, left, rightText, right);
	}

	/// <summary>The tabs are given in the order Wei, Shu, Wu, Han (camps 1, 2, 3, 0).</summary>
	public static UIGeneralTopTitle ShowCustomBattleTopTitle(GameObject parent, string prefabPath, string titleText, string leftText,
	                                                         BtnCallBack left, string[] tabCaptions, BtnCallBack[] tabCallBacks) {
		UIGeneralTopTitle top = Show(parent, prefabPath, titleText, leftText, left, null, null);
		BattlePageTag[] tabs = top.Tabs;
		for (int i = 0; i < tabs.Length; ++i) {
			tabs[i].Camp = (i + 1) % tabs.Length;
			tabs[i].label.text = tabCaptions[i];
		}
		top.tabCallBacks = tabCallBacks;
		return top;
	}

	static UIGeneralTopTitle Show(GameObject parent, string prefabPath, string titleText, string leftText, BtnCallBack left,
	                              string rightText, BtnCallBack right) {
		UIGeneralTopTitle top = NGUITools.AddChild(parent, Resources.Load(prefabPath) as GameObject).GetComponent<UIGeneralTopTitle>();
		top.title.text = titleText;
		top.leftCallBack = left;
		top.rightCallBack = right;
		top.leftBtnLabel.text = leftText ?? string.Empty;
		top.leftButton.SetActive(leftText != null);
		top.rightButton.transform.FindChild("Label").GetComponent<UILabel>().text = rightText ?? string.Empty;
		top.rightButton.SetActive(rightText != null);
		return top;
	}

	BattlePageTag[] Tabs {
		get { return new BattlePageTag[] { WeiBtn, SuBtn, WuBtn, HanBtn }; }
	}

	void OnLeftClicked() {
		if (leftCallBack != null) leftCallBack(true);
	}

	void OnRightClicked() {
		if (rightCallBack != null) rightCallBack(false);
	}

	void OnTabClicked(GameObject tab) {
		BattlePageTag[] tabs = Tabs;
		for (int i = 0; i < tabs.Length; ++i) {
			tabs[i].Selected = tabs[i].gameObject == tab;
			if (tabs[i].gameObject == tab && tabCallBacks != null) tabCallBacks[i](false);
		}
	}
}
