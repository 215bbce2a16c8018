#define FACEBOOK

using UnityEngine;
using System;
using System.Collections.Generic;
using WebAPI;
using Game;
using Algorithms;

public class Main : MonoBehaviour
{
	public UIPanel rootPanel;
	public bool DebugTraining;
	
	UIPageManager upm;
	TopFrame topFrame;
	
	static Main instance;
	
	GameObject background {
		get { return rootPanel.transform.FindChild("Background").gameObject; }
	}
	
	public UIPageManager PageManager { get { return upm; } }
	
	public static Main Instance { get { return instance; } }
	
	public Game.LevelGroup CurrentLevelGroup;
	
	public Game.Level CurrentLevel;
	
	public int CurrentGroupID;
	
	public List<Game.Card> CurrentGroup;
	
	public ContactInfo					HelperInfo;
	
	public bool							RefreashHelperList = false;
	
	public int							BindStartGroupID = 1003;	
	
	public int							FacebookPageGroupID = 1001;
	
	public int 							FBMaxAskTime = 3;	
	
	public int							StoreMaxAskTime = 3;	
	
	public int							StoreAskDay = 7;	
	
	bool 								bfLevelGroupClear;
	
	public Mail                         CurrentMail;
		
	string [] picName = new string [] { string.Empty, string.Empty, "ICON_friend", "ICON_money01","gold04", "ICON_war" } ;

	List<int> groupChangeIDs;
	
	public Card							CardForJump;

	public Arena						arena;
	
	void Start()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		
		instance = this;
		
		upm = new GameObject("UIPageManager").AddComponent<UIPageManager>();
		upm.Initialize(null, rootPanel);
		StaterManager.Instance = new GameObject("StaterManager").AddComponent<StaterManager>();
		StaterManager.Instance.initialize();
		topFrame = upm.PushPage("TopFrame") as TopFrame;
		
		Game.GameApp.Instance.MsgHandler.ShowConnectingDialog = topFrame.ShowUILoadingBox;
		Game.GameApp.Instance.MsgHandler.HideConnectingDialog = topFrame.RemoveUILoadingBox;
		Game.GameApp.Instance.MsgHandler.ShowErrorDialog = ShowNetworkErrorDialog;
		
		LocalNotificationManager.CancelAllnotification();

		CrossSceneEventManager.Instance.Initialize();
		
		GameAudioManager.PlayMusic("Sound/bgm/bgm_03");
		
		PushFirstPage();
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Friend);
	}
	
	void PushFirstPage()
	{	
		int state;
		
		if(Game.GameApp.Instance.SelfData.LevelInstance != null && 
		  CrossSceneDataModel.Instance.intTable.TryGetValue("BattleLeavelResult", out state))
		{
			CrossSceneDataModel.Instance.objectTable["BattleInstance"] = Game.GameApp.Instance.SelfData.LevelInstance;
			if(CourseManager.Instance != null && !string.IsNullOrEmpty(CourseManager.Instance.StepRecord))
			{
				if(CourseManager.Instance.StepRecord == "Step0_1")
				{
					CourseManager.Instance.StepRecord = "Step0_TextureDisplay1";
				}
				CourseManager.Instance.ContinuPlayerTraining(false);
			}
			LeaveBattle();
		}
		else if(!string.IsNullOrEmpty(CourseManager.Instance.StepRecord))
		{
			if(CourseManager.Instance.StepRecord == CourseManager.StartStep)
				CourseManager.Instance.StartPlayerTraining();
			else
				CourseManager.Instance.ContinuPlayerTraining(true);
			UIKeyBindManager.Instance.UpdateState();
			upm.PushPage("BattlePage");
		}
		else if(Game.GameApp.Instance.ActivityData.BulletinsDirty)
		{
			IntroPage();
		}
		else
		{
			upm.PushPage("BattlePage");
		}
	}
	
	public void PushRemainMemo ()
	{
		int ithreshold = CommonData.Instance.GameSettings.GetQuickBattleLevelThreshold();
		
		if ( GameApp.Instance.SelfData.Flags.Contains("QuickBattle") && GameApp.Instance.SelfData.GetLevelRecord(ithreshold) > 0 && !PlayerPrefs.HasKey("QuickBattleMemo") )
		{
			UIMemoBox box = UIMemoBox.Show(PageManager.GetTopPage().PagePanel.gameObject, Vector3.zero, new Vector2(855, 365),
			                               new string [] {MainUIGeneral.FormatString(5022011),
				MainUIGeneral.FormatString(5022004)},
			                               new UIMemoBox.ButtonData(MainUIGeneral.FormatString(5000014)));
			
			box.transform.localPosition = new Vector3(0f, 0f, -60);
			box.gameObject.AddComponent<UIPanel>();
			BoxCollider col = box.gameObject.AddComponent<BoxCollider>();
			col.size = new Vector3(1200, 1200, 1);
			PlayerPrefs.SetInt("QuickBattleMemo", 1);
			box.MemoLabels[1].pivot = UIWidget.Pivot.TopLeft;
			box.HideSpliter = true;
		}
	}
	
	public void IntroPage()
	{
		if(GameApp.Instance.SelfData.LevelInstance != null)
			return;
		
		if(DailyRewardPage.Expired)
		{
			DailyRewardPage page = upm.PushPage("DailyRewardPage") as DailyRewardPage;
		}
		else
		{
			PushAnnouncementPage();
		}
	}
	
	public void PushAnnouncementPage()
	{
				GameApp.Instance.ActivityData.BulletinsDirty = false;
				upm.PushPage("OnlineAnnouncement");
	}
	
	void Update()
	{
		if(DebugTraining)
		{
			DebugTraining = false;
			CourseManager.Instance.StartTestPlayerTraining();
		}
	}

	void OnApplicationQuit()
	{
		if (GameApp.Instance.Initialized)
			GameApp.Instance.MsgHandler.Logout();

		PlayerPrefs.Save();
	}
	
	void OnDestroy()
	{
		if (instance == this)
		{
			GameApp.Instance.MsgHandler.ShowConnectingDialog = null;
			GameApp.Instance.MsgHandler.HideConnectingDialog = null;
			GameApp.Instance.MsgHandler.ShowErrorDialog = null;
			instance = null;
		}
	}
	
	public string HelperID
	{
		get { return HelperInfo.ID; }	
	}
	
	public string HelperName
	{
		get { return HelperInfo.Name; }
	}
	
	public Card HelperCard
	{
		get { return HelperInfo.CardInfo; }	
	}
	
	public void RefreshUserInfo()
	{
		topFrame.Refresh();
	}
	
	public void EnterBattle()
	{
		List<int> trainingCards = CommonData.Instance.GameSettings.GetTrainingFightCardData(GameApp.Instance.PlayerTrainingDataKey);
		List<Card> cards = new List<Card>();
		for(int i = 0; i<CurrentGroup.Count;i++)
		{
			cards.Add(CurrentGroup[i]);
		}
		if(CourseManager.Instance != null && CourseManager.Instance.TrainingEnable && CourseManager.Instance.CheckTrainingBattleIndex(CourseManager.TrainingBattleIndex))
		{
			cards.Add(GameApp.Instance.SelfData.CardGroupDataList[GameApp.Instance.SelfData.CurrentGroupID][0]);
			for(int i = 1; i < 7; i++)
			{
				if((i -1 ) < trainingCards.Count)
				{
					Card card = MainUIGeneral.GenerateDefaultCard(trainingCards[i - 1]);
					card.ID = "trainingCard" + i.ToString();
					cards[i] = card;
				}
				else
				{
					cards[i] = null;
				}
			}
		}
		BattleInputData data = new BattleInputData();
   		data.LevelID = CurrentLevel.Info.m_ID;
    	data.Characters = new Game.Card[4];
    
   		for (int i = 0; i < Common.MaxGeneralCardNum; ++i)
    		data.Characters[i] = cards[i];
    	data.Characters[3] = HelperCard; 
    	data.Equipments = cards.GetRange(Common.MaxGeneralCardNum, Common.MaxEquipmentCardNum).ToArray();
    	data.helperInfo = HelperInfo;
    	CrossSceneDataModel.Instance.objectTable["BattleData"] = data;
    
    	JSONObject jRoot = new JSONObject();
    	HelperInfo.SerializeToJSON(ref jRoot);
    	PlayerPrefs.SetString(GameApp.Instance.SelfData.AccountID.ToString() + "BattleHelper", jRoot.ToString());
    
   		GameApp.Instance.MsgHandler.Listener.OnEnterLevel = _OnEnterLevel;
		GameApp.Instance.MsgHandler.EnterLevel(data.LevelID, CurrentGroupID, HelperID);
	}
	
	void _OnEnterLevel(WebMsg msg)
	{
		if(msg.ErrorCode == ErrorCode.OK)
		{
			CourseManager.Instance.NextStepForSendMessage();
		}
		else
		{
			// The error dialog is up and the server made no instance: there is no battle to enter.
			return;
		}
		if(CourseManager.Instance != null && CourseManager.Instance.TrainingEnable)
		{
			List<int> trainingLevelGroupID = CommonData.Instance.GameSettings.GetTrainingLevelGroupID(GameApp.Instance.PlayerTrainingDataKey);
			int levelGroupID = CommonData.Instance.LevelTable.Data[GameApp.Instance.SelfData.LevelInstance.m_InfoID].LevelGroupID;
			int index = trainingLevelGroupID.IndexOf(levelGroupID);
			CourseManager.TrainingBattleIndex = index + 1;
		}
		RefreshUserInfo();
        Invoke("EnterLevel", 0.5f);
	}
	
	void EnterLevel()
	{
		ABFMainController.ClearSave();
		ABAssetModel.CancelAll();
		GameAudioManager.StopMusic();
		GameAudioManager.UnloadSoundAssets();
		GameAudioManager.UnloadMusicAssets ();
		
		CardButton.AssetModel.UnloadAllAsset(false);
		GameApp.Instance.SelfData.Helpers.Clear();
		if(GameApp.Instance.SelfData.LevelInstance.m_Helper != null)
		{
			string helperId = GameApp.Instance.SelfData.LevelInstance.m_Helper.ID;
			GameApp.Instance.SelfData.LevelInstance.m_Helper.Type = GameApp.Instance.SelfData.Friends.Find(helperId) != null ? ContactType.Friend : ContactType.Stranger;
		}
		
		CrossSceneDataModel.Instance.objectTable["BattleInstance"] = GameApp.Instance.SelfData.LevelInstance;
		CrossSceneDataModel.Instance.intTable["BattleState"] = (int)BattleState.SAVE_STATE_NULL;
		Application.LoadLevel("FightingPage");
	}
	
	void LeaveBattle()
	{
		bool win = (CrossSceneDataModel.Instance.intTable["BattleLeavelResult"] == (int)BattleResult.WIN);
		List<int> droppedCards = (List<int>)CrossSceneDataModel.Instance.objectTable["BattleDrop"];
		List<int> chestCards = (List<int>)CrossSceneDataModel.Instance.objectTable["ChestDrop"];
		List<int> randomMobs = (List<int>)CrossSceneDataModel.Instance.objectTable["RandomMobDrop"];
		int dropMoney = CrossSceneDataModel.Instance.intTable.ContainsKey("DropMoney") ?
		                CrossSceneDataModel.Instance.intTable["DropMoney"] : 0;
        bool cheat = CrossSceneDataModel.Instance.intTable.Remove("cheat");
        
        LevelInfo battlLeveInfo;
				
		battlLeveInfo = CommonData.Instance.LevelTable.Data.ContainsKey(GameApp.Instance.SelfData.LevelInstance.m_InfoID) ?
							CommonData.Instance.LevelTable.Data[GameApp.Instance.SelfData.LevelInstance.m_InfoID] :
							null;
		
		if (battlLeveInfo != null)
			bfLevelGroupClear = GameApp.Instance.SelfData.IsLevelGroupClear(battlLeveInfo.LevelGroupID);

		if(GameApp.Instance.SelfData.LevelInstance.m_Helper != null)
		{
			string helperId = GameApp.Instance.SelfData.LevelInstance.m_Helper.ID;
			GameApp.Instance.SelfData.LevelInstance.m_Helper.Type = GameApp.Instance.SelfData.Friends.Find(helperId) != null ? ContactType.Friend : ContactType.Stranger;
		}
		
		CrossSceneDataModel.Instance.objectTable["BattleInstance"] = GameApp.Instance.SelfData.LevelInstance;
		CrossSceneDataModel.Instance.intTable["bfLeaveBattleLV"] = GameApp.Instance.SelfData.Level;
		CrossSceneDataModel.Instance.intTable["bfLeaveBattleExp"] = GameApp.Instance.SelfData.Exp;
		
		
		if (GameApp.Instance.SelfData.LevelInstance.m_PVP)
			GameApp.Instance.MsgHandler.LeavePVPLevel(win, cheat, _LeavePVPLevel);
		else
		{
			GameApp.Instance.MsgHandler.Listener.OnLeaveLevel = _OnLeaveBattle;
			List<List<int>> droped = ListExtension.Combine(droppedCards, chestCards, randomMobs);
			GameApp.Instance.MsgHandler.LeaveLevel(win, droped, dropMoney, cheat);
		}
	}
	
	void _LeavePVPLevel(WebMsg msg)
	{
		ABFMainController.ClearSave();
		RefreshUserInfo();
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
		CrossSceneDataModel.Instance.intTable.Remove("BattleLeavelResult");
		CrossSceneDataModel.Instance.objectTable.Remove("EnemyData");
		LeavePVPLevelMsg leavePVPMsg = msg as LeavePVPLevelMsg;
		
		CrossSceneDataModel.Instance.intTable["HonorPoint"] = leavePVPMsg.m_HonorPoint;
		CrossSceneDataModel.Instance.intTable["Score"] = leavePVPMsg.m_Score;
		CrossSceneDataModel.Instance.intTable["Win"] = leavePVPMsg.m_Win ? 1 : 0;
		CrossSceneDataModel.Instance.intTable["IsEventAvailable"] = leavePVPMsg.m_IsEventAvailable ? 1 : 0;
		
		CrossSceneDataModel.Instance.objectTable["GladiatorInfo"] = GameApp.Instance.SelfData.GetPVPScoreRecord(leavePVPMsg.m_EventID);
		upm.PushPage("ArenaBattleResultPage");
	}
	
	void _OnLeaveBattle(WebMsg msg)
	{
		ABFMainController.ClearSave();
		RefreshUserInfo();
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Battle);
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.ActBattle);
		CrossSceneDataModel.Instance.intTable.Remove("BattleLeavelResult");
		LeaveLevelMsg leaveMsg = (LeaveLevelMsg)msg;
		
		CrossSceneDataModel.Instance.objectTable["BattleDropCards"] = leaveMsg.m_CardList;
		CrossSceneDataModel.Instance.intTable["BattleDropMoney"] = leaveMsg.m_DropMoney;
		
		if (!bfLevelGroupClear)
		{
			LevelInfo battlLeveInfo = CommonData.Instance.LevelTable.Data.ContainsKey(leaveMsg.m_LevelID) ? CommonData.Instance.LevelTable.Data[leaveMsg.m_LevelID] : null;
			CrossSceneDataModel.Instance.intTable["BattleGroupNewClear"] = GameApp.Instance.SelfData.IsLevelGroupClear(battlLeveInfo.LevelGroupID) ? 1 :  0;
		}

        if(leaveMsg.m_Completed)
        {
            upm.PushPage("UIBattleResult");
        }
        else if (GameApp.Instance.ActivityData.BulletinsDirty && !(CourseManager.Instance != null && CourseManager.Instance.TrainingEnable))
		{
			IntroPage();
		}
		else
		{
			upm.PushPage("BattlePage");
		}
	}

	public void HideTopInfoBar(bool hide)
	{
		topFrame.HideTopInfoBar(hide);
	}
	
	public void HideBottomButtons(bool hide)
	{
		topFrame.HidePageButton(hide);
	}
	
	public void DisabelBottomButton(bool disable)
	{
		topFrame.deactiveUnderlineButtons(disable);
	}
	
	public void HideBackground(bool hide)
	{
		background.SetActive(!hide);
	}

	public Vector3 GetBottomPanelPostion()
	{
		return topFrame.bottomBtnPosition;
	}
	
	public void ShowUILoadingBox(string identify)
	{
		topFrame.ShowUILoadingBox(identify);
	}

	public void ShowUILoadingBox(string identify, float delay)
	{
		topFrame.ShowUILoadingBox(identify, delay, false);
	}

	public void ShowUILoadingBox(string identify, float delay, bool backgroundState)
	{
		topFrame.ShowUILoadingBox(identify, delay, backgroundState);
	}
	
	public void RemoveUILoadingBox(string identify)
	{
		topFrame.RemoveUILoadingBox(identify);
	}
	
	public void RemoveUILoadingBox(string identify, UIPageEventHandler onFinish)
	{
		topFrame.RemoveUILoadingBox(identify, onFinish);
	}
	
	UIMessageBox ShowNetworkErrorDialog(UIMessageBoxInfo info, params System.Action[] callbacks)
	{
		RemoveUILoadingBox("enterBattle");
		RemoveUILoadingBox("enterArena");
		Vector3 z = topFrame.PagePanel.transform.FindChild("BottomZShift").localPosition;
		z.z -=10f;
		UIMessageBox box = UIMessageBox.Show(info, topFrame.PagePanel, callbacks);
		box.gameObject.transform.localPosition = z;
		return box;
	}
	
	public bool EnableMailWrite { get {return false; }}
	
	public SortType CardSort
	{
		get
		{
			return PlayerPrefs.HasKey("CardSort") ? (SortType)PlayerPrefs.GetInt("CardSort") : SortType.HP; 
		}
		set
		{ 
			PlayerPrefs.SetInt("CardSort", (int)value); 
		}
	}
	
	public static SortType CardSortStatic
	{
		get
		{
			return PlayerPrefs.HasKey("CardSort") ? (SortType)PlayerPrefs.GetInt("CardSort") : SortType.HP; 
		}
		set
		{ 
			PlayerPrefs.SetInt("CardSort", (int)value); 
		}
	}

	public List<int> GroupChangeIDs
	{
		get
		{
            if (groupChangeIDs == null)
                groupChangeIDs = new List<int>();
			return groupChangeIDs; 
		}
		set
		{
			groupChangeIDs = value;
		}
	}
	
	
	public UIMessageBox ShowBindAccountDialog()
	{
		UIMessageBox messageBox = UIMessageBox.Show(PageManager.GetTopPage().PagePanel,MainUIGeneral.FormatString (5001088),
			MainUIGeneral.FormatString (5001089), 
			MainUIGeneral.FormatString (5001090), 
		() => {
						PageManager.PopPagesTo(0);
						PageManager.PushPage("SystemPage");
						DisabelBottomButton(false);
					},
			MainUIGeneral.FormatString (5000023),
		() => {
					DisabelBottomButton(false);
					});
			
		messageBox.SetContentPivot(UIWidget.Pivot.TopLeft);			
		Vector3 pos = messageBox.transform.localPosition;
		pos.z = -55f;
		messageBox.transform.localPosition = pos;
		return messageBox;
	}
	
	public UIMessageBox ShowLogoutGameDialog()
	{
		UIMessageBox messageBox = UIMessageBox.Show(PageManager.GetTopPage().PagePanel,"",
			MainUIGeneral.FormatString (CommonData.Instance.TranslatedLocalString(203)),
			MainUIGeneral.FormatString (CommonData.Instance.TranslatedLocalString(204)),
		() => {
			Application.Quit();
			},
			MainUIGeneral.FormatString (CommonData.Instance.TranslatedLocalString(9)),
		null);
		Vector3 pos = messageBox.transform.localPosition;
		pos.z = -55f;
		messageBox.transform.localPosition = pos;
		return messageBox;
	}
	
	public void SendLocalPushNotification()
	{
		LocalNotificationManager.CancelAllnotification();
		LocalNotificationManager.PushNotificationByType(LocalNotificationManager.NotificationType.Statmina);
		LocalNotificationManager.PushNotificationByType(LocalNotificationManager.NotificationType.ActBattle);
	}

#if FACEBOOK
	public UIMessageBox ShowFacebookPageDialog()
	{		
		UIMessageBox messageBox = UIMessageBox.Show(PageManager.GetTopPage().PagePanel, MainUIGeneral.FormatString (5001208),
			MainUIGeneral.FormatString (5008001), 
			MainUIGeneral.FormatString (5008002), 
		() => {
				PageManager.PopPagesTo(0);
				PageManager.PushPage("SystemPage");
				DisabelBottomButton(false);
			},
			MainUIGeneral.FormatString (5000023),
		() => {
            DisabelBottomButton(false);
			});
			
		messageBox.SetContentPivot(UIWidget.Pivot.TopLeft);
					
		Vector3 pos = messageBox.transform.localPosition;
		pos.z = -55f;
		messageBox.transform.localPosition = pos;
		return messageBox;
	}
	
	public bool IsActiveFacebookFN
	{
		get
		{
			return GameApp.Instance.SelfData.IsLevelGroupClear(FacebookPageGroupID);
		}
	}
	
	public int FBLoginAskTimes
	{
		get { return PlayerPrefs.HasKey("FBLoginAskTimes") ? PlayerPrefs.GetInt("FBLoginAskTimes") : 0; }
		set { PlayerPrefs.SetInt("FBLoginAskTimes", value); }	
	}

	public bool IsAcceptFBLogin
	{
		get
		{
			if(!PlayerPrefs.HasKey("AcceptFBLogin"))
				return false;
			
			return PlayerPrefs.GetInt("AcceptFBLogin") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("AcceptFBLogin", value ? 1 : 0);
		}
	}
	
	
	public bool FBLoginState
	{
		get { return IsAcceptFBLogin || FBLoginAskTimes < FBMaxAskTime; }
	}
	
	[System.Diagnostics.Conditional("FB_POST")]
	void FacebookLoginPermission()
	{
		if(IsActiveFacebookFN && FBLoginState)
		{
			FBLoginAskTimes++;
			if(!FB.IsLoggedIn)
				FBEx.Login(FBEx.GetScope(FBEx.Permissions.email | FBEx.Permissions.publish_actions), 
				                      delegate(FBResult result)
				                      {
				                      if (FB.IsLoggedIn) 
				                      {
											IsAcceptFBLogin = true;
											FBLoginAskTimes = 0;
											Debug.Log ("Facebook is logged in");
				                      }
				                      else
				                      {
				                      Debug.Log("User cancelled login");
				                      }
				                      }
				                      );
		}
	}
	
	public static DateTime FBFeedTime
	{
		get 
		{ 
			DateTime time = new DateTime();
			if( !PlayerPrefs.HasKey("FBFeedTime") )
				return time;
			
			string timeStr = PlayerPrefs.GetString("FBFeedTime");
			DateTime.TryParse( timeStr, out time);
			return time; 
		}
		set 
		{ 
			PlayerPrefs.SetString("FBFeedTime", value.ToString()); 
		}
	}
	
	[System.Diagnostics.Conditional("FB_POST")]
	void FacebookFeed()
	{
		DateTime now = DateTime.Now;
		if( FBFeedTime.Year < now.Year 
		   || FBFeedTime.Month < now.Month
		   || FBFeedTime.Day < now.Day)
		{
			FBFeedTime = now;
			FBEx.FeedInfo feedInfo = new FBEx.FeedInfo();
			feedInfo.message = GameApp.Instance.ActivityData.FBFeedContent;
			feedInfo.link = GameApp.Instance.FanPageURL;
			FBEx.Feed(FBEx.FeedKind.Silence, true, feedInfo, null);
		}
	}
#endif
	
	public int StoreAskAccountBind
	{
		get
		{
			return PlayerPrefs.HasKey("AskAccountBindTimes") ? PlayerPrefs.GetInt("AskAccountBindTimes") : 0;
		}
		set
		{
			PlayerPrefs.SetInt("AskAccountBindTimes", value);
			AccountBindShowTime = DateTime.Now;
		}
	}
	
	DateTime AccountBindShowTime
	{
		get
		{
			return PlayerPrefs.HasKey("AccountBindShowTime") ? DateTime.Parse(PlayerPrefs.GetString("AccountBindShowTime")) : new DateTime();
		}
		set
		{
			PlayerPrefs.SetString("AccountBindShowTime", value.ToString());
		}
	}
	
	public bool IsEnabelAccountBindAsk
	{
		get
		{
			return !GameApp.Instance.IsUC && DateTime.Now > AccountBindShowTime.AddDays((double)StoreAskDay);
		}
	}
	
	public int AppraiseScoreLevel
	{
		get { return 10011; }
	}
	
	public UIMessageBox ShowAppraiseScoreBox(System.Action callBack)
	{
		GameApp.Instance.MsgHandler.Listener.OnGetPromoReward = webMsg => 
		{
			GetPromoReward reward = webMsg as GetPromoReward;
			System.Action goAppStore = delegate
			{
				GameApp.Instance.ShowAppPage();
				if( callBack != null)
					callBack();
				
			};
			
			if(reward.eResult == GetPromoReward.eActivityReward.Success )
			{
				GameApp.Instance.SelfData.ResetMailGotTime(1);
				StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.Mail);
				UIMessageBox.Show(PageManager.GetTopPage().PagePanel, 5000031, 5001209, 5000014, goAppStore);
			}
			else if(reward.eResult == GetPromoReward.eActivityReward.Already)
			{
				UIMessageBox.Show(PageManager.GetTopPage().PagePanel, 5000031, 5001210, 5000014, goAppStore);
			}
		};
		
		DisabelBottomButton(true);
		
		UIMessageBox messageBox = UIMessageBox.Show(PageManager.GetTopPage().PagePanel, string.Empty,
			MainUIGeneral.FormatString (5011001),
			MainUIGeneral.FormatString (5011002),
			() => 
			{
				if( callBack != null)
					callBack();
				DisabelBottomButton(false);
			},
			MainUIGeneral.FormatString (5011003),
		() => 
		{
			GameApp.Instance.MsgHandler.GetPromoReward("appraiseScore");
			DisabelBottomButton(false);
		});
		
		messageBox.SetContentPivot(UIWidget.Pivot.TopLeft);
		
		Vector3 pos = messageBox.transform.localPosition;
		pos.z = -55f;
		messageBox.transform.localPosition = pos;
		return messageBox;
	}
	
		
	public CardButton.Property GenerateMailAttatchmentProp(AttachmentKind kind, int id, int amount) 
	{
		return new CardButton.Property() {card = (kind == AttachmentKind.Card) ? MainUIGeneral.GenerateDefaultCard(id) : null,
			displayPic = picName [(int)kind]};
	}
	
	public bool IsAvailableQuickBattle(int levelID)
	{
		int myLevelRecord = GameApp.Instance.SelfData.GetLevelRecord(levelID);
		int threshold = CommonData.Instance.GameSettings.GetQuickBattleLevelThreshold();
		
		int levelGroupRecord = GameApp.Instance.SelfData.GetLevelRecord(threshold);
		
		return  (myLevelRecord > 0) && (levelGroupRecord  > 0);
	}
	
}
