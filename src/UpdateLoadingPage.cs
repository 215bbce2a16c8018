/*
 * UpdateLoadingPage is the loading page. Show creates a panel under the top page's panel, loads
 * the contents prefab and puts a random tip into its first collected label, which starts hidden.
 * EnableTip shows or hides that label later. Hide destroys the panel and clears both references,
 * so the next Show rebuilds everything.
 */
using UnityEngine;

public class UpdateLoadingPage : UIPageManager.UIPage {
	UIPageManager manager;
	GameObject panel;
	GameObject contents;

	public override string Name {
		get {
			return "UpdateLoadingPage";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public override void Show(UIPageManager.UIPage topPage) {
		SetUIWeiget(topPage.PagePanel.gameObject);
	}

	public override void Hide() {
		if (panel != null)
			GameObject.DestroyImmediate(panel);
		CleanUp();
	}
	
	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	private void SetUIWeiget(GameObject parent) {
		// While contents exist, a repeated Show does nothing.
		if (contents != null) return;
		
		if (panel == null) {
			panel = NGUITools.AddChild(parent);
			panel.name = "UpdateLoadingPagePanel";
			panel.AddComponent<UIPanel>();
		}
		GameObject wid = Resources.Load("UILocal/Prefabs/UpdateLoadingPageContents") as GameObject;
		contents = NGUITools.AddChild(panel, wid);
		contents.name = "UpdateLoadingPageContents";
		contents.transform.localPosition = Vector3.zero;
		

		GameObject widLabel = contents.GetComponent<WidgetsCollector>().collects[0] as GameObject;
		UILabel tipLabel = widLabel.GetComponent<UILabel>();
		tipLabel.text = CommonData.Instance.GetRandomTip();
		NGUITools.SetActive(tipLabel.gameObject, false);
	}
	public void EnableTip(bool enable)
	{
		// This reads contents, so it works only after Show and before Hide.
		GameObject m_goTip = contents.GetComponent<WidgetsCollector>().collects[0] as GameObject;
		NGUITools.SetActive(m_goTip,enable);
	}


	void CleanUp() {
		panel = null;
		contents = null;
	}
	
	void FakeHiding() {
		GameObject.Destroy(contents);
	}

	void OnDestroy() {
		MRelease.ClearAllObjectPoint(this);
	}
}
