/*
 * Covers the update page that runs before the main scene, together with its shared services. These
 * are the boot sequence from loading page and logo to the start page, the loading box counted per
 * caller, dialogs and their callbacks, the per-account training step, and entry into the main
 * scene. TrainingBattleTests logs in, returns to the update page and checks what the training
 * battle hands to the battle scene through CrossSceneDataModel, or drops when entry fails. There,
 * the logged failure to load FightingPage marks that the hand-off reached the scene load.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using Xunit;

public class UpdatePageTests : GameTest
{
	[Fact]
	public void BootShowsTheLoadingPageTheLogoAndThenTheStartPage() {
		Host.Frame();
		Assert.True(GameApp.Instance.Initialized);
		Assert.NotNull(GameObject.Find("UpdateLoadingPage(Clone)"));
		Assert.NotNull(GameObject.Find("UpdatePageTopFrameContents"));
		Assert.True(Shows("loading_bg") && Shows("[logo]"));
		Assert.False(LogoPage.NeverDisplay);

		Assert.False(Shows("Tip"));
		// The tip shows only on request, and its text is one of three.
		UpdatePage.Instance.ShowTipInfo(true);
		UILabel tip = GameObject.Find("UpdateLoadingPageContents/Tip").GetComponent<UILabel>();
		Assert.Contains(tip.text, new[] { "Equipment cards make your generals stronger.", "Friends can lend you a helper in battle.", "Stamina comes back over time." });

		// By 2.1 s the logo is gone and StartPage is on top of the page stack.
		Host.Run(2.1f);
		Assert.False(Shows("[logo]"));
		Assert.True(Shows("StartButton/Label  \"Tap to start\""));
		Assert.IsType<StartPage>(UpdatePage.Instance.PageManager.Peek());
	}

	[Fact]
	public void TheLoadingBoxStaysWhileAnyCallerNeedsIt() {
		Host.Frame();
		// Two callers use different keys. The box appears between 0.3 and 0.6 s, not at once, and
		// goes only after both keys are removed.
		UpdatePage.Instance.ShowLoadingBox("a");
		UpdatePage.Instance.ShowLoadingBox("b");
		Host.Run(0.3f);
		Assert.False(Shows("[loading]"));
		Host.Run(0.3f);
		Assert.True(Shows("UpdatePageTopFrameContents/UILoadingBox(Clone)/Spinner  [loading]"));

		UpdatePage.Instance.RemoveLoadingBox("a");
		Host.Run(0.1f);
		Assert.True(Shows("[loading]"));
		UpdatePage.Instance.RemoveLoadingBox("b");
		Host.Run(0.1f);
		Assert.Null(GameObject.Find("UILoadingBox(Clone)"));
	}

	[Fact]
	public void DialogsTranslateIdsAndRunTheTappedButtonsCallback() {
		Host.Frame();
		List<string> tapped = new List<string>();
		// Number arguments are looked up as text ids, so 6 becomes the title "Notice", while a
		// string argument is shown as given. With one button only, there is no Cancel.
		UIMessageBox box = UpdatePage.Instance.ShowDialog(6, "Lost", 204, () => tapped.Add("ok"));
		Assert.Equal("Notice", box.titleLabel.text);
		Assert.Equal("Lost", box.infomationLabel.text);
		Assert.Equal(UIWidget.Pivot.TopLeft, box.infomationLabel.pivot);
		Assert.False(Shows("CancelButton"));
		Tap("UIMessageBox(Clone)/OKButton");
		Assert.Equal(new[] { "ok" }, tapped);
		Assert.False(Shows("UIMessageBox"));

		// A second button and callback add Cancel, 15 resolves to the update message, and only the
		// tapped button's callback runs.
		UpdatePage.Instance.ShowDialog("Title", 15, 8, () => tapped.Add("retry"), 9, () => tapped.Add("back"), UIWidget.Pivot.Top);
		Assert.True(Shows("Information  \"A new version is out. Please update the game.\""));
		Assert.True(Shows("CancelButton/Label  \"Cancel\""));
		Tap("CancelButton");
		Assert.Equal(new[] { "ok", "back" }, tapped);
	}

	[Fact]
	public void TheQuitDialogQuitsOnOkOnly() {
		Host.Frame();
		UpdatePage.Instance.ShowQuitGameDialog();
		Assert.True(Shows("Information  \"Quit the game?\""));
		// Cancel must leave QuitRequested false. Only OK below sets it.
		Tap("CancelButton");
		Assert.False(Host.QuitRequested);
		UpdatePage.Instance.ShowQuitGameDialog();
		Tap("OKButton");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void TheNetworkErrorDialogShowsWhatTheHandlerGives() {
		Host.Frame();
		bool retried = false;
		// The info object's texts are shown as given, and its OK runs the retry callback.
		UpdatePage.Instance.ShowNetworkErrorDialog(new UIMessageBoxInfo() { title = "T", infomation = "I", okString = "Retry" }, () => retried = true);
		Assert.True(Shows("Information  \"I\""));
		Tap("OKButton");
		Assert.True(retried);
	}

	[Fact]
	public void StepRecordIsKeptPerAccountAndAnEmptyStepDeletesIt() {
		Host.Frame();
		GameApp.Instance.SelfData.AccountID = "42";
		// The key is the account ID followed by TrainingStep, here 42TrainingStep, so each account
		// keeps its own step.
		UpdatePage.Instance.StepRecord = "Step0_1";
		Assert.Equal("Step0_1", PlayerPrefs.GetString("42TrainingStep"));
		Assert.Equal("Step0_1", UpdatePage.Instance.StepRecord);
		// An empty step deletes the key rather than storing an empty string.
		UpdatePage.Instance.StepRecord = string.Empty;
		Assert.False(PlayerPrefs.HasKey("42TrainingStep"));
	}

	[Fact]
	public void EnterMainSceneAsksForTheMainPageAndRestartsAnUnfinishedBattleStep() {
		Host.Frame();
		// StepEnterBattle is an unfinished battle step, so entering the main scene resets the
		// course to its start step.
		UpdatePage.Instance.StepRecord = "StepEnterBattle";
		UpdatePage.Instance.EnterMainScene();
		RunUntil(() => InMainScene());
		Assert.Equal(CourseManager.StartStep, CourseManager.Instance.StepRecord);
	}
}

public class TrainingBattleTests : GameTest
{
	[Fact]
	public void EnteringTheTrainingBattleHandsItsDataToTheBattleScene() {
		// Logs in first so SelfData is filled, then goes back to the update page and starts the
		// battle from there.
		TapStart();
		RunUntil(() => InMainScene());
		Host.LoadScene("UpdatePage");
		Host.Frame();
		PlayerData self = GameApp.Instance.SelfData;

		UpdatePage.Instance.EnterTrainingBattle();
		RunUntil(() => Logged("Level 'FightingPage' (-1) couldn't be loaded"));
		// Slot 0 holds the player's own card, its ID built from the account ID plus -c1, and slots
		// 1 and 2 hold training cards. Only three equipments are filled, and the fourth slot is
		// null.
		BattleInputData data = (BattleInputData)CrossSceneDataModel.Instance.objectTable["BattleData"];
		Assert.Equal(1, data.LevelID);
		Assert.Equal(self.AccountID + "-c1", data.Characters[0].ID);
		Assert.Equal(new[] { 1001, 1002 }, new[] { data.Characters[1].InfoID, data.Characters[2].InfoID });
		Assert.Equal("trainingCard1", data.Characters[1].ID);
		Assert.Equal(new[] { 2001, 2002, 2003 }, new[] { data.Equipments[0].InfoID, data.Equipments[1].InfoID, data.Equipments[2].InfoID });
		Assert.Null(data.Equipments[3]);
		Assert.Same(self.LevelInstance, CrossSceneDataModel.Instance.objectTable["BattleInstance"]);
		Assert.Equal(CourseManager.StartStep, UpdatePage.Instance.StepRecord);
	}

	[Fact]
	public void AFailedEnterLevelDropsTheBattleData() {
		TapStart();
		RunUntil(() => InMainScene());
		Host.LoadScene("UpdatePage");
		Host.Frame();
		// With BattleData already set and no network, the failed level entry must remove it, show
		// the error and never try to load the scene.
		CrossSceneDataModel.Instance.objectTable["BattleData"] = new BattleInputData();
		Host.Reachability = NetworkReachability.NotReachable;

		UpdatePage.Instance.EnterTrainingBattle();
		RunUntil(() => !CrossSceneDataModel.Instance.objectTable.ContainsKey("BattleData"));
		Assert.True(Shows("Could not reach the server."));
		Assert.False(Logged("'FightingPage'"));
	}
}
