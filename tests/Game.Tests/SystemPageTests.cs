/*
 * Exercises the system tab of the main scene: paging its two pages of items, finding items by
 * their label, and following each item to a dialog, an opened URL, another page or a web view.
 * Some tests change GameApp's settings or flags by reflection before the tab opens, because the
 * items that show depend on them. Those tests call Host.Frame first, so that GameApp.Instance
 * exists before it is changed. Results are read from the text that shows, from the host log and
 * from the server's player record.
 */
using System.Collections.Generic;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The system tab of the main scene, as the login loads it, against the server stand-in.</summary>
public class SystemPageTests : GameTest
{
	static void OpenSystemPage() {
		OpenTab("01_p17_1", "SystemPage", "Item0/Label");
	}

	/// <summary>Taps the item, once the buttons take taps again (a tap holds them off for a moment).</summary>
	static void TapItem(string label) {
		// Runs 0.6 s first, so that the buttons have been released from any tap made just before
		// this one.
		Host.Run(0.6f);
		// Only Item0 to Item7 are searched, which are the items of the page now shown. An item on
		// the other page fails here, so callers tap RButton first.
		for (int i = 0; i < 8; ++i) {
			if (Shows("Item" + i + "/Label  \"" + label + "\"")) {
				Tap("Item" + i + "/Button");
				return;
			}
		}
		// The failure message includes a dump of the scene, so the missing label can be looked for
		// among what does show.
		Assert.Fail("no item " + label + ":\n" + Host.Dump());
	}

	static void SetSetting(string name, object value) {
		// Sets a public GameApp property by name on the live instance. If the name is misspelled,
		// GetProperty returns null and this line throws.
		typeof(GameApp).GetProperty(name).SetValue(GameApp.Instance, value);
	}

	static List<string> Flags {
		// Returns the private list itself, so Add and Remove on the result change GameApp's flags
		// directly.
		get { return (List<string>)typeof(GameApp).GetField("flags", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameApp.Instance); }
	}

	[Fact]
	public void TheMenuPagesWithItsArrows() {
		OpenSystemPage();
		Assert.True(Shows("Ani_Top/Title  \"System\""));
		Assert.True(Shows("Item7/Label  \"About\""));
		Assert.True(Shows("\"1/2\""));
		Assert.False(Shows("LButton"));
		Tap("RButton");
		Assert.True(Shows("\"2/2\""));
		Assert.True(Shows("Item0/Label  \"ID-board name\""));
		Assert.True(Shows("Item1/Label  \"Rate the app\""));
		// The second page holds only two items, so Item2 is absent and RButton is hidden.
		Assert.False(Shows("Item2/Label"));
		Assert.False(Shows("RButton"));
		Tap("LButton");
		Assert.True(Shows("Item0/Label  \"Notices\""));
		Assert.False(Shows("LButton"));
	}

	[Fact]
	public void TheFlagsChooseTheItems() {
		Host.Frame();
		// After these three changes the Fan page and Bind account items are gone, and Sign out
		// sits on the second page. Gift code can still be tapped after Sign out.
		Flags.Remove("facebook");
		Flags.Add("pelvoNoLogout");
		SetSetting("IsUC", true);
		OpenSystemPage();
		Assert.False(Shows("\"Fan page\""));
		Assert.False(Shows("\"Bind account\""));
		Tap("RButton");
		TapItem("Sign out");
		TapItem("Gift code");
		RunUntil(() => Logged("no page \"PromoCodeRedeemedPage\""));
	}

	[Fact]
	public void NoticesOpenTheOnlineAnnouncementsOrSayThereAreNone() {
		OpenSystemPage();
		// Copies the bulletins so they can be restored after the empty case. With no bulletins,
		// Notices shows a dialog and stays in the tab.
		List<TimedEvent> bulletins = new List<TimedEvent>(GameApp.Instance.ActivityData.Bulletins);
		GameApp.Instance.ActivityData.Bulletins.Clear();
		TapItem("Notices");
		Assert.True(Shows("\"There are no notices.\""));
		Tap("OKButton");
		GameApp.Instance.ActivityData.Bulletins.AddRange(bulletins);
		TapItem("Notices");
		RunUntil(() => Logged("no page \"OnlineAnnouncement\""));
	}

	[Fact]
	public void TheGuideAndAboutShowOnTheAnnouncementPageAndBackReturns() {
		OpenSystemPage();
		TapItem("Strategy guide");
		RunUntil(() => MainTopPage() == "AnnouncementPage");
		Assert.True(Shows("AnnouncementPagePanel/TopTitle(Clone)/Title  \"Strategy guide\""));
		UILabel contents = GameObject.Find("AnnouncementPagePanel/Contents").GetComponent<UILabel>();
		Assert.StartsWith("Lead three characters and four equipments into battle.\nFeed cards", contents.text);
		// The guide text is laid out from the top left, while About below is centred at the top.
		Assert.Equal(UIWidget.Pivot.TopLeft, contents.pivot);
		Tap("LeftButton");
		RunUntil(() => MainTopPage() == "SystemPage" && Shows("Item0/Label"));

		TapItem("About");
		RunUntil(() => MainTopPage() == "AnnouncementPage");
		contents = GameObject.Find("AnnouncementPagePanel/Contents").GetComponent<UILabel>();
		Assert.Equal("GooglePlay Ver. 1.0.0\nLanguage: English\nThank you for playing.", contents.text);
		Assert.Equal(UIWidget.Pivot.Top, contents.pivot);
	}

	[Fact]
	public void CustomerServiceOpensTheFormTheServerGives() {
		OpenSystemPage();
		TapItem("Customer service");
		RunUntil(() => Logged("OpenURL: http://127.0.0.1:18080/support?uid=" + GameApp.Instance.SelfData.AccountID + "&name="));
	}

	[Fact]
	public void CustomerServiceByMailOrOnTheChannelsPage() {
		OpenSystemPage();
		// A ReportIssue value that is not a URL is used as a mail address. A dialog comes first,
		// and the subject and body are URL-escaped (%20, %3A).
		SetSetting("ReportIssue", "help@mail.example");
		TapItem("Customer service");
		Assert.True(Shows("\"Customer service answers by e-mail. Your mail app will open.\""));
		Tap("OKButton");
		Assert.True(Logged("OpenURL: mailto:help@mail.example?subject=Support%20request%20from%20" + GameApp.Instance.SelfData.Name + "&body=Account%3A%20"));

		// With a URL in ReportIssue and IsUC set, the URL is opened within the tap itself, because
		// the log is checked with no wait.
		SetSetting("ReportIssue", "http://127.0.0.1:18080/support");
		SetSetting("IsUC", true);
		TapItem("Customer service");
		Assert.Contains("OpenURL: http://127.0.0.1:18080/support", Host.Log);
	}

	[Fact]
	public void SettingsTurnOnAndOffAreKeptAndMusicPlaysOnlyWhileOn() {
		OpenSystemPage();
		TapItem("Settings");
		RunUntil(() => Shows("ConfigurationDialog(Clone)/Items/music  \"music: On\""));
		Tap("music");
		Assert.True(Shows("\"music: Off\""));
		// The tap writes the new value into SelfData.Settings at once, not only when the dialog
		// closes.
		Assert.False(GameApp.Instance.SelfData.Settings["music"]);
		Tap("BackButton");
		Assert.True(Shows("Item3/Label  \"Settings\""));
		Assert.False(Shows("ConfigurationDialog"));

		// The server keeps them: the next login reads music off, and the main scene plays none.
		Host.LoadScene("UpdatePage");
		// Clears the log so that the Music check below sees only this login.
		Host.Log.Clear();
		OpenSystemPage();
		Assert.False(Logged("Music: "));
		TapItem("Settings");
		RunUntil(() => Shows("\"music: Off\""));
		Tap("music");
		// Turning music back on starts the main-scene track.
		Assert.True(Logged("Music: Sound/bgm/bgm_03"));
	}

	[Fact]
	public void TheIdBoardNameAndBack() {
		OpenSystemPage();
		Tap("RButton");
		TapItem("ID-board name");
		RunUntil(() => Shows("FriendPCUINameConfig(Clone)/Name  \"" + GameApp.Instance.SelfData.Name + "\""));
		Tap("BackButton");
		Assert.True(Shows("Item0/Label  \"ID-board name\""));
		Assert.False(Shows("FriendPCUINameConfig"));
	}

	[Fact]
	public void TheFanPageAndTheRatingRewardComeOnce() {
		OpenSystemPage();
		TapItem("Fan page");
		// The first visit sends a reward and opens the page after OK. A second visit is refused
		// with a message.
		RunUntil(() => Shows("\"The reward was sent to your mailbox.\""));
		Tap("OKButton");
		Assert.True(Logged("OpenURL: http://127.0.0.1:18080/fanpage"));
		TapItem("Fan page");
		RunUntil(() => Shows("\"You have already received this reward.\""));
		Tap("OKButton");

		Tap("RButton");
		TapItem("Rate the app");
		RunUntil(() => Shows("\"The reward was sent to your mailbox.\""));
		Tap("OKButton");
		Assert.True(Logged("OpenURL: http://127.0.0.1:18080/app"));
	}

	[Fact]
	public void AGuestAccountBindsToPelvoNoOnce() {
		Host.Frame();
		// With IsOnNet set, the start tap offers a choice of sign-in. Cancelling it and accepting
		// classic sign-in logs in a guest whose pelvoNo.UID is empty.
		SetSetting("IsOnNet", true);
		TapStart();
		RunUntil(() => Shows("Title  \"Choose how to sign in\""));
		Tap("CancelButton");
		RunUntil(() => Shows("Classic sign-in keeps your data on this device only."));
		Tap("OKButton");
		RunUntil(() => InMainScene());
		Host.Frame();
		Tap("01_p17_1");
		RunUntil(() => MainTopPage() == "SystemPage" && Shows("Item0/Label"));
		Assert.Equal(string.Empty, pelvoNo.UID);

		TapItem("Bind account");
		RunUntil(() => Shows("\"The account is bound.\""));
		// Binding fills the UID and sets BindType to BOUND, and a second bind is refused.
		Assert.NotEqual(string.Empty, pelvoNo.UID);
		Assert.Equal(pelvoNo.BindState.BOUND, pelvoNo.BindType);
		Tap("OKButton");
		TapItem("Bind account");
		RunUntil(() => Shows("\"This account is already bound to that user.\""));
	}

	[Fact]
	public void TheCouponPortalRedeemsOnceAndCloses() {
		Host.Frame();
		// With this operator, Gift code opens a web view with a close control.
		SetSetting("Operator", OperatorKind.DorreNix);
		OpenSystemPage();
		Tap("RButton");
		TapItem("Gift code");
		RunUntil(() => Shows("web page \"Enter your coupon code.\"  [close]"));
		// Escape while the web view shows must not raise the quit dialog.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Assert.False(Shows("\"Quit the game?\""));
		// Typing a code followed by a newline submits it. The server then mails the gift, and the
		// web view is closed by the time the result dialog shows.
		Host.Type("WebViewObject", "WELCOME\n");
		RunUntil(() => Shows("\"Your gift is in your mailbox.\""));
		LitJson.JsonData mails = Server.PlayerOf(GameApp.Instance.SelfData.AccountID)["mails"];
		Assert.Equal("Coupon gift", (string)mails[mails.Count - 1]["title"]);
		Assert.False(Shows("WebViewObject"));
		Tap("OKButton");

		TapItem("Gift code");
		RunUntil(() => Shows("Enter your coupon code."));
		// The same code a second time cannot be redeemed.
		Host.Type("WebViewObject", "WELCOME\n");
		RunUntil(() => Shows("\"The code could not be redeemed.\""));
		Tap("OKButton");

		TapItem("Gift code");
		RunUntil(() => Shows("Enter your coupon code."));
		// A tap on the web view closes it without any result dialog.
		Tap("WebViewObject");
		Host.Frame();
		Assert.False(Shows("WebViewObject"));
		Assert.False(Shows("OKButton"));
	}
}
