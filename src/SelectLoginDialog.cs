using System;
using UnityEngine;

/// <summary>
/// Asks which way to sign in: a message box with the title and one button for each way.
/// </summary>
public static class SelectLoginDialog
{
	public static UIMessageBox Show(GameObject parent, string title, string firstText, Action first, string secondText, Action second) {
		return UIMessageBox.Show(new UIMessageBoxInfo() { title = title, okString = firstText, cancelBtnstring = secondText }, parent, first, second);
	}
}
