/*
 * Checks the name entry a new player meets. A first guest sign-in yields a name that is then
 * taken. With Playerless set, the next start asks for a name, which is checked for length,
 * characters and uniqueness before the camp page is asked for.
 */
using Game;
using UnityEngine;
using Xunit;

public class NameInputTests : GameTest
{
	/// <summary>
	/// Types a name, confirms it and accepts the check question; Answered then waits for the result
	/// and dismisses it.
	/// </summary>
	static void Confirm(string name) {
		Tap("ResetButton");
		Host.Type("NameInput", name);
		Host.Run(0.6f);
		Tap("NameInputContent(Clone)/OKButton");
		Assert.True(Shows("Use this name?"));
		Tap("UIMessageBox(Clone)/OKButton");
	}

	static void Answered(string message) {
		RunUntil(() => Shows(message));
		Tap("UIMessageBox(Clone)/OKButton");
		Host.Run(0.6f);
	}

	[Fact]
	public void ANewPlayerNamesThemselfAfterTheChecks() {
		Host.Frame();
		UpdatePage.Instance.SpecificLogin = LoginKind.Guest;
		TapStart();
		RunUntil(() => InMainScene());
		string taken = GameApp.Instance.SelfData.Name;

		Server.Playerless = true;
		Host.LoadScene("UpdatePage");
		TapStart();
		RunUntil(() => Shows("TopLabel  \"Enter your name\""));
		Assert.Equal(CourseManager.StartStep, UpdatePage.Instance.StepRecord);

		Tap("NameInputContent(Clone)/OKButton");
		Answered("A name has 1~10 characters.");
		Confirm("Hero!");
		Answered("These characters cannot be used: !");
		Confirm("H");
		Answered("A name has 2~8 characters.");
		Confirm(taken);
		Answered("Another player has this name.");

		Confirm("Hero");
		Host.Run(0.3f);
		Assert.Equal("Hero", UpdatePage.Instance.PlayerName);
		Assert.True(Logged("no page \"UICampSelectPage\""));
		Assert.False(Shows("Enter your name"));
	}
}
