/*
 * Builds the arena rank reward screen, which shows the reward groups of the available PVP event
 * two entries per page under a title bar with left and right arrows. Show creates the panel once
 * and fills contents once, in this order: the title bar, the arrow prefab, a TouchScrollPanel fed
 * with one Data per top reward group, arrow buttons that send PrevPage or NextPage to the
 * scroller, and the enter and leave clips. OnPageChanged shows or hides the arrows from the
 * scroller's page. Leaving plays the leave clip and calls a method by name 0.25 seconds later.
 */
using UnityEngine;
using Game;
using System.Collections.Generic;

public class ArenaRankRewardPage : UIPageManager.UIPage
{
	/// <summary>
	/// Each page holds itemPreRow times itemPreCol entries, which is two side by side, and
	/// LayoutPage and OnPageChanged both depend on this product.
	/// </summary>
	private const int itemPreRow = 2;
	private const int itemPreCol = 1;
	private const int itemPrePage = itemPreRow * itemPreCol;
	
	/// <summary>
	/// Index 0 is registered as the enter clip and index 1 as the leave clip, so at least two must
	/// be assigned.
	/// </summary>
	public AnimationClip[] animationClip;
		
	private UIPageManager manager;
	private GameObject panel;
	private GameObject contents;
	private GameObject leftArrow;
	private GameObject rightArrow;
	
	public override string Name
	{
		get
		{
			return "ArenaRankRewardPage";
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
		
		PVPEvent pvpEvent = GameApp.Instance.ActivityData.GetAvailablePVPEvent();
		// With no available event there is nothing to list, so contents stay unbuilt and the
		// message box's only action pops this page when confirmed.
		if (pvpEvent == null)
		{
			UIMessageBox.Show(
				new UIMessageBoxInfo()
				{
					title = CommonData.Instance.TranslatedString(5000031),
					infomation = CommonData.Instance.TranslatedString(5001589), 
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

		// Contents from an earlier Show are kept as they are instead of being built a second time.
		if (contents)
		{
			return;
		}
		contents = NGUITools.AddChild(panel);
		contents.name = "ArenaRankRewardPageContents";
		
		SetupAniTop();
		// The arrows are created before the scroller because OnPageChanged and SetupBtn both use
		// leftArrow and rightArrow.
		SetupArrow();
		TouchScrollPanel scroller = SetupTouchScrollPanel(pvpEvent);
		scroller.Page = 0;
		SetupBtn(scroller.gameObject);
		// Clips must be added before PlayEnter, which plays the enter clip on contents.
		SetupAnimations();
		
		PlayEnter();
	}
	
	public override void Hide()
	{
		// Destroying the panel removes contents and arrows with it, and the fields are cleared so
		// the next Show rebuilds everything.
		Object.DestroyImmediate(panel);
		
		panel = null;
		contents = null;
		leftArrow = null;
		rightArrow = null;
	}
	
	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
	}
	
	void OnAniTopBtnClicked(bool left)
	{
		// Only the left title button leads anywhere: it plays the leave clip and pops the page
		// 0.25 seconds later.
		if (left == true)
		{
			PlayLeave("PopPage");
		}
	}
	
	void SetupAniTop()
	{
		UIGeneralTopTitle top = UIGeneralTopTitle.ShowTopTitle(
			contents,
			CommonData.Instance.TranslatedString(5001522),
			CommonData.Instance.TranslatedString(5000011),
			OnAniTopBtnClicked);
		
		GameObject obj = top.gameObject;
		obj.name = "Ani_Top";
		
		Vector3 tempt = top.title.transform.localPosition;
		tempt.z = -5.0f;
		top.title.transform.localPosition  = tempt;
		
		tempt = top.leftBtnLabel.transform.localPosition;
		tempt.z = -5.0f;
		top.leftBtnLabel.transform.localPosition  = tempt;
	}
	
	void SetupArrow()
	{
		GameObject orginAni = Resources.Load("UILocal/Prefabs/Ani_Arrow") as GameObject;
		GameObject ani = NGUITools.AddChild(contents, orginAni);
		ani.name = "Ani_Arrow";
		
		leftArrow = ani.transform.FindChild("LButton").gameObject;
		rightArrow = ani.transform.FindChild("RButton").gameObject;
		
		Vector3 tempt = ani.transform.localPosition;
		tempt.y = -6.3f;
		ani.transform.localPosition = tempt;
	}

	/// <summary>
	/// Places one page's entries, where entry i*itemPreCol+j moves gapX to the right for each i.
	/// With two entries the first sits at x -300.4259 and the second at x 131.6633, both at y
	/// 55.95648, so items must hold at least itemPrePage objects.
	/// </summary>
	void LayoutPage(GameObject[] items)
	{
		Vector3 startPoint = new Vector3(-300.4259f, 55.95648f, 0);
		const float gapX = 432.0892f;
		const float gapY = 0f;
		
		for(int i = 0; i < itemPreRow; ++i)
		{
			for (int j = 0; j < itemPreCol; ++j)
			{
				Vector3 position = startPoint;
				position.x += i * gapX;
				position.y += j * gapY;
				items[i * itemPreCol + j].transform.localPosition = position;
			}
		}
	}
	
	void MakeItem(GameObject item, object data, string callbackAdapter)
	{
		ArenaRankRewardPageItem pageItem = item.GetComponent<ArenaRankRewardPageItem>();
		pageItem.SetupCardBtn(data as Data);
	}
	
	public class Data
	{
		public List<PVPReward> rewards;
		public int start;
		public int end;
	}
	
	void OnPageChanged(TouchScrollPanel src)
	{
		// Index of the last page. With 5 entries, 5/2 is 2 and the remainder is 1, so endPage is
		// 2. With 4 entries the remainder is 0, so 4/2 minus 1 gives 1.
		int endPage = (src.Data.Length / itemPrePage) + (src.Data.Length % itemPrePage == 0 ? -1 : 0);
		// The left arrow shows on every page but the first, and the right arrow shows on every
		// page before the last.
		leftArrow.SetActive(src.Page != 0);
		rightArrow.SetActive(src.Page < endPage);
	}
	
	TouchScrollPanel SetupTouchScrollPanel(PVPEvent pvpEvent)
	{
		TouchScrollPanel.Properties properties = new TouchScrollPanel.Properties();
		GameObject orginItem = Resources.Load("UILocal/Prefabs/ArenaRankRewardPageItem") as GameObject;
		properties.itemPrefab = orginItem;
		properties.pageDistance = 1024.0f;
		
		// There is one Data per top reward group, and group i covers ranks range[i] through
		// range[i+1]-1, so range needs one more entry than there are groups. For example, range 1,
		// 2, 4 gives ranks 1 to 1 and 2 to 3.
		List<int> range = GameApp.Instance.SelfData.PVPTopRange;
		Data[] datas = new Data[pvpEvent.m_TopRewardGroups.Count];
		for (int i = 0; i < datas.Length; ++i)
		{
			datas[i] = new Data();
			datas[i].rewards = pvpEvent.m_RewardGroups[pvpEvent.m_TopRewardGroups[i]];
			datas[i].start = range[i];
			datas[i].end = range[i + 1] - 1;
		}
		
		properties.Data = datas;
		properties.layoutCallback = LayoutPage;
		// MakeItem passes each Data to the ArenaRankRewardPageItem on the created item.
		properties.makeItemCallback = MakeItem;
		properties.itemsPerPage = itemPrePage;
		properties.scrollPageChanged = OnPageChanged;
		GameObject scrollObj = Resources.Load("UILocal/Prefabs/SimpleScrollPanel") as GameObject;
		TouchScrollPanel scroller = TouchScrollPanel.CreatePanel(contents, scrollObj, properties);
		
		return scroller;
	}
	
	void SetupBtn(GameObject touchScrollPanel)
	{
		// Clicks send PrevPage and NextPage messages to the scroll panel object.
		MainUIGeneral.AddUIButtonMessage(leftArrow, touchScrollPanel, "PrevPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddCourseButton(leftArrow, Name, "LeftArrowBtn");
		MainUIGeneral.AddUIButtonSoundPlayer(leftArrow, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(leftArrow);
		
		MainUIGeneral.AddUIButtonMessage(rightArrow, touchScrollPanel, "NextPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddCourseButton(rightArrow, Name, "RightArrowBtn");
		MainUIGeneral.AddUIButtonSoundPlayer(rightArrow, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(rightArrow);
	}
	
	void SetupAnimations()
	{
		Animation animation = contents.AddComponent<Animation>();
		animation.AddClip(animationClip[0], "enter");
		animation.AddClip(animationClip[1], "leave");
	}
	
	void PopPage()
	{
		manager.PopPage();
	}
	
	/// <summary>
	/// Calls the named method on this object after 0.25 seconds so the animation can play first,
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
