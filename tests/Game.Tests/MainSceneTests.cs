/*
 * Tests the main scene after sign-in: the status bar and bottom tabs, the battle and activity
 * pages, entering a level, coming back from a battle, and the prompts shown on top. EnterMain
 * signs in. ReloadMain loads MainPage again without the base reset. EnterBattle asks for the
 * battle scene, which is seen only as FightingPageAsked in the log. BattleEnds writes a battle's
 * results into CrossSceneDataModel before ReloadMain lets the main scene read them.
 */
using System.Collections.Generic;
using Game;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The main scene as the login loads it, against the server stand-in.</summary>
public class MainSceneTests : GameTest
{
	static PlayerData Self { get { return GameApp.Instance.SelfData; } }

	static void EnterMain() {
		TapStart();
		RunUntil(() => InMainScene());
		Host.Frame();
	}

	/// <summary>Back to the main scene, as the battle scene loads it.</summary>
	static void ReloadMain() {
		Host.LoadScene("MainPage");
		RunUntil(() => InMainScene());
		Host.Frame();
	}

	static string TopPage() {
		return Main.Instance.PageManager.Peek().Name;
	}

	static void OpenPage(string button, string page) {
		Tap(button);
		RunUntil(() => TopPage() == page);
	}

	static void EnterBattle(int levelID) {
		Main main = Main.Instance;
		// Builds the state that Main.EnterBattle reads: the level from the level table, the
		// player's current card group, and a helper with an empty ID.
		main.CurrentLevel = new Level(CommonData.Instance.LevelTable.Data[levelID]);
		main.CurrentGroupID = Self.CurrentGroupID;
		main.CurrentGroup = Self.CardGroupDataList[Self.CurrentGroupID];
		main.HelperInfo = new ContactInfo { ID = string.Empty, Name = "nobody" };
		main.EnterBattle();
	}

	/// <summary>
	/// The battle scene cannot be loaded in these tests, so this log line is the sign that it was
	/// asked for.
	/// </summary>
	const string FightingPageAsked = "Level 'FightingPage' (-1) couldn't be loaded";

	/// <summary>What the battle scene leaves for the main scene when it ends.</summary>
	static void BattleEnds(BattleResult result, int money, params int[] droppedCards) {
		// The chest and mob drops are left empty, so only BattleDrop adds cards.
		CrossSceneDataModel.Instance.intTable["BattleLeavelResult"] = (int)result;
		CrossSceneDataModel.Instance.intTable["DropMoney"] = money;
		CrossSceneDataModel.Instance.objectTable["BattleDrop"] = new List<int>(droppedCards);
		CrossSceneDataModel.Instance.objectTable["ChestDrop"] = new List<int>();
		CrossSceneDataModel.Instance.objectTable["RandomMobDrop"] = new List<int>();
	}

	[Fact]
	public void TheBootShowsTheStatusBarAndTheBadgesThenAsksForTheIntroPage() {
		EnterMain();
		Assert.True(Shows("TopInfoBar/Name  \"" + Self.Name + "\""));
		Assert.True(Shows("TopInfoBar/LV  \"LV1\""));
		Assert.True(Shows("TopInfoBar/Coin  \"1000\""));
		Assert.True(Shows("TopInfoBar/GoodsStatus  \"30/30\""));
		// The mail badge counts the eight seeded mails. The DailyRewardPage request is only
		// logged, and TopFrame remains the top page.
		Assert.True(Shows("01_p15_1/BottomStater(Clone)/Label  \"8\""));
		Assert.True(Shows("01_p09_1/LogoStater(Clone)/Logo"));
		Assert.False(Shows("01_p10_1/LogoStater(Clone)/Logo"));
		Assert.True(Logged("no page \"DailyRewardPage\""));
		Assert.Equal("TopFrame", TopPage());
	}

	[Fact]
	public void TheFirstPageIsTheBattlePageWithoutNewBulletinsAndInTheCourse() {
		EnterMain();
		// With no new bulletins the first page is BattlePage. New bulletins do not change that
		// while the course is at its start step, which also turns training on.
		GameApp.Instance.ActivityData.BulletinsDirty = false;
		ReloadMain();
		Assert.Equal("BattlePage", TopPage());

		CourseManager.Instance.StepRecord = CourseManager.StartStep;
		GameApp.Instance.ActivityData.BulletinsDirty = true;
		ReloadMain();
		Assert.Equal("BattlePage", TopPage());
		Assert.True(CourseManager.Instance.TrainingEnable);
	}

	[Fact]
	public void TheBottomButtonsSelectTheirPageAndTheSameTabIsIgnored() {
		EnterMain();
		OpenPage("01_p09_1", "BattlePage");
		// The selected tab's background uses its own sprite name followed by a. Tapping the
		// selected tab again keeps the same panel object, so the page is not rebuilt.
		Assert.True(Shows("01_p09_1/Background  [01_p09_1a]"));
		GameObject panel = GameObject.Find("BattlePagePanel");
		Tap("01_p09_1");
		Host.Frame();
		Assert.Same(panel, GameObject.Find("BattlePagePanel"));

		OpenPage("01_p10_1", "ActivityPage");
		Assert.True(Shows("01_p09_1/Background  [01_p09_1]"));
		Assert.True(Shows("01_p10_1/Background  [01_p10_1a]"));
	}

	[Fact]
	public void TheBattlePagePagesItsGroupsAndFiltersByTheOpenCamps() {
		EnterMain();
		OpenPage("01_p09_1", "BattlePage");
		Assert.True(Shows("Item0/Title  \"Dragon Gate\""));
		Assert.True(Shows("Item0/Bottom1  \"Money x1.5\""));
		// There are two pages of groups, with Moon Lake alone on page two. Choosing the Wei camp
		// returns to the first page of that camp's groups and swaps the camp buttons' sprites.
		Assert.True(Shows("SimpleLabel(Clone)  \"1/2\""));
		Assert.False(Shows("Ani_Arrow/LButton"));

		Tap("RButton");
		Assert.True(Shows("Item0/Title  \"Moon Lake\""));
		Assert.False(Shows("Item1/Title"));
		Assert.True(Shows("Ani_Arrow/LButton"));
		Assert.False(Shows("Ani_Arrow/RButton"));

		Tap("WeiBtn");
		Assert.True(Shows("Item0/Title  \"Northern Plain\""));
		Assert.True(Shows("WeiBtn/Background  [k02_p72]"));
		Assert.True(Shows("HanBtn/Background  [k02_p75]"));
		Assert.False(Shows("Ani_Arrow/LButton"));

		Assert.True(Shows("SuBtn/Lock"));
		Assert.False(Host.Tap("SuBtn"));
		Assert.False(Shows("WeiBtn/Lock"));
	}

	[Fact]
	public void TheActivityPageSwitchesItsModeAndShowsAGroupItsActivityOpensLater() {
		EnterMain();
		OpenPage("01_p10_1", "ActivityPage");
		Assert.True(Shows("RightButton/Label  \"Hard\""));
		Assert.True(Shows("Item1/Title  \"Dragon Lair\""));
		Assert.True(Shows("Item1/Bottom3  \"Starts in "));
		Assert.True(Shows("Item1/Button  [item_off]"));
		// Dragon Lair is not open yet, so its button shows the off sprite and cannot be tapped.
		Assert.False(Host.Tap("Item1/Button"));

		Tap("RightButton");
		Assert.True(Shows("RightButton/Label  \"Normal\""));
		Assert.True(Shows("Item0/Title  \"Dragon Gate\""));
	}

	[Fact]
	public void PickingAGroupKeepsItAndPushesTheLevelPage() {
		EnterMain();
		OpenPage("01_p09_1", "BattlePage");
		Tap("Item2/Button");
		RunUntil(() => Logged("no page \"LevelSelectPage\""));
		// The picked group is kept on Main when the level page is asked for, and the battle page's
		// contents are removed.
		Assert.Equal(1003, Main.Instance.CurrentLevelGroup.Info.m_ID);
		Assert.False(Shows("BattlePagePanelContents"));
	}

	[Fact]
	public void ThePrepaidGiftButtonLeadsToTheGiftPage() {
		EnterMain();
		OpenPage("01_p09_1", "BattlePage");
		Tap("PrepaidGiftButton(Clone)");
		RunUntil(() => Logged("no page \"StoreGiftPage\""));
	}

	[Fact]
	public void AFullAlbumHidesTheGroupsAndLeadsToTheCards() {
		EnterMain();
		// A capacity of 2, below the five owned cards, makes the album full, so the groups are
		// hidden and OK leaves the page.
		Self.CardCapacity = 2;
		OpenPage("01_p09_1", "BattlePage");
		Assert.False(Shows("BattlePagePanelContents"));
		Assert.True(Shows("Your card album is full."));
		Tap("OKButton");
		RunUntil(() => TopPage() != "BattlePage");
	}

	[Fact]
	public void TheQuickBattleMemoIsShownOnce() {
		EnterMain();
		OpenPage("01_p09_1", "BattlePage");
		Assert.False(Shows("Quick battle is open."));

		// Marking the threshold level as cleared opens quick battle. The memo shows on the next
		// page opened and not again after its OK.
		Self.LevelRecords[CommonData.Instance.GameSettings.GetQuickBattleLevelThreshold()] = 1;
		OpenPage("01_p10_1", "ActivityPage");
		Assert.True(Shows("Quick battle is open."));
		Tap("UIMemoBox(Clone)/OKButton");
		Host.Frame();
		OpenPage("01_p09_1", "BattlePage");
		Assert.False(Shows("Quick battle is open."));
	}

	[Fact]
	public void EscapeAsksToQuitAndQuittingLogsOut() {
		EnterMain();
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.True(Shows("Quit the game?"));
		Tap("OKButton");
		Assert.True(Host.QuitRequested);

		// After the quit, the handler's next request is answered with ErrorCode.Session, which
		// shows the session ended.
		Host.Quit();
		bool answered = false;
		GameApp.Instance.MsgHandler.HandleErrorByCallback = true;
		GameApp.Instance.MsgHandler.GetCardAlbum((msg) => answered = msg.ErrorCode == ErrorCode.Session);
		RunUntil(() => answered);
	}

	[Fact]
	public void TheLoadingBoxStaysWhileAnyCallerHoldsIt() {
		EnterMain();
		Main main = Main.Instance;
		// The box is held per key. After a is removed it stays for b, and removing b hides it and
		// calls the given callback once.
		main.ShowUILoadingBox("a");
		main.ShowUILoadingBox("b", 0f, true);
		Host.Run(0.6f);
		Assert.True(Shows("UILoadingBox(Clone)/Spinner"));
		main.RemoveUILoadingBox("a");
		Host.Frame();
		Assert.True(Shows("UILoadingBox(Clone)/Spinner"));
		int finished = 0;
		main.RemoveUILoadingBox("b", (anim) => ++finished);
		RunUntil(() => !Shows("UILoadingBox(Clone)"));
		Assert.Equal(1, finished);
	}

	[Fact]
	public void ANetworkErrorShowsTheDialogOnTheFrame() {
		EnterMain();
		Host.Reachability = NetworkReachability.NotReachable;
		GameApp.Instance.MsgHandler.GetPromoReward("appraiseScore");
		RunUntil(() => Shows("Could not reach the server."));
		// The error box is placed under TopFramePanel.
		Assert.True(Shows("TopFramePanel(Clone)/UIMessageBox(Clone)/Information"));
	}

	[Fact]
	public void TheStatusBarCountsTheRecoveredStamina() {
		EnterMain();
		Self.RawStamina = 20;
		// 20 raw stamina with 610 s since the last update: the expected 22/30 and 04:50 fit one
		// point per 300 s. That is two points gained, 10 s into the third, and 290 s left.
		Self.StaminaUpdateTime = ServerTime.TimeStamp - 610;
		Main.Instance.RefreshUserInfo();
		Host.Frame();
		Assert.True(Shows("GoodsStatus  \"22/30\""));
		Assert.True(Shows("GoodsTimeTitle  \"Next in 04:50\""));
	}

	[Fact]
	public void EnteringALevelSpendsStaminaAndAsksForTheBattleScene() {
		EnterMain();
		EnterBattle(100101);
		RunUntil(() => Logged(FightingPageAsked));
		BattleInputData data = (BattleInputData)CrossSceneDataModel.Instance.objectTable["BattleData"];
		Assert.Equal(100101, data.LevelID);
		Assert.Equal(Self.AccountID + "-c1", data.Characters[0].ID);
		Assert.Equal(100101, Self.LevelInstance.m_InfoID);
		// Level 100101 takes 5 of the 30 stamina. The first character in the battle data is the
		// group's first card, and the helper is saved in PlayerPrefs under the account ID.
		Assert.Equal(25, Self.Stamina);
		Assert.True(Shows("GoodsStatus  \"25/30\""));
		Assert.True(PlayerPrefs.HasKey(Self.AccountID + "BattleHelper"));
	}

	[Fact]
	public void TooLittleStaminaShowsTheErrorAndEntersNoBattle() {
		EnterMain();
		// The server holds 3 stamina, less than the 5 the level takes, so the request fails. The
		// extra second shows that no battle scene is asked for later.
		Server.PlayerOf(Self.AccountID)["stamina"] = 3;
		EnterBattle(100101);
		RunUntil(() => Shows("Something went wrong."));
		Host.Run(1f);
		Assert.False(Logged(FightingPageAsked));
		Assert.Null(Self.LevelInstance);
	}

	[Fact]
	public void AWinCreditsTheDropsShowsTheResultAndANewClearOfTheBindGroupAsksToBind() {
		EnterMain();
		GameApp.Instance.ActivityData.BulletinsDirty = false;
		// 100301 is marked cleared on both sides, so winning 100302 clears group 1003. Silver
		// becomes 1000 + 120 = 1120, the album 5 + 1 = 6, and the new clear asks to bind the
		// account.
		Server.PlayerOf(Self.AccountID)["levelRecords"]["100301"] = 1;
		Self.LevelRecords[100301] = 1;
		EnterBattle(100302);
		RunUntil(() => Logged(FightingPageAsked));

		BattleEnds(BattleResult.WIN, 120, 1001);
		ReloadMain();
		RunUntil(() => Shows("Victory"));
		Assert.True(Shows("Money +120"));
		Assert.True(Shows("Cards +1"));
		Assert.Equal(1120, Self.SilverCoin);
		Assert.Equal(6, Self.CardAlbum.Count);
		Assert.True(Self.IsLevelGroupClear(1003));
		Assert.Null(Self.LevelInstance);

		Tap("ConfirmButton");
		Host.Frame();
		Assert.Equal("BattlePage", TopPage());
		Assert.True(Shows("Bind your account"));
	}

	[Fact]
	public void ALostBattleGoesBackToTheBattlePageOrTheIntro() {
		EnterMain();
		GameApp.Instance.ActivityData.BulletinsDirty = false;
		EnterBattle(100101);
		RunUntil(() => Logged(FightingPageAsked));
		BattleEnds(BattleResult.LOSE, 50, 1001);
		ReloadMain();
		RunUntil(() => Self.LevelInstance == null);
		Host.Frame();
		Assert.Equal("BattlePage", TopPage());
		// A loss credits neither the 50 silver nor the level record and returns to BattlePage.
		// With new bulletins, the next loss asks for DailyRewardPage instead.
		Assert.Equal(1000, Self.SilverCoin);
		Assert.Equal(0, Self.GetLevelRecord(100101));

		Host.Log.Clear();
		GameApp.Instance.ActivityData.BulletinsDirty = true;
		EnterBattle(100101);
		RunUntil(() => Logged(FightingPageAsked));
		BattleEnds(BattleResult.LOSE, 0);
		ReloadMain();
		RunUntil(() => Logged("no page \"DailyRewardPage\""));
	}

	[Fact]
	public void AnArenaBattleEndsWithTheHonorAndTheEventScore() {
		EnterMain();
		JsonData instance = new JsonData();
		instance["infoID"] = 0;
		instance["pvp"] = true;
		// Server and client both hold a PVP instance, so the win is treated as an arena battle.
		// Its honor, win flag and event score are passed on for ArenaBattleResultPage.
		Server.PlayerOf(Self.AccountID)["instance"] = instance;
		Self.LevelInstance = new Instance { m_PVP = true };
		BattleEnds(BattleResult.WIN, 0);
		ReloadMain();
		RunUntil(() => Logged("no page \"ArenaBattleResultPage\""));
		Assert.Equal(20, CrossSceneDataModel.Instance.intTable["HonorPoint"]);
		Assert.Equal(1, CrossSceneDataModel.Instance.intTable["Win"]);
		Assert.Equal(1, CrossSceneDataModel.Instance.intTable["IsEventAvailable"]);
		GladiatorInfo record = (GladiatorInfo)CrossSceneDataModel.Instance.objectTable["GladiatorInfo"];
		Assert.Equal(10, record.Score);
	}

	[Fact]
	public void TheRatePromptGivesItsRewardOnce() {
		EnterMain();
		int called = 0;
		// Cancel on the rate box claims the reward by mail; OK then opens the app link and calls
		// the callback once. A second claim is refused, and with the route closed only the error
		// shows.
		Main.Instance.ShowAppraiseScoreBox(() => ++called);
		Tap("CancelButton");
		RunUntil(() => Shows("The reward was sent to your mailbox."));
		Tap("OKButton");
		Assert.True(Logged("OpenURL: http://127.0.0.1:18080/app"));
		Assert.Equal(1, called);

		Main.Instance.ShowAppraiseScoreBox(null);
		Tap("CancelButton");
		RunUntil(() => Shows("You have already received this reward."));
		Tap("OKButton");

		Server.Closed.Add("promo/getPromoReward");
		Main.Instance.ShowAppraiseScoreBox(null);
		Tap("CancelButton");
		RunUntil(() => Shows("Something went wrong."));
		Host.Frame();
		Assert.False(Shows("You have already received this reward."));
		Assert.False(Shows("The reward was sent to your mailbox."));
	}
}
