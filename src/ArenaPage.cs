using UnityEngine;

/// <summary>
/// The arena tab: three buttons that open the arena team, this week's arena info and the reward
/// menu. The info page opened from here shows this week.
/// </summary>
public class ArenaPage : UIPageManager.UIPage, ArenaInfoPage.Arg
{
	static readonly string[] pageNames = { "ArenaGroupPage", "ArenaInfoPage", "ArenaRewardPage" };
	static readonly int[] labels = { (int)StringDefine.ID.UIArenaGroup, (int)StringDefine.ID.UIEventState, 5001508 };

	private UIPageManager manager;
	private GameObject panel;
	private GameObject contents;
	private GameObject[] buttons;

	public ArenaInfoPage.Type type
	{
		get { return ArenaInfoPage.Type.ThisWeek; }
	}

	public override string Name
	{
		get { return "ArenaPage"; }
	}

	public override UIPanel PagePanel
	{
		get { return panel.GetComponent<UIPanel>(); }
	}

	public override void Show(UIPageManager.UIPage topPage)
	{
		if (panel == null)
		{
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = Name;
			panel.AddComponent<UIPanel>();
		}
		if (contents != null)
		{
			return;
		}

		contents = NGUITools.AddChild(panel);
		contents.name = "ArenaPageContents";
		GameObject prefab = Resources.Load("UILocal/Prefabs/ArenaRewardPageButton") as GameObject;
		buttons = new GameObject[pageNames.Length];
		for (int i = 0; i < buttons.Length; ++i)
		{
			GameObject btn = NGUITools.AddChild(contents, prefab);
			btn.name = pageNames[i] + "Btn";
			btn.transform.localPosition = new Vector3(0f, 82f - 82f * i, 0f);
			(btn.GetComponent<WidgetsCollector>().collects[0] as GameObject).GetComponent<UILabel>().text = CommonData.Instance.TranslatedString(labels[i]);
			MainUIGeneral.AddUIButtonMessage(btn, gameObject, "OnButtonClicked", UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddCourseButton(btn, Name, btn.name);
			MainUIGeneral.AddUIButtonSoundPlayer(btn, MainUIGeneral.SoundAgree);
			MainUIGeneral.AddDoubleClickPreventer(btn);
			buttons[i] = btn;
		}
	}

	public override void Hide()
	{
		DestroyImmediate(panel);
		panel = null;
		contents = null;
	}

	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
	}

	/// <summary>The page opens on this page's panel; the buttons are built again when it is popped.</summary>
	void OnButtonClicked(GameObject btn)
	{
		string page = pageNames[System.Array.IndexOf(buttons, btn)];
		DestroyImmediate(contents);
		contents = null;
		manager.PushPage(page);
	}
}
