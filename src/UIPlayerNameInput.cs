/*
 * UIPlayerNameInput is the name-entry page. Show builds a panel under the given page's panel and
 * loads a prefab whose WidgetsCollector lists its widgets by index. OK checks the length locally,
 * asks for confirmation and sends the name to the server through ValidateName. On success the name
 * goes into UpdatePage.Instance.PlayerName, and 0.25 s later the contents are removed and
 * UICampSelectPage is pushed. Error replies are turned into message boxes according to their error
 * text.
 */
using UnityEngine;
using Game;

public class UIPlayerNameInput : UIPageManager.UIPage {
	public AnimationClip[] PageContentsAni;

	private UIPageManager manager;
	private GameObject panel;
	private GameObject contents;
	private WidgetsCollector widgets;

	public override string Name {
		get {
			return "PlayerNameInput";
		}
	}

	public override void Show(UIPageManager.UIPage p) {
		// Contents already exist while the page is shown, so a repeated Show does nothing. The
		// panel is reused when only the contents were cleared.
		if (contents != null) return;

		if (panel == null) {
			panel = NGUITools.AddChild(p.PagePanel.gameObject);
			panel.AddComponent<UIPanel>();
			panel.name = "NameInputPanel";
		}
		contents = NGUITools.AddChild(panel);
		contents.name = "NameInputContents";

		SetupUIWidgets();
		PlayAnimation("enter");
	}

	public override void Hide() {
		// Destroying the panel also removes the contents, since they are its child.
		GameObject.DestroyImmediate(panel);
		CleanUp();
	}

	/// <summary>
	/// This reads panel, so use it only between Show and Hide.
	/// </summary>
	public override UIPanel PagePanel {
		get {
			return panel.GetComponent<UIPanel>();
		}
	}

	public override void Initialize(UIPageManager manager) {
		this.manager = manager;
	}

	public void OnBtnClicked(GameObject src) {
		if (src == OKButton) {
			// Length counts UTF-16 characters, so "" (0) and an 11-character name are rejected and
			// a 10-character name passes. The warning fills its format with "1~10".
			if (NameInput.text.Length > 10 || NameInput.text.Length <= 0) {
				string inform = string.Format(MainUIGeneral.FormatString(5001032), "1~10");
				UIMessageBox.Show(PagePanel,
				                  MainUIGeneral.FormatString(5001031),
				                  inform,
				                  MainUIGeneral.FormatString(5000014),
				                  null);
				return;
			}
			
			// The first button runs ConfirmName and the second closes the box with no action.
			UIMessageBox.Show(PagePanel,
			                  string.Empty, MainUIGeneral.FormatString(5001008),
			                  MainUIGeneral.FormatString(5000014), ConfirmName,
			                  MainUIGeneral.FormatString(5000011), null);
		} else if (src == ResetButton) {
			NameInput.text = string.Empty;
		}
	}

	void ConfirmName() {
		GameApp.Instance.MsgHandler.ValidateName(NameInput.text,
		(msg) => {
			ValidateNameMsg mesg = (ValidateNameMsg)msg;
			if (mesg.m_Result) {
				ConfirmNameFinish();
			}
			else {
				// An error text that matches none of these three shows nothing, and the page stays
				// open.
				if (mesg.m_Error1 == "player exist") {
					UIMessageBox.Show(PagePanel, 5001021, 5001022, 5000014, null);
				} else if (mesg.m_Error1 == "invalid characters") {
					// Here m_Error2 carries the rejected characters, which are inserted into the
					// message.
					string badString = mesg.m_Error2;
					string inform = string.Format(MainUIGeneral.FormatString(5001012), badString);
					UIMessageBox.Show(PagePanel,
					                  MainUIGeneral.FormatString(5001011),
					                  inform,
					                  MainUIGeneral.FormatString(5000014),
					                  null);
				}
				else if (mesg.m_Error1 == "invalid length") {
					// Here m_Error2 carries the allowed length from the server rather than the
					// local "1~10".
					string length = mesg.m_Error2;
					string inform = string.Format(MainUIGeneral.FormatString(5001032), length);
					UIMessageBox.Show(PagePanel,
					                  MainUIGeneral.FormatString(5001031),
					                  inform,
					                  MainUIGeneral.FormatString(5000014),
					                  null);
				}
			}
		});
	}

	void ConfirmNameFinish() {
		// Storing the name here lets SetupUIWidgets prefill it the next time the page is built.
		UpdatePage.Instance.PlayerName = NameInput.text;
		PlayLeave();
	}

	void PlayLeave() {
		PlayAnimation("leave");
		// OnLeaveCompleted is called by name after 0.25 s, so renaming that method would stop it
		// from running.
		Invoke("OnLeaveCompleted", 0.25f);
	}

	void PlayAnimation(string clipName) {
	}

	public void OnLeaveCompleted() {
		// Only the contents are destroyed and the panel is kept, so a later Show can rebuild into
		// it.
		FakeHiding();
		manager.PushPage("UICampSelectPage");
	}

	/// <summary>
	/// Indices 0 to 4 must match the order of the prefab's WidgetsCollector.collects, and these
	/// getters work only after SetupUIWidgets has set widgets.
	/// </summary>
	GameObject OKButton {
		get {
			return widgets.collects[0] as GameObject;
		}
	}

	GameObject ResetButton {
		get {
			return widgets.collects[1] as GameObject;
		}
	}

	UIInput NameInput {
		get {
			return (widgets.collects[2] as GameObject).GetComponent<UIInput>();
		}
	}

	UILabel NameRule {
		get {
			return (widgets.collects[3] as GameObject).GetComponent<UILabel>();
		}
	}

	UILabel TopLabel {
		get {
			return (widgets.collects[4] as GameObject).GetComponent<UILabel>();
		}
	}

	void Start() {
	}

	void SetupUIWidgets() {
		// widgets has to be assigned before any widget getter below is read.
		widgets = NGUITools.AddChild(contents,
		                             Resources.Load("UILocal/Prefabs/NameInputContent") as GameObject).GetComponent<WidgetsCollector>();

		SetupButton(OKButton, MainUIGeneral.FormatString(5000014));
		SetupButton(ResetButton, MainUIGeneral.FormatString(5000025));
		NameInput.defaultText = string.Empty;
		NameInput.text = UpdatePage.Instance.PlayerName;
		NameRule.text = MainUIGeneral.FormatString(5001003);
		TopLabel.text = MainUIGeneral.FormatString(5001006);
	}

	void SetupButton(GameObject button, string text) {
		button.GetComponentInChildren<UILabel>().text = text;
		// OnBtnClicked is reached by name on this page's GameObject and tells the buttons apart by
		// object identity.
		MainUIGeneral.AddUIButtonMessage(button, gameObject, "OnBtnClicked", UIButtonMessage.Trigger.OnClick);
		MainUIGeneral.AddUIButtonSoundPlayer(button, MainUIGeneral.SoundAgree);
		MainUIGeneral.AddDoubleClickPreventer(button);
	}
	
	void CleanPart() {
		contents = null;
	}
	
	void CleanUp() {
		CleanPart();
		panel = null;
	}
	
	void FakeHiding() {
		GameObject.Destroy(contents);
		CleanPart();
	}

	void OnDestroy() {
		MRelease.ClearAllObjectPoint(this);
	}
}
