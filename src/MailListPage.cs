/*
 * Lists the player's inbox as pages of six items in a touch scroll panel, newest first, and opens
 * the chosen mail on the page named by nextPage. Show reuses the cached inbox unless it is missing
 * or more than 30 seconds old; otherwise it asks the message handler for the inbox and builds the
 * widgets in OnGetMailInbox. Clicking an item stores it as Main's current mail. An item whose
 * attachment has not been taken is first marked read and its attachment requested, and the page
 * moves on only when that reply arrives. Leaving plays the leave clip, destroys the contents after
 * 0.25 seconds and pushes the next page.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

// Image's mail list page which can enter.
public class MailListPage : UIPageManager.UIPage
{
	public AnimationClip[] PageContentsAni;
	public int titleStringID;
	public string itemPrefab;
	public string nextPage;
	public string pageName;
	
	/// <summary>
	/// Cleared on each accepted click and set again 0.3 seconds later by DelayForEnable, so quick
	/// repeat clicks are dropped.
	/// </summary>
	bool enableClick = true;

	/// <summary>
	/// Origin of the six item slots; LayoutItems offsets the columns by itemXShift and the rows by
	/// itemYShift.
	/// </summary>
	Vector2 itemUnit = new Vector2(-210f, 100f);
	float itemYShift = -120f;
	float itemXShift = 420f;
	
	string backBtnStr = CommonData.Instance.TranslatedString(5000011);
	string noMailTitle = string.Empty;
	string noMailInfo = CommonData.Instance.TranslatedString(5000815);
	string okBtnStr = CommonData.Instance.TranslatedString(5000014);

	public override string Name
	{
		get
		{
			return pageName;
		}
	}
	
	private UIPageManager manager;
	private GameObject panel = null;
	private GameObject contents = null;
	
	private int page = 0;
	private UIPageManager.UIPage topPage;

	GameObject leftArrow;
	GameObject rightArrow;

	TouchScrollPanel mailItemPanel;
	GameObject aniTop;

	public override void Show(UIPageManager.UIPage p)
	{
		if (contents != null)
		{
			return;
		}
		
		if (panel == null)
		{
			panel = NGUITools.AddChild(p.PagePanel.gameObject);
			panel.name = "MailListPanel";
			panel.AddComponent<UIPanel>();
		}
		// When a day has passed outside training, DayPassPage is pushed; the rest of Show still
		// runs and builds this page's contents.
		if (DayPassPage.DayPast && !CourseManager.IsTraining)
		{
			manager.PushPage("DayPassPage");
		}
		contents = NGUITools.AddChild(panel);
		contents.name = "MailListPanelContents";
		contents.transform.localPosition = new Vector3();

		// Fetches the inbox again when none is cached or the last fetch was more than 30 seconds
		// ago by Time.time. p is stored in topPage because the reply arrives later and needs its
		// panel.
		if (playerData.Inbox == null || Time.time - GameApp.Instance.SelfData.MailLastGotTime > 30f)
		{
			topPage = p;
			GameApp.Instance.MsgHandler.GetPersonalInbox(OnGetMailInbox); 
		}
		else
		{
			SetupUIWidgets(p.PagePanel.gameObject);
		}
	}
	
	public override void Hide()
	{
		DestroyImmediate(panel);
		CleanUp();
	}
	
	public override UIPanel PagePanel
	{
		get
		{
			return panel.GetComponent<UIPanel>();
		}
	}
	
	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
	}

	public void OnBtnClicked(GameObject src)
	{
		if (!enableClick)
		{
			return;
		}
		enableClick = false;
		Invoke("DelayForEnable", 0.3f);
		
		// The clicked source is the item itself or its take button.
		MailPageItem mailSelected = src.GetComponent<MailPageItem>();
		if (mailSelected == null) mailSelected = src.transform.parent.GetComponent<MailPageItem>();
		
		// Writes Main's shared current mail, which the next page reads.
		CurrentMail = mailSelected.MailItem;

		// A mail whose attachment is already taken leaves at once, with no server request.
		if (CurrentMail.AttachmentGot)
		{
			PlayLeave();
			return;
		}
		// The listener slot is assigned, not added to, so the GetAttachment reply is handled by
		// MessageBackDelegate.
		GameApp.Instance.MsgHandler.Listener.OnGetAttachment = MessageBackDelegate;
		GameApp.Instance.MsgHandler.ReadMail(CurrentMail.m_MailID);
		GameApp.Instance.MsgHandler.GetAttachment(CurrentMail.m_MailID);

		return;
	}

	void MessageBackDelegate(WebMsg msg)
	{
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
		Main.Instance.RefreshUserInfo();
		PlayLeave();
	}
	
	void PlayLeave()
	{
		PlayAnimation("leave");
		
		Invoke("OnLeaveCompleted", 0.25f);
	}

	/// <summary>
	/// Destroys only the contents, so the panel remains, then pushes nextPage onto the manager.
	/// </summary>
	public void OnLeaveCompleted()
	{
		FakeHiding();
		manager.PushPage(nextPage);
	}

	/// <summary>
	/// The scroll panel's ExtractItems runs before every clip; mailItemPanel must exist already, so
	/// this works only after SetupItems.
	/// </summary>
	void PlayAnimation(string clipName)
	{
		mailItemPanel.ExtractItems();
		contents.animation.Play(clipName);
	}

	void DelayForEnable()
	{
		enableClick = true;
	}

	PlayerData playerData
	{
		get
		{
			return GameApp.Instance.SelfData;
		}
	}
	
	bool EnableMailWrite
	{
		get
		{
			return Main.Instance.EnableMailWrite;
		}
	}

	public Mail CurrentMail
	{
		get
		{
			return Main.Instance.CurrentMail;
		}
		
		set
		{
			Main.Instance.CurrentMail = value;
		}
	}
	
	void SetupUIWidgets(GameObject parent)
	{
		SetupAniTop();
		SetupItems();
		SetupArrow();
		SetupAnimations();
		
		// The gift button is parented to the title bar object stored by SetupAniTop, so aniTop is
		// cleared only after this step.
		if (GameApp.Instance.ActivityData.GetAvailablePrepaidEvent() != null)
		{
			SetupPrepaidGiftButton(aniTop);
		}
		aniTop = null;
		
		EnterPage(page);
		PlayAnimation("enter");
		
		// An empty inbox shows a message box. Only when writing is on does OK get
		// LeaveMailListPage; otherwise callbacks stays null.
		if (playerData.Inbox.Count <= 0)
		{
			UIMessageBoxInfo msgInfo = new UIMessageBoxInfo();
			msgInfo.title = noMailTitle;
			msgInfo.infomation = noMailInfo;
			msgInfo.okString = okBtnStr;
			System.Action[] callbacks = null;
			if (EnableMailWrite)
			{
				callbacks = new System.Action[1];
				callbacks[0] = LeaveMailListPage;
			}
			UIMessageBox.Show(msgInfo, PagePanel, callbacks);
		}
	}
	
	void SetupAniTop()
	{
		UIGeneralTopTitle uiTopTitle = null;
		// A back button is given only when writing is on; otherwise the title has no back action.
		if (EnableMailWrite)
		{
			uiTopTitle = UIGeneralTopTitle.ShowTopTitle(
				contents, CommonData.Instance.TranslatedString(titleStringID), backBtnStr, OnBackBtn);
		}
		else
		{
			uiTopTitle = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(titleStringID));
		}
		uiTopTitle.name = "Ani_Top";
		
		aniTop = uiTopTitle.gameObject;
	}

	void SetupItems()
	{
		List<Mail> tmpMails = new List<Mail>();
		tmpMails.AddRange(playerData.Inbox.Values);
		// A later SendTime returns -1, so newer mail sorts first; for example, a mail sent today
		// comes ahead of one from yesterday. A null maila is placed first.
		tmpMails.Sort(delegate(Mail maila, Mail mailb)
		              {
			if (maila == null)
			{
				return -1;
			}
			else if (mailb == null)
			{
				return 1;
			}
			else if (maila.SendTime > mailb.SendTime)
			{
				return -1;
			}
			else if (maila.SendTime < mailb.SendTime)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		});
		
		// Six items per page and 1024 units between pages. The panel calls back into LayoutItems,
		// MakeItem, OnBtnClicked and OnPageChanged.
		TouchScrollPanel.Properties properties = new TouchScrollPanel.Properties();
		properties.itemPrefab = Resources.Load(itemPrefab) as GameObject;
		properties.pageDistance = 1024f;
		properties.Data = tmpMails.ToArray();
		properties.layoutCallback = LayoutItems;
		properties.makeItemCallback = MakeItem;
		properties.itemsPerPage = 6;
		properties.btnClickedCallback = OnBtnClicked;
		properties.scrollPageChanged = OnPageChanged;
		
		mailItemPanel = TouchScrollPanel.CreatePanel(contents, Resources.Load(
			"UILocal/Prefabs/SimpleScrollPanel") as GameObject, properties);
	}
	
	void SetupArrow()
	{
		GameObject arrow0 = NGUITools.AddChild(contents, Resources.Load("UILocal/Prefabs/Ani_Arrow") as GameObject);
		arrow0.name = "Ani_Arrow";
		
		// UIButtonMessage makes the arrows call EnterPreviousPage and EnterNextPage by name, so
		// those methods must stay public under these names.
		leftArrow = arrow0.transform.FindChild("LButton").gameObject;
		MainUIGeneral.AddCourseButton(leftArrow, "battlepageswitch", "prev");
		MainUIGeneral.AddUIButtonMessage(leftArrow, gameObject, "EnterPreviousPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(leftArrow, MainUIGeneral.SoundAgree);
		
		rightArrow = arrow0.transform.FindChild("RButton").gameObject;
		MainUIGeneral.AddCourseButton(rightArrow, "battlepageswitch", "next");
		MainUIGeneral.AddUIButtonMessage(rightArrow, gameObject, "EnterNextPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(rightArrow, MainUIGeneral.SoundAgree);
		
		arrow0.transform.localPosition = new Vector3(0f, -15f, -1f);
	}
	
	void SetupPrepaidGiftButton(GameObject parent)
	{
		PrepaidGiftButton giftBtn = PrepaidGiftButton.Show(parent, new Vector3(-431, 205, 0), string.Empty);
		MainUIGeneral.AddUIButtonMessage(giftBtn.gameObject, gameObject, "OnPrepaidGiftClick", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddCourseButton(giftBtn.gameObject, "mailList", "prePaidGiftBtn");
		MainUIGeneral.AddUIButtonSoundPlayer(giftBtn.gameObject, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(giftBtn.gameObject);
	}
	
	void OnPrepaidGiftClick(GameObject src)
	{
		CourseManager.Instance.NextStep(src.GetComponent<CourseButton>());
		
		PlayAnimation("leave");
		
		// Uses the same 0.25 second wait as PlayLeave, but the page pushed is StoreGiftPage.
		Invoke("OnLeaveCompleted_PrepaidGift", 0.25f);
	}
	
	public void OnLeaveCompleted_PrepaidGift()
	{
		FakeHiding();
		
		manager.PushPage("StoreGiftPage");
	}
	
	void SetupAnimations()
	{
		if (contents.animation == null)
		{
			contents.AddComponent<Animation>();
			contents.animation.AddClip(PageContentsAni[0], "enter");
			contents.animation.AddClip(PageContentsAni[1], "leave");
		}
	}
	
	void OnBackBtn(bool left)
	{
		LeaveMailListPage();
	}

	/// <summary>
	/// Drops the references into the contents, so a later Show creates them again.
	/// </summary>
	void CleanPart()
	{
		contents = null;
		leftArrow = null;
		rightArrow = null;
		mailItemPanel = null;
	}
	
	void CleanUp()
	{
		CleanPart();
		panel = null;
	}
	
	void FakeHiding()
	{
		Destroy(contents);
		CleanPart();
	}
	
	void LayoutItems(GameObject[] aniItems)
	{
		// Fills six slots, so aniItems needs at least six entries. i from 0 to 2 forms the left
		// column at x -210, and i from 3 to 5 the right at -210 + 420 = 210. The rows sit at y
		// 100, -20 and -140.
		for (int i = 0; i < 6; ++i)
		{
			Vector3 targetPosition = new Vector3();
			
			if (i / 3 == 0)
			{
				targetPosition.x = itemUnit.x;
			}
			else
			{
				targetPosition.x = itemUnit.x + itemXShift;
			}
			targetPosition.y = itemUnit.y + itemYShift * (i % 3);
			
			aniItems[i].transform.localPosition = targetPosition;
		}
	}

	void EnterPage(int to)
	{
		page = to;
		// Setting Page moves the scroll panel; page mirrors it for UpdateArrows.
		mailItemPanel.Page = to;
	}
	
	void OnPageChanged(TouchScrollPanel src)
	{
		page = mailItemPanel.Page;
		UpdateArrows();
	}

	void MakeItem(GameObject aniItem, object data, string callbackAdapter)
	{
		MailPageItem mailItem = aniItem.GetComponent<MailPageItem>();
		mailItem.MailItem = (Mail)data;

		// Handlers are added only while the take button has no UIButtonMessage, so a second
		// MakeItem on the same object adds no duplicates.
		if (mailItem.takeBtn != null
		    && mailItem.takeBtn.GetComponent<UIButtonMessage>() == null)
		{
			MainUIGeneral.AddUIButtonMessage(mailItem.takeBtn.gameObject, mailItemPanel.gameObject,
			                                 callbackAdapter, UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddUIButtonSoundPlayer(mailItem.takeBtn.gameObject, MainUIGeneral.SoundAgree);
			MainUIGeneral.AddDoubleClickPreventer(mailItem.takeBtn.gameObject);

			// The item and its take button both send callbackAdapter to the scroll panel, which is
			// why OnBtnClicked looks for MailPageItem on the source or on its parent.
			MainUIGeneral.AddUIButtonMessage(mailItem.gameObject, mailItemPanel.gameObject,
			                                 callbackAdapter, UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddUIButtonSoundPlayer(mailItem.gameObject, MainUIGeneral.SoundAgree);
			MainUIGeneral.AddDoubleClickPreventer(mailItem.gameObject);

			UIButtonMessage btnMessage = mailItem.gameObject.GetComponent<UIButtonMessage>();
			btnMessage.includeChildren = true;
		}
	}
	
	void UpdateArrows()
	{
		List<Mail> mails = new List<Mail>(playerData.Inbox.Values);
		// maxPage is the last zero-based page index. 12 mails give 12/6 - 1 = 1, 13 give 2 + 0 =
		// 2, and an empty inbox gives -1, which hides the right arrow.
		int maxPage = mails.Count / 6 + ((mails.Count % 6 == 0) ? -1 : 0);

		// The left arrow shows on every page except the first.
		if (page == 0)
		{
			leftArrow.SetActive(false);
		}
		else
		{
			leftArrow.SetActive(true);
		}
		
		if (page >= maxPage)
		{
			rightArrow.SetActive(false);
		}
		else
		{
			rightArrow.SetActive(true);
		}
	}

	void LeaveMailListPage()
	{
		// No leave clip plays here; the pop only waits 0.25 seconds.
		Invoke("PopMailListPage", 0.25f);
	}
	
	void PopMailListPage()
	{
		manager.PopPage();
	}

	/// <summary>
	/// Reply to the inbox fetch started in Show. It builds the widgets under the page saved in
	/// topPage, then returns the list to the first page.
	/// </summary>
	void OnGetMailInbox(WebMsg msg)
	{
		Game.GameApp.Instance.SelfData.ResetSimulationMailCount();
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
		SetupUIWidgets(topPage.PagePanel.gameObject);
		EnterPage(0);
	}

	void OnDestroy()
	{
		MRelease.ClearAllObjectPoint(this);
	}

	/// <summary>
	/// Steps the scroll panel back one page, then refreshes the arrows from page and the inbox
	/// count.
	/// </summary>
	public void EnterPreviousPage()
	{
		mailItemPanel.PrevPage();
		UpdateArrows();
	}
	
	public void EnterNextPage()
	{
		mailItemPanel.NextPage();
		UpdateArrows();
	}
}
