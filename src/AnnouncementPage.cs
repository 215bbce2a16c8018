using UnityEngine;

/// <summary>
/// Shows the title and the contents that the page beneath it, an AnnouncementPage.Caller, gives, the
/// contents laid out by the caller's pivot; back pops the page.
/// </summary>
public class AnnouncementPage : UIPageManager.UIPage {
	public interface Caller {
		string Title { get; }
		string Contents { get; }
		UIWidget.Pivot Pivot { get; }
	}

	UIPageManager manager;
	GameObject panel;

	public override string Name {
		get {
			return "AnnouncementPage";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public override void Show(UIPageManager.UIPage topPage) {
		if (panel != null) return;

		Caller caller = topPage as Caller;
		panel = NGUITools.AddChild(topPage.PagePanel.gameObject, Resources.Load("UILocal/Prefabs/AnnouncementPageContents") as GameObject);
		panel.name = "AnnouncementPagePanel";
		UIGeneralTopTitle.ShowTopTitle(panel, caller.Title, CommonData.Instance.TranslatedString(5000011), OnBackClicked, null, null);
		UILabel contents = (panel.GetComponent<WidgetsCollector>().collects[0] as GameObject).GetComponent<UILabel>();
		contents.text = caller.Contents;
		contents.pivot = caller.Pivot;
	}

	public override void Hide() {
		if (panel != null)
			GameObject.DestroyImmediate(panel);
		panel = null;
	}

	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	void OnBackClicked(bool left) {
		manager.PopPage();
	}
}
