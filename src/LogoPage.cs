using UnityEngine;

/// <summary>
/// The logo shown once when the game starts; after displayTime it gives way to the start page.
/// </summary>
public class LogoPage : UIPageManager.UIPage {
	/// <summary>True until the logo has been displayed in this run of the game.</summary>
	public static bool NeverDisplay = true;

	public string logoSprite;
	public float displayTime = 2.0f;

	UIPageManager manager;
	GameObject panel;

	public override string Name {
		get {
			return "LogoPage";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public override void Show(UIPageManager.UIPage topPage) {
		if (panel != null) return;

		panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
		panel.name = "LogoPagePanel";
		panel.AddComponent<UIPanel>();
		GameObject logo = NGUITools.AddChild(panel);
		logo.name = "Logo";
		logo.AddComponent<UISprite>().spriteName = logoSprite;

		NeverDisplay = false;
		Invoke("ShowStartPage", displayTime);
	}

	public override void Hide() {
		if (panel != null)
			GameObject.DestroyImmediate(panel);
		panel = null;
	}

	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	/// <summary>The start page takes the logo's place in the stack.</summary>
	void ShowStartPage() {
		manager.PopPage();
		manager.PushPage("StartPage");
	}
}
