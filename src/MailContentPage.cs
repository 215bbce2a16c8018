/*
 * Shows one mail, the one Main holds as current, inside a child panel of the page that called
 * Show. The page has a top title bar and a content box with delete, write and confirm buttons.
 * Show builds the contents object, and SetupUIWidgets adds the title, the box and the enter
 * animation. Leaving plays the leave clip, then pops the page through the stored manager after
 * 0.25 seconds, so Initialize must run first. Deleting asks for confirmation, then removes the
 * mail locally and through the message handler before leaving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;

// Mail's page after entering the content.
public class MailContentPage : UIPageManager.UIPage
{
	public AnimationClip[] contentsAni;
	public int titleStringID;
	public string pageName;

	Vector3 contentBoxPos = new Vector3(-15f, 7f, 0f);

	/// <summary>
	/// Resolved through CommonData when the instance is created, so the captions use the language
	/// in effect at that moment.
	/// </summary>
	string backBtnStr = CommonData.Instance.TranslatedString(5000011);
	/// <summary>
	/// Captions in the order delete, write, confirm, matching the order of the delegate list built
	/// in SetupMailContentBox.
	/// </summary>
	string[] boxBtnStrs = {
		CommonData.Instance.TranslatedString(5000812),
		CommonData.Instance.TranslatedString(5000813),
		CommonData.Instance.TranslatedString(5000014)
	};

	string delMailTitle = CommonData.Instance.TranslatedString(5000811);
	string delMailInfo = CommonData.Instance.TranslatedString(5000814);
	string okBtnStr = CommonData.Instance.TranslatedString(5000014);
	string cancelBtnStr = CommonData.Instance.TranslatedString(5000023);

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
	private UIPageManager.UIPage tmp;
	
	public override void Show(UIPageManager.UIPage p)
	{
		// A contents object that is still present means the page is already showing, so a second
		// Show adds nothing.
		if (contents != null)
		{
			return;
		}

		// FakeHiding destroys only the contents, so the panel is created once and reused until
		// Hide clears it.
		if (panel == null)
		{
			panel = NGUITools.AddChild(p.PagePanel.gameObject);
			panel.name = "MailContentPanel";
			panel.AddComponent<UIPanel>();
		}
		
		contents = NGUITools.AddChild(panel);
		contents.name = "MailContentPageContents";
		contents.transform.localPosition = new Vector3();
		
		SetupUIWidgets(contents);
	}
	
	public override void Hide()
	{
		// Destroying the panel also removes its child contents; CleanUp then drops both references
		// so the next Show builds everything again.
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

	/// <summary>
	/// Removes only the contents and keeps the panel, so a later Show rebuilds the contents under
	/// the same panel.
	/// </summary>
	public void OnLeaveCompleted()
	{
		FakeHiding();
	}
	
	/// <summary>
	/// Only the clip names enter and leave are registered, by SetupAnimations.
	/// </summary>
	void PlayAnimation(string clipName)
	{
		contents.animation.Play(clipName);
	}

	void CleanPart()
	{
		contents = null;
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
	
	Mail CurrentMail
	{
		get
		{
			return Main.Instance.CurrentMail;
		}
	}
	
	bool EnableMailWrite
	{
		get
		{
			return Main.Instance.EnableMailWrite;
		}
	}
	
	PlayerData playerData
	{
		get
		{
			return GameApp.Instance.SelfData;
		}
	}
	
	void SetupUIWidgets(GameObject parent)
	{
		SetupAniTop();
		SetupMailContentBox();
		
		SetupAnimations();
		PlayAnimation("enter");
	}
	
	void SetupAniTop()
	{
		UIGeneralTopTitle uiTopTitle = null;
		uiTopTitle = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(titleStringID), backBtnStr, OnBackBtn);
		uiTopTitle.name = "Ani_Top";
	}
	
	void SetupMailContentBox()
	{
		// A copy of the field array, so blanking the write slot below holds for this mail alone.
		string[] btnStrs = (string[])boxBtnStrs.Clone();
		List<MailContentBox.MailBoxDelegate> mailDelegates = new List<MailContentBox.MailBoxDelegate>();
		mailDelegates.Add(DeleteMail);
		mailDelegates.Add(WriteMail);
		mailDelegates.Add(Confirm);
		
		// A sender ID of -1001, or writing switched off, blanks the write caption and its
		// delegate. Slots 0 and 2 stay in place, so delete and confirm keep their positions.
		if (CurrentMail.m_SenderID == -1001 || !EnableMailWrite)
		{
			btnStrs[1] = string.Empty;
			mailDelegates[1] = null;
		}
		
		MailContentBox mContentBox = null;
		mContentBox = MailContentBox.Show(contents, contentBoxPos, CurrentMail, btnStrs, mailDelegates.ToArray());
		mContentBox.name = "MailContentBox";
	}
	
	void SetupAnimations()
	{
		// Clips are added only when no Animation component exists yet; contentsAni needs at least
		// two clips, index 0 for enter and 1 for leave.
		if (contents.animation == null)
		{
			contents.AddComponent<Animation>();
			contents.animation.AddClip(contentsAni[0], "enter");
			contents.animation.AddClip(contentsAni[1], "leave");
		}
	}
	
	void OnBackBtn(bool left)
	{
		LeaveMailContentPage();
	}

	void LeaveMailContentPage()
	{
		PlayAnimation("leave");
		
		// Invoke finds the method by name, so PopMailContentPage must keep that name; the 0.25
		// second wait lets the leave clip play before the pop.
		Invoke("PopMailContentPage", 0.25f);
	}
	
	void PopMailContentPage()
	{
		manager.PopPage();
	}
	
	void DeleteMail(MailContentBox mcb)
	{
		// The action array pairs OK with DeleteMailFunction and cancel with null; the title puts
		// the sender's name in front of the translated delete title.
		UIMessageBox.Show(new UIMessageBoxInfo(){
			title = CurrentMail.Sender + delMailTitle,
			infomation = delMailInfo,
			okString = okBtnStr,
			cancelBtnstring = cancelBtnStr
		}, this.PagePanel, new Action[] { DeleteMailFunction, null });
	}
	
	void WriteMail(MailContentBox mcb)
	{
		return;
	}
	
	void Confirm(MailContentBox mcb)
	{
		LeaveMailContentPage();
	}

	/// <summary>
	/// Removes the mail by ID from the local inbox first, sends the delete through the message
	/// handler second, and leaves the page last.
	/// </summary>
	void DeleteMailFunction()
	{
		playerData.Inbox.Remove(CurrentMail.m_MailID);
		
		GameApp.Instance.MsgHandler.DeleteMail(CurrentMail.m_MailID);
		
		LeaveMailContentPage();
	}
}
