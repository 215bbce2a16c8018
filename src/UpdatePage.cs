using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

using Game;

public class UpdatePage : MonoBehaviour {
	public UnityEngine.GameObject adAnchor;
	public UIPageManager PageManager { get { return upm; }}

	public UIPanel rootPanel;
	// the top frame contents is for a uipagemanager's
	// childs' childs to set into for making their
	// objects to be above a uilockarea
	private GameObject topFrameContents;
	private UIPageManager upm;
	private static UpdatePage instance;

	public static UpdatePage Instance {
		get { return instance; }
	}

	public string loginPageMusic = "bgm_02";

	private LoginKind specificLoginKind = LoginKind.Undefined;
	public LoginKind SpecificLogin {
		get {return specificLoginKind;}
		set {specificLoginKind = value;}
	}

	public string UITrainingStartStep = "EnterLevel_1";
	public string PlayerName = string.Empty;
	public int Camp;
	public int Character;
	
	private int trainingLevelID = 0;

	void OnApplicationQuit() {
		if (GameApp.Instance.Initialized)
			GameApp.Instance.MsgHandler.Logout();
		UnityEngine.PlayerPrefs.Save();
	}

	void InitFacebook()
	{
		FBEx.Init(delegate ()
		{
			FBEx.ActivateApp();
		}, delegate (bool isGameShown)
		{
			UnityEngine.Debug.Log("Is Game Show :" +isGameShown);
		});
	}

	void Start () {
		UnityEngine.Resources.UnloadUnusedAssets();
		System.GC.Collect();

		if (!GameApp.Instance.Initialized) {
			Initialize();
		}

		instance = this;

		upm = new GameObject("UIPageManager").AddComponent<UIPageManager>();
		upm.Initialize(null, rootPanel);

		upm.PushPage("UpdateLoadingPage");
		topFrameContents = upm.PushPage("UpdatePageTopFrame").PagePanel.transform.GetChild(0).gameObject;

		GameApp.Instance.MsgHandler.ShowConnectingDialog = new WebAPI.ConnectionAction(ShowLoadingBox);
		GameApp.Instance.MsgHandler.HideConnectingDialog = new WebAPI.ConnectionAction(RemoveLoadingBox);
		GameApp.Instance.MsgHandler.ShowErrorDialog = ShowNetworkErrorDialog;

		ShowFirstPage();
	}

	void Initialize() {
		UnityEngine.Application.targetFrameRate = 60;

		GameApp.Instance.Initialize();
		CommonData.Instance.LoadDataFromResource();

		GooglePlay.KeyIndex = (int)GameApp.Instance.Operator;
		AppleStore.AppIDIndex = (int)GameApp.Instance.Operator;
		ValuePotion.Init();

#if FACEBOOK
		
		InitFacebook();
#endif
		LogAntiCheat();

		InitRemoteNotification();
		
		UmengWrapper.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "AceWarriorsUC");
		
		Igaworks.setSensorLandscapeEnable(true);
		
		
		if (GameApp.Instance.IsUC)
			CDaemon<UCMediator>.Instance.Initialize();
	}

	private void InitRemoteNotification() {
		RemoteNotification.Settings setting = GameApp.Instance.RemoteNotificationSettings;
		if (setting != null) {
			RemoteNotification.ApplicationSenderID = setting.SenderID;
			RemoteNotification.NotiServerHost = setting.Host;

			string pkgName = string.Empty;
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				pkgName = GameApp.Instance.IsGlobal ? "com.QualeZa.AceWarriorsGlobal" : "com.QualeZa.AceWarriors";
			} else {
				pkgName = GameApp.Instance.IsGlobal ? "DestinyWar" : "k3";
			}
			RemoteNotification.AppID = pkgName;
			RemoteNotification.Instance.Register();
		}
	}

	void ShowFirstPage() {
		if (GameApp.Instance.CheckFlag("SkipLogo")) {
			upm.PushPage("StartPage");
		} else if (LogoPage.NeverDisplay) {
			upm.PushPage(GameApp.Instance.IsOnNet ? "LogoPage_KR" : "LogoPage");
		} else {
			upm.PushPage("StartPage");
		}
	}
	
	////////////////////////////////////////////////

	private bool isEnterTraining = false;
	public void EnterTrainingBattle() {
		isEnterTraining = true;

		GameApp.Instance.MsgHandler.ShowErrorDialog = ShowNetworkErrorDialog;

		trainingLevelID = CommonData.Instance.GameSettings.GetTrainingLevelID(GameApp.Instance.PlayerTrainingDataKey);


		PlayerPrefs.DeleteKey(GameApp.Instance.SelfData.AccountID + "BattleHelper");
		GameApp.Instance.MsgHandler.Listener.OnEnterLevel = _OnEnterLevel;
		GameApp.Instance.MsgHandler.EnterLevel(trainingLevelID, 0, string.Empty);
	}

	private void _OnEnterLevel(WebMsg msg) {
		if (msg.ErrorCode == ErrorCode.OK) {
			StepRecord = CourseManager.StartStep;

			CrossSceneDataModel.Instance.objectTable["BattleInstance"] = GameApp.Instance.SelfData.LevelInstance;

			GameAudioManager.StopMusic();

			EnterMainScene();
		}
		else {
			CrossSceneDataModel.Instance.objectTable.Remove("BattleData");
		}
	}

	private void EnterBattle() {
		if (GameApp.Instance.SelfData.LevelInstance.m_InfoID != trainingLevelID)
			SaveEnterBattleData();
		else
			SaveTrainingEnterBattleData();

		if (Instance.StepRecord == "StepEnterBattle") {
				Instance.StepRecord = "Step0_TextureDisplay1";
		}

		// fixed client not set battle data problem
		if (GameApp.Instance.SelfData.LevelInstance.m_Helper != null) {
			string id = GameApp.Instance.SelfData.LevelInstance.m_Helper.ID;
			GameApp.Instance.SelfData.LevelInstance.m_Helper.Type = (GameApp.Instance.SelfData.Friends.Find(id) != null) ? Game.ContactType.Friend : Game.ContactType.Stranger;
		}

		CrossSceneDataModel.Instance.objectTable["BattleInstance"] = GameApp.Instance.SelfData.LevelInstance;

		if (!isEnterTraining)
			CrossSceneDataModel.Instance.intTable["BattleState"] = (int)Game.BattleStateKind.InGame;

		GameAudioManager.StopMusic();

		UnityEngine.Application.LoadLevel("FightingPage");
	}

	private void EnterArena() {
		new Arena().SetupBattleDate();

		CrossSceneDataModel.Instance.objectTable["BattleInstance"] = GameApp.Instance.SelfData.LevelInstance;
		CrossSceneDataModel.Instance.intTable["BattleState"] = (int)Game.BattleStateKind.InGame;

		UnityEngine.Application.LoadLevel("FightingPage");
	}

	public void EnterMainScene() {
		trainingLevelID = CommonData.Instance.GameSettings.GetTrainingLevelID(GameApp.Instance.PlayerTrainingDataKey);
		
		GameAudioManager.UnloadSoundAssets();
		GameAudioManager.UnloadMusicAssets();
		ABAssetModel.CancelAll();

		if (GameApp.Instance.SelfData.LevelInstance != null) {
			if (GameApp.Instance.SelfData.LevelInstance.m_PVP)
				EnterArena();
			else
				EnterBattle();
		} else {
			if (Instance.StepRecord == "StepEnterBattle") {
				Instance.StepRecord = CourseManager.StartStep;
			}
			UnityEngine.Application.LoadLevelAsync("MainPage");
		}
	}

	private void SaveEnterBattleData() {
		List<Card> cardGroup = GameApp.Instance.SelfData.CardGroupDataList[GameApp.Instance.SelfData.CurrentGroupID];
		Card skillCard = GameApp.Instance.SelfData.LevelInstance.m_HelpCard;
		
		ContactInfo helper = GameApp.Instance.SelfData.LevelInstance.m_Helper;

		BattleInputData data = new BattleInputData();
		data.LevelID = GameApp.Instance.SelfData.LevelInstance.m_InfoID;
		data.Characters = new Card[4];
		for (int i = 0; i < Common.MaxGeneralCardNum; ++i) {
			data.Characters[i] = cardGroup[i];
		}
		data.Characters[3] = skillCard;
		data.Equipments = cardGroup.GetRange(Common.MaxGeneralCardNum, Common.MaxEquipmentCardNum).ToArray();
		data.helperInfo = helper;
		CrossSceneDataModel.Instance.objectTable["BattleData"] = data;
	}
	
	private void SaveTrainingEnterBattleData() {
		List<int> cardGroup = CommonData.Instance.GameSettings.GetTrainingFightCardData(GameApp.Instance.PlayerTrainingDataKey);
		
		List<Card> cardGroupDataList = new List<Card>();
		cardGroupDataList.Add(GameApp.Instance.SelfData.CardGroupDataList[GameApp.Instance.SelfData.CurrentGroupID][0]);
		
		
		for (int i = 1; i < Common.MaxCardGroupMemberNum; ++i) {
			if (i - 1 < cardGroup.Count) {   
				Card card = MainUIGeneral.GenerateDefaultCard(cardGroup[i - 1]);
				card.ID = "trainingCard" + i;
				cardGroupDataList.Add(card);
			}
			else { 
				cardGroupDataList.Add(null); 
			}
		}
		
		
		Card skillCard = GameApp.Instance.SelfData.LevelInstance.m_HelpCard;
		
		ContactInfo helper = null;
		
		BattleInputData data = new BattleInputData();
		data.LevelID = GameApp.Instance.SelfData.LevelInstance.m_InfoID;
		data.Characters = new Card[4];
		
		for (int i = 0; i < Common.MaxGeneralCardNum; ++i) {
			data.Characters[i] = cardGroupDataList[i];
		}
		data.Characters[3] = skillCard;
		data.Equipments = cardGroupDataList.GetRange(Common.MaxGeneralCardNum, Common.MaxEquipmentCardNum).ToArray();
		data.helperInfo = helper;
		CrossSceneDataModel.Instance.objectTable["BattleData"] = data;
	}

	void OnDestroy() {
		if (instance == this) {
			MRelease.ClearAllObjectPoint(this);
			instance = null;
		}
	}



	private List<string> scriptCallStake = null;
	private UILoadingBox uiLoadingBox = null;

	public void ShowLoadingBox(string scriptCalled) {
		if (scriptCallStake == null)
			scriptCallStake = new List<string>();

		if (uiLoadingBox == null) {
			uiLoadingBox = UILoadingBox.Show(topFrameContents, new Vector3(0.0f, 0.0f, -1.0f), 0.5f);
		}
		scriptCallStake.Add(scriptCalled);
	}

	public void RemoveLoadingBox(string scriptCalled) {
		scriptCallStake.Remove(scriptCalled);
		if (scriptCallStake.Count == 0 && uiLoadingBox != null) {
			uiLoadingBox.LeaveFunction(null);
		}
	}

	public UIMessageBox ShowDialog(object title,
	                               object msg,
	                               object label,
	                               System.Action cb,
	                               UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft) {

		return UIMessageBox.Show(new UIMessageBoxInfo() {
			title = (title is string) ? title as string : CommonData.Instance.TranslatedLocalString((int)title),
			infomation = MainUIGeneral.FormatString((msg is string) ? msg as string : CommonData.Instance.TranslatedLocalString((int)msg)),
			okString = (label is string) ? label as string : CommonData.Instance.TranslatedLocalString((int)label),
			infoPivot = pivot},
				topFrameContents,
				cb);
	}
	
	public UIMessageBox ShowDialog(object title,
	                               object msg,
	                               object label1,
	                               System.Action cb1,
	                               object label2,
	                               System.Action cb2,
	                               UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft) {
		
		return UIMessageBox.Show(new UIMessageBoxInfo() {
			title = (title is string) ? title as string : CommonData.Instance.TranslatedLocalString((int)title),
			infomation = MainUIGeneral.FormatString((msg is string) ? msg as string : CommonData.Instance.TranslatedLocalString((int)msg)),
			okString = (label1 is string) ? label1 as string : CommonData.Instance.TranslatedLocalString((int)label1),
			cancelBtnstring = (label2 is string) ? label2 as string : CommonData.Instance.TranslatedLocalString((int)label2),
			infoPivot = pivot
		},
		                         topFrameContents,
		                         cb1, cb2);
	}

	public void ShowTipInfo(bool show)
	{
		GameObject go = GameObject.Find("UpdateLoadingPage(Clone)");
		go.GetComponent<UpdateLoadingPage>().EnableTip(show);

	}
	public string TrainingStartStep {
		get {
			return "EnterLevel_1";
		}
	}
	/// <summary>The course's step record: one value, which CourseManager keeps.</summary>
	public string StepRecord {
		get { return CourseManager.Instance.StepRecord; }
		set { CourseManager.Instance.StepRecord = value; }
	}

	public UIMessageBox ShowNetworkErrorDialog(UIMessageBoxInfo info, params System.Action[] callbacks) {
		return UIMessageBox.Show(info, topFrameContents, callbacks);
	}

	public UIMessageBox ShowQuitGameDialog() {

    	UIMessageBoxInfo info = new UIMessageBoxInfo();
		info.title = string.Empty;
		info.infomation = MainUIGeneral.FormatString(CommonData.Instance.TranslatedLocalString(203));
		info.okString = MainUIGeneral.FormatString(CommonData.Instance.TranslatedLocalString(204));
		info.cancelBtnstring = MainUIGeneral.FormatString(CommonData.Instance.TranslatedLocalString(9));
	    
		System.Action[] actions = 
		new System.Action[]{
			() => {
				UnityEngine.Application.Quit();
			},
			()=> {
			}
		};
		
		UIMessageBox msg = UIMessageBox.Show(info, topFrameContents, actions);
		return msg;
	}

	[Conditional("ANTI_CHEAT")]
	private void LogAntiCheat() {
		UnityEngine.Debug.Log("Anti-Cheat On!!!!");
	}
}

public class UpdatePageTopFrame : UIPageManager.UIPage {
	UIPageManager manager;
	GameObject panel;
	GameObject contents;

	public override string Name {
		get {
			return "UpdatePageTopFrame";
		}
	}

	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	void Start() {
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
		// set ui
		if (contents != null) return;

		if (panel == null) {
			panel = NGUITools.AddChild(parent);
			panel.name = "UpdatePageTopFrame";
			panel.AddComponent<UIPanel>();
		}
		contents = NGUITools.AddChild(panel);
		
		contents.transform.localPosition = new Vector3(0.0f, 0.0f, -400.0f);
		
		contents.name = "UpdatePageTopFrameContents";
	}

	void CleanUp() {
		panel = null;
		contents = null;
	}
}
