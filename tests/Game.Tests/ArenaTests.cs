/*
 * Drives the arena screens as a player would. Each test signs in with TapStart, waits with
 * RunUntil for a page to appear and then taps named objects, checking with Shows what is on screen
 * and, for the team, what the Server holds for the player. OpenArena and OpenTeam bring a test to
 * its starting page, and Pick wraps the selector round trip that several tests repeat. The team
 * tests read the stored slot only after the page is left, the game is paused or another tab pops
 * the page, and the first test also checks that the slot is still empty before that.
 */
using Game;
using UnityEngine;
using Xunit;

public class ArenaTests : GameTest
{
	/// <summary>Signed in, on the arena tab's page.</summary>
	static void OpenArena() {
		TapStart();
		RunUntil(InMainScene);
		// Waits for the arena tab button to appear before tapping it; the later steps also wait on
		// RunUntil, because pages come up over the following frames.
		RunUntil(() => Shows("01_p19_1"));
		Tap("01_p19_1");
		RunUntil(() => Shows("ArenaPageContents"));
	}

	static void OpenTeam() {
		OpenArena();
		Tap("ArenaGroupPageBtn");
		RunUntil(() => Shows("LeaderCaption"));
	}

	/// <summary>Picks the album's card at index in the selector the slot opens, with OK.</summary>
	static void Pick(string slot, int index) {
		Tap(slot);
		// The selector must be open before Card<index> is tapped, while the card tap and OK go in
		// one step with no wait between them.
		RunUntil(() => Shows("CardSelector(Clone)/Title"));
		Tap("Card" + index);
		Tap("OKButton");
		// The wait ends with the team page showing again, so a caller can tap the next slot at
		// once.
		RunUntil(() => Shows("LeaderCaption"));
	}

	static string StoredArenaSlot(int slot) {
		// Reads the server's copy of the player: groups[5] holds the arena team, and slot 0 is the
		// one the leader tests change. A stored value is "<AccountID>-c<n>", where the tests' card
		// index 0 gives c1, 1 gives c2 and 2 gives c3.
		return (string)Server.PlayerOf(GameApp.Instance.SelfData.AccountID)["groups"][5][slot];
	}

	[Fact]
	public void TheLeaderPickedInTheSelectorIsShownAndStoredOnTheServerWhenThePageIsLeft() {
		OpenTeam();
		Tap("Leader/CardButton(Clone)");
		RunUntil(() => Shows("Title  \"Choose the leader\""));
		// The leader selector offers no RemoveButton, and equipment cards are disabled there, so
		// tapping Card3 opens no info page.
		Assert.False(Shows("RemoveButton"));
		Assert.True(Shows("Card3/Disable"));     // equipment
		Tap("Card3");
		Assert.False(Shows("CardSampleInfoPage"));
		Tap("BackButton");
		RunUntil(() => Shows("LeaderCaption"));
		Tap("Leader/CardButton(Clone)");
		RunUntil(() => Shows("CardSelector(Clone)/Title"));
		Tap("Card0");
		Assert.True(Shows("CardSampleInfoPage(Clone)/Name  \"Spear Captain\""));
		Tap("OKButton");
		RunUntil(() => Shows("Leader/CardButton(Clone)/Name  \"Spear Captain\""));
		Assert.True(Shows("Values/ATK  \"ATK 220\""));   // 200, and 10% from its own always-on skill
		Assert.True(Shows("SkillInfoBar/Name  \"Spear Drill\""));
		// The pick is kept on the page only, so the server slot is still empty here.
		Assert.Equal(string.Empty, StoredArenaSlot(0));

		Tap("Ani_Top/LeftButton");
		RunUntil(() => Shows("ArenaPageContents"));
		// Leaving by the back button sends the team, storing Card0 as "-c1".
		Assert.Equal(GameApp.Instance.SelfData.AccountID + "-c1", StoredArenaSlot(0));
	}

	[Fact]
	public void EquipmentIsPickedWithCancelThenRemovedAndResetAndCardsInTheTeamAreDisabled() {
		OpenTeam();
		Tap("EquipBtns/CardButton(Clone)");
		RunUntil(() => Shows("Title  \"Choose equipment\""));
		Assert.True(Shows("RemoveButton"));
		Assert.True(Shows("Card0/Disable"));     // a general
		Tap("Card3");
		Tap("CancelButton");
		// Cancel closes only the info page, and the selector stays open for another pick.
		RunUntil(() => !Shows("CardSampleInfoPage"));
		Assert.True(Shows("CardSelector(Clone)/Title"));
		Tap("Card3");
		Tap("OKButton");
		RunUntil(() => Shows("EquipBtns/CardButton(Clone)/Name  \"Iron Armour\""));
		Assert.True(Shows("Values/HP(Clone)  \"(+200)\""));

		Tap("EquipBtns/CardButton(Clone)");
		RunUntil(() => Shows("CardSelector(Clone)/Title"));
		Assert.True(Shows("Card3/Disable"));     // in the team
		// A card already in the team is both disabled and marked as in use.
		Assert.True(Shows("Card3/Using"));
		Tap("RemoveButton");
		RunUntil(() => Shows("LeaderCaption"));
		Assert.False(Shows("Iron Armour"));
		Assert.True(Shows("Values/HP(Clone)  \"(+0)\""));

		Pick("EquipBtns/CardButton(Clone)", 4);
		// Card 4 is the Jade Charm; the assertion right after ResetBtn shows the reset takes
		// effect within the tap itself, with no RunUntil.
		Assert.True(Shows("Values/ATK(Clone)  \"(+30)\""));
		Tap("ResetBtn");
		Assert.False(Shows("Jade Charm"));
		Assert.True(Shows("Values/ATK(Clone)  \"(+0)\""));
	}

	[Fact]
	public void EditTeamAsksForTheDeckEditorOnTheTeamPage() {
		OpenTeam();
		Tap("EditGroupBtn");
		// Passes either when the deck editor page opens or when its absence is logged, so the test
		// holds whether or not UIEditGroup exists.
		RunUntil(() => Logged("no page \"UIEditGroup\"") || Main.Instance.PageManager.Peek().Name == "UIEditGroup");
		Assert.False(Shows("LeaderCaption"));
	}

	[Fact]
	public void PendingChangesAreSentOnPauseAndWhenAnotherTabPopsThePage() {
		OpenTeam();
		Pick("Leader/CardButton(Clone)", 1);
		// Pausing sends the pending leader, Card1, stored as "-c2".
		Host.Pause(true);
		RunUntil(() => StoredArenaSlot(0) == GameApp.Instance.SelfData.AccountID + "-c2");

		Pick("Leader/CardButton(Clone)", 2);
		// Another tab popping the team page also sends the pending change, Card2, stored as "-c3".
		Tap("01_p09_1");
		RunUntil(() => StoredArenaSlot(0) == GameApp.Instance.SelfData.AccountID + "-c3");
		Assert.False(Shows("ArenaGroupPageContents"));
	}

	[Fact]
	public void ThisWeeksInfoShowsTheRecordAndDesignationAndATapLeavesIt() {
		OpenArena();
		Tap("ArenaInfoPageBtn");
		RunUntil(() => Shows("Title  \"This week's arena\""));
		// With no battle yet, the score is 0, the first designation needs 100 more, and the
		// progress slider sits at 0.
		Assert.True(Shows("\"Designation: Novice\""));   // no battle yet this week
		Assert.True(Shows("\"Battles: 0 Wins: 0\""));
		Assert.True(Shows("\"Rank: none\""));
		Assert.True(Shows("\"Score: 0\""));
		Assert.True(Shows("\"Next designation in 100\""));
		Assert.True(Shows("\"Honor: 100\""));
		Assert.True(Shows("\"Most honor: 9999\""));
		Assert.Equal(0f, GameObject.Find("ScoreBox/Progress").GetComponent<UISlider>().sliderValue);

		Tap("ArenaInfoPageContents(Clone)/GameObject");
		RunUntil(() => Shows("ArenaPageContents"));
		Assert.False(Shows("ArenaInfoPageContents"));
	}

	[Fact]
	public void TheRewardMenuOpensLastWeeksInfoAndLogsThePagesNotHeld() {
		OpenArena();
		Tap("ArenaRewardPageBtn");
		RunUntil(() => Shows("ArenaRewardPageButton_3/Label  \"Last week\""));
		Tap("ArenaRewardPageButton_3");
		RunUntil(() => Shows("Title  \"Last week's arena\""));
		// Last week's record comes without the score box this week's page shows.
		Assert.True(Shows("\"Designation: Champion\""));  // score 350
		Assert.True(Shows("\"Battles: 12 Wins: 8\""));
		Assert.True(Shows("\"Rank: 1\""));
		Assert.False(Shows("ScoreBox"));
		Tap("Ani_Top/LeftButton");
		RunUntil(() => Shows("ArenaRewardPageButton_0"));

		Tap("ArenaRewardPageButton_0");
		// The rank page is not held, so the tap only logs its absence.
		RunUntil(() => Logged("no page \"ArenaRankPage\""));
	}

	[Fact]
	public void BackFromTheRewardMenuTakesNoOtherTapDuringTheLeave() {
		OpenArena();
		Tap("ArenaRewardPageBtn");
		RunUntil(() => Shows("ArenaRewardPageButton_3"));
		Tap("Ani_Top/LeftButton");
		// Host.Tap returns false when a tap is not taken, here both a second back and the menu
		// button while the leave is running.
		Assert.False(Host.Tap("Ani_Top/LeftButton"));
		Assert.False(Host.Tap("ArenaRewardPageButton_3"));
		RunUntil(() => Shows("ArenaPageContents"));
		// Runs one more second so that a late tap would have time to change the page before the
		// top page is checked.
		Host.Run(1f);
		Assert.Equal("ArenaPage", MainTopPage());
	}

	[Fact]
	public void TheRankRewardsListTheBracketsTwoAPageWithTheArrows() {
		OpenArena();
		Tap("ArenaRewardPageBtn");
		RunUntil(() => Shows("ArenaRewardPageButton_1"));
		Tap("ArenaRewardPageButton_1");
		RunUntil(() => Shows("Item0/Rank  \"Rank 1\""));
		Assert.True(Shows("Item1/Rank  \"Rank 2-3\""));
		Assert.True(Shows("Item0/Reward0/Name  \"Fist Monk\""));
		Assert.True(Shows("Item0/Reward1/Face  [gold04]"));
		Assert.True(Shows("Item0/Reward2/Bottom  \"x500\""));
		Assert.False(Shows("LButton"));
		Tap("RButton");
		// Brackets come two to a page; the second page holds a single bracket, so the right arrow
		// disappears there, as the left one does on the first page.
		Assert.True(Shows("Item0/Rank  \"Rank 4-10\""));
		Assert.False(Shows("Item1"));
		Assert.False(Shows("RButton"));
		Tap("LButton");
		Assert.True(Shows("Item1/Rank  \"Rank 2-3\""));
	}

	[Fact]
	public void WithoutEventsTheInfoTheRankRewardsAndTheMenuShowABoxAndGoBack() {
		OpenArena();
		ActivityData activity = GameApp.Instance.ActivityData;
		// With the running event removed, the info and rank reward pages show a box instead;
		// clearing every event afterwards turns the menu's message into "There are no arena
		// events."
		activity.PVPEvents.Remove(activity.GetAvailablePVPEvent());
		Tap("ArenaInfoPageBtn");
		RunUntil(() => Shows("\"No arena event is running now.\""));
		Tap("OKButton");
		RunUntil(() => Shows("ArenaPageContents"));

		Tap("ArenaRewardPageBtn");
		RunUntil(() => Shows("ArenaRewardPageButton_1"));
		Tap("ArenaRewardPageButton_1");
		RunUntil(() => Shows("\"No arena event is running now.\""));
		activity.PVPEvents.Clear();
		Tap("OKButton");
		RunUntil(() => Shows("\"There are no arena events.\""));
		Tap("OKButton");
		RunUntil(() => Shows("ArenaPageContents"));
	}

	[Fact]
	public void TheDesignationScoreIsCountedFromTheDesignationReached() {
		TapStart();
		RunUntil(InMainScene);
		int score = 99, required;
		// 99 stays within the first designation: index 0, score unchanged, 100 required for the
		// next.
		Assert.Equal(0, Main.Instance.arena.GetDesignationIdx(ref score, out required));
		Assert.Equal(99, score);
		Assert.Equal(100, required);
		score = 700;
		Assert.Equal(3, Main.Instance.arena.GetDesignationIdx(ref score, out required));
		// 700 reaches index 3 and the score is counted from that designation's threshold, leaving
		// 100, so the threshold is 600; required is 0 because no higher designation exists.
		Assert.Equal(100, score);
		Assert.Equal(0, required);   // the highest
	}
}
