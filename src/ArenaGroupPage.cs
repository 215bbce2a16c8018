/*
 * Lets the player view and edit the arena card team: a leader slot and four equipment slots, shown
 * with their summed stats. Show builds the contents from a prefab. Picking a slot plays the leave
 * animation, removes the contents with FakeHiding and opens a CardSelector; closing the selector
 * calls Show again to rebuild. Edits are written straight into row ArenaGroupIdx of
 * AllCardGroupList, and that index is recorded in changeGroup, a list shared with
 * Main.Instance.GroupChangeIDs. UpdateServer sends that row while changes are pending, on return,
 * End, pause or quit, and each callback clears the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game;

public class ArenaGroupPage : UIPageManager.UIPage
{
    /// <summary>
    /// Row of AllCardGroupList that holds the arena team.
    /// </summary>
    private const int ArenaGroupIdx = 5;
    /// <summary>
    /// Used as the offset of the first equipment slot: equipment button i shows arenaGroup[3 + i],
    /// and OnEquipBtnClicked uses the same 3 when it picks a slot.
    /// </summary>
    private const int MaxGeneralCard = 3;
    /// <summary>
    /// Number of equipment buttons, and also the size of the value and equipValue arrays, which
    /// hold one label per stat (health, attack, skill, int).
    /// </summary>
    private const int MaxEquipmentCardNum = 4;

    //animation clip
    public AnimationClip[] animationClip;

    private UIPageManager manager;
    List<Card> arenaGroup;
    /// <summary>
    /// Indices of card groups that were edited but not yet sent. It is the same list object as
    /// Main.Instance.GroupChangeIDs and is assigned in Initialize, so Initialize must run before
    /// Show or IsEnding.
    /// </summary>
    List<int> changeGroup;

    private GameObject panel;
    private GameObject contents;
    private GameObject leaderBtn;
    private GameObject[] EquipBtn;
    private UILabel[] value;
    private UILabel[] equipValue;

    private WidgetsCollector widgetsCollector;			//collect all widgets

    /// <summary>
    /// Every clickable built by the setup methods, so that EnableButton can switch all their
    /// colliders at once.
    /// </summary>
    private List<GameObject> pageBtns;					//buttons in this page

    private CardSelector cardselector;

    private bool hasRemove; //添加 移除 是否开启
    private CardType cardType;  //卡牌类型
    /// <summary>
    /// Slot in the arena row that the next pick or removal writes: 0 for the leader, 3 to 6 for
    /// equipment.
    /// </summary>
    private int selectGroupIdx; //选中的index
    private CardSampleInfoPage cardSampleInfoPage;
    private Card _cardSelectInList;
    /// <summary>
    /// Read fresh on each access; GetCardEnableList filters it.
    /// </summary>
    private List<Card> cardAlbum { get { return MainUIGeneral.GetCardAlbumList(); } }

	public override string Name
	{
		get { return "ArenaGroupPage"; }
	}

	public override UIPanel PagePanel
	{
		get { return panel.GetComponent<UIPanel>(); }
	}

	/// <summary>
	/// Also called as Show(null) when the card selector closes. That works only because panel
	/// already exists by then, so topPage is never touched. The two early returns keep it from
	/// building a second copy while contents are up or a selector is open. pageBtns must be created
	/// before the setup calls add to it, and contents and widgetsCollector must be set before any
	/// setup reads them.
	/// </summary>
	public override void Show(UIPageManager.UIPage topPage)
	{
		if (panel == null)
		{
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = "ArenaGroupPage";
			panel.AddComponent<UIPanel>();
		}

        if (contents != null)
        {
            return;
        }

        if (cardselector != null)
        {
            return;
        }


        pageBtns = new List<GameObject>();

        arenaGroup = GameApp.Instance.SelfData.PVPCardGroupData;

        contents = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/ArenaGroupPageContents") as GameObject);

        widgetsCollector = contents.GetComponent<WidgetsCollector>();

        SetupAniTop();
        SetupCardBtn();
        SetupCardValue();
        SetupBtn();
        SetupLable();
        SetupAnimations();

        // Shows the skill of the card in slot 0, the leader slot.
        GameObject skillInfoObj = widgetsCollector.collects[3] as GameObject;
        skillInfoObj.GetComponent<SkillInfoBar>().ShowSkillInfomation(arenaGroup[0],0);

        PlayEnter(string.Empty);
	}

    /// <summary>
    /// Drops the references to widgets under contents but keeps panel, so a later Show can rebuild
    /// inside the same panel.
    /// </summary>
    private void CleanPart()
    {
        contents = null;
        leaderBtn = null;
        EquipBtn = null;
        value = null;
        equipValue = null;
        widgetsCollector = null;
    }

    private void CleanUp()
    {
        CleanPart();

        panel = null;
    }

    /// <summary>
    /// Destroys the panel at once, together with everything added under it, such as contents and
    /// any sample info page.
    /// </summary>
    public override void Hide()
    {
		GameObject.DestroyImmediate(panel);

        CleanUp();
    }

    /// <summary>
    /// Used while another view covers the page. It removes only contents, with Destroy deferring
    /// the removal to the end of the frame, so panel survives for the rebuild.
    /// </summary>
    void FakeHiding()
    {
		GameObject.Destroy(contents);

        CleanPart();
    }

	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
        changeGroup = Main.Instance.GroupChangeIDs;
    }

    /// <summary>
    /// True while changeGroup holds any group index that has not been sent.
    /// </summary>
    public override bool IsEnding
    {
        get
        {
            return (changeGroup.Count != 0);

        }
    }

    public override void End()
    {
        // changeGroup is cleared only when the server reply arrives, so IsEnding stays true until
        // then.
        UpdateServer(delegate(WebMsg msg) { changeGroup.Clear(); });        
    }

    /// <summary>
    /// Sends only the arena row, keyed by ArenaGroupIdx and tagged with the current group ID.
    /// Nothing is sent when changeGroup is empty or Main.Instance is null, and in that case the
    /// callback never runs. The callback goes into the listener's single OnFormCardGroup slot,
    /// replacing any earlier one. It is set before the request goes out so that the reply finds it.
    /// </summary>
    void UpdateServer(MsgListener.Callback callback)
    {
        ////更新服务器
        if (Main.Instance != null && changeGroup.Count != 0)
        {
            int curGroupID = GameApp.Instance.SelfData.CurrentGroupID;
            Dictionary<int, List<string>> dict = new Dictionary<int, List<string>>();
            List<List<string>> teamtmp = GameApp.Instance.SelfData.AllCardGroupList;
            dict[ArenaGroupIdx] = teamtmp[ArenaGroupIdx];
            GameApp.Instance.MsgHandler.Listener.OnFormCardGroup = callback;
            GameApp.Instance.MsgHandler.FormCardGroup(curGroupID, dict);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Flushes only while the page is built; panel is null after Hide.
        if (panel == null)
        {
            return;
        }
        UpdateServer(delegate(WebMsg msg) 
        { 
            changeGroup.Clear();
        });  

    }

    void OnApplicationQuit()
    {
        // Same guard as on pause: there is nothing to flush once Hide has run.
        if (panel == null)
        {
            return;
        }

        UpdateServer(delegate(WebMsg msg)
        {
            changeGroup.Clear();
        });
    }

    /// <summary>
    /// Return button. The colliders are disabled first so that no other button fires while the page
    /// leaves. With pending edits, the leave animation waits for the server reply; otherwise it
    /// plays at once. PopPage then runs 0.25 s after the animation starts, through InvokeCallback.
    /// </summary>
    void OnAniTopBtnClicked(bool left)
    {
		EnableButton(false);

        if (left)
        {
            // 更新服务器
            if (changeGroup.Count != 0)
            {
                UpdateServer(delegate(WebMsg msg)
                {
                    changeGroup.Clear();
                    PlayLeave("PopPage");
                });
            }
            else
            {
                PlayLeave("PopPage");
            }
        }
    }

    /// <summary>
    /// Runs by name 0.25 s after the leave animation starts. It removes contents, then opens a
    /// CardSelector configured from cardType and hasRemove, which the slot handlers set beforehand.
    /// Empty (null) slots are left out of the in-use list.
    /// </summary>
    void _OnCardBtnClicked()
    {
        FakeHiding();

        List<Card> cardsInUsing = new List<Card>();

        foreach (Card card in arenaGroup)
        {
            if (card != null)
                cardsInUsing.Add(card);
        }

        CardSelector.SingleProperties properties = new CardSelector.SingleProperties();

        properties.titleStr = CommonData.Instance.TranslatedString(cardType == CardType.Equipment ? (int)StringDefine.ID.UIArenaGroupTitle_2 : (int)StringDefine.ID.UIArenaGroupTitle_1);
        properties.cardsInUsing = cardsInUsing;
        properties.OnBackFN = CloseCardSelector;
        properties.hasRemove = hasRemove;
        properties.OnCardRemove = RemoveGroupCard;
        properties.OnCardSelect = OnCardSelect;
        properties.GetEnableListFN = GetCardEnableList;
    
        cardselector = CardSelector.Show(panel, Vector3.zero, properties);
        
    }

    /// <summary>
    /// Leader slot: index 0, general cards only, and no remove option, so the leader slot cannot be
    /// emptied through the selector.
    /// </summary>
    void OnLeaderBtnClicked(GameObject src)
    {
        EnableButton(false);

        hasRemove = false;

        cardType = CardType.General;

        selectGroupIdx = 0;

		PlayLeave("_OnCardBtnClicked");
    }

    void OnEquipBtnClicked(GameObject src)
    {
        EnableButton(false);

        hasRemove = true;
        cardType = CardType.Equipment;

        // Maps the clicked button to its slot; for the third button (i = 2), selectGroupIdx
        // becomes 3 + 2 = 5. If src matches no button, selectGroupIdx keeps its previous value.
        for (int i = 0; i < EquipBtn.Length; ++i)
        {
            if (src == EquipBtn[i])
            {
                selectGroupIdx = 3 + i;
                break;
            }
        }
        PlayLeave("_OnCardBtnClicked");
    }

    /// <summary>
    /// Runs 0.25 s after the leave animation starts; contents are removed, but panel is kept,
    /// before the edit page is pushed.
    /// </summary>
    void _OnEditGroupBtnClicked()
    {
        FakeHiding();

        // 打开编辑界面
        manager.PushPage("UIEditGroup");
    }
    
    void OnEditGroupBtnClicked()
    {
        PlayLeave("_OnEditGroupBtnClicked");
    }

    /// <summary>
    /// The local arenaGroup is the string row of card IDs and shadows the card-list field, hence
    /// this.arenaGroup below. After the row is cleared, the card list is re-read from
    /// PVPCardGroupData before the stats are recomputed, and the arena index is recorded in
    /// changeGroup once.
    /// </summary>
    void OnResetBtnClicked()
    {
         // 重置
         List<List<string>> teamtmp = GameApp.Instance.SelfData.AllCardGroupList;
         List<string> arenaGroup = teamtmp[ArenaGroupIdx];
         // Starts at 1, so the leader in slot 0 stays and every later slot becomes empty.
         for (int i = 1; i < arenaGroup.Count; ++i)
             arenaGroup[i] = string.Empty;
        
         CardButton.Property cbp = new CardButton.Property();
         cbp.card        = null;
         cbp.enableState = CardEnable.Normal;
         cbp.isUsing     = false;
         cbp.sortType    = SortType.Rank;
         cbp.isLockShow  = false;

         for (int i = 0; i < EquipBtn.Length; ++i)
         {
             CardButton cardBtn = EquipBtn[i].GetComponent<CardButton>();
             cardBtn.ShowCardButton(cbp);
             cardBtn.DisplayEquiCard();
         }

          teamtmp[ArenaGroupIdx] = arenaGroup;
          
          this.arenaGroup = GameApp.Instance.SelfData.PVPCardGroupData;
          UpdateCardValue();

          if (!changeGroup.Contains(ArenaGroupIdx))
              changeGroup.Add(ArenaGroupIdx);
    }

    /// <summary>
    /// Builds the title bar. Its left button is the return button, routed to OnAniTopBtnClicked,
    /// and it is added to pageBtns so that EnableButton locks it too. The title and button label
    /// are moved to z -5.
    /// </summary>
    void SetupAniTop()
    {
        UIGeneralTopTitle uiGeneralTopTitle = UIGeneralTopTitle.ShowTopTitle(contents,
                                                                  CommonData.Instance.TranslatedString((int)StringDefine.ID.UIArenaGroup),
                                                                  CommonData.Instance.TranslatedString((int)StringDefine.ID.UIReturn),
                                                                  OnAniTopBtnClicked,
                                                                  null,
                                                                  null);

        GameObject Ani_Top = uiGeneralTopTitle.gameObject;
        Ani_Top.name = "Ani_Top";

        Vector3 localPosition = uiGeneralTopTitle.title.transform.localPosition;
        localPosition.z = -5f;
        uiGeneralTopTitle.title.transform.localPosition = localPosition;

        localPosition = uiGeneralTopTitle.leftBtnLabel.transform.localPosition;
        localPosition.z = -5f;
        uiGeneralTopTitle.leftBtnLabel.transform.localPosition = localPosition;

        pageBtns.Add(uiGeneralTopTitle.leftButton.gameObject);
    }

    /// <summary>
    /// Creates the leader button under collects[0] and four equipment buttons under a new EquipBtns
    /// object, all from one CardButton prefab. One Property object is reused, with only its card
    /// changed per button. Equipment buttons start at x -352.53 and step by 125, giving about
    /// -352.5, -227.5, -102.5 and 22.5, and show slots 3 to 6; slots 1 and 2 get no button here.
    /// </summary>
    void SetupCardBtn()
    {
        string path = "UILocal/Prefabs/CardButton";
        GameObject prefab = Resources.Load(path) as GameObject;

        GameObject parent = (widgetsCollector.collects[0] as GameObject);
        leaderBtn = NGUITools.AddChild(parent, prefab);

        Vector3 localPosition = new Vector3(-315.5f, 60.2f, -3);
        leaderBtn.transform.localPosition = localPosition;
        CardButton cardButton = leaderBtn.GetComponent<CardButton>();
        CardButton.Property cbp = new CardButton.Property();
        cbp.card        = arenaGroup[0];
        cbp.enableState = CardEnable.Normal;
        cbp.isUsing     = false;
        cbp.sortType    = SortType.Rank;
        cbp.isLockShow  = false;
        
        cardButton.ShowCardButton(cbp);
        cardButton.DisplayEquiCard();

        _SetupBtn(leaderBtn, "OnLeaderBtnClicked", "LeaderBtn");

        GameObject parentEquip = NGUITools.AddChild(contents);
        parentEquip.name = "EquipBtns";

        //after card button
        EquipBtn = new GameObject[MaxEquipmentCardNum];
        localPosition = new Vector3(-352.5294f, -141.6265f, -3f);
        for (int i = 0; i < EquipBtn.Length; ++i)
        {
            EquipBtn[i] = NGUITools.AddChild(parentEquip, prefab);
            EquipBtn[i].transform.localPosition = localPosition;
            localPosition.x += 125f;
            cardButton = EquipBtn[i].GetComponent<CardButton>();

            cbp.card = arenaGroup[MaxGeneralCard + i];
            cardButton.ShowCardButton(cbp);
            cardButton.DisplayEquiCard();

            _SetupBtn(EquipBtn[i], "OnEquipBtnClicked", "EquipBtn" + i.ToString());
        }
    }

    /// <summary>
    /// Recomputes the stat labels from arenaGroup. The leader total is the card's own stats plus
    /// the upgrade that CaculateGroupCardUpgrade returns for it within the group. The equipment
    /// total sums the same for each non-null slot from 3 to 6. Needs value and equipValue, which
    /// SetupCardValue creates.
    /// </summary>
    void UpdateCardValue()
    {
        // general card
        CardDataUpgrade generalUpgradeInfo = new CardDataUpgrade();

        Card card = arenaGroup[0];

        if (card != null)
        {
            generalUpgradeInfo.Add(MainUIGeneral.CaculateGroupCardUpgrade(card, arenaGroup));
            generalUpgradeInfo.m_HealthPoint += card.HealthPoint;
            generalUpgradeInfo.m_AttackValue += card.AttackValue;
            generalUpgradeInfo.m_SkillPoint += card.SKillPoint;
            generalUpgradeInfo.m_IntValue += card.IntPoint;
        }


        CardDataUpgrade equipUpgradeInfo = new CardDataUpgrade();
        for (int i = 0; i < MaxEquipmentCardNum; i++)
        {
            card = arenaGroup[MaxGeneralCard + i];
            if (card == null)
            {
                continue;
            }
            equipUpgradeInfo.Add(MainUIGeneral.CaculateGroupCardUpgrade(card, arenaGroup));
            equipUpgradeInfo.m_HealthPoint += card.HealthPoint;
            equipUpgradeInfo.m_AttackValue += card.AttackValue;
            equipUpgradeInfo.m_SkillPoint += card.SKillPoint;
            equipUpgradeInfo.m_IntValue += card.IntPoint;
        }

        // Matches each bonus label's scale to its base label and adds a TweenAlpha that pulses the
        // label's alpha back and forth between 1 and 0.3.
        for (int i = 0; i < MaxEquipmentCardNum; i++)
        {
            equipValue[i].transform.localScale = value[i].transform.localScale;
            TweenAlpha tweenAlpha = equipValue[i].gameObject.AddComponent<TweenAlpha>();
            tweenAlpha.style = UITweener.Style.PingPong;
            tweenAlpha.from = 1.0f;
            tweenAlpha.to = 0.3f;
            tweenAlpha.Reset();
            tweenAlpha.Play(true);
        }

        // 同步显示数值
        value[0].text = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueHealth), generalUpgradeInfo.m_HealthPoint);
        value[1].text = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueAttack), generalUpgradeInfo.m_AttackValue);
        value[2].text = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueSkill), generalUpgradeInfo.m_SkillPoint);
        value[3].text = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.CardValueInt), generalUpgradeInfo.m_IntValue);

        // Equipment bonuses are shown beside the leader values as "(+n)".
        equipValue[0].text = string.Format("(+{0})", equipUpgradeInfo.m_HealthPoint);
        equipValue[1].text = string.Format("(+{0})", equipUpgradeInfo.m_AttackValue);
        equipValue[2].text = string.Format("(+{0})", equipUpgradeInfo.m_SkillPoint);
        equipValue[3].text = string.Format("(+{0})", equipUpgradeInfo.m_IntValue);

        // Places each bonus label just right of its base label by adding the base label's measured
        // width to its x. This runs after the texts are set, so the width matches the new text: a
        // base label at x 10 that measures 80 wide puts the bonus at x 90.
        for (int i = 0; i < 4; ++i)
        {
            Vector3 localPosition = value[i].transform.localPosition;
            localPosition.x += NGUIMath.CalculateRelativeWidgetBounds(value[i].transform.parent, value[i].transform).size.x;
            equipValue[i].transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Takes the four stat labels from collects[4] to collects[7] and clones each one under the
    /// same parent to serve as its bonus label, then fills them all.
    /// </summary>
    void SetupCardValue()
    {
        value = new UILabel[MaxEquipmentCardNum];
        equipValue = new UILabel[MaxEquipmentCardNum];

        for (int i = 0; i < MaxEquipmentCardNum; ++i)
        {
            value[i] = (widgetsCollector.collects[i + 4] as GameObject).GetComponent<UILabel>();
            equipValue[i] = NGUITools.AddChild(value[i].transform.parent.gameObject, value[i].gameObject).GetComponent<UILabel>();
        }
        UpdateCardValue();
    }

    void SetupLable()
    {
        (widgetsCollector.collects[1] as GameObject).GetComponent<UILabel>().text = CommonData.Instance.TranslatedString((int)StringDefine.ID.GroupLeaderCard);
        (widgetsCollector.collects[2] as GameObject).GetComponent<UILabel>().text = CommonData.Instance.TranslatedString((int)StringDefine.ID.EquipmentCard);
    }

    /// <summary>
    /// Makes a click send the named method to this object, adds the course, sound and double-click
    /// helpers, and registers the button in pageBtns. callback must name a method on this
    /// component.
    /// </summary>
    void _SetupBtn(GameObject btn, string callback, string number)
    {
        MainUIGeneral.AddUIButtonMessage(btn, gameObject, callback, UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddCourseButton(btn, "ArenaGroupPage", number);
        MainUIGeneral.AddUIButtonSoundPlayer(btn, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(btn);

        pageBtns.Add(btn);
    }

    /// <summary>
    /// Builds the Edit and Reset buttons, stacked 78.7 apart downward from y -87.5, which gives
    /// -87.5 and -166.2. callback and btnNames are paired by index, and the label text comes from
    /// string ID ArenaGroup1 + i, so the two texts use consecutive IDs.
    /// </summary>
    void SetupBtn()
    {
        GameObject prefab = Resources.Load("UILocal/Prefabs/ArenaGroupPageButton") as GameObject;
        GameObject btnParent = NGUITools.AddChild(contents);
        btnParent.name = "Buttons";

        string[] callback = new string[]
		{
			"OnEditGroupBtnClicked",
			"OnResetBtnClicked",
		};

        string[] btnNames = new string[]
		{
            "EditGroupBtn",
            "ResetBtn"
		};


        Vector3 localPosition = new Vector3(294.2f, -87.5f, 0);

        for (int i = 0; i < 2; ++i)
        {
            GameObject btn = NGUITools.AddChild(btnParent, prefab);
            btn.name = btnNames[i];
            btn.transform.localPosition = localPosition;
            localPosition.y += -78.7f;          //layout of buttons

            (btn.GetComponent<WidgetsCollector>().collects[0] as GameObject).GetComponent<UILabel>().text
                = CommonData.Instance.TranslatedString((int)StringDefine.ID.ArenaGroup1 + i);

            _SetupBtn(btn, callback[i], btnNames[i]);
        }
    }

    /// <summary>
    /// animationClip must hold at least two clips: 0 becomes "enter" and 1 becomes "leave".
    /// </summary>
    void SetupAnimations()
    {        
        //   animations
        contents.AddComponent<Animation>();
        contents.animation.AddClip(animationClip[0], "enter");
        contents.animation.AddClip(animationClip[1], "leave");
    }

    void PopPage()
    {
        manager.PopPage();
    }

    /// <summary>
    /// Calls the named method on this component 0.25 s later, so it runs while the animation plays;
    /// an empty name does nothing.
    /// </summary>
    void InvokeCallback(string callback)
    {
        if (!string.IsNullOrEmpty(callback))
            Invoke(callback, 0.25f);
    }
    void PlayEnter(string callback = "")
    {
        contents.animation.Play("enter");
        InvokeCallback(callback);
    }
    void PlayLeave(string callback = "")
    {
        contents.animation.Play("leave");
        InvokeCallback(callback);
    }

    /// <summary>
    /// Each registered button must carry a BoxCollider. The code in this class only ever passes
    /// false.
    /// </summary>
    void EnableButton(bool enable)
    {
        foreach (GameObject go in pageBtns)
        {
            BoxCollider bc = go.GetComponent<BoxCollider>();
            bc.enabled = enable;
        }
    }


    #region Card Selector

    private void _CloseCardSelector(UIPageAnimation uiPageAnim)
    {
        Show(null);
    }
    /// <summary>
    /// Asks the selector to play its leave and then run _CloseCardSelector, which calls Show(null)
    /// to rebuild contents. cardselector is cleared because Show returns early while it is set. The
    /// parameter is unused, which lets the method serve as the selector's back callback.
    /// </summary>
    void CloseCardSelector(CardSelector selector = null)
    {
        cardselector.LeaveFunction(_CloseCardSelector);
        cardselector = null;
    }

    /// <summary>
    /// Writes cardID into the arena row at selectGroupIdx; an empty string empties the slot. The
    /// group index is added to changeGroup at most once.
    /// </summary>
    void ChangeMemberProcess(string cardID)
    {
        List<List<string>> allGroups = GameApp.Instance.SelfData.AllCardGroupList;
        allGroups[ArenaGroupIdx][selectGroupIdx] = cardID;
        
        // 记录到变更队伍ID的List
        if (!changeGroup.Contains(ArenaGroupIdx)) changeGroup.Add(ArenaGroupIdx);
    }

    /// <summary>
    /// Remove action: empties the current slot, then closes the selector.
    /// </summary>
    void RemoveGroupCard(CardSelector selector)
    {
        ChangeMemberProcess(string.Empty);
        CloseCardSelector();
    }

    /// <summary>
    /// Picking a card only opens the sample info page; the slot changes when that page's OK fires.
    /// A null pick is ignored.
    /// </summary>
    void OnCardSelect(Card cardBtnOnSelect, UILabel bottomLeft, UILabel bottomRight)
    {
        if (cardBtnOnSelect == null)
        {
            return;
        }

        _cardSelectInList = cardBtnOnSelect;
        ShowCardSampleInfoPage(_cardSelectInList);

    }


    /// <summary>
    /// Ignores both parameters and builds a new map that marks as Disable every album card already
    /// in arenaGroup or of a type other than cardType; allowed cards are left out of the map. With
    /// cardType Equipment, every general card and each equipment card already in the team is
    /// disabled.
    /// </summary>
    private Dictionary<string, CardEnable> GetCardEnableList(List<Card> cardOnSelect, Dictionary<string, CardEnable> enableCardList)
    {
        List<Card> disableCardList = cardAlbum.FindAll(delegate(Card card)
        {
            if (arenaGroup.Contains(card))
            {
                return true;
            }

            if (card.Info.Type != cardType)
            {
                return true;
            }

            return false;
        });

        Dictionary<string, CardEnable> cardEnableList = new Dictionary<string, CardEnable>();

        for (int i = 0; i < disableCardList.Count; i++)
        {
            cardEnableList[disableCardList[i].ID] = CardEnable.Disable;
        }

        return cardEnableList;
    }

    /// <summary>
    /// Opens the sample info page over panel at z -3 and routes its OK and Cancel to the two
    /// handlers below.
    /// </summary>
    private void ShowCardSampleInfoPage(Card card)
    {
        GameObject cardSampleInfoPageContent = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/CardSampleInfoPage") as GameObject);
        cardSampleInfoPageContent.transform.localPosition = new Vector3(0f, 0f, -3f);
        cardSampleInfoPage = cardSampleInfoPageContent.GetComponent<CardSampleInfoPage>();

        cardSampleInfoPage.OnOKFunction = OnOKFunction;
        cardSampleInfoPage.OnCancelFunction = OnCancelFunction;
        cardSampleInfoPage.ShowCardSamplePage(card, string.Empty);
    }

    /// <summary>
    /// Confirms the pick: stores the card ID in the selected slot, clears the pick and closes the
    /// selector, which rebuilds the page.
    /// </summary>
    private void OnOKFunction(UIPageAnimation uiPageAnim)
    {
        ChangeMemberProcess(_cardSelectInList.ID);
        cardSampleInfoPage = null;
        _cardSelectInList = null;
        CloseCardSelector(null);
    }

    /// <summary>
    /// Cancel only drops the pick; the selector stays open.
    /// </summary>
    private void OnCancelFunction(UIPageAnimation uiPageAnim)
    {
        cardSampleInfoPage = null;
        _cardSelectInList = null;
    }
    #endregion


}
