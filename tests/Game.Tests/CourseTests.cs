/*
 * Follows the tutorial course through the main scene. CourseManager's step record decides what the
 * instructor's dialog says and which bottom button carries the training arrow. Taps on the dialog,
 * a tap on the marked button, or entering a level move the record on. One test starts mid-course
 * by setting the step and battle results in CrossSceneDataModel before loading the main page. The
 * last test opens the battle report dialog directly.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial course as a new player meets it in the main scene, and the battle report dialog.
/// </summary>
public class CourseTests : GameTest
{
	/// <summary>
	/// Paths of the three bottom buttons the course marks, and of the dialog object that the tests
	/// tap.
	/// </summary>
	const string TeamButton = "BottomButtons/01_p11_1", GachaButton = "BottomButtons/01_p14_1", BattleButton = "BottomButtons/01_p09_1";
	const string Screen = "TrainingAVGContents/GameObject";

	/// <summary>Signs in, then enters the main scene with the step record the login gives a new player.</summary>
	static void EnterAsNewPlayer() {
		TapStart();
		RunUntil(() => InMainScene());
		// Setting StartStep and then reloading the main page makes the scene begin the course at
		// its first step.
		CourseManager.Instance.StepRecord = CourseManager.StartStep;
		Host.LoadScene("MainPage");
		RunUntil(() => InMainScene());
	}

	static bool Arrow(string button) {
		// The arrow is a child of a TrainingMark clone placed under the button.
		return Shows(button + "/TrainingMark(Clone)/Arrow");
	}

	[Fact]
	public void ANewPlayersCourseShowsTheTeacherAndTheArrowAndMovesOnWithTheMarkedButtonOrTheLevelEntered() {
		EnterAsNewPlayer();
		RunUntil(() => Shows("tap Team below.") && Arrow(TeamButton));
		Assert.True(Shows("AVGDialog(Clone)/Title  \"Instructor\""));
		Assert.True(Shows("BattlePagePanel"));

		Tap(Screen);
		// After the 0.6 s the step has moved on to StepEnterBattle, and the arrow sits on the
		// battle button.
		Host.Run(0.6f);
		Assert.Equal("StepEnterBattle", CourseManager.Instance.StepRecord);
		Assert.False(Shows("Welcome, commander!"));
		Assert.True(Arrow(BattleButton));

		// A button the step does not wait for leaves the course where it is; entering a level moves it on.
		Tap(GachaButton);
		Host.Run(0.6f);
		Assert.Equal("StepEnterBattle", CourseManager.Instance.StepRecord);
		Main main = Main.Instance;
		// Sets the level, group and a helper with an empty id so that EnterBattle can run. The
		// battle scene cannot load here, so the logged failure marks that the call was made, after
		// which the step is Step0_1.
		main.CurrentLevel = new Level(CommonData.Instance.LevelTable.Data[100101]);
		main.CurrentGroupID = GameApp.Instance.SelfData.CurrentGroupID;
		main.CurrentGroup = GameApp.Instance.SelfData.CardGroupDataList[main.CurrentGroupID];
		main.HelperInfo = new ContactInfo { ID = string.Empty, Name = "nobody" };
		main.EnterBattle();
		RunUntil(() => Logged("Level 'FightingPage' (-1) couldn't be loaded"));
		Assert.Equal("Step0_1", CourseManager.Instance.StepRecord);
	}

	[Fact]
	public void BackFromTheTrainingBattleTheCourseGoesOnOnTheBattlePageAndAfterARelogin() {
		TapStart();
		RunUntil(() => InMainScene());
		Host.LoadScene("UpdatePage");
		Host.Frame();
		UpdatePage.Instance.EnterTrainingBattle();
		RunUntil(() => Logged("Level 'FightingPage' (-1) couldn't be loaded"));
		// The battle leaves its step and its result for the main scene.
		CourseManager.Instance.StepRecord = "Step0_1";
		CrossSceneDataModel.Instance.intTable["BattleLeavelResult"] = (int)BattleResult.WIN;
		foreach (string drops in new[] { "BattleDrop", "ChestDrop", "RandomMobDrop" })
			CrossSceneDataModel.Instance.objectTable[drops] = new List<int>();
		Host.LoadScene("MainPage");
		RunUntil(() => Shows("ConfirmButton"));
		Host.Run(1f);
		// The step has moved to Step0_TextureDisplay1, but no dialog shows until Confirm is
		// tapped.
		Assert.Equal("Step0_TextureDisplay1", CourseManager.Instance.StepRecord);
		Assert.False(Shows("AVGDialog"));

		Tap("ConfirmButton");
		RunUntil(() => Shows("tap Team below.") && Arrow(TeamButton));
		Tap(Screen);
		Host.Run(0.6f);
		Assert.Equal("Step1_Team", CourseManager.Instance.StepRecord);
		// This call leaves Step1_Team as it is. Only the tap on the Team button moves it on to
		// Step2_Gacha.
		CourseManager.Instance.NextStepForSendMessage();
		Assert.Equal("Step1_Team", CourseManager.Instance.StepRecord);
		Tap(TeamButton);
		RunUntil(() => Shows("Tap Gacha to see it.") && Arrow(GachaButton));
		Assert.Equal("Step2_Gacha", CourseManager.Instance.StepRecord);
		Assert.False(Arrow(TeamButton));

		// A relogin goes on at the step kept.
		Host.LoadScene("UpdatePage");
		TapStart();
		RunUntil(() => InMainScene());
		// After the relogin, the course resumes at the Gacha step kept from before.
		RunUntil(() => Shows("Tap Gacha to see it.") && Arrow(GachaButton));

		Tap(Screen);
		Tap(GachaButton);
		RunUntil(() => Shows("Good luck in battle!"));
		Assert.False(Arrow(GachaButton));
		Assert.True(CourseManager.IsTraining);
		Tap(Screen);
		Host.Frame();
		// The last dialog tap ends the course: the step record is empty, IsTraining is false and
		// the training panel is gone.
		Assert.Equal(string.Empty, CourseManager.Instance.StepRecord);
		Assert.False(CourseManager.IsTraining);
		Assert.Null(GameObject.Find("TrainingPanel"));
	}

	[Fact]
	public void TheDialogTakesNoTapWhileItTypes() {
		EnterAsNewPlayer();
		RunUntil(() => Shows("Welcome"));
		// A tap while the welcome text is still typing leaves the step at StartStep.
		Tap(Screen);
		Assert.Equal(CourseManager.StartStep, CourseManager.Instance.StepRecord);
	}

	[Fact]
	public void TheBattleReportClosesWithOKOrEscape() {
		TapStart();
		RunUntil(() => InMainScene());
		GameObject parent = Main.Instance.rootPanel.gameObject;
		BattleReportDialog.Show(parent, "Victory", "3 cards");
		Host.Frame();
		Assert.True(Shows("Title  \"Battle report\""));
		Assert.True(Shows("Description  \"Victory\""));
		Assert.True(Shows("OKButton/Label  \"OK\""));
		Tap("BattleReportDialogPanel(Clone)/Window/OKButton");
		// The panel closes by OK, and by Escape below; each case is checked 0.6 s later.
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("BattleReportDialogPanel(Clone)"));

		BattleReportDialog.Show(parent, "Defeat", string.Empty);
		Host.Frame();
		Host.PressKey(KeyCode.Escape);
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("BattleReportDialogPanel(Clone)"));
	}
}
