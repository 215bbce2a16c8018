using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using WebAPI;
using WebService;

namespace Game
{
	/// <summary>
	/// The application: its settings (Resources/Config/AppSettings), the operator flags, the message
	/// handler that talks to the game server, and the signed-in player's data.
	/// </summary>
	public class GameApp
	{
		static GameApp instance;

		public static GameApp Instance {
			get {
				if (instance == null) instance = new GameApp();
				return instance;
			}
		}

		readonly List<string> flags = new List<string>();
		string appPageURL = string.Empty;

		public bool Initialized { get; private set; }
		public MessageHandler MsgHandler { get; private set; }
		public PlayerData SelfData { get; private set; }
		public ActivityData ActivityData { get; private set; }

		public OperatorKind Operator { get; private set; }
		public bool IsGlobal { get; private set; }
		public bool IsOnNet { get; private set; }
		public bool IsUC { get; private set; }
		public bool IsBaidu { get; private set; }
		/// <summary>Whether the store offers the "a cup of coffee" event.</summary>
		public bool Event_ACupOfCoffee { get; private set; }

		public RemoteNotification.Settings RemoteNotificationSettings { get; private set; }
		/// <summary>The key of the training battle in CommonData's game settings.</summary>
		public string PlayerTrainingDataKey { get; private set; }
		/// <summary>The game's fan page.</summary>
		public string FanPageURL { get; private set; }
		/// <summary>Where the pelvoNo web sign-in sends its code.</summary>
		public string PelvoNoRedirectUri { get; private set; }

		/// <summary>The game's own server, whose accounts bind to pelvoNo.</summary>
		public bool IsInterServ { get; private set; }
		public bool IsDorreNix { get { return Operator == OperatorKind.DorreNix; } }
		public bool IsUnityGame { get { return Operator == OperatorKind.UnityGame; } }
		public PlatformKind Platform { get { return IsUC ? PlatformKind.UC : IsBaidu ? PlatformKind.Baidu : PlatformKind.GooglePlay; } }
		public string Language { get; private set; }
		/// <summary>The game server's address.</summary>
		public string GameURL { get; private set; }
		/// <summary>Customer service: a web address, or else a mail address.</summary>
		public string ReportIssue { get; private set; }
		public string SurveyURL { get; private set; }

		public void Initialize() {
			JsonData s = JsonMapper.ToObject(((TextAsset)Resources.Load("Config/AppSettings")).text);
			Operator = (OperatorKind)Enum.Parse(typeof(OperatorKind), (string)s["operator"]);
			IsGlobal = (bool)s["global"];
			IsOnNet = (bool)s["onNet"];
			IsUC = (bool)s["uc"];
			IsBaidu = (bool)s["baidu"];
			Event_ACupOfCoffee = (bool)s["aCupOfCoffee"];
			flags.Clear();
			foreach (JsonData flag in s["flags"]) flags.Add((string)flag);
			appPageURL = (string)s["appPageURL"];
			FanPageURL = (string)s["fanPageURL"];
			PlayerTrainingDataKey = (string)s["trainingDataKey"];
			PelvoNoRedirectUri = (string)s["pelvoNoRedirectUri"];
			IsInterServ = (bool)s["interServ"];
			Language = (string)s["language"];
			GameURL = (string)s["serverURL"];
			ReportIssue = (string)s["reportIssue"];
			SurveyURL = (string)s["surveyURL"];
			if (s.ContainsKey("remoteNotification")) {
				RemoteNotificationSettings = new RemoteNotification.Settings();
				RemoteNotificationSettings.SenderID = (string)s["remoteNotification"]["senderID"];
				RemoteNotificationSettings.Host = (string)s["remoteNotification"]["host"];
			}

			CWebService.Version = (string)s["version"];
			IWebAPI api = new CWebAPI();
			api.Initialize((string)s["serverURL"]);
			MsgHandler = new MessageHandler(api);
			ResetData();
			Initialized = true;
		}

		public bool CheckFlag(string flag) {
			return flags.Contains(flag);
		}

		public void ResetData() {
			SelfData = new PlayerData();
			ActivityData = new ActivityData();
		}

		/// <summary>Opens the game's page in the app store.</summary>
		public void ShowAppPage() {
			Application.OpenURL(appPageURL);
		}

		/// <summary>Drops the player's data and goes back to the first scene to sign in again.</summary>
		public void BackToLogin() {
			ResetData();
			Application.LoadLevel("UpdatePage");
		}
	}
}
