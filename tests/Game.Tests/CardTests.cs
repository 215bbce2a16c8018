/*
 * Drives the card pages by taps and waits, the way a player would. Each test signs in, opens a
 * page from the top frame's tabs or the card menu, acts on cards of the signed-in account, then
 * checks two things: what the screen shows and what the server's record holds. Card ids are the
 * account id plus a suffix from "-c1" to "-c5", so every test addresses the same cards. The
 * helpers chain: SignIn comes first, OpenCardMenu comes before Menu, and TapCard waits for a card
 * to be on screen before tapping it. Stored and OwnedCard read the server's JSON, while Self reads
 * the client's copy.
 */
using System.Collections.Generic;
using Game;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The card pages, from the top frame's tabs, against the server stand-in.</summary>
public class CardTests : GameTest
{
	/// <summary>
	/// The client's own copy of the player. Stored reads the server's copy, so a test can compare
	/// both sides after a change.
	/// </summary>
	static PlayerData Self { get { return GameApp.Instance.SelfData; } }

	static void SignIn() {
		TapStart();
		// Waits for the card menu's tab "01_p12_1" as well as the scene, so the first Tap in
		// OpenCardMenu finds it.
		RunUntil(() => InMainScene() && Shows("01_p12_1"));
	}

	/// <summary>Opens the card menu from its tab.</summary>
	static void OpenCardMenu() {
		Tap("01_p12_1");
		RunUntil(() => Shows("CardMenuManager"));
	}

	/// <summary>Taps the menu entry and waits for the page's manager.</summary>
	static void Menu(string button, string manager) {
		Tap(button);
		RunUntil(() => Shows(manager));
	}

	static void TapCard(string id) {
		// Waits until the card's object is on screen, since a Tap right after a page opens could
		// run before the page's list holds the card.
		RunUntil(() => Shows(id));
		Tap(id);
	}

	[Fact]
	public void TheBagLocksACardAndTheLockIsKeptAfterARelogin() {
		SignIn();
		OpenCardMenu();
		Menu("CardBagButton", "CardBagManager");
		string id = Self.AccountID + "-c4";
		// Tapping a card in the bag toggles its lock, and a lock shows as a Lock child under the
		// card. SellingCreditsThePrice relies on this toggle, tapping once to lock and once to
		// unlock.
		TapCard(id);
		Assert.Contains(id + "/Lock", Host.Dump());
		Tap("BackButton");
		RunUntil(() => Shows("CardMenuManager") && !Shows("CardBagManager"));

		// Going back to the update page and signing in again means the lock checked below came
		// through the login, not from the bag page's state. Card c5 was never tapped and stays
		// unlocked.
		Host.LoadScene("UpdatePage");
		SignIn();
		Assert.True(Self.CardAlbum[id].IsLock);
		Assert.False(Self.CardAlbum[Self.AccountID + "-c5"].IsLock);
	}

	[Fact]
	public void TheEquipmentStripLaysOutFourCardButtons() {
		TeamEquipment strip = TeamEquipment.Show(new GameObject("Parent"), new Vector3(0f, 100f, 0f));
		Assert.Equal(100f, strip.transform.localPosition.y);
		// The four buttons sit at fixed x offsets under the strip, while the strip's own local y
		// comes from the position given.
		Assert.Equal(new[] { -189f, -64f, 62f, 187f }, strip.CardBtns.ConvertAll(b => b.transform.localPosition.x));
		Assert.All(strip.CardBtns, b => Assert.Equal(strip.transform, b.transform.parent));
	}

	/// <summary>Opens the card info page on the card, as the gacha's reveal of one card does.</summary>
	static void ShowCardInfo(Card card) {
		UICardInfoPage page = Main.Instance.PageManager.PushPage("UICardInfoPage") as UICardInfoPage;
		// The bottom buttons are hidden, and waiting for the Back label means the page has built
		// its children before any Shows check reads them.
		page.SetBottomBtnState(false);
		page.DisplayCardInfo(card);
		RunUntil(() => Shows("BackButton/Label  \"Back\""));
	}

	[Fact]
	public void TheCardInfoPageShowsTheCardAndGoesBackByTheButtonATapAndEscape() {
		SignIn();
		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		// Each entry is one object path or text looked for in the screen dump. The failure message
		// carries the whole dump, so a missing item shows what was there instead.
		foreach (string shown in new[] { "[body_1001]", "\"Spear Captain\"", "\"Lv 1/30\"", "\"Leadership 8\"", "\"HP 1000\"", "\"SP 100\"", "\"STR 200\"", "\"INT 150\"",
				"Rank/Star2  [star]", "Rank/Star3  [star_off]", "\"Leads the charge; strongest in the front row.\"", "Active0/Label  \"Feed\"", "Active1/Label  \"Rank up\"",
				"Skill1/Name  \"Sweep\"", "Skill2/Name  \"Spear Drill\"", "RankupInfo  \"Evolves into\"" })
			Assert.True(Shows(shown), shown + " not on the screen:\n" + Host.Dump());
		Tap("BackButton");
		RunUntil(() => !Shows("CardInfoPageGeneral"));

		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		Host.Run(0.5f);
		// The half second lets the page finish opening. Tapping its background object then closes
		// it just as Back does, and Escape below does the same.
		Tap("CardInfoPageGeneral(Clone)/GameObject");
		RunUntil(() => !Shows("CardInfoPageGeneral"));

		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		Host.PressKey(KeyCode.Escape);
		RunUntil(() => !Shows("CardInfoPageGeneral"));
	}

	[Fact]
	public void TheEvolvePreviewShowsTheEvolvedCardAndBackReturnsToTheCard() {
		SignIn();
		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		Host.Run(0.2f);
		Tap("Card/CardButton(Clone)");
		RunUntil(() => Shows("\"Spear General\""));
		// Worked: 1300 HP at level 1 plus 60 for each of the 39 levels above it gives 1300 + 2340
		// = 3640 at level 40.
		Assert.True(Shows("\"HP 3640\""));  // 1300 + 60 a level, at its level 40
		Tap("BackButton");
		RunUntil(() => !Shows("Spear General"));
		Assert.True(Shows("\"Spear Captain\""));
	}

	[Fact]
	public void TheCardInfoPagesFeedButtonOpensTheFeedingPageOnTheCard() {
		SignIn();
		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		Tap("Active0");
		RunUntil(() => Shows("TargetInfo  \"Spear Captain Lv 1/30\""));
		// Once the feeding page shows the card as its target, CardForJump is null, so no card is
		// left pending for a later jump.
		Assert.Null(Main.Instance.CardForJump);
	}

	/// <summary>
	/// The server's stored JSON for the signed-in account. These tests read its groups,
	/// currentGroup, silverCoin and cards.
	/// </summary>
	static JsonData Stored { get { return Server.PlayerOf(Self.AccountID); } }

	[Fact]
	public void EachOfTheMenusFiveEntriesPushesItsPageAndBackReturnsToTheMenu() {
		SignIn();
		OpenCardMenu();
		// Each pair is a menu button and the manager its page shows. A pass checks that the page
		// opens and that Back returns to the menu with that manager gone, before the next pair
		// starts.
		foreach (string[] entry in new[] { new[] { "EditGroupButton", "EditGroupManager" }, new[] { "FeedButton", "FeedCardManager" },
				new[] { "RankUpButton", "CardRankUpManager" }, new[] { "CardBagButton", "CardBagManager" }, new[] { "SaleButton", "CardSaleManager" } }) {
			Menu(entry[0], entry[1]);
			Tap("BackButton");
			RunUntil(() => Shows("CardMenuManager") && !Shows(entry[1]));
		}
	}

	[Fact]
	public void TheCardGroupTabEditsTheCurrentDeckAndSavesItOnTheServer() {
		SignIn();
		Tap("01_p11_1");
		RunUntil(() => Shows("EditGroupManager") && Shows("Deck 1"));
		Tap("Slot4");
		TapCard(Self.AccountID + "-c1");
		// Slot4 is an equipment slot: general card c1 leaves it empty, while c5, card 2002, fills
		// it.
		Assert.False(Shows("Slot4/Face  [card_1001]"), "a general does not go to an equipment slot");
		TapCard(Self.AccountID + "-c5");
		Assert.True(Shows("Slot4/Face  [card_2002]"));
		Tap("BackButton");
		// A group is an array of card ids, and index 4 of group 0 is the slot tapped. Back sends
		// the deck, so the wait ends only once the server holds c5 there.
		RunUntil(() => (string)Stored["groups"][0][4] == Self.AccountID + "-c5");
		RunUntil(() => !Shows("EditGroupManager"));
	}

	[Fact]
	public void FromTheArenaTeamTheEditorEditsTheArenaGroupAndKeepsTheCurrentGroup() {
		SignIn();
		Tap("01_p19_1");
		RunUntil(() => Shows("ArenaPageContents"));
		Tap("ArenaGroupPageBtn");
		RunUntil(() => Shows("EditGroupBtn"));
		Tap("EditGroupBtn");
		RunUntil(() => Shows("EditGroupManager") && Shows("Arena deck"));
		TapCard(Self.AccountID + "-c2");
		Tap("BackButton");
		// Edited from the arena, the changes land in group 5. currentGroup stays 0, and group 0
		// keeps c1 in its first slot.
		RunUntil(() => (string)Stored["groups"][5][0] == Self.AccountID + "-c2");
		Assert.Equal(0, (int)Stored["currentGroup"]);
		Assert.Equal(Self.AccountID + "-c1", (string)Stored["groups"][0][0]);
	}

	/// <summary>Opens the menu's rank-up page and ranks the card up.</summary>
	static void RankUp(string id) {
		// Needs the card menu already open, as OpenCardMenu leaves it.
		Menu("RankUpButton", "CardRankUpManager");
		TapCard(id);
		Tap("RankUpButton");
	}

	[Fact]
	public void RankingUpFromTheMenuChangesTheCardAndTakesTheCost() {
		SignIn();
		OpenCardMenu();
		string id = Self.AccountID + "-c1";
		RankUp(id);
		// These tests start at 1000 silver coins, as the sale's 1000 + 100 = 1100 shows. Ranking
		// up c1 costs 500, leaving 500, and turns info id 1001 into 1101. The server changes
		// first, and the client then shows the new card and coins.
		RunUntil(() => (int)Stored["silverCoin"] == 500);
		Assert.Equal(1101, (int)OwnedCard(id)["infoID"]);
		RunUntil(() => Self.CardAlbum[id].InfoID == 1101 && Shows("Coin  \"500\""));
	}

	static JsonData OwnedCard(string id) {
		// Searches the stored cards by id. Null means the card is no longer owned, which the sale
		// and feed tests assert.
		foreach (JsonData card in Stored["cards"])
			if ((string)card["id"] == id) return card;
		return null;
	}

	[Fact]
	public void TheCardInfoPagesRankUpButtonOpensTheRankUpPageOnTheCardAndShortOfMoneyGoesToTheStore() {
		SignIn();
		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c2"]);
		Tap("Active1");
		RunUntil(() => Shows("\"Sword Guard > Sword Captain\""));
		Tap("RankUpButton");
		// Ranking up c2 leaves 200 of the 1000 coins. That leaves too little for c1's 500-coin
		// rank-up, so c1's attempt asks to buy coins instead.
		RunUntil(() => (int)Stored["silverCoin"] == 200);

		ShowCardInfo(Self.CardAlbum[Self.AccountID + "-c1"]);
		Tap("Active1");
		RunUntil(() => Shows("\"Spear Captain > Spear General\""));
		Tap("RankUpButton");
		RunUntil(() => Shows("\"This costs 500 silver coins. Buy some?\""));
		Tap("OKButton");
		// The log line shows the store page was asked for but not found. Nothing was charged, and
		// c1 keeps info id 1001.
		RunUntil(() => Logged("no page \"StoreMoneySelectPage\""));
		Assert.Equal(200, (int)Stored["silverCoin"]);
		Assert.Equal(1001, (int)OwnedCard(Self.AccountID + "-c1")["infoID"]);
	}

	[Fact]
	public void SellingCreditsThePriceAndALockedCardIsNotOffered() {
		SignIn();
		OpenCardMenu();
		string spare = Self.AccountID + "-c5";
		Menu("SaleButton", "CardSaleManager");
		RunUntil(() => Shows(spare));
		// Card c1 is in group 0, so the sale list leaves it out.
		Assert.False(Shows(Self.AccountID + "-c1"), "a card in a group is not offered");
		Tap("BackButton");
		Menu("CardBagButton", "CardBagManager");
		// The first bag tap locks c5. After the sale page is checked, the second tap unlocks it so
		// it can be sold.
		TapCard(spare);
		Tap("BackButton");
		Menu("SaleButton", "CardSaleManager");
		// Gives the sale list time to fill before checking that c5 is absent, since a RunUntil on
		// absence would pass at once.
		Host.Run(0.1f);
		Assert.False(Shows(spare), "a locked card is not offered");
		Tap("BackButton");
		Menu("CardBagButton", "CardBagManager");
		TapCard(spare);
		Tap("BackButton");

		Menu("SaleButton", "CardSaleManager");
		TapCard(spare);
		// Worked: one card sold for 100 raises the 1000 coins to 1100, and the card leaves both
		// the server and the client.
		RunUntil(() => Shows("\"1 cards for 100\""));
		Tap("SellButton");
		RunUntil(() => (int)Stored["silverCoin"] == 1100);
		Assert.Null(OwnedCard(spare));
		RunUntil(() => !Self.CardAlbum.ContainsKey(spare) && Shows("Coin  \"1100\""));
	}

	/// <summary>Opens the feeding page and picks the card to increase, then the cards fed to it.</summary>
	static void PickFeed(string target, params string[] feeds) {
		Menu("FeedButton", "FeedCardManager");
		// The first tap picks the target, so the target must be tapped before the cards fed to it.
		TapCard(target);
		foreach (string feed in feeds) TapCard(feed);
	}

	[Fact]
	public void FeedingRaisesTheCardsLevelAndExperienceUsesTheFedCardAndTakesTheCost() {
		SignIn();
		OpenCardMenu();
		string id = Self.AccountID + "-c1";
		PickFeed(id, Self.AccountID + "-c5");
		// Worked: feeding c5 gives 100 EXP for 300 coins, so 1000 − 300 = 700. Card c1 goes from
		// level 1 to level 2 with 40 exp left over, and c5 is removed from the server.
		RunUntil(() => Shows("\"Cost 300\"") && Shows("\"EXP +100\""));
		Tap("FeedButton");
		RunUntil(() => (int)Stored["silverCoin"] == 700);
		Assert.Equal(2, (int)OwnedCard(id)["level"]);
		Assert.Equal(40, (int)OwnedCard(id)["exp"]);
		Assert.Null(OwnedCard(Self.AccountID + "-c5"));
		RunUntil(() => Shows("\"Spear Captain Lv 2/30\""));
	}

	[Fact]
	public void FeedingShortOfMoneyGoesToTheStoreAndFeedsNothing() {
		SignIn();
		OpenCardMenu();
		RankUp(Self.AccountID + "-c2");
		// The rank-up first drops coins to 200, below the feed's 300. After OK, c5 is still owned
		// and c1 is still level 1.
		RunUntil(() => (int)Stored["silverCoin"] == 200);
		Tap("BackButton");
		PickFeed(Self.AccountID + "-c1", Self.AccountID + "-c5");
		Tap("FeedButton");
		RunUntil(() => Shows("\"This costs 300 silver coins. Buy some?\""));
		Tap("OKButton");
		RunUntil(() => Logged("no page \"StoreMoneySelectPage\""));
		Assert.NotNull(OwnedCard(Self.AccountID + "-c5"));
		Assert.Equal(1, (int)OwnedCard(Self.AccountID + "-c1")["level"]);
	}
}
