using UnityEngine;

/// <summary>Tells the player the card album holds more cards than it may, and leads to the card menu to part with some.</summary>
public static class PacketFullDialog
{
	public static void Show(GameObject parent, UIPageManager manager) {
		UIMessageBoxInfo info = new UIMessageBoxInfo();
		info.title = MainUIGeneral.FormatString(5100001);
		info.infomation = MainUIGeneral.FormatString(5100002);
		info.okString = MainUIGeneral.FormatString(5100003);
		UIMessageBox.Show(info, parent, () => {
			manager.PopPagesTo(0);
			manager.PushPage("UICardMenu");
		});
	}
}
