/*
 * Checks the inbox page against the mails the server holds for the player: eight seeded mails,
 * newest first, six to a page. Row and Box are the object paths of the list rows and of the open
 * mail. ServerMails reads the server's list so a test can compare it or change it.
 */
using System.Collections;
using Game;
using LitJson;
using UnityEngine;
using Xunit;

public class MailTests : GameTest
{
	const string Row = "MailListPanelContents/SimpleScrollPanel(Clone)/";
	const string Box = "MailContentPageContents/MailContentBox/";

	static PlayerData Self { get { return GameApp.Instance.SelfData; } }

	static JsonData ServerMails() {
		return Server.PlayerOf(Self.AccountID)["mails"];
	}

	static void SignIn() {
		TapStart();
		RunUntil(() => InMainScene() && Shows("01_p15_1"));
	}

	static void OpenInbox() {
		Tap("01_p15_1");
		RunUntil(() => Shows(Row + "Item0"));
	}

	static void OpenFirstMail() {
		Tap("Item0");
		RunUntil(() => Shows(Box + "Content"));
		Host.Run(0.6f);
	}

	[Fact]
	public void TheInboxListsTheNewestMailFirstSixAPage() {
		SignIn();
		OpenInbox();
		Assert.True(Shows(Row + "Item0/Name  \"Game master\""));
		Assert.True(Shows(Row + "Item0/Info  \"Welcome\""));
		Assert.True(Shows(Row + "Item0/Time  \"5 min ago\""));
		// Page one holds Item0 to Item5 and shows only the right arrow; page two holds the other
		// two mails and shows only the left arrow.
		Assert.True(Shows(Row + "Item0/New  [new]"));
		Assert.True(Shows(Row + "Item1/Time  \"1 hours ago\""));
		Assert.True(Shows(Row + "Item3/Time  \"1 days ago\""));
		Assert.True(Shows(Row + "Item5/Info  \"Maintenance notice\""));
		Assert.True(Shows("Ani_Arrow/RButton") && !Shows("Ani_Arrow/LButton"));

		Tap("RButton");
		Assert.True(Shows(Row + "Item0/Info  \"The arena opens\""));
		// Long names and subjects are cut short and end with an ellipsis.
		Assert.True(Shows(Row + "Item1/Name  \"Game master's as...\""));
		Assert.True(Shows(Row + "Item1/Info  \"Tips for the first ...\""));
		Assert.False(Shows(Row + "Item2"));
		Assert.True(Shows("Ani_Arrow/LButton") && !Shows("Ani_Arrow/RButton"));

		Tap("LButton");
		Assert.True(Shows(Row + "Item0/Info  \"Welcome\""));
	}

	[Fact]
	public void OpeningAMailTakesItsAttachmentThenShowsIt() {
		SignIn();
		OpenInbox();
		OpenFirstMail();
		Assert.True(Shows(Box + "Title  \"Game master's mail\""));
		Assert.True(Shows(Box + "Content  \"Welcome to the battle!\""));
		Assert.True(Shows(Box + "Left/Label  \"Delete\"") && Shows(Box + "Right/Label  \"OK\"") && !Shows(Box + "Center"));
		// Opening the mail takes its attachment at once: gold goes from the seeded 10 to 15, and
		// the server marks the mail read and taken.
		Assert.True(Shows("TopInfoBar/Gold  \"15\""));
		Assert.True((bool)ServerMails()[0]["read"] && (bool)ServerMails()[0]["attachmentGot"]);

		Tap("Right");
		RunUntil(() => Shows(Row + "Item0"));
		Host.Run(0.6f);
		// Only the opened mail loses its new mark.
		Assert.False(Shows(Row + "Item0/New"));
		Assert.True(Shows(Row + "Item1/New"));

		// Taken already, the mail opens without asking the server again.
		Server.Closed.Add("mail/getAttachment");
		OpenFirstMail();
		Assert.True(Shows("TopInfoBar/Gold  \"15\"") && !Shows("Something went wrong."));
		Tap("LeftButton");
		RunUntil(() => Shows(Row + "Item0"));
	}

	[Fact]
	public void AnAttachmentTakenElsewhereIsRefusedAndNothingMoves() {
		SignIn();
		OpenInbox();
		// The server now says the second mail's attachment is taken while the client does not, so
		// the request is refused and nothing changes on the client.
		ServerMails()[1]["attachmentGot"] = true;
		Tap("Item1");
		RunUntil(() => Shows(Box + "Content"));
		Assert.True(Shows("Something went wrong."));
		Assert.True(Shows("TopInfoBar/Coin  \"1000\""));
		Assert.False(Self.Inbox[2].AttachmentGot);
	}

	[Fact]
	public void DeleteAsksFirstThenRemovesTheMailHereAndOnTheServer() {
		SignIn();
		OpenInbox();
		OpenFirstMail();
		Tap("Left");
		Assert.True(Shows("Information  \"Delete this mail?\""));
		Tap("CancelButton");
		// Cancel keeps all eight mails. OK removes key 1 at once, while the server's count is
		// awaited because it can drop later.
		Host.Run(1f);
		Assert.True(Shows(Box + "Content") && !Shows("Delete this mail?"));
		Assert.Equal(8, Self.Inbox.Count);

		Tap("Left");
		Tap("OKButton");
		RunUntil(() => Shows(Row + "Item0"));
		Assert.True(Shows(Row + "Item0/Info  \"Starter silver\""));
		Assert.False(Self.Inbox.ContainsKey(1));
		RunUntil(() => ServerMails().Count == 7);
	}

	[Fact]
	public void TheInboxIsFetchedAgainOnceThirtySecondsOld() {
		SignIn();
		((IList)ServerMails()).RemoveAt(0);
		OpenInbox();
		Assert.True(Shows(Row + "Item0/Info  \"Welcome\""));

		Tap("01_p09_1");
		Host.Run(31f);
		OpenInbox();
		RunUntil(() => Shows(Row + "Item0/Info  \"Starter silver\""));
	}

	[Fact]
	public void AMailSentOnAPromotionCountsOnTheBadgeUntilTheInboxIsFetchedAgain() {
		SignIn();
		Main.Instance.ShowAppraiseScoreBox(null);
		Tap("CancelButton");
		RunUntil(() => Shows("The reward was sent to your mailbox."));
		// The reward mail raises the badge from 8 to 9 before any fetch. After the fetch the badge
		// stays at 9 and the local count of such mails is 0.
		Assert.True(Shows("01_p15_1/BottomStater(Clone)/Label  \"9\""));
		Tap("OKButton");
		OpenInbox();
		RunUntil(() => Shows(Row + "Item0/Info  \"Reward\""));
		Assert.True(Shows("01_p15_1/BottomStater(Clone)/Label  \"9\""));
		Assert.Equal(0, Self.SimulationMailCount);
	}

	[Fact]
	public void ThePrepaidGiftButtonLeavesForTheGiftPage() {
		SignIn();
		OpenInbox();
		Tap("PrepaidGiftButton(Clone)");
		// The log line marks that StoreGiftPage was asked for, and the inbox rows are gone.
		RunUntil(() => Logged("no page \"StoreGiftPage\""));
		Assert.False(Shows(Row + "Item0"));
	}
}
