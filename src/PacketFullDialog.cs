using UnityEngine;

/// <summary>Tells the player the card album holds more cards than it may, and leads to the card menu to part with some.</summary>
public class PacketFullDialog : MonoBehaviour
{
	/// <summary>The dialog goes with the box, so it counts as null once the box is closed.</summary>
	public static PacketFullDialog Show(GameObject parent, UIPageManager manager) {
		UIMessageBoxInfo info = new UIMessageBoxInfo();
		info.title = MainUIGeneral.FormatString(5100001);
		info.infomation = MainUIGeneral.FormatString(5100002);
		info.okString = MainUIGeneral.FormatString(5100003);
		UIMessageBox box = UIMessageBox.Show(info, parent, () => {
			manager.PopPagesTo(0);
			manager.PushPage("UICardMenu");
		});
		return box.gameObject.AddComponent<PacketFullDialog>();
	}
}
