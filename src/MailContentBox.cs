/*
 * Shows one mail as a popup with a title, its content and up to three labelled buttons, each tied
 * to a caller-supplied callback. Show instantiates the prefab, positions it and calls Initialize,
 * which labels or hides the buttons, stores the callbacks and fills in the text. Start then wires
 * each button's click to OnButtonClick, which maps the clicked button's position in btns to the
 * callback at that same position.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using System;

public class MailContentBox : MonoBehaviour {
	private Mail _mailItem; 
	public UILabel titleLabel;
	public UILabel contentLabel;
	public List<UIImageButton> btns;
	private string catagory = "MailContentBox";
	private string[] names = {"Left", "Center", "Right"};
	/// <summary>
	/// Appended after the sender's name to form the title.
	/// </summary>
	string titleStr = CommonData.Instance.TranslatedString(5000811);

	public static MailContentBox Show(GameObject parent, Vector3 localPos, Mail mail, string[] btnStrs, MailBoxDelegate[] callBack) {
		MailContentBox mcb = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/MailContentBox") as GameObject).GetComponent<MailContentBox>();
		mcb.transform.localPosition = localPos;
		mcb.Initialize(mail, btnStrs, callBack);
		return mcb;
	}

	public delegate void MailBoxDelegate(MailContentBox mcb);

	private MailBoxDelegate[] OnBtnClick;

	void Start() {
		SetUIButtonMessage();
	}

	/// <summary>
	/// A button with no string, or a null or empty one, at its position is deactivated; callBack is
	/// indexed by the same positions.
	/// </summary>
	public void Initialize(Mail mail, string[] btnStrs, MailBoxDelegate[] callBack) {
		_mailItem = mail;
		for (int i = 0; i < btns.Count; ++i) {
			if ((i >= btnStrs.Length) ||
			    (btnStrs[i] == null) ||
			    (btnStrs[i] == string.Empty)) {
				NGUITools.SetActive(btns[i].gameObject, false);
			} else {
				btns[i].GetComponentInChildren<UILabel>().text = btnStrs[i];
			}
		}
		OnBtnClick = callBack;
		DisplayMailInfo(_mailItem);
	}

	/// <summary>
	/// Course IDs are taken from names by position, so btns may hold at most three entries.
	/// </summary>
	void SetUIButtonMessage() {
		for (int i = 0; i < btns.Count; ++i) {
			MainUIGeneral.AddUIButtonMessage(btns[i].gameObject, gameObject, "OnButtonClick", UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddCourseButton(btns[i].gameObject, catagory, names[i]);
		    MainUIGeneral.AddDoubleClickPreventer(btns[i].gameObject);
        }
	}

	/// <summary>
	/// The content label's collider keeps the label's height and vertical centre, but its width is
	/// fixed at 32 and its centre x at 16.
	/// </summary>
	void DisplayMailInfo(Mail mail) {
		titleLabel.text = MainUIGeneral.FormatString(mail.Sender + titleStr);
		contentLabel.text = MainUIGeneral.FormatString(mail.Content);
		Bounds labelBounds = NGUIMath.CalculateRelativeWidgetBounds(contentLabel.transform);
		BoxCollider labelCollider = NGUITools.AddWidgetCollider(contentLabel.gameObject);
		Vector2 sizeNew = labelBounds.size;
		sizeNew.x = 32f;
		Vector2 centerNew = labelBounds.center;
		centerNew.x = 16f;
		labelCollider.size = sizeNew;
		labelCollider.center = centerNew;
	}

	/// <summary>
	/// A click from an object that is not in btns gives -1 and is ignored, as is a null callback.
	/// </summary>
	void OnButtonClick(GameObject go) {
		CourseManager.Instance.NextStep(go.GetComponent<CourseButton>());
		int index = btns.IndexOf(go.GetComponent<UIImageButton>());
		if (index != -1 && OnBtnClick[index] != null) {
			OnBtnClick[index](this);
		}
	}

	private void OnDestroy()
	{
		this.ClearAllObjectPoint();
	}
}
