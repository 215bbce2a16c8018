/*
 * Drives the store page inside the main scene. Each test taps start, opens the store from its
 * main-scene button and waits until the first tile shows. It then checks the tile texts, the
 * paging arrows, which taps leave the store and which stay in it, and how an ended event drops out
 * at a later refresh. A tap that leaves for a page with no scene is detected by its logged "no
 * page" line rather than by a page that shows.
 */
using System;
using Game;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// Path prefix shared by every tile; the tiles on a page are numbered Item0 to Item7.
	/// </summary>
	const string Tile = "StorePagePanelContents/SimpleScrollPanel(Clone)/";

	static void OpenStore() {
		TapStart();
		RunUntil(() => InMainScene() && Shows("01_p13_1"));
		Tap("01_p13_1");
		RunUntil(() => Shows(Tile + "Item0"));
	}

	[Fact]
	public void TheStoreShowsItsTilesEightAPageWithTheEventOnTheCoinTile() {
		OpenStore();
		Assert.True(Shows("Ani_Top/Title  \"Store\""));
		Assert.True(Shows(Tile + "Item0/Label  \"Gold coins\""));
		Assert.True(Shows(Tile + "Item0/ActivityLabel  \"Event\""));
		Assert.True(Shows(Tile + "Item0/ActivityTime  \"Discount +80%("));
		Assert.True(Shows(Tile + "Item7/Label  \"Free coins\""));
		Assert.False(Shows(Tile + "Item1/ActivityLabel"));
		Assert.True(Shows("SimpleLabel(Clone)  \"1/2\"") && !Shows("Ani_Arrow/LButton"));

		Tap("RButton");
		Assert.True(Shows(Tile + "Item0/Label  \"A cup of coffee\""));
		Assert.False(Shows(Tile + "Item1"));
		Assert.True(Shows("SimpleLabel(Clone)  \"2/2\"") && !Shows("Ani_Arrow/RButton"));
	}

	[Fact]
	public void APageTileLeavesForItsPage() {
		OpenStore();
		Tap("Item1/Button");
		RunUntil(() => Logged("no page \"StoreStaminaRecoverPage\""));
		Assert.False(Shows(Tile + "Item0"));
	}

	[Fact]
	public void TheOfferWallAndTheCoffeeEventStayInTheStore() {
		OpenStore();
		Tap("Item7/Button");
		Assert.True(Logged("Tapjoy: offer wall"));
		Tap("RButton");
		Tap("Item0/Button");
		RunUntil(() => Logged("OpenURL: http://127.0.0.1:18080/coffee/" + GameApp.Instance.SelfData.AccountID));
		Assert.True(Shows(Tile + "Item0"));
	}

	[Fact]
	public void TheBannerAndTheBadgeGoAtTheRefreshAfterTheEventEnds() {
		OpenStore();
		Assert.True(Shows("StoreStater(Clone)/Logo"));
		// Ends the first event now. The tile still shows its event label after 9 s and has lost it
		// by 10.5 s, so the page rereads events on a timer rather than at once.
		GameApp.Instance.ActivityData.StoreEvents[0].EndTime = DateTime.Now;
		Host.Run(9f);
		Assert.True(Shows(Tile + "Item0/ActivityLabel"));
		Host.Run(1.5f);
		Assert.False(Shows(Tile + "Item0/ActivityLabel"));
		Assert.True(Shows(Tile + "Item0/Label  \"Gold coins\""));
		Tap("01_p09_1");
		Host.Run(1f);
		Assert.False(Shows("StoreStater(Clone)/Logo"));
	}

	[Fact]
	public void ThePrepaidGiftButtonLeavesForTheGiftPage() {
		OpenStore();
		Tap("PrepaidGiftButton(Clone)");
		RunUntil(() => Logged("no page \"StoreGiftPage\""));
		Assert.False(Shows(Tile + "Item0"));
	}
}
