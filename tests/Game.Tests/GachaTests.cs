/*
 * Signs in, opens the gacha tab and drives its draw pages by taps. Each test checks the screen
 * dump, the local player data (Self) and the server's record of the player. OpenGachaPage must
 * come before OpenDraw, because the offer buttons exist only on GachaPage. The seeded account
 * holds 10 gold, 500 friend points and 100 honor; where a test changes a balance on the client
 * only, the server keeps its own value.
 */
using Game;
using UnityEngine;
using Xunit;

/// <summary>The gacha tab of the main scene, as the login loads it, against the server stand-in.</summary>
public class GachaTests : GameTest
{
	static PlayerData Self { get { return GameApp.Instance.SelfData; } }

	static void OpenGachaPage() {
		OpenTab("01_p14_1", "GachaPage", "FriendButton/Label");
	}

	static void OpenDraw(string button, string page) {
		Tap(button);
		RunUntil(() => MainTopPage() == page && Shows("Gacha1Button/Label"));
	}

	[Fact]
	public void EachDrawOpensItsPageAndBackReturnsToTheOffer() {
		OpenGachaPage();
		Assert.True(Shows("FriendButton/Label  \"Friend draw\""));
		// Each row holds the offer button, the page it pushes, that page's title, and the
		// single-draw label with its price.
		string[][] draws = {
			new[] { "FriendButton", "GachaFriendPage", "Friend draw", "Draw 1 (200 pts)" },
			new[] { "GeneralButton", "GachaGeneralPage", "Card draw", "Draw 1 (5 gold)" },
			new[] { "EquipmentButton", "GachaEquipmentPage", "Equipment draw", "Draw 1 (5 gold)" },
			new[] { "HonorButton", "GachaHonorPage", "Honor draw", "Draw 1 (50 honor)" } };
		foreach (string[] draw in draws) {
			OpenDraw(draw[0], draw[1]);
			Assert.True(Shows("Ani_Top/Title  \"" + draw[2] + "\""));
			Assert.True(Shows("Gacha1Button/Label  \"" + draw[3] + "\""));
			// The offer is hidden behind each draw page; LeftButton brings it back for the next
			// row.
			Assert.False(Shows("FriendButton"));
			Tap("LeftButton");
			RunUntil(() => MainTopPage() == "GachaPage" && Shows("FriendButton/Label"));
		}
	}

	[Fact]
	public void TheFirstCardDrawIsTheNewbieDrawItTakesTheGoldAndRevealsTheCard() {
		OpenGachaPage();
		OpenDraw("GeneralButton", "GachaGeneralPage");
		Assert.True(Shows("Balance  \"You have [00DFFF]10[-] gold\""));
		// Only a single newbie draw is offered. It takes 5 of the 10 gold, leaving the 5 checked
		// on the player, on the status bar and on the server.
		Assert.False(Shows("Gacha10Button"));
		Tap("Gacha1Button");
		RunUntil(() => Shows("CardTextureDisplay(Clone)/Card1  \"Halberd Lord\""));
		Assert.Equal(5, Self.GoldCoin);
		Assert.True(Shows("TopInfoBar/Gold  \"5\""));
		Assert.True(Self.NewbieGachaRecord);
		Assert.Equal(6, Self.CardAlbum.Count);
		Assert.Equal(5, (int)Server.PlayerOf(Self.AccountID)["goldCoin"]);
		Tap("CardTextureDisplay(Clone)");
		RunUntil(() => MainTopPage() == "UICardInfoPage" && Shows("\"Halberd Lord\""));
		Tap("BackButton");
		RunUntil(() => MainTopPage() == "GachaGeneralPage" && Shows("Balance  \"You have [00DFFF]5[-] gold\""));
	}

	[Fact]
	public void ABatchOfFriendDrawsListsItsCardsAndComesBack() {
		OpenGachaPage();
		OpenDraw("FriendButton", "GachaFriendPage");
		// Two draws at 200 points each: 500 - 400 leaves 100, too little for another pair, so
		// Gacha10Button is gone afterwards.
		Assert.True(Shows("Gacha10Button/Label  \"Draw 2 (400 pts)\""));
		Tap("Gacha10Button");
		RunUntil(() => Shows("CardTextureDisplay(Clone)/Card2"));
		Assert.Equal(100, Self.FriendshipValue);
		Tap("CardTextureDisplay(Clone)");
		RunUntil(() => Shows("ReceiveCardDialog(Clone)/Cards"));
		string[] names = GameObject.Find("ReceiveCardDialog(Clone)/Cards").GetComponent<UILabel>().text.Split('\n');
		Assert.Equal(2, names.Length);
		foreach (string name in names) Assert.Contains(name, new[] { "Spear Captain", "Sword Guard", "Iron Armour" });
		Tap("OKButton");
		RunUntil(() => Shows("Balance  \"You have [FF0000]100[-] points\""));
		Assert.False(Shows("Gacha10Button"));
	}

	[Fact]
	public void TooLittleGoldAsksToBuyGoldAndTooLittleHonorSaysSo() {
		Host.Frame();
		// A frame runs first because the base constructor clears GameApp's static instance. With
		// Operator set to UnityGame, Cancel on the gold warning asks for the coin store page,
		// which shows only as a log line.
		typeof(GameApp).GetProperty("Operator").SetValue(GameApp.Instance, OperatorKind.UnityGame);
		OpenGachaPage();
		OpenDraw("EquipmentButton", "GachaEquipmentPage");
		Assert.True(Shows("Gacha10Button/Label  \"Draw 10 (45 gold)\""));
		Tap("Gacha10Button");
		Assert.True(Shows("Information  \"Not enough gold.\""));
		Tap("CancelButton");
		RunUntil(() => Logged("no page \"StoreCoinSelectPage\""));
		Assert.Equal(10, Self.GoldCoin);

		Tap("01_p14_1");
		RunUntil(() => MainTopPage() == "GachaPage" && Shows("FriendButton/Label"));
		// Honor is lowered on the client only. 20 is under the 50 a draw costs, so the warning has
		// no Cancel, the draw button stays, and the server keeps its 100.
		Self.HonorValue = 20;
		OpenDraw("HonorButton", "GachaHonorPage");
		Tap("Gacha1Button");
		Assert.True(Shows("Information  \"Not enough honor.\""));
		Assert.False(Shows("CancelButton"));
		Tap("OKButton");
		Assert.True(Host.Tap("Gacha1Button"));
		Assert.Equal(100, (int)Server.PlayerOf(Self.AccountID)["honorValue"]);
	}

	[Fact]
	public void TheServerRefusesADrawTheBalanceDoesNotCoverAndTheButtonsComeBack() {
		OpenGachaPage();
		// Only the client holds 5000 points. The server, with 500, refuses the 2000-point draw,
		// and the page stays usable.
		Self.FriendshipValue = 5000;
		OpenDraw("FriendButton", "GachaFriendPage");
		Assert.True(Shows("Gacha10Button/Label  \"Draw 10 (2000 pts)\""));
		Tap("Gacha10Button");
		RunUntil(() => Shows("\"Something went wrong. Please try again.\""));
		Tap("OKButton");
		Assert.Equal(500, (int)Server.PlayerOf(Self.AccountID)["friendshipValue"]);
		Assert.True(Host.Tap("LeftButton"));
		RunUntil(() => MainTopPage() == "GachaPage");
	}

	[Fact]
	public void TheNewbieDrawIsGivenOnce() {
		TapStart();
		RunUntil(() => InMainScene());
		WebMsg answer = null;
		// Errors now reach the OnBuyGacha callback instead of a dialog, so the repeat's
		// ErrorCode.Logical can be read. The server takes only one 5-gold charge.
		GameApp.Instance.MsgHandler.HandleErrorByCallback = true;
		GameApp.Instance.MsgHandler.Listener.OnBuyGacha = (msg) => answer = msg;
		for (int i = 0; i < 2; ++i) {
			answer = null;
			GameApp.Instance.MsgHandler.BuyGacha(GachaType.Newbie, 1);
			RunUntil(() => answer != null);
			Assert.Equal(i == 0 ? ErrorCode.OK : ErrorCode.Logical, answer.ErrorCode);
		}
		Assert.Equal(5, (int)Server.PlayerOf(Self.AccountID)["goldCoin"]);
	}
}
