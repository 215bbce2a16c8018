/*
 * Builds the gacha tab's panel the first time it is shown and rebuilds the offer each time, with
 * one engine per button. Clicking a button remembers that button's engine, removes the offer and
 * pushes the draw page, which can read the choice through Engine. Hide destroys the panel and
 * everything under it.
 */
using UnityEngine;

/// <summary>
/// The gacha tab: offers the four draws (friend, general, equipment, honor); a tap opens the draw
/// page with that draw's engine. The offer goes while the draw page is up; coming back shows it again.
/// </summary>
public class GachaPage : UIPageManager.UIPage, GachaProcessPage.GachaCaller {
	UIPageManager manager;
	GameObject panel;
	GameObject contents;
	GachaProcessPage.GachaEngine[] engines;
	GachaProcessPage.GachaEngine engine;

	public override string Name {
		get {
			return "GachaPage";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public GachaProcessPage.GachaEngine Engine {
		get {
			return engine;
		}
	}

	public override void Show(UIPageManager.UIPage topPage) {
		// Contents still present means the offer is already showing, so a second Show would only
		// add a duplicate copy.
		if (contents != null) return;

		if (panel == null) {
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = "GachaPagePanel";
			panel.AddComponent<UIPanel>();
		}
		contents = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/GachaPageContents") as GameObject);
		contents.name = "GachaPageContents";

		// The buttons in collects are paired with engines by index, so button i gets engines[i];
		// this order must match the prefab's button order.
		engines = new GachaProcessPage.GachaEngine[] {
			new GachaProcessPage.FriendEngine(), new GachaProcessPage.GeneralEngine(),
			new GachaProcessPage.EquipmentEngine(), new GachaProcessPage.HonorEngine() };
		WidgetsCollector buttons = contents.GetComponent<WidgetsCollector>();
		for (int i = 0; i < engines.Length; i++) {
			GameObject button = buttons.collects[i] as GameObject;
			button.GetComponentInChildren<UILabel>().text = CommonData.Instance.TranslatedString(engines[i].TitleID);
			MainUIGeneral.AddUIButtonMessage(button, gameObject, "OnEngineClicked", UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddUIButtonSoundPlayer(button, MainUIGeneral.SoundAgree);
		}
	}

	public override void Hide() {
		if (panel != null)
			GameObject.DestroyImmediate(panel);
		// Both fields are cleared so the next Show creates a new panel and a new offer.
		panel = null;
		contents = null;
	}

	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	void OnEngineClicked(GameObject button) {
		// A button's index in collects is also the index of its engine, as Show paired them.
		engine = engines[System.Array.IndexOf(contents.GetComponent<WidgetsCollector>().collects, button)];
		GameObject.Destroy(contents);
		// Clearing contents lets the next Show rebuild the offer when the player returns from the
		// draw page.
		contents = null;
		manager.PushPage("GachaProcessPage");
	}
}
