using System;
using UnityEngine;

public class UIMessageBoxInfo
{
	public string title = string.Empty;
	public string infomation = string.Empty;
	public string okString = string.Empty;
	/// <summary>Empty for a box with the OK button alone.</summary>
	public string cancelBtnstring = string.Empty;
	public UIWidget.Pivot infoPivot = UIWidget.Pivot.Center;
}

/// <summary>
/// A message box with a title, a message and an OK button, and a cancel button when the info names
/// one. A button closes the box and runs its callback: the first for OK, the second for cancel.
/// </summary>
public class UIMessageBox : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel infomationLabel;
	public GameObject okButton;
	public GameObject cancelButton;

	Action[] callbacks;

	public static UIMessageBox Show(UIMessageBoxInfo info, GameObject parent, params Action[] callbacks) {
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/UIMessageBox") as GameObject);
		UIMessageBox box = go.GetComponent<UIMessageBox>();
		box.titleLabel.text = info.title;
		box.infomationLabel.text = info.infomation;
		box.infomationLabel.pivot = info.infoPivot;
		box.okButton.GetComponentInChildren<UILabel>().text = info.okString;
		box.cancelButton.GetComponentInChildren<UILabel>().text = info.cancelBtnstring;
		NGUITools.SetActive(box.cancelButton, !string.IsNullOrEmpty(info.cancelBtnstring));
		box.callbacks = callbacks;
		return box;
	}

	public static UIMessageBox Show(UIMessageBoxInfo info, UIPanel panel, params Action[] callbacks) {
		return Show(info, panel.gameObject, callbacks);
	}

	public static UIMessageBox Show(UIPanel panel, string title, string msg, string ok, Action onOk) {
		return Show(new UIMessageBoxInfo() { title = title, infomation = msg, okString = ok }, panel.gameObject, onOk);
	}

	public static UIMessageBox Show(UIPanel panel, string title, string msg, string ok, Action onOk, string cancel, Action onCancel) {
		return Show(new UIMessageBoxInfo() { title = title, infomation = msg, okString = ok, cancelBtnstring = cancel },
		            panel.gameObject, onOk, onCancel);
	}

	public static UIMessageBox Show(UIPanel panel, string title, string msg, string ok) {
		return Show(panel, title, msg, ok, null);
	}

	/// <summary>The texts are string ids; the cancel button only closes the box.</summary>
	public static UIMessageBox Show(UIPanel panel, int title, int msg, int ok, Action onOk, int cancel) {
		return Show(panel, MainUIGeneral.FormatString(title), MainUIGeneral.FormatString(msg), MainUIGeneral.FormatString(ok), onOk,
		            MainUIGeneral.FormatString(cancel), null);
	}

	/// <summary>The texts are string ids.</summary>
	public static UIMessageBox Show(UIPanel panel, int title, int msg, int ok) {
		return Show(panel, title, msg, ok, null);
	}

	/// <summary>The texts are string ids.</summary>
	public static UIMessageBox Show(UIPanel panel, int title, int msg, int ok, Action onOk) {
		return Show(panel, MainUIGeneral.FormatString(title), MainUIGeneral.FormatString(msg), MainUIGeneral.FormatString(ok), onOk);
	}

	public void SetContentPivot(UIWidget.Pivot pivot) {
		infomationLabel.pivot = pivot;
	}

	void OnButtonClicked(GameObject button) {
		int index = button == okButton ? 0 : 1;
		NGUITools.SetActive(gameObject, false);
		Destroy(gameObject);
		if (callbacks != null && index < callbacks.Length && callbacks[index] != null) callbacks[index]();
	}
}
