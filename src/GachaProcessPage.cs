/*
 * Runs a gacha purchase screen whose currency, prices, text IDs and button layout come from a
 * GachaEngine handed over by the calling page through GachaCaller. Show takes the engine and has
 * SetupUIWidgets build a persistent panel plus a rebuildable contents subtree from a prefab,
 * unless the card album is over capacity. A draw button sends a BuyGacha request whose reply
 * arrives in GachaBought, which keeps the shuffled cards and plays the leave animation.
 * OnLeaveCompleted then destroys the contents and runs the draw animation, the card display and
 * the card dialog or info page, ending in ReceiveCardBack. The contents, widgetCollector and
 * receivedCards fields tell every step which stage the screen is in.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using Algorithms;
using System;
using MTools;

public class GachaProcessPage : UIPageManager.UIPage {
	#region Unity inspector variables
	public AnimationClip[] contentsAni;
	#endregion

	/// <summary>
	/// Implemented by the page that opens this one; Show does nothing unless the previous page
	/// implements it, since that is the only source of the engine.
	/// </summary>
	public interface GachaCaller {
		GachaProcessPage.GachaEngine Engine {
			get;
		}
	}
	/// <summary>
	/// Derived from the engine's panel name, so "GachaFriendPagePanel" becomes "GachaFriendPage";
	/// Replace removes every occurrence of "Panel", not just the suffix.
	/// </summary>
	public override string Name {
		get {
			return engine.PanelName.Replace("Panel", string.Empty);
		}
	}

	/// <summary>
	/// Per-gacha-type configuration. The int members are text IDs passed to FormatString or
	/// TranslatedString. Cost is the price of the first fee entry; PriceData index 0 feeds the
	/// single-draw button, and index 1, when present and IsUnityGame is set, feeds the multi-draw
	/// button.
	/// </summary>
	public interface GachaEngine {
		string PanelName {
			get;
		}

		string CourseCategory {
			get;
		}

		bool Enable10Btn {
			get;
		}

		Vector3 Btn1Position {
			get;
		}

		int TitleID {
			get;
		}

		int ButtonLabelID {
			get;
		}

		int TitleInfoID {
			get;
		}

		int InformationID1 {
			get;
		}

		int InformationID2 {
			get;
		}

		int InformationID3 {
			get;
		}

		int MoneyNotEnoughID {
			get;
		}

		int Cost {
			get;
		}

		int MyCurrency {
			get;
		}

		List<GachaItemData.FeeData> PriceData {
			get;
		}

		GachaType Type {
			get;
		}

		void OnGachaBought();

		GachaItemData GachaItemData {
			get;
		}
	}

	/// <summary>
	/// Pays with FriendshipValue, enables the multi-draw button, and does nothing after a purchase.
	/// The constructor can call Type because that getter returns a constant.
	/// </summary>
	public class FriendEngine : GachaEngine {
		GachaItemData gachaItemData;
		/// <summary>
		/// Sits higher than the 38 used by the other engines.
		/// </summary>
		Vector3 _1BtnPosition = new Vector3(-143, 74, -5);
		public FriendEngine() {
			gachaItemData = CommonData.Instance.GetGachaData(Type);
		}

		public string PanelName {
			get {
				return "GachaFriendPagePanel";
			}
		}

		public string CourseCategory {
			get {
				return "gachafriendpage";
			}
		}

		public bool Enable10Btn {
			get {
				return true;
			}
		}

		public Vector3 Btn1Position {
			get {
				return _1BtnPosition;
			}
		}

		public int TitleID {
			get {
				return 5000702;
			}
		}

		public int ButtonLabelID {
			get {
				return 5000715;
			}
		}

		public int TitleInfoID {
			get {
				return 5000711;
			}
		}

		public int InformationID1 {
			get {
				return 5000712;
			}
		}

		public int InformationID2 {
			get {
				return 5000713;
			}
		}

		public int InformationID3 {
			get {
				return 5000714;
			}
		}

		public int MoneyNotEnoughID {
			get {
				return 5000716;
			}
		}

		public int Cost {
			get {
				return gachaItemData.fees[0].price;
			}
		}

		public int MyCurrency {
			get {
				return GameApp.Instance.SelfData.FriendshipValue;
			}
		}

		public List<GachaItemData.FeeData> PriceData {
			get {
				return gachaItemData.fees;
			}
		}

		public GachaType Type {
			get {
				return GachaType.Friendship;
			}
		}

		public void OnGachaBought() {
		}

		public GachaItemData GachaItemData {
			get {
				return gachaItemData;
			}
		}
	}

	/// <summary>
	/// Pays with GoldCoin, has no computed multi-draw button, and refreshes the user info after
	/// each purchase so the new coin balance shows.
	/// </summary>
	public class GeneralEngine : GachaEngine {
		GachaItemData gachaItemData;
		Vector3 _1BtnPosition = new Vector3(-143, 38, -5);
		public GeneralEngine() {
			gachaItemData = CommonData.Instance.GetGachaData(Type);
		}

		public string PanelName {
			get {
				return "GachaGeneralPagePanel";
			}
		}

		public string CourseCategory {
			get {
				return "gachageneralpage";
			}
		}

		public bool Enable10Btn {
			get {
				return false;
			}
		}

		public Vector3 Btn1Position {
			get {
				return _1BtnPosition;
			}
		}

		public int TitleID {
			get {
				return 5000703;
			}
		}

		public int ButtonLabelID {
			get {
				return 5000725;
			}
		}

		public int TitleInfoID {
			get {
				return 5000721;
			}
		}

		public int InformationID1 {
			get {
				return 5000722;
			}
		}

		public int InformationID2 {
			get {
				return 5000723;
			}
		}

		public int InformationID3 {
			get {
				return 5000724;
			}
		}

		public int MoneyNotEnoughID {
			get {
				return 5000726;
			}
		}

		public int Cost {
			get {
				return gachaItemData.fees[0].price;
			}
		}

		public int MyCurrency {
			get {
				return GameApp.Instance.SelfData.GoldCoin;
			}
		}

		public List<GachaItemData.FeeData> PriceData {
			get {
				return gachaItemData.fees;
			}
		}

		public GachaType Type {
			get {
				return GachaType.General;
			}
		}

		public void OnGachaBought() {
			Main.Instance.RefreshUserInfo();
		}

		public GachaItemData GachaItemData {
			get {
				return gachaItemData;
			}
		}
	}

	/// <summary>
	/// Same currency, layout and post-purchase refresh as GeneralEngine, with its own gacha type,
	/// panel and title.
	/// </summary>
	public class EquipmentEngine : GachaEngine {
		GachaItemData gachaItemData;
		Vector3 _1BtnPosition = new Vector3(-143, 38, -5);
		public EquipmentEngine() {
			gachaItemData = CommonData.Instance.GetGachaData(Type);
		}

		public string PanelName {
			get {
				return "GachaEquipmentPagePanel";
			}
		}

		public string CourseCategory {
			get {
				return "gachaequipmentpage";
			}
		}

		public bool Enable10Btn {
			get {
				return false;
			}
		}

		public Vector3 Btn1Position {
			get {
				return _1BtnPosition;
			}
		}

		public int TitleID {
			get {
				return 5000705;
			}
		}

		public int ButtonLabelID {
			get {
				return 5000725;
			}
		}

		public int TitleInfoID {
			get {
				return 5000721;
			}
		}

		public int InformationID1 {
			get {
				return 5000722;
			}
		}

		public int InformationID2 {
			get {
				return 5000723;
			}
		}

		public int InformationID3 {
			get {
				return 5000724;
			}
		}

		public int MoneyNotEnoughID {
			get {
				return 5000726;
			}
		}

		public int Cost {
			get {
				return gachaItemData.fees[0].price;
			}
		}

		public int MyCurrency {
			get {
				return GameApp.Instance.SelfData.GoldCoin;
			}
		}

		public List<GachaItemData.FeeData> PriceData {
			get {
				return gachaItemData.fees;
			}
		}

		public GachaType Type {
			get {
				return GachaType.Equipment;
			}
		}

		public void OnGachaBought() {
			Main.Instance.RefreshUserInfo();
		}

		public GachaItemData GachaItemData {
			get {
				return gachaItemData;
			}
		}
	}

	/// <summary>
	/// Pays with HonorValue, enables the multi-draw button, and does nothing after a purchase.
	/// </summary>
	public class HonorEngine : GachaEngine {
		GachaItemData gachaItemData;
		Vector3 _1BtnPosition = new Vector3(-143, 38, -5);
		public HonorEngine() {
			gachaItemData = CommonData.Instance.GetGachaData(Type);
		}

		public string PanelName {
			get {
				return "GachaHonorPagePanel";
			}
		}

		public string CourseCategory {
			get {
				return "gachahonerpage";
			}
		}

		public bool Enable10Btn {
			get {
				return true;
			}
		}

		public Vector3 Btn1Position {
			get {
				return _1BtnPosition;
			}
		}

		public int TitleID {
			get {
				return 5000706;
			}
		}

		public int ButtonLabelID {
			get {
				return 5000735;
			}
		}

		public int TitleInfoID {
			get {
				return 5000731;
			}
		}

		public int InformationID1 {
			get {
				return 5000732;
			}
		}

		public int InformationID2 {
			get {
				return 5000733;
			}
		}

		public int InformationID3 {
			get {
				return 5000734;
			}
		}

		public int MoneyNotEnoughID {
			get {
				return 5000736;
			}
		}

		public int Cost {
			get {
				return gachaItemData.fees[0].price;
			}
		}

		public int MyCurrency {
			get {
				return GameApp.Instance.SelfData.HonorValue;
			}
		}

		public List<GachaItemData.FeeData> PriceData {
			get {
				return gachaItemData.fees;
			}
		}

		public GachaType Type {
			get {
				return GachaType.Honor;
			}
		}

		public void OnGachaBought() {
		}

		public GachaItemData GachaItemData {
			get {
				return gachaItemData;
			}
		}
	}

	#region Private variables
	/// <summary>
	/// Set in Show and read by nearly every other member, so nothing else may run before Show has
	/// assigned it.
	/// </summary>
	GachaEngine engine;
	PacketFullDialog fullDialog;
	List<GameObject> pageBtns;
	/// <summary>
	/// Non-null from a successful purchase until ReceiveCardBack or CleanUp, which marks that draw
	/// results are on screen.
	/// </summary>
	Card[] receivedCards;
	/// <summary>
	/// The panel survives FakeHiding; only contents is destroyed and rebuilt, and Hide destroys the
	/// panel.
	/// </summary>
	GameObject panel;
	GameObject contents;
	WidgetsCollector widgetCollector;
	ABAssetModel assetModel;
	UIPageManager manager;
	#endregion

	#region Panel initializers
	/// <summary>
	/// While a draw's cards are still held, Show leaves the screen as it is, so the results flow is
	/// not interrupted by a rebuild.
	/// </summary>
	public override void Show(UIPageManager.UIPage p) {
		if (receivedCards != null) {
			return;
		}
		GachaCaller caller = p as GachaCaller;
		if (caller == null) {
			return;
		}
		engine = caller.Engine;
		SetupUIWidgets(p.PagePanel.gameObject);
	}

	/// <summary>
	/// Returns false when the album holds more cards than the capacity. The full-packet dialog is
	/// opened only while fullDialog is null, and the contents are torn down first so the dialog
	/// stands alone.
	/// </summary>
	private bool CheckPacketFull() {
		if (GameApp.Instance.SelfData.CardAlbum.Count > GameApp.Instance.SelfData.CardCapacity) {
			if (fullDialog == null) {
				FakeHiding();
				fullDialog = PacketFullDialog.Show(PagePanel.gameObject, manager);
				Main.Instance.HideBottomButtons(false);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Destroys the panel at once and drops every reference, so the next Show builds everything
	/// from scratch.
	/// </summary>
	public override void Hide() {
		DestroyImmediate(panel);
		CleanUp();
		Main.Instance.HideBottomButtons(false);
	}

	/// <summary>
	/// Valid only once SetupUIWidgets has created the panel.
	/// </summary>
	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}
	#endregion

	#region Initialize
	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}
	#endregion

	#region Button handlers
	/// <summary>
	/// Buttons are disabled first; they are re-enabled on insufficient funds here, or on an error
	/// reply in GachaBought. The listener is set before the request so the reply reaches
	/// GachaBought. The multi branch without two fee tiers sends CaculateMultiGachaCount draws with
	/// no funds check, because that count is already capped by what the currency covers.
	/// </summary>
	public void OnBtnClicked(GameObject src) {
		CourseManager.Instance.NextStep(src.GetComponent<CourseButton>());
		EnableButton(false);
		GameApp.Instance.MsgHandler.Listener.OnBuyGacha = GachaBought;
		if (src == Gacha1Btn) {
			if (engine.MyCurrency < engine.Cost) {
				// Gold-coin gachas get a second button that leads to the coin store through
				// LeaveToBuyGoldPage; other currencies get a plain one-button box.
				if (engine.GachaItemData.feeType == "GoldCoin") {
					UIMessageBox.Show(PagePanel, MainUIGeneral.FormatString(5000031), MainUIGeneral.FormatString(engine.MoneyNotEnoughID), MainUIGeneral.FormatString(5000014), null, MainUIGeneral.FormatString(5006007), LeaveToBuyGoldPage);
				} else {
					UIMessageBox.Show(PagePanel, 5000031, engine.MoneyNotEnoughID, 5000014, null);
				}
				EnableButton(true);
			} else {
				// A general draw by a player with no newbie gacha record is sent as the Newbie
				// type instead.
				if (engine.Type == GachaType.General && !GameApp.Instance.SelfData.NewbieGachaRecord) {
					GameApp.Instance.MsgHandler.BuyGacha(GachaType.Newbie, 1);
				} else {
					GameApp.Instance.MsgHandler.BuyGacha(engine.Type, 1);
				}
			}
		} else {
			if (GameApp.Instance.IsUnityGame && engine.PriceData.Count >= 2) {
				if (engine.MyCurrency < engine.PriceData[1].price) {
					if (engine.GachaItemData.feeType == "GoldCoin") {
						UIMessageBox.Show(PagePanel, MainUIGeneral.FormatString(5000031), MainUIGeneral.FormatString(engine.MoneyNotEnoughID), MainUIGeneral.FormatString(5000014), null, MainUIGeneral.FormatString(5006007), LeaveToBuyGoldPage);
					} else {
						UIMessageBox.Show(PagePanel, 5000031, engine.MoneyNotEnoughID, 5000014, null);
					}
					EnableButton(true);
				} else {
					GameApp.Instance.MsgHandler.BuyGacha(engine.Type, engine.PriceData[1].num);
				}
			} else {
				GameApp.Instance.MsgHandler.BuyGacha(engine.Type, CaculateMultiGachaCount());
			}
		}
	}

	/// <summary>
	/// The engine hook and stater update run on every reply, even after the page is torn down or
	/// when the purchase fails. On success the card list is shuffled before storing, so display
	/// order is random, and OnLeaveCompleted follows 0.25 s after the leave clip starts.
	/// </summary>
	public void GachaBought(WebMsg msg) {
		engine.OnGachaBought();
		StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.FriendGacha);
		if (contents == null) {
			return;
		}
		BuyGachaMsg bgm = msg as BuyGachaMsg;
		if (bgm.ErrorCode == ErrorCode.OK) {
			if (engine.Type != GachaType.General) {
				ValuePotion.Instance.TrackEvent("purchase_gacha", bgm.m_Charge);
			}
			CourseManager.Instance.NextStepForSendMessage();
			bgm.m_CardList.Shuffle();
			receivedCards = bgm.m_CardList.ToArray();
			PlayAnimation("leave", "OnLeaveCompleted");
		} else {
			Debug.LogError("Error: " + bgm.ErrorCode);
			EnableButton(true);
		}
	}

	/// <summary>
	/// The contents are destroyed before the draw animation; a single card picks its sound index
	/// from its rank. Both animations call ShowCardTextureDisplay when done.
	/// </summary>
	public void OnLeaveCompleted() {
		FakeHiding();
		if (receivedCards.Length > 1) {
			GachaAnimation.ShowMultiGacha(panel, new Vector3(0, 0, -1), ShowCardTextureDisplay);
		} else {
            GachaAnimation.Show(panel, new Vector3(0, 0, -1), GetGachaSFXIndex(receivedCards[0]), ShowCardTextureDisplay);
		}
	}

	/// <summary>
	/// Buttons are disabled so the back press can't be repeated during the leave clip; the page
	/// pops 0.25 s later.
	/// </summary>
	public void OnBackClicked(bool left) {
		GameAudioManager.PlaySound(MainUIGeneral.SoundCancel);
		EnableButton(false);
		PlayAnimation("leave", "OnLeaveCompleted3");
	}

	public void OnLeaveCompleted3() {
		manager.PopPage();
	}

	/// <summary>
	/// Several cards open a ReceiveCardDialog on the panel; one card pushes UICardInfoPage with its
	/// bottom buttons hidden. Both routes end in ReceiveCardBack.
	/// </summary>
	public void ShowReciveCard(UIPageAnimation page) {
		if (receivedCards.Length > 1) {
			ReceiveCardDialog.Show(panel, receivedCards, ReceiveCardBack);
		} else {
			UICardInfoPage cardInfo = manager.PushPage("UICardInfoPage") as UICardInfoPage;
			cardInfo.OnCardInfoPageLeave = ReceiveCardBack;
			cardInfo.SetBottomBtnState(false);
			cardInfo.DisplayCardInfo(receivedCards[0]);
		}
	}

	/// <summary>
	/// Bottom buttons are shown only for a multi-card draw.
	/// </summary>
	public void ShowCardTextureDisplay() {
		CardTextureDisplay.Properties prop = new CardTextureDisplay.Properties();
		prop.card = receivedCards;
		prop.OnScreenClick = ShowReciveCard;
		prop.type = CardTextureDisplay.DisplayType.MultiGacha;
		prop.bootomBtnState = receivedCards.Length > 1 ? true : false;
		CardTextureDisplay.Show(panel, new Vector3(0, 0, -1), prop);
	}
	#endregion

	/// <summary>
	/// Widgets come from the prefab's WidgetsCollector by fixed index: 0 and 1 buttons, 4 to 6
	/// labels, 7 title, 8 figure. These getters work only between SetupMain and CleanPart.
	/// </summary>
	private GameObject Gacha1Btn {
		get {
			return widgetCollector.collects[0] as GameObject;
		}
	}

	private GameObject Gacha10Btn {
		get {
			return widgetCollector.collects[1] as GameObject;
		}
	}

	private UILabel Label1 {
		get {
			return (widgetCollector.collects[4] as GameObject).GetComponent<UILabel>();
		}
	}

	private UILabel Label2 {
		get {
			return (widgetCollector.collects[5] as GameObject).GetComponent<UILabel>();
		}
	}

	private UILabel Label3 {
		get {
			return (widgetCollector.collects[6] as GameObject).GetComponent<UILabel>();
		}
	}

	private UILabel Title {
		get {
			return (widgetCollector.collects[7] as GameObject).GetComponent<UILabel>();
		}
	}

	private UITexture Figure {
		get {
			return (widgetCollector.collects[8] as GameObject).GetComponent<UITexture>();
		}
	}

	#region UI creation
	/// <summary>
	/// Does nothing while contents exist. The panel is created once, so a later call may pass a
	/// null parent, as ReceiveCardBack does. pageBtns must exist before SetupAniTop and SetupMain
	/// add to it, and the clips must be added before "enter" plays.
	/// </summary>
	private void SetupUIWidgets(GameObject parent) {
		if (contents != null) {
			return;
		}
		if (panel == null) {
			panel = NGUITools.AddChild(parent);
			panel.name = engine.PanelName;
			panel.AddComponent<UIPanel>();
		}
		if (CheckPacketFull()) {
			contents = NGUITools.AddChild(panel);
			contents.name = engine.PanelName + "Contents";
			contents.transform.localPosition = new Vector3();
			pageBtns = new List<GameObject>();
			SetupAniTop();
			SetupMain();
			SetupAnimations();
			Main.Instance.HideBottomButtons(true);
			PlayAnimation("enter", null);
		}
	}

	/// <summary>
	/// The callback is invoked by name after a fixed 0.25 s, not when the clip ends.
	/// </summary>
	private void PlayAnimation(string clipName, string callback) {
		contents.animation.Play(clipName);
		if (callback != null) {
			Invoke(callback, 0.25f);
		}
	}

	/// <summary>
	/// The back button joins pageBtns so EnableButton locks it with the draw buttons.
	/// </summary>
	private void SetupAniTop() {
		UIGeneralTopTitle title = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(engine.TitleID), CommonData.Instance.TranslatedString(5000011), OnBackClicked, null, null);
		title.gameObject.name = "Ani_Top";
		pageBtns.Add(title.leftButton.gameObject);
	}

	/// <summary>
	/// Three multi-button cases: a second fee tier; a computed count when Enable10Btn is set; or
	/// hidden. Example for the computed case: currency 35, cost 10 gives 3 draws priced 30. Under 2
	/// affordable draws the button is labelled for 2, made unclickable and red, then deactivated.
	/// Colour tags such as "[0CFF00]...[-]" are NGUI markup.
	/// </summary>
	private void SetupMain() {
		widgetCollector = NGUITools.AddChild(contents, Resources.Load("UILocal/Prefabs/GachaProcessContents") as GameObject).GetComponent<WidgetsCollector>();
		List<GachaItemData.FeeData> priceData = engine.PriceData;
		SetupBtn(Gacha1Btn, engine.ButtonLabelID, "1", priceData[0].num, priceData[0].price);
		Gacha1Btn.transform.localPosition = engine.Btn1Position;
		if (GameApp.Instance.IsUnityGame && priceData.Count >= 2) {
			Gacha10Btn.SetActive(true);
			SetupBtn(Gacha10Btn, engine.ButtonLabelID, "10", priceData[1].num, priceData[1].price);
		} else if (engine.Enable10Btn) {
			Gacha10Btn.SetActive(true);
			int multiGachaCount = CaculateMultiGachaCount();
			if (multiGachaCount >= 2) {
				SetupBtn(Gacha10Btn, engine.ButtonLabelID, "10", multiGachaCount, priceData[0].price * multiGachaCount);
			} else {
				SetupBtn(Gacha10Btn, engine.ButtonLabelID, "10", 2, priceData[0].price * 2);
				Gacha10Btn.GetComponent<BoxCollider>().enabled = false;
				Gacha10Btn.GetComponentInChildren<UILabel>().color = new Color(1, 0, 0);
				NGUITools.SetActive(Gacha10Btn, false);
			}
		} else {
			Gacha10Btn.SetActive(false);
		}
		Label1.text = string.Format(MainUIGeneral.FormatString(engine.InformationID1), "[0CFF00]" + engine.Cost.ToString() + "[-]");
		Title.text = CommonData.Instance.TranslatedString(engine.TitleInfoID);
		RefreshCurrency();
		assetModel = new ABAssetModel();
		Figure.enabled = false;
		assetModel.GetAsset("Texture/Figure/k02_p70", OnTextureLoaded);
	}

	/// <summary>
	/// Clearing assetModel releases the loader once its single request is answered.
	/// </summary>
	private void OnTextureLoaded(UnityEngine.Object texture) {
		assetModel = null;
		// The contents may have been torn down while the texture loaded.
		if (widgetCollector == null) {
			return;
		}
		Figure.enabled = true;
		Figure.mainTexture = texture as Texture;
	}

	/// <summary>
	/// The label text is formatted with the draw count and total price; clicks go to OnBtnClicked
	/// on this object, and the button joins pageBtns for EnableButton.
	/// </summary>
	private void SetupBtn(GameObject button, int textID, string courseNumber, int count, int price) {
		button.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(MainUIGeneral.FormatString(textID), count, price);
		MainUIGeneral.AddCourseButton(button, engine.CourseCategory, courseNumber);
		MainUIGeneral.AddUIButtonMessage(button, gameObject, "OnBtnClicked", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(button, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(button);
		pageBtns.Add(button);
	}

	/// <summary>
	/// The clips are added only once per contents object; contentsAni must hold at least two clips,
	/// the enter clip first and the leave clip second.
	/// </summary>
	private void SetupAnimations() {
		if (contents.animation == null) {
			contents.AddComponent<Animation>();
			contents.animation.AddClip(contentsAni[0], "enter");
			contents.animation.AddClip(contentsAni[1], "leave");
		}
	}

	/// <summary>
	/// Both values turn red when one draw is unaffordable. Label3 uses integer division, so
	/// currency 35 and cost 10 show 3.
	/// </summary>
	private void RefreshCurrency() {
		string color = "[00DFFF]";
		if (engine.MyCurrency < engine.Cost) {
			color = "[FF0000]";
		}
		Label2.text = string.Format(MainUIGeneral.FormatString(engine.InformationID2), color + engine.MyCurrency.ToString() + "[-]");
		Label3.text = string.Format(MainUIGeneral.FormatString(engine.InformationID3), color + (engine.MyCurrency / engine.Cost).ToString() + "[-]");
	}

	/// <summary>
	/// EnterBuyGoldPage runs 0.25 s after the leave clip starts.
	/// </summary>
	private void LeaveToBuyGoldPage() {
		PlayAnimation("leave", "EnterBuyGoldPage");
	}

	private void EnterBuyGoldPage() {
		FakeHiding();
		Main.Instance.HideBottomButtons(false);
		manager.PushPage("StoreCoinSelectPage");
	}

	// for subpage
	private void FakeHiding() {
		Destroy(contents);
		CleanPart();
	}

	/// <summary>
	/// Returns the smaller of 10 and the draws the currency covers: currency 35, cost 10 gives 3;
	/// currency 250, cost 10 gives 10.
	/// </summary>
	private int CaculateMultiGachaCount() {
		int bestProfile = 10;
		int ret = bestProfile;
		int myTotalProfile = engine.MyCurrency / engine.Cost;
		ret = ret < myTotalProfile ? ret : myTotalProfile;
		return ret;
	}

	/// <summary>
	/// None, White and Blue map to 0, Purple to 1, Gold to 2, Black to 3; any other rank stays 0.
	/// </summary>
	private int GetGachaSFXIndex(Card card)
	{
		int index = 0;

		switch ((CardRank)card.Info.Rank)
		{
		case CardRank.None:
		case CardRank.White:
		case CardRank.Blue:
			index = 0;
			break;
		case CardRank.Purple:
			index = 1;
			break;
		case CardRank.Gold:
			index = 2;
			break;
		case CardRank.Black:
			index = 3;
			break;
		}

		return index;
	}
	#endregion

	#region CleanUp
	/// <summary>
	/// Drops only the contents-level references; the panel and cards are kept.
	/// </summary>
	void CleanPart() {
		contents = null;
		widgetCollector = null;
	}

	/// <summary>
	/// Also drops the panel and cards, leaving the page empty for a fresh Show.
	/// </summary>
	void CleanUp() {
		CleanPart();
		panel = null;
		receivedCards = null;
	}
	#endregion

	/// <summary>
	/// After a multi-card dialog the contents are rebuilt in the existing panel. After the
	/// single-card page only the cards are cleared, so a later Show is no longer skipped and can
	/// rebuild.
	/// </summary>
	private void ReceiveCardBack() {
		if (receivedCards.Length > 1) {
			SetupUIWidgets(null);
		}
		receivedCards = null;
	}

	/// <summary>
	/// Toggles the BoxCollider of every button in pageBtns, which blocks or allows clicks.
	/// </summary>
	private void EnableButton(bool enable) {
		foreach (GameObject obj in pageBtns) {
			BoxCollider collider = obj.GetComponent<BoxCollider>();
			collider.enabled = enable;
		}
	}

	private void OnDestroy()
	{
		this.ClearAllObjectPoint();
	}
}
