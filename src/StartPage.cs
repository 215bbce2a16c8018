using UnityEngine;

/// <summary>
/// The start page: a tap on its button goes on to the login page.
/// </summary>
public class StartPage : UIPageManager.UIPage {
	UIPageManager manager;
	GameObject panel;
	GameObject contents;

	public override string Name {
		get {
			return "StartPage";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public override void Show(UIPageManager.UIPage topPage) {
		if (contents != null) return;

		if (panel == null) {
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = "StartPagePanel";
			panel.AddComponent<UIPanel>();
		}
		contents = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/StartPageContents") as GameObject);
		contents.name = "StartPageContents";

		GameObject button = contents.GetComponent<WidgetsCollector>().collects[0] as GameObject;
		button.GetComponentInChildren<UILabel>().text = CommonData.Instance.TranslatedLocalString(1);
		MainUIGeneral.AddUIButtonMessage(button, gameObject, "OnStartClicked", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(button, MainUIGeneral.SoundAgree);
	}

	public override void Hide() {
		if (panel != null)
			GameObject.DestroyImmediate(panel);
		panel = null;
		contents = null;
	}

	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	/// <summary>The contents go while the login page is up; coming back shows them again.</summary>
	void OnStartClicked(GameObject button) {
		if (manager.PushPage("LoginPage") == null) return;
		GameObject.Destroy(contents);
		contents = null;
	}
}
