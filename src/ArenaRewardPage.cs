/*
 * Shows the arena reward menu, a title bar and four stacked buttons that each open one of the
 * pages named in buttonPageName. A click sends a message named after its page to this object. That
 * handler disables the buttons, plays the leave clip and 0.25 seconds later calls the handler with
 * the underscore prefix, which destroys contents and pushes the page. Show rebuilds contents on
 * every call, because leaving for a sub page destroys them while the panel stays.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class ArenaRewardPage : UIPageManager.UIPage, ArenaInfoPage.Arg
{
	private const int btnCount = 4;
	
	public AnimationClip[] animationClip;
	
	private UIPageManager manager;
	private GameObject panel;
	private GameObject contents;
	/// <summary>
	/// The order follows the buttons from top to bottom, and each entry is also the message sent on
	/// click, so it must match a method on this class.
	/// </summary>
	private string[] buttonPageName = new string[]{
		"ArenaRankPage",
		"ArenaRankRewardPage",
		"ArenaDesignationRewardPage",
		"ArenaInfoPage",
	};
	
	private List<GameObject> pageButtons;
	
	/// <summary>
	/// Answers ArenaInfoPage.Arg and always reports LastWeek.
	/// </summary>
	public ArenaInfoPage.Type type
	{
		get
		{
			return global::ArenaInfoPage.Type.LastWeek;
		}
	}
	
	public override string Name
	{
		get
		{
			return "ArenaRewardPage";
		}
	}

	public override UIPanel PagePanel 
	{ 
		get
		{
			return panel.GetComponent<UIPanel>();
		}
	}
	
	public override void Show(UIPageManager.UIPage topPage)
	{
		if (panel == null)
		{
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = Name;
			panel.AddComponent<UIPanel>();
		}
		
		// With no PVP events the menu is not built, and confirming the message box pops this page.
		if (GameApp.Instance.ActivityData.PVPEventsIsEmpty())
		{
			UIMessageBox.Show(
				new UIMessageBoxInfo()
				{
					title = CommonData.Instance.TranslatedString(5000031),
					infomation = CommonData.Instance.TranslatedString(5001587), 
					okString = CommonData.Instance.TranslatedString(5000014)
				},
				PagePanel,
				new System.Action[]
				{
					()=>{
						manager.PopPage();
					},
				});
			return;
		}
		
		GameObject orginContent = Resources.Load("UILocal/Prefabs/ArenaRewardPageContents") as GameObject;
		contents = NGUITools.AddChild(panel, orginContent);
		pageButtons = new List<GameObject>();
		
		SetupAniTop();
		SetupBtn();
		SetupAnimations();
		
		PlayEnter();
	}
	
	public override void Hide()
	{
		Object.DestroyImmediate(panel);
		
		panel = null;
		contents = null;
	}
	
	/// <summary>
	/// Removes only contents and the button list and keeps the panel, so a later Show can build
	/// fresh contents into it.
	/// </summary>
	void FakeHiding()
	{
		Object.DestroyImmediate(contents);
		
		pageButtons = null;
		
		contents = null;
	}
	
	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
	}
	
	void OnAniTopBtnClicked(bool left)
	{
		if (left == true)
		{
			EnableButton(false);
			PlayLeave("PopPage");
		}
	}
	
	void SetupAniTop()
	{
		UIGeneralTopTitle top = UIGeneralTopTitle.ShowTopTitle(contents,
			CommonData.Instance.TranslatedString(5001508),
			CommonData.Instance.TranslatedString(5000011),
			OnAniTopBtnClicked);
		
		top.gameObject.name = "Ani_Top";        
		// The back button is tracked as well, so EnableButton also locks it while a leave
		// animation plays.
		pageButtons.Add(top.leftButton.gameObject);
	}

	void SetupBtn()
	{
		GameObject originBtn = Resources.Load("UILocal/Prefabs/ArenaRewardPageButton") as GameObject;
		
		// Buttons start at y 97.47 and step down 82 units each, giving 97.47, 15.47, -66.53 and
		// -148.53.
		Vector3 position = new Vector3(0.94f, 97.47f, 0);
		for(int i = 0; i < btnCount; ++i)
		{
			GameObject btn = NGUITools.AddChild(contents, originBtn);
			btn.name = "ArenaRewardPageButton_" + i;
			btn.transform.localPosition = position;
			position.y += -82.0f;
			
			// The first collected object of each button holds its label, and the text ids count up
			// from 5001521 with the button index.
			WidgetsCollector gather = btn.GetComponent<WidgetsCollector>();
			(gather.collects[0] as GameObject).GetComponent<UILabel>().text = CommonData.Instance.TranslatedString(i + 5001521);
			
			MainUIGeneral.AddUIButtonMessage(btn, gameObject, buttonPageName[i], UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddCourseButton(btn, "ArenaPage", buttonPageName[i] + "Btn");
			MainUIGeneral.AddUIButtonSoundPlayer(btn, MainUIGeneral.SoundAgree);
			MainUIGeneral.AddDoubleClickPreventer(btn);

			pageButtons.Add(btn);
		}
	}
	
	void SetupAnimations()
	{
		Animation animation = contents.AddComponent<Animation>();
		animation.AddClip(animationClip[0], "enter");
		animation.AddClip(animationClip[1], "leave");
	}
	
	void  _ArenaRankPage()
	{
		FakeHiding();
		manager.PushPage(buttonPageName[0]);		
	}
	
	void _ArenaRankRewardPage()
	{
		FakeHiding();
		manager.PushPage(buttonPageName[1]);
	}
	
	void _ArenaDesignationRewardPage()
	{
		FakeHiding();
		manager.PushPage(buttonPageName[2]);	
	}

	void _ArenaInfoPage()
	{
		FakeHiding();
		manager.PushPage(buttonPageName[3]);	
	}

	void  ArenaRankPage()
	{
		EnableButton(false);
		PlayLeave("_ArenaRankPage");
	}
	
	void ArenaRankRewardPage()
	{
		EnableButton(false);
		PlayLeave("_ArenaRankRewardPage");
	}
	
	void ArenaDesignationRewardPage()
	{
		EnableButton(false);
		PlayLeave("_ArenaDesignationRewardPage");
	}
	
	void ArenaInfoPage()
	{
		EnableButton(false);
		PlayLeave("_ArenaInfoPage");
	}

	/// <summary>
	/// Every tracked object must carry a BoxCollider, and turning it off blocks further clicks
	/// until the contents are rebuilt.
	/// </summary>
	void EnableButton(bool enable)
	{
		foreach (GameObject btn in pageButtons)
		{
			BoxCollider collider = btn.GetComponent<BoxCollider>();
			collider.enabled = enable;
		}
	}
	
	void PopPage()
	{
		manager.PopPage();
	}
	
	/// <summary>
	/// Calls the named method on this object after 0.25 seconds so the leave clip can play first,
	/// and an empty name schedules nothing.
	/// </summary>
	void InvokeCallback(string callback)
	{
		if (!string.IsNullOrEmpty(callback))
		{
			Invoke(callback, 0.25f);
		}
	}
	
	void PlayEnter(string callback = "")
	{
		contents.animation.Play("enter");
		InvokeCallback(callback);
	}
	
	void PlayLeave(string callback = "")
	{
		contents.animation.Play("leave");
		InvokeCallback(callback);
	}
}
