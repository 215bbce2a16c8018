using System.Collections.Generic;
using Game;
using UnityEngine;
using Xunit;

/// <summary>The card pages, from the top frame's tabs, against the server stand-in.</summary>
public class CardTests : GameTest
{
	static PlayerData Self { get { return GameApp.Instance.SelfData; } }

	static void SignIn() {
		TapStart();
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
		RunUntil(() => Shows(id));
		Tap(id);
	}

	[Fact]
	public void TheBagLocksACardAndTheLockIsKeptAfterARelogin() {
		SignIn();
		OpenCardMenu();
		Menu("CardBagButton", "CardBagManager");
		string id = Self.AccountID + "-c4";
		TapCard(id);
		Assert.Contains(id + "/Lock", Host.Dump());
		Tap("BackButton");
		RunUntil(() => Shows("CardMenuManager") && !Shows("CardBagManager"));

		Host.LoadScene("UpdatePage");
		SignIn();
		Assert.True(Self.CardAlbum[id].IsLock);
		Assert.False(Self.CardAlbum[Self.AccountID + "-c5"].IsLock);
	}

	[Fact]
	public void TheEquipmentStripLaysOutFourCardButtons() {
		TeamEquipment strip = TeamEquipment.Show(new GameObject("Parent"), new Vector3(0f, 100f, 0f));
		Assert.Equal(100f, strip.transform.localPosition.y);
		Assert.Equal(new[] { -189f, -64f, 62f, 187f }, strip.CardBtns.ConvertAll(b => b.transform.localPosition.x));
		Assert.All(strip.CardBtns, b => Assert.Equal(strip.transform, b.transform.parent));
	}
}
