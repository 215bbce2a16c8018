using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class SystemPage : UIPageManager.UIPage, AnnouncementPage.Caller {
    //====================== Members ======================
    public AnimationClip[] contentsAni = null;

    //================ Helper class definitions ==================
    public class ItemData {
        public delegate bool ValidateFN();

        public int labelID;
        public Action callback;
        public ValidateFN validate;

        public ItemData(int id, Action fn1, ValidateFN fn2) {
            this.labelID = id;
            this.callback = fn1;
            this.validate = fn2;
        }
    }

    //====================== Properties ======================
    public string Title {
        get { return this.title; }
    }

    public string Contents {
        get { return this.announcements; }
    }

    public UIWidget.Pivot Pivot {
        get { return this.pivot; }
    }

    //====================== Private stuff ======================
    ItemData[] itemDataList;
    private String title = null;
    private String announcements = null;
    private String nextPage = null;
    UIWidget.Pivot pivot = UIWidget.Pivot.Top;
    GameObject panel = null;
    GameObject contents = null;
    UIPageManager manager = null;
    GameObject leftArrow = null;
    GameObject rightArrow = null;
    WebViewObject webView = null;
    [SerializeField]
    Vector2 itemUnit = Vector2.zero;
    TouchScrollPanel itemPanel = null;
    [SerializeField]
    float itemYShift = 0.0f;
    int page = 0;

    void Awake() {
        itemDataList = new ItemData[] {
            new ItemData(5001202, Announcement, null), //Announcement [공지사항]
            new ItemData(5001203, Strategy, null), //Strategy [공략 Wiki]
            new ItemData(5001204, ReportIssues, null), //ReportIssues [고객센터]
            new ItemData(5001205, Config, null), //Config [환경설정]
            new ItemData(5001207, FAQ, null), //FAQ [FAQ]
            new ItemData(5001208, FanPage, FBEx.Enabled),
            new ItemData(5001230, BindUser, () => { return !Game.GameApp.Instance.IsUC; }),
            new ItemData(5006120, About, null), //About [정보]
            new ItemData(5001244, IDBoardSetting, null), // [ID게시판 표시명 변경]
            new ItemData(5001215, AppraiseScore, null),
            new ItemData(5005001, ExchangeCoupon, () => { return Game.GameApp.Instance.IsDorreNix; }),
            new ItemData(5005001, ExchangePromoCode, () => { return Game.GameApp.Instance.IsUC; }), // 기념 사은품
            new ItemData(5001240, pelvoNoLogout, () => { return Game.GameApp.Instance.CheckFlag("pelvoNoLogout"); }),
#if FACEBOOK
            new ItemData(5001242, NotifyConfig, NotifyConfigEnabled),
#endif
        };
    }

    public override string Name {
        get { return "SystemPage"; }
    }

    public override void Show(UIPageManager.UIPage p) {
        SetupUIWidgets(p.PagePanel.gameObject);
        page = 0;
        EnterPage(page);
    }

    public override void Hide() {
        if( webView != null) {
            Destroy(webView.gameObject);
        }
        DestroyImmediate(panel);
        CleanUp();
    }

    public override UIPanel PagePanel {
        get { return panel.GetComponent<UIPanel>(); }
    }

    public override void Initialize(UIPageManager manager) {
        this.manager = manager;
    }


    public void OnBtnClicked(GameObject src) {
        SystemPage.ItemData data = src.transform.parent.GetComponent<SystemPageItem>().Data;
        if (data.callback != null) {
            data.callback();
        }
    }

    List<SystemPage.ItemData> GetAvaliableItems() {
        List<SystemPage.ItemData> avaliable = new List<SystemPage.ItemData>();
        foreach (ItemData data in itemDataList) {
            if (data.validate == null) {
                avaliable.Add(data);
            } else if (data.validate()) {
                avaliable.Add(data);
            }
        }
        return avaliable;
    }

	void BindUser()
	{
		if (Game.GameApp.Instance.IsInterServ || Game.GameApp.Instance.IsGlobal) {
			BindiSGameUser();
		} else {
			BindFbUser();
		}
	}

	void BindiSGameUser()
	{
		BindPelvoNoScreen bindscreen = gameObject.AddComponent<BindPelvoNoScreen>();
		bindscreen.Bind(() => {
			Destroy(bindscreen);
		});
	}
	void BindFbUser()
	{
#if FACEBOOK
		if (!FB.IsLoggedIn)
		{
			FBEx.Login(FBEx.GetScope(FBEx.Permissions.email|FBEx.Permissions.publish_actions), (FBResult result) => {
				if(FB.IsLoggedIn)
				{
					_BindFbUser(FB.UserId, FB.AccessToken);
				}
				else
				{
					Debug.LogError("FBLogin Error: " + result.Error);
					UIMessageBox.Show(PagePanel, 5000031, 5001323, 5001324, () => { BindFbUser(); }, 5000023);
				}
			});
		}
		else
		{
			_BindFbUser(FB.UserId, FB.AccessToken);
		}
#endif
	}

	void _BindFbUser(string userId, string access_token)
	{
		global::Game.GameApp.Instance.MsgHandler.BindFbUser(userId, access_token, (WebMsg _msg) => {
			Game.BindFbUserMsg msg = _msg as Game.BindFbUserMsg;
			int resultTableno = 0;
			if (msg.result){ // 성공
				resultTableno = 5001322; // 바인딩 성공
		    } else if(msg.error == "FbUserId" || msg.error == "FbAccessToken" || msg.error == "AuthFb") {
				resultTableno = 5001325; // 잘못된 값들일 경우, 셋중 하나
			} else if(msg.error == "AlreadyBind") { // 이미 바인딩 상태
				resultTableno = 5001326;
			} else if(msg.error == "AccountType") { // 바인딩 대상 계정과 연관된 타입이 아님
				resultTableno = 5001327;
			} else if(msg.error == "UpdateBindId") { // 업데이트 실패
				resultTableno = 5001328;
			} else if(msg.error == "AlreadyBindSameId") { // 이미 같은 아이디로 바인드 되어있음
				resultTableno = 5001329;
			} else if(msg.error == "FbUserExists") {
				resultTableno = 5001330; // 같은 아이디로 다른 계정 바인드 되어있음.
				// 로그아웃 한다.
				FB.Logout();
			} else { // 예상치 못한 에러
				resultTableno = 5001328;
			}

			UIMessageBox.Show(PagePanel, 5000031, resultTableno, 5000014);
		});
	}

	void ExchangeCoupon()
	{
		Dictionary<string, object> formObj = new Dictionary<string, object>();

		formObj.Add("redirect_uri", Game.GameApp.Instance.GameURL+ "promo/redeemReward_DorreNix");
		formObj.Add("uid", Game.GameApp.Instance.SelfData.AccountID);
		
		string url = "http://www.coupon-portal.example/k3/coupon?"+ CWebCommon.BuildQueryString(formObj);

		Rect rect = new Rect(0,0, Screen.width, Screen.height);

		this.webView = WebViewObject.OpenWebView(rect, url, (string msg) =>{
			if (msg == "close") {
				Destroy(this.webView.gameObject);
			} else if (msg == "OK") {
				Destroy(this.webView.gameObject);
                // 모험선물로 변하면서 선물 수령 시 메일, 보상정보 갱신되어야함.
				Game.GameApp.Instance.SelfData.ResetMailGotTime(1);
				StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
				UIMessageBox.Show(PagePanel, 5000031, 5005004, 5000014);
			} else {
				Destroy(this.webView.gameObject);
				UIMessageBox.Show(PagePanel, 5000031, 5005005, 5000014);
			}
			this.webView = null;
		});
		
		this.webView.EnableCloseButton(true);
		
		this.webView.eventHandler += (WebViewObject.webEvent e, string msg) =>{
			if (e == WebViewObject.webEvent.FailLoad) {
				Destroy(this.webView.gameObject);
				this.webView = null;
			}
			
		};

        // back key binding
        KeyBindEmpty keyBindEmpty = this.webView.gameObject.AddComponent<KeyBindEmpty>();
        keyBindEmpty.Initialize(this.webView.gameObject);
	}

	void ReportIssues() {
		Uri uri;
		if( !Uri.TryCreate(Game.GameApp.Instance.ReportIssue, UriKind.Absolute, out uri)){
			UIMessageBox.Show(PagePanel, 5000031, 5001227, 5000014, () => {
				string subject = string.Format(MainUIGeneral.FormatString(5001228),Game.GameApp.Instance.SelfData.Name);
				string body = string.Format(MainUIGeneral.FormatString(5001224), Game.GameApp.Instance.SelfData.AccountID, SystemInfo.deviceModel, SystemInfo.operatingSystem);
				SendEmail(Game.GameApp.Instance.ReportIssue, subject, body);
					
			});
		}else if (Game.GameApp.Instance.Platform == Game.PlatformKind.UC) {
			Application.OpenURL (Game.GameApp.Instance.ReportIssue);
		}
		else {
			Main.Instance.ShowUILoadingBox("login/reportIssue");
			WebService.CWebService.Request("login/reportIssue", 
			                               Guid.NewGuid().ToString(),
			                               new LoginReportIssuePost(),
			                               (WebService.CWebServiceResult result) => {
				Main.Instance.RemoveUILoadingBox("login/reportIssue");

				// 에러가 있거나, 아이프레임 url이 내려오지 않을 경우, 익스플로러를 그대로 띄워준다.
				if (result.IsError || !result.jsonValue.Get<bool>("result", false)){
					Application.OpenURL (Game.GameApp.Instance.ReportIssue);
				} else {
					// 아이프레임 url 변경
					string data = result.jsonValue.Get<string>("data", string.Empty);
					string url = result.jsonValue.Get<string>("url", string.Empty);
					url = url + "?" + data;
					Application.OpenURL (url);
				}
			});
		}
	}

	void SendEmail(string email, string _subject, string _body)
	{
		string subject = EscapeURL (_subject);
		string body = EscapeURL (_body);
		Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
		
	}
	
	//We replace + with %20 as per: https://en.wikipedia.org/wiki/Theoretical_Abuse_of_%22mailto:%22_URLs_for_sending_spam#.22.2.2BiOS_5.1_breaks_url-scheme.2Fpercent-encoding.22
	string EscapeURL(string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	void About() {
		title = CommonData.Instance.TranslatedString(5006120);
		CommonData.Instance.OptionInfoTable.Data.TryGetValue("About", out announcements);
		announcements = string.IsNullOrEmpty(announcements)?string.Empty:MainUIGeneral.FormatString(announcements);
		announcements = string.Format(announcements, Game.GameApp.Instance.Platform + " Ver. " + ServerInterface.Version(), Game.GameApp.Instance.Language);
		pivot = UIWidget.Pivot.Top;
		PlayAnimation("leave", "OnLeaveCompleted");
	}


	void Survey() {
		if(PlayerPrefs.HasKey("PromoCodeCB")){
			Application.OpenURL (Game.GameApp.Instance.SurveyURL);
		} else {
			nextPage = "SystemSurveyPage";
			PlayAnimation("leave", "OnLeaveCompleted3");
		}
	}

	void FAQ() {
		title = CommonData.Instance.TranslatedString(5001207);
		CommonData.Instance.OptionInfoTable.Data.TryGetValue("FAQ", out announcements);
		announcements = (announcements ?? string.Empty).Replace("<br>", "\n");
		pivot = UIWidget.Pivot.TopLeft;
		PlayAnimation("leave", "OnLeaveCompleted");
	}

	void Strategy() {
		title = CommonData.Instance.TranslatedString(5001203);
		CommonData.Instance.OptionInfoTable.Data.TryGetValue("GuideBook", out announcements);
		announcements = (announcements ?? string.Empty).Replace("<br>", "\n");
		pivot = UIWidget.Pivot.TopLeft;
		PlayAnimation("leave", "OnLeaveCompleted");
	}

	void Announcement() {
        List<Game.TimedEvent> bulletins =
            Game.GameApp.Instance.ActivityData.GetKindOfBulletins(AnnouncementKind.Common, false);

        if (bulletins.Count <= 0) {
            UIMessageBox.Show(PagePanel, string.Empty, MainUIGeneral.FormatString(5021001),
                MainUIGeneral.FormatString(5000014));
            return;
        }

		PlayAnimation("leave", "OnLeaveCompleted4");
	}

	void Config() {
		PlayAnimation("leave", "OnLeaveCompleted2");
	}

	void NotifyConfig() {
		PlayAnimation("leave", "OnLeaveCompleted_Notify");
	}

	void IDBoardSetting() {
		PlayAnimation("leave", "OnLeaveCompleted_FriendPCUIName");
	}

	void FanPage() {
		Game.GameApp.Instance.MsgHandler.Listener.OnGetPromoReward = (WebMsg webMsg) => {
			Game.GetPromoReward msg = webMsg as Game.GetPromoReward;
			System.Action gotoFan = () => { 
                Application.OpenURL(Game.GameApp.Instance.FanPageURL);
			};
			if ( msg.eResult == Game.GetPromoReward.eActivityReward.Success ){
                // 선물 수령 시 메일, 보상정보 갱신되어야함.
				Game.GameApp.Instance.SelfData.ResetMailGotTime(1);
				StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
				UIMessageBox.Show(PagePanel, 5000031, 5001209, 5000014, gotoFan);
			} else {
				UIMessageBox.Show(PagePanel, 5000031, 5001210, 5000014, gotoFan);
			}
		};
		Game.GameApp.Instance.MsgHandler.GetPromoReward("facebooklike");
	}

	void ExchangePromoCode(){
		this.title = CommonData.Instance.TranslatedString(5001205);
		nextPage = "PromoCodeRedeemedPage";
		PlayAnimation("leave", "OnLeaveCompleted3");
	}

	void pelvoNoLogout(){
		WebViewObject.ClearCookies();
	}

	void AppraiseScore(){
		Game.GameApp.Instance.MsgHandler.Listener.OnGetPromoReward = (WebMsg webMsg) => {
			Game.GetPromoReward msg = webMsg as Game.GetPromoReward;
			System.Action gotoAppPage = () => { 
				Game.GameApp.Instance.ShowAppPage();
			};
			if ( msg.eResult == Game.GetPromoReward.eActivityReward.Success ){
                // 선물 수령 시 메일, 보상정보 갱신되어야함.
				Game.GameApp.Instance.SelfData.ResetMailGotTime(1);
				StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
				UIMessageBox.Show(PagePanel, 5000031, 5001209, 5000014, gotoAppPage);
			} else if( msg.eResult == Game.GetPromoReward.eActivityReward.Already ) {
				UIMessageBox.Show(PagePanel, 5000031, 5001210, 5000014, gotoAppPage);
			}
		};
		Game.GameApp.Instance.MsgHandler.GetPromoReward("appraiseScore");
	}
	
	public void OnLeaveCompleted() {
		FakeHiding();
		manager.PushPage("AnnouncementPage");
	}

	public void OnLeaveCompleted2() {
		FakeHiding();
		ConfigurationDialog.ShowV2(panel, ConfigBack);
	}

	public void OnLeaveCompleted3(){
		FakeHiding();
		manager.PushPage(nextPage);
	}

	public void OnLeaveCompleted4() {
		FakeHiding();
        manager.PushPage("OnlineAnnouncement");
	}

	public void OnLeaveCompleted_Notify() {
		FakeHiding();
		NotificationConfig.Show (panel, ConfigBack);
	}

	public void OnLeaveCompleted_FriendPCUIName() {
		FakeHiding();
		FriendPCUINameConfig config = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/FriendPCUINameConfig") as GameObject).GetComponent<FriendPCUINameConfig>();
		config.transform.localPosition = new Vector3(0, 0, -25);
		config.OnBack = this.ConfigBack;
	}




	void ConfigBack() {
		SetupUIWidgets(null);
		EnterPage(page);
	}

	//====================== Private helper methods ======================
	private void SetupUIWidgets(GameObject parent) {
		//add guard for Show/Hide calls in regular sequence.
		if (this.contents != null)
			return;

		if( this.panel == null) {
			this.panel = NGUITools.AddChild(parent);
			panel.name = "SystemPagePanel";
			panel.AddComponent<UIPanel>();
		}

		if (DayPassPage.DayPast && !CourseManager.IsTraining) {
			manager.PushPage("DayPassPage");
		}
		
		this.contents = NGUITools.AddChild(panel);
		contents.name = "SystemPageContents";
		contents.transform.localPosition = new Vector3();
		
		SetupAniTop();
		SetupItems();
		SetupArrow();
		SetupAnimations();
		if (Game.GameApp.Instance.ActivityData.GetAvailablePrepaidEvent() != null) {
			SetupPrepaidGiftButton(aniTop);
		}
		aniTop = null;
		PlayAnimation("enter", null);
	}

	void SetupItems() {
		TouchScrollPanel.Properties properties = new TouchScrollPanel.Properties();
		properties.itemPrefab = Resources.Load("UILocal/Prefabs/SystemPageItem") as GameObject;
		properties.pageDistance = 1024;
		properties.Data = GetAvaliableItems().ToArray();
		properties.layoutCallback = LayoutItems;
		properties.makeItemCallback = MakeItem;
		properties.itemsPerPage = 8;
		properties.btnClickedCallback = OnBtnClicked;
		properties.scrollPageChanged = OnPageChanged;
		properties.pageIdxLabelPrefab = Resources.Load("UILocal/Prefabs/SimpleLabel") as GameObject;
		properties.pageIdxPosition = new Vector3(0, -196, -1);
		this.itemPanel = TouchScrollPanel.CreatePanel(this.contents, 
		                                              Resources.Load("UILocal/Prefabs/SimpleScrollPanel") as GameObject,
		                                              properties);
	}

	void SetupPrepaidGiftButton(GameObject parent) {
		PrepaidGiftButton button = PrepaidGiftButton.Show(parent, new Vector3(-431, 205, 0), string.Empty);
		MainUIGeneral.AddUIButtonMessage(button.gameObject,
		                                 this.gameObject,
		                                 "OnPrepaidGiftClick",
		                                 UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddCourseButton(button.gameObject, "systemPage", "prePaidGiftBtn");
		MainUIGeneral.AddUIButtonSoundPlayer(button.gameObject, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(button.gameObject);
	}

	void OnPrepaidGiftClick(GameObject src) {
		CourseManager.Instance.NextStep(src.GetComponent<CourseButton>());
		PlayAnimation("leave", "OnLeaveCompleted_PrepaidGift");
	}

	public void OnLeaveCompleted_PrepaidGift() {
		FakeHiding();
		this.manager.PushPage("StoreGiftPage");
	}

	void MakeItem(GameObject aniItem, object data, String callbackAdapter) {
		SystemPageItem item = aniItem.GetComponent<SystemPageItem>();
		item.Data = data as ItemData;
		
		if (item.Button.GetComponent<UIButtonMessage>() == null) {
			MainUIGeneral.AddUIButtonMessage(item.Button.gameObject, 
			                                 this.itemPanel.gameObject,
			                                 callbackAdapter,
			                                 UIButtonMessage.Trigger.OnClick);
			MainUIGeneral.AddUIButtonSoundPlayer(item.Button.gameObject, MainUIGeneral.SoundAgree);
			MainUIGeneral.AddDoubleClickPreventer(item.Button.gameObject);
		}
	}

	void LayoutItems(GameObject[] aniItems) {
		#region T_T
		int i = 0;
		for (; i < 8; i++) {
			if (i / 4 == 0) {
				aniItems[i].transform.localPosition = new Vector3(-itemUnit.x,
				                                                  i % 4 < 2 ? ((i % 2 == 0) ? (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + 
				          ((i % 4 < 2) ? itemUnit.y : -itemUnit.y) + itemYShift)
				          : (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + itemYShift))
				          : ((i % 2 == 0) ? (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + itemYShift)
				          : (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + 
				          ((i % 4 < 2) ? itemUnit.y : -itemUnit.y) + itemYShift)),
				                                                  0);
			} else {
				aniItems[i].transform.localPosition = new Vector3(itemUnit.x,
				                                                  i % 4 < 2 ? ((i % 2 == 0) ? (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + 
				          ((i % 4 < 2) ? itemUnit.y : -itemUnit.y) + itemYShift)
				          : (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + itemYShift))
				          : ((i % 2 == 0) ? (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + itemYShift)
				          : (((i % 4 < 2) ? itemUnit.y : -itemUnit.y) / 2.0f + 
				          ((i % 4 < 2) ? itemUnit.y : -itemUnit.y) + itemYShift)),
				                                                  0);
			}
		}
		#endregion
	}
	
	void SetupArrow() {
		GameObject arrow = NGUITools.AddChild(contents, Resources.Load("UILocal/Prefabs/Ani_Arrow") as GameObject);
		arrow.name = "Ani_Arrow";
		leftArrow = arrow.transform.FindChild("LButton").gameObject;
		MainUIGeneral.AddCourseButton(leftArrow, "systempageswitch", "prev");
		MainUIGeneral.AddUIButtonMessage(leftArrow, gameObject, "EnterPreviousPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(leftArrow, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(leftArrow);
		rightArrow = arrow.transform.FindChild("RButton").gameObject;
		MainUIGeneral.AddCourseButton(rightArrow, "systempageswitch", "next");
		MainUIGeneral.AddUIButtonMessage(rightArrow, gameObject, "EnterNextPage", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(rightArrow, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(rightArrow);
		arrow.transform.localPosition = new Vector3(0, itemYShift, -1);
	}

	void PlayAnimation(String clipName, String callback) {
		if (contents.animation != null) {
			contents.animation.Play(clipName);
		}
		if (callback != null) {
			this.Invoke(callback, 0.25f);
		}
	}

	GameObject aniTop = null;

	void SetupAniTop() { 
		UIGeneralTopTitle title = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(5001201), null, null, null, null);
		title.gameObject.name = "Ani_Top";
		aniTop = title.gameObject;
	}
	
	void SetupAnimations() {
		if (contentsAni != null
		    && contentsAni.Length > 1
		    && contents.animation == null) {
			contents.AddComponent<Animation>();
			contents.animation.AddClip(contentsAni[0], "enter");
			contents.animation.AddClip(contentsAni[1], "leave");
		}
	}

	void UpdateArrows() {
		int maxPage = this.itemPanel.Data.Length / this.itemPanel.ItemsPerPage
			+ (this.itemPanel.Data.Length % this.itemPanel.ItemsPerPage == 0 ? -1 : 0);

		if (page == 0) {
			this.leftArrow.SetActive(false);
		} else {
			this.leftArrow.SetActive(true);
		}

		if (page >= maxPage) {
			this.rightArrow.SetActive(false);
		} else {
			this.rightArrow.SetActive(true);
		}
	}
	
	public void EnterPreviousPage() {
		itemPanel.PrevPage();
		UpdateArrows();
	}
	
	public void EnterNextPage() {
		itemPanel.NextPage();
		UpdateArrows();
	}

	void EnterPage(int to) {
		if (page < itemPanel.Page) {
			page = to;
		}
		itemPanel.Page = to;
	}

	void OnPageChanged(TouchScrollPanel src) {
		page = itemPanel.Page;

		UpdateArrows();
	}

	void FakeHiding() {
		if (webView != null) {
			Destroy(webView.gameObject);
		}
		DestroyImmediate(contents);
		CleanPart();
	}

	void CleanPart() {
		this.contents = null;
		this.webView = null;
	}

	void CleanUp() {
		CleanPart();
		this.panel = null;
		this.leftArrow = null;
		this.rightArrow = null;
		this.itemPanel = null;
	}

	/// <summary>
	/// Destroy 될 때의 클리어를 하시면 됩니다.. 아니라면 Hide의 CleanUp을 사용하면 됩니다.
	/// </summary>
	void OnDestroy() {
		this.contentsAni = null;
		this.announcements = null;
		this.title = null;
		this.manager = null;
		this.panel = null;
		this.contents = null;
		this.leftArrow = null;
		this.rightArrow = null;
		this.itemPanel = null;
		this.itemDataList = null;
		this.webView = null;
	}

	bool NotifyConfigEnabled()
	{
		return true;
	}
}
