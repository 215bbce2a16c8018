/*
 * Drives the sign-in from the start button of the UpdatePage scene to the main scene. Each test
 * first changes one input: a build flag, the SpecificLogin route, stored PlayerPrefs, network
 * reachability or a server setting. Loading UpdatePage again inside one test keeps what the first
 * pass stored, which is how relogin and remembered routes are checked.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
	static void SignedIn() {
		RunUntil(() => InMainScene());
		// An empty AccountID means the player data was not filled.
		Assert.NotEqual(string.Empty, GameApp.Instance.SelfData.AccountID);
	}

	[Fact]
	public void PelvoNoSignsInThroughTheWebViewThenReloginsByTheSavedKey() {
		TapStart();
		SignedIn();
		string uid = pelvoNo.UID;
		Assert.Equal(uid + "@login.example", pelvoNo.Username);
		Assert.NotEqual(string.Empty, pelvoNo.Key);
		// The first pass uses the web view and logs no relogin. After the reload, the saved key
		// signs in again with the same UID.
		Assert.False(Logged("pelvoNoRelogin"));

		Host.Log.Clear();
		Host.LoadScene("UpdatePage");
		TapStart();
		SignedIn();
		Assert.True(Logged("pelvoNoRelogin:True"));
		Assert.Equal(uid, pelvoNo.UID);
	}

	[Fact]
	public void TheDataLoadFillsThePlayerAndSetsTheServerTime() {
		TapStart();
		SignedIn();
		PlayerData self = GameApp.Instance.SelfData;
		Assert.Equal(5, self.CardAlbum.Count);
		Assert.Equal(self.AccountID + "-c1", self.CardGroupDataList[self.CurrentGroupID][0].ID);
		Assert.Equal(8, self.Inbox.Count);
		Assert.Single(GameApp.Instance.ActivityData.PrepaidEvents);
		Assert.True(GameApp.Instance.ActivityData.BulletinsDirty);
		Assert.False(GameApp.Instance.MsgHandler.HandleErrorByCallback);
		// The seeded account has five cards, eight mails and one prepaid event, and the server
		// time carries a +8 hour offset.
		Assert.Equal(8, ServerTime.Now.Offset.TotalHours);
	}

	[Fact]
	public void TheLoadingTextCyclesItsDots() {
		TapStart();
		UILabel label = GameObject.Find("LoginPagePanelContents/BottomLeft/SimpleLabel(Clone)").GetComponent<UILabel>();
		HashSet<string> seen = new HashSet<string>();
		// Six samples are taken 0.35 s apart and compared as a set, so neither their order nor the
		// starting text matters.
		for (int i = 0; i < 6; ++i) {
			seen.Add(label.text);
			Host.Frame(0.35f);
		}
		Assert.Equal(new HashSet<string> { "Loading", "Loading.", "Loading..", "Loading..." }, seen);
	}

	[Fact]
	public void OnNetAsksTheRouteThenRemembersGuest() {
		// A frame runs before SetFlag, since the base constructor clears GameApp's static
		// instance.
		Host.Frame();
		SetFlag("IsOnNet", true);
		TapStart();
		RunUntil(() => Shows("Title  \"Choose how to sign in\""));
		// Cancel on the route question leads to the guest warning. The kind is stored under
		// OnNetLoginKind, so the second start asks nothing and reaches the same account.
		Tap("CancelButton");
		RunUntil(() => Shows("Classic sign-in keeps your data on this device only."));
		Tap("OKButton");
		SignedIn();
		Assert.Equal("Guest", PlayerPrefs.GetString("OnNetLoginKind"));
		string account = GameApp.Instance.SelfData.AccountID;

		Host.LoadScene("UpdatePage");
		Host.Log.Clear();
		TapStart();
		SignedIn();
		Assert.Equal(account, GameApp.Instance.SelfData.AccountID);
	}

	[Fact]
	public void OnNetFacebookSignInIsRemembered() {
		Host.Frame();
		SetFlag("IsOnNet", true);
		TapStart();
		RunUntil(() => Shows("Facebook sign-in"));
		Tap("OKButton");
		SignedIn();
		Assert.Equal("FB", PlayerPrefs.GetString("OnNetLoginKind"));
		Assert.Equal("fb-device-user", FB.UserId);
	}

	[Fact]
	public void TheInnerRouteTakesTheDevelopersAccountAndRefusesAWrongOne() {
		Host.Frame();
		UpdatePage.Instance.SpecificLogin = LoginKind.Inner;
		PlayerPrefs.SetString("Username_Dev", "dev");
		PlayerPrefs.SetString("Password_Dev", "wrong");
		TapStart();
		RunUntil(() => Shows("The developer sign-in was refused."));
		// A refused developer sign-in returns to the start button; only the stored password
		// changes before the retry.
		Tap("OKButton");
		RunUntil(() => Shows("StartButton"));

		PlayerPrefs.SetString("Password_Dev", "dev-secret");
		Tap("StartButton");
		SignedIn();
	}

	[Fact]
	public void TheUCAndBaiduBuildsSignInThroughTheirSDKs() {
		Host.Frame();
		SetFlag("IsUC", true);
		TapStart();
		SignedIn();
		// The IsUC log carries the account ID. The flags are then swapped and the scene reloaded
		// for the IsBaidu route.
		Assert.True(Logged("UC: loginGameRole {\"roldId\":\"" + GameApp.Instance.SelfData.AccountID));

		Host.Log.Clear();
		SetFlag("IsUC", false);
		SetFlag("IsBaidu", true);
		Host.LoadScene("UpdatePage");
		TapStart();
		SignedIn();
	}

	[Fact]
	public void ANetworkFailureOffersRetryOrTheStartPage() {
		Host.Frame();
		Host.Reachability = NetworkReachability.NotReachable;
		TapStart();
		RunUntil(() => Shows("Could not reach the server."));
		// Cancel goes back to StartPage; OK retries, here after reachability is restored.
		Tap("CancelButton");
		RunUntil(() => Shows("StartButton"));
		Assert.IsType<StartPage>(UpdatePage.Instance.PageManager.Peek());

		Tap("StartButton");
		RunUntil(() => Shows("Could not reach the server."));
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap("OKButton");
		SignedIn();
	}

	[Fact]
	public void TheGuestRouteTellsANetworkFailureFromARefusal() {
		Host.Frame();
		UpdatePage.Instance.SpecificLogin = LoginKind.Guest;
		Host.Reachability = NetworkReachability.NotReachable;
		TapStart();
		RunUntil(() => Shows("Could not reach the server."));
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap("OKButton");
		RunUntil(() => InMainScene());

		Host.LoadScene("UpdatePage");
		Host.Frame();
		UpdatePage.Instance.SpecificLogin = LoginKind.Guest;
		// With the network up, a wrong stored guest password gives the sign-in failure, not the
		// network message.
		PlayerPrefs.SetString("Password_Guest", "not the account's");
		TapStart();
		RunUntil(() => Shows("Sign-in failed."));
	}

	[Fact]
	public void AnOutdatedVersionSendsThePlayerToTheStore() {
		// A minimum version above the game's own brings the notice. OK opens the store link, then
		// the start button returns.
		Server.MinVersion = "2.0.0";
		TapStart();
		RunUntil(() => Shows("A new version is out."));
		Tap("OKButton");
		Assert.True(Logged("OpenURL: http://127.0.0.1:18080/app"));
		RunUntil(() => Shows("StartButton"));
	}

	[Fact]
	public void AFrozenAccountIsToldSoAndTheGameQuits() {
		Host.Frame();
		UpdatePage.Instance.SpecificLogin = LoginKind.Guest;
		PlayerPrefs.SetString("Username_Guest", "frozen-guest");
		TapStart();
		RunUntil(() => Shows("This account is frozen."));
		// The quit is requested only once the message is dismissed.
		Assert.False(Host.QuitRequested);
		Tap("OKButton");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void AFailedDataRequestResetsTheDataAndRetries() {
		// Closing mail/inbox fails part of the data load, and the player data is reset. OK retries
		// the load once the route is open again.
		Server.Closed.Add("mail/inbox");
		TapStart();
		RunUntil(() => Shows("Sign-in failed."));
		Assert.Equal(string.Empty, GameApp.Instance.SelfData.AccountID);
		Assert.False(InMainScene());

		Server.Closed.Clear();
		Tap("OKButton");
		SignedIn();
	}
}
