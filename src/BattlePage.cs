/*
 * Builds and runs a paged list of level groups or activities inside a page that the UIPageManager
 * stacks. Show creates a persistent panel once, then rebuilds a disposable contents object holding
 * the top title, a six-slot TouchScrollPanel, the page arrows and the enter/leave animation.
 * Activity pages that hold expired activity data first fetch fresh data and build the widgets in
 * the reply callback. Camp, mode and page index persist across rebuilds through PlayerPrefs keys
 * prefixed with Name. Leaving the page or opening the gift store destroys only the contents
 * (FakeHiding), while Hide and OnDestroy also drop the panel and reset mode and page.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;

public class BattlePage : UIPageManager.UIPage
{
    /// <summary>
    /// BattlePage shows the camp tabs when there is a single mode, and ActivityPage refreshes
    /// expired activity data before building; the choice comes from the serialized pageType.
    /// </summary>
    private enum Type
    {
        BattlePage,
        ActivityPage
    }

    // Arrays of animation clips.
    public AnimationClip[] battlePageContentsAni;

    // Battle mode contains different combinations of selection widgets.
    // The order of mode should always correspond to string showed in difficulty button.
    // If battle mode contains only one mode, there are no selection widgets.
    public int[] battleMode;
    public int titleStringID;

    // Prefab of widget.
    public string itemPrefab;
    /// <summary>
    /// Pushed by OnLeaveCompleted once the "leave" animation has had its 0.25 s.
    /// </summary>
    public string nextPage;
    /// <summary>
    /// Returned as Name, so it also prefixes every PlayerPrefs key; two pages with the same
    /// pageName share their saved page, mode and camp.
    /// </summary>
    public string pageName;

    // Page type : BattlePage or ActivityPage;
    [SerializeField]
    private Type pageType;

    // What camp it is now. Only for SingleMode: 0:小白龙 1：魏国 2：蜀国 3：吴国
    private Int32 m_iCamp = 0;

    /// <summary>
    /// Outlives FakeHiding; only Hide and CleanUp release it, so a rebuilt contents object is
    /// parented to the same panel.
    /// </summary>
    private GameObject panel;

    // Contents under panel.
    private GameObject contents;
    private UIPageManager manager;
    /// <summary>
    /// Holds the page passed to Show only while an activity request is pending; the reply callback
    /// reads it and then sets it back to null.
    /// </summary>
    private UIPageManager.UIPage topPage;
    /// <summary>
    /// difficultyBtn exists only when battleMode has more than one entry, because SetupAniTop sets
    /// it to null on both single-mode paths.
    /// </summary>
    private GameObject leftArrow, rightArrow, difficultyBtn;

    // Current mode index.
    private int modeIndex;

    // Scroll panel for battle items.
    private TouchScrollPanel battleItemPanel;
    /// <summary>
    /// Valid only during SetupUIWidgets: SetupAniTop assigns it, the prepaid gift button is
    /// parented to it, and it is cleared right after.
    /// </summary>
    private GameObject aniTop;

    // The index of current page.
    private int page;

    // If there are multi modes, each mode has its corresponding text.
    private int[] difficultyBtnText = new int[] { 5000302, 5000303 };

    // The distance between the centers of two Items in x and y;
    private Vector2 itemUnit = new Vector2(210f, 105f);

    // For adjust the item's y value.
    private float itemYShift = -15f;

    /// <summary>
    /// Also used as the PlayerPrefs key prefix, so pageName must be set before LoadPrefs or
    /// SavePrefs runs.
    /// </summary>
    public override string Name
    {
        get { return pageName; }
    }

    /// <summary>
    /// Creates the panel on first show, routes to the day-pass page when needed, builds the widgets
    /// (directly, or after an activity refresh) and covers the page with the packet-full dialog
    /// when the card album is over capacity.
    /// </summary>
    public override void Show(UIPageManager.UIPage p)
    {
        // A non-null contents means the widgets are already built, so a repeated Show does
        // nothing; FakeHiding nulls contents so the page can be rebuilt later.
        if (contents != null)
        {
            return;
        }

        // LoadPrefs runs only here, when the panel is first created, so page and modeIndex are
        // restored once per panel and not on every FakeHiding rebuild.
        if (panel == null)
        {
            panel = NGUITools.AddChild(p.PagePanel.gameObject);
            panel.name = "BattlePagePanel";
            panel.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            panel.AddComponent<UIPanel>();
            LoadPrefs();

            // The camp is reset here and reloaded from PlayerPrefs only in the non-activity
            // branch, so activity pages always start on camp 0.
            m_iCamp = 0;
        }

        if (DayPassPage.DayPast && !CourseManager.IsTraining)
        {
            manager.PushPage("DayPassPage");
        }

        // Update available activities, if any.
        if (pageType == Type.ActivityPage
            && GameApp.Instance.ActivityData.Expired)
        {
            // The closure reads topPage rather than p, and topPage is cleared once the reply arrives.
            topPage = p;
            // The widgets are built only when the reply arrives, so until then contents stays null
            // and a second Show would pass the early return.
            GameApp.Instance.MsgHandler.GetAvaliableActivities(
                // Callback closure, so nasty!
                delegate(WebMsg msg)
                {
                    this.SetupUIWidgets(topPage.PagePanel.gameObject);
                    this.EnterPage(page);
                    if (Game.GameApp.Instance.SelfData.CardAlbum.Count > Game.GameApp.Instance.SelfData.CardCapacity)
                    {
                        FakeHiding();
                        PacketFullDialog.Show(this.PagePanel.gameObject, manager);
                    }
                    topPage = null;
                });
        }
        else
        {
            // The camp must be read before SetupUIWidgets, because SetupAniTop and SetupItems both
            // use it to select the tab and fetch the data.
            m_iCamp = PlayerPrefs.GetInt(this.Name + "_Camp", 0);
            SetupUIWidgets(p.PagePanel.gameObject);
            EnterPage(page);

            // The list is torn down but the panel is kept, so the packet-full dialog sits on an
            // empty page and a later Show can rebuild the contents.
            if (Game.GameApp.Instance.SelfData.CardAlbum.Count > Game.GameApp.Instance.SelfData.CardCapacity)
            {
                FakeHiding();
                PacketFullDialog.Show(this.PagePanel.gameObject, manager);
            }
        }

        Main.Instance.PushRemainMemo();
    }

    /// <summary>
    /// The panel is destroyed before CleanUp, and CleanUp saves the prefs before it zeroes page and
    /// modeIndex, so the stored values survive Hide.
    /// </summary>
    public override void Hide()
    {
        DestroyImmediate(panel);
        CleanUp();
    }

    public override UIPanel PagePanel
    {
        get
        {
            return panel.GetComponent<UIPanel>();
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        this.manager = manager;
    }

    /// <summary>
    /// Stores the clicked item's level group globally, plays "leave" and defers the page push so
    /// the animation can run first.
    /// </summary>
    public void OnBtnClicked(GameObject src)
    {
        this.levelGroupSelected = src.transform.parent.GetComponent<BattlePageItem>().LevelGroup;
        PlayAnimation("leave");
        // Invoke finds the method by its string name, so renaming OnLeaveCompleted silently breaks
        // navigation.
        Invoke("OnLeaveCompleted", 0.25f);
    }

    public void OnLeaveCompleted()
    {
        FakeHiding();
        manager.PushPage(nextPage);
    }

    /// <summary>
    /// The left argument is ignored; every click advances to the next mode and wraps around.
    /// </summary>
    public void OnModeClicked(bool left)
    {
        GameAudioManager.PlaySound(MainUIGeneral.SoundAgree);

        // With battleMode of length 2, modeIndex goes 0 → 1 → 0.
        ++modeIndex;
        if (modeIndex == battleMode.Length)
        {
            modeIndex = 0;
        }

        // Only the mode is passed here, so BattlePageDataProvider requests levels with camp -1
        // rather than m_iCamp.
        this.battleItemPanel.Data =
            GetComponent<UIDataProvider>().getData(this.Mode);
        // The button text is indexed by the mode value, not by modeIndex, so every entry of
        // battleMode must be a valid index into difficultyBtnText, which has 2 entries.
        this.difficultyBtn.transform.FindChild("Label").GetComponent<UILabel>().text =
            CommonData.Instance.TranslatedString(difficultyBtnText[this.Mode]);
        this.EnterPage(0);
    }

    public LevelGroup LevelGroupSelected
    {
        get
        {
            return this.levelGroupSelected;
        }
    }

    // Own instance of player data for easy access.
    private PlayerData playerData
    {
        get { return GameApp.Instance.SelfData; }
    }

    /// <summary>
    /// Backed by Main.Instance.CurrentLevelGroup rather than a field, so the selection outlives
    /// this page and is visible wherever that global is read.
    /// </summary>
    private LevelGroup levelGroupSelected
    {
        get
        {
            return Main.Instance.CurrentLevelGroup;
        }

        set
        {
            Main.Instance.CurrentLevelGroup = value;
        }
    }

    /// <summary>
    /// Throws if battleMode is empty or modeIndex, restored from PlayerPrefs, is outside its range.
    /// </summary>
    private int Mode
    {
        get
        {
            return battleMode[modeIndex];
        }
    }

    /// <summary>
    /// A single mode has nothing to toggle, so it gets camp tabs (on BattlePage) or a plain title
    /// instead of the difficulty button.
    /// </summary>
    private bool SingleMode
    {
        get
        {
            return battleMode.Length == 1;
        }
    }

    /// <summary>
    /// The order of the steps matters: the title, the scroll panel and the animation clips must all
    /// exist before PlayAnimation, which uses both battleItemPanel and contents.animation.
    /// </summary>
    private void SetupUIWidgets(GameObject parent)
    {
        if (contents != null)
        {
            return;
        }

        // Creates the panel only when Show has not already done so; LoadPrefs then restores page
        // and mode before SetupItems reads Mode.
        if (panel == null)
        {
            panel = NGUITools.AddChild(parent);
            panel.name = "BattlePagePanel";
            panel.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            panel.AddComponent<UIPanel>();
            LoadPrefs();
        }

        // Create container for everything.
        contents = NGUITools.AddChild(panel);
        contents.name = "BattlePagePanelContents";
        contents.transform.localPosition = Vector3.zero;

        // Create top title.
        SetupAniTop();

        // Create items
        SetupItems();

        // Create arrows
        SetupArrow();

        // Adds the "enter" and "leave" clips that the PlayAnimation call below depends on.
        SetupAnimations();

        // Show prepaid gift button, if prepaid event is not null.
        if (GameApp.Instance.ActivityData.GetAvailablePrepaidEvent() != null)
        {
            // Parented to the top title object, so the gift button is animated and destroyed along
            // with contents.
            SetupPrepaidGiftButton(aniTop);
        }

        // The reference is dropped so that nothing keeps the title object after FakeHiding
        // destroys contents.
        aniTop = null;
        PlayAnimation("enter");
    }

    /// <summary>
    /// ExtractItems is called on the scroll panel before every clip plays; it needs both
    /// battleItemPanel and the Animation component on contents.
    /// </summary>
    private void PlayAnimation(string clipName)
    {
        battleItemPanel.ExtractItems();
        contents.animation.Play(clipName);
    }

    private void SetupAniTop()
    {
        UIGeneralTopTitle top;
        // Three layouts: camp tabs (single mode, BattlePage), plain title (single mode,
        // ActivityPage) and title with difficulty button (several modes).
        if (SingleMode)
        {
            if (this.pageType == Type.BattlePage)
            {
                string[] strTab = new string[]
                {
                    CommonData.Instance.TranslatedString(24),
                    CommonData.Instance.TranslatedString(25),
                    CommonData.Instance.TranslatedString(26),
                    CommonData.Instance.TranslatedString(27)
                };
                // The callbacks are listed in the same order as the strings 24 to 27, so the Nth
                // tab text belongs to the Nth handler.
                UIGeneralTopTitle.BtnCallBack[] callBackTab =
                {
                    new UIGeneralTopTitle.BtnCallBack(this.OnWei),
                    new UIGeneralTopTitle.BtnCallBack(this.OnSu),
                    new UIGeneralTopTitle.BtnCallBack(this.OnWu),
                    new UIGeneralTopTitle.BtnCallBack(this.OnHan)
                };

                top = UIGeneralTopTitle.ShowCustomBattleTopTitle(contents, "UILocal/Prefabs/Top_Ani", CommonData.Instance.TranslatedString(titleStringID),
                                null, null,
                                strTab,
                                callBackTab);
                top.name = "Ani_Top";
                this.difficultyBtn = null;
                top.HanBtn.Selected = false;
                // Camp indices are Han 0, Wei 1, Su 2, Wu 3, matching m_iCamp and the On*
                // handlers; a camp with no available level gets a locked tab.
                top.HanBtn.Locked = !((BattlePageDataProvider)GetComponent<UIDataProvider>()).
                                CheckAvaliableCampLevel(Mode, 0);
                top.WeiBtn.Selected = false;
                top.WeiBtn.Locked = !((BattlePageDataProvider)GetComponent<UIDataProvider>()).
                                CheckAvaliableCampLevel(Mode, 1);
                top.SuBtn.Selected = false;
                top.SuBtn.Locked = !((BattlePageDataProvider)GetComponent<UIDataProvider>()).
                                CheckAvaliableCampLevel(Mode, 2);
                top.WuBtn.Selected = false;
                top.WuBtn.Locked = !((BattlePageDataProvider)GetComponent<UIDataProvider>()).
                                CheckAvaliableCampLevel(Mode, 3);

                // The saved camp's tab is highlighted only if that tab is unlocked; otherwise no
                // tab is selected, although m_iCamp keeps the locked value.
                switch (m_iCamp)
                {
                    case 0:
                        if(!top.HanBtn.Locked)
                        {
                            top.HanBtn.Selected = true;
                        }
                        break;
                    case 1:
                        if(!top.WeiBtn.Locked)
                        {
                            top.WeiBtn.Selected = true;
                        }   
                        break;
                    case 2:
                        if(!top.SuBtn.Locked)
                        {
                            top.SuBtn.Selected = true;
                        }
                        break;
                    case 3:
                        if(!top.WuBtn.Locked)
                        {
                            top.WuBtn.Selected = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                top = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(titleStringID),
                                null, null, null, null);
                top.name = "Ani_Top";
                this.difficultyBtn = null;
            }
        }
        else
        {
            // The button text follows the current mode, and clicks go to OnModeClicked.
            top = UIGeneralTopTitle.ShowTopTitle(contents, CommonData.Instance.TranslatedString(titleStringID),
                                null, null,
                                CommonData.Instance.TranslatedString(difficultyBtnText[this.Mode]), new UIGeneralTopTitle.BtnCallBack(this.OnModeClicked));
            top.name = "Ani_Top";
            this.difficultyBtn = top.rightButton.gameObject;
        }

        aniTop = top.gameObject;
    }

    /// <summary>
    /// Fills the scroll panel with the levels for the current mode and camp, six per page and 1024
    /// units apart, and wires the layout, item, click and page-change callbacks back to this page.
    /// </summary>
    private void SetupItems()
    {
        TouchScrollPanel.Properties props = new TouchScrollPanel.Properties();
        props.itemPrefab = Resources.Load(itemPrefab) as GameObject;
        props.pageDistance = 1024f;
        // The same getData(Mode, m_iCamp) call is repeated in UpdateArrows and the camp handlers,
        // so they all count the same list.
        props.Data = GetComponent<UIDataProvider>().getData(Mode, this.m_iCamp);
        props.layoutCallback = new TouchScrollPanel.LayoutPage(this.LayoutItems);
        props.makeItemCallback = new TouchScrollPanel.MakeItem(this.MakeItem);
        // This count must agree with the six positions filled by LayoutItems and with the divisor
        // of 6 in UpdateArrows.
        props.itemsPerPage = 6;
        props.btnClickedCallback = new TouchScrollPanel.BtnClicked(this.OnBtnClicked);
        props.scrollPageChanged = new TouchScrollPanel.PageChanged(this.OnPageChanged);
        props.pageIdxLabelPrefab = Resources.Load("UILocal/Prefabs/SimpleLabel") as GameObject;
        props.pageIdxPosition = new Vector3(0, -196f, -1);
        this.battleItemPanel = TouchScrollPanel.CreatePanel(this.contents,
                                                 Resources.Load("UILocal/Prefabs/SimpleScrollPanel") as GameObject,
                                                 props);
    }

    /// <summary>
    /// Places the gift button at a fixed offset on the title and sends its clicks to
    /// OnPrepaidGiftClick on this object.
    /// </summary>
    private void SetupPrepaidGiftButton(GameObject parent)
    {
        PrepaidGiftButton gift =
            PrepaidGiftButton.Show(parent, new Vector3(-431f, 205f, 0f), string.Empty);
        MainUIGeneral.AddUIButtonMessage(gift.gameObject, this.gameObject, "OnPrepaidGiftClick", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddCourseButton(gift.gameObject, "battlepage", "prePaidGiftBtn");
        MainUIGeneral.AddUIButtonSoundPlayer(gift.gameObject, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(gift.gameObject);
    }

    /// <summary>
    /// Advances the course step for this button, then leaves through the same 0.25 s animation as
    /// an item click, but goes to the store page.
    /// </summary>
    private void OnPrepaidGiftClick(GameObject src)
    {
        CourseManager.Instance.NextStep(src.GetComponent<CourseButton>());

        this.PlayAnimation("leave");
        Invoke("OnLeaveCompleted_PrepaidGift", 0.25f);
    }

    public void OnLeaveCompleted_PrepaidGift()
    {
        FakeHiding();
        manager.PushPage("StoreGiftPage");
    }

    // Layout items into panel.
    private void LayoutItems(GameObject[] aniItems)
    {
        // Places six slots in two columns of three: i 0 to 2 go to x = -210 and i 3 to 5 to x =
        // 210; i%3 gives y = 105, 0 or -105, then the shift of -15 applies, so i = 4 lands at
        // (210, -15). aniItems needs at least 6 entries.
        for (int i = 0; i < 6; ++i)
        {
            Vector3 pos = new Vector3();

            if (i / 3 == 0)
            {
                pos.x = -itemUnit.x;
            }
            else
            {
                pos.x = itemUnit.x;
            }

            if (i % 3 == 0)
            {
                pos.y = itemUnit.y;
            }
            else if (i % 3 == 2)
            {
                pos.y = -itemUnit.y;
            }

            pos.y += this.itemYShift;
            aniItems[i].transform.localPosition = pos;
        }
    }

    // Make a item (from prefab) into panel.
    private void MakeItem(GameObject aniItem, object data, string callbackAdapter)
    {
        // Reused slots receive new data here; null data hides the slot through the LevelGroup
        // setter.
        BattlePageItem item = aniItem.GetComponent<BattlePageItem>();
        item.LevelGroup = data as LevelGroup;

        // Listeners are added only once per slot, so recycled slots do not stack click, sound or
        // double-click handlers; the click message goes to the scroll panel under the name that
        // the panel supplies.
        if (item.button.GetComponent<UIButtonMessage>() == null)
        {
            MainUIGeneral.AddUIButtonMessage(item.button.gameObject, this.battleItemPanel.gameObject, callbackAdapter, UIButtonMessage.Trigger.OnClick);
            MainUIGeneral.AddUIButtonSoundPlayer(item.button.gameObject, MainUIGeneral.SoundAgree);
            MainUIGeneral.AddDoubleClickPreventer(item.button.gameObject);
        }
    }

    /// <summary>
    /// Builds the prev/next arrows from a prefab that must contain children named "LButton" and
    /// "RButton", and shifts the arrow object by itemYShift so it lines up with the items.
    /// </summary>
    private void SetupArrow()
    {
        GameObject arrow = NGUITools.AddChild(contents,
            Resources.Load("UILocal/Prefabs/Ani_Arrow") as GameObject);
        arrow.name = "Ani_Arrow";
        leftArrow = arrow.transform.FindChild("LButton").gameObject;
        MainUIGeneral.AddCourseButton(this.leftArrow, "battlepageswitch", "prev");
        MainUIGeneral.AddUIButtonMessage(this.leftArrow, this.gameObject, "EnterPreviousPage", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(this.leftArrow, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(this.leftArrow);
        rightArrow = arrow.transform.FindChild("RButton").gameObject;
        MainUIGeneral.AddCourseButton(this.rightArrow, "battlepageswitch", "next");
        MainUIGeneral.AddUIButtonMessage(this.rightArrow, this.gameObject, "EnterNextPage", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(this.rightArrow, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(this.rightArrow);

        // Adjustment.
        arrow.transform.localPosition = new Vector3(0f, itemYShift, -1f);
    }

    private void SetupAnimations()
    {
        // battlePageContentsAni must hold at least two clips: index 0 becomes "enter" and index 1
        // becomes "leave".
        if (this.contents.animation == null)
        {
            this.contents.AddComponent<Animation>();
            this.contents.animation.AddClip(battlePageContentsAni[0], "enter");
            this.contents.animation.AddClip(battlePageContentsAni[1], "leave");
        }
    }

    /// <summary>
    /// Arrow visibility is recomputed right away from the page field, which OnPageChanged keeps in
    /// step with the panel.
    /// </summary>
    public void EnterPreviousPage()
    {
        battleItemPanel.PrevPage();
        this.UpdateArrows();
    }

    public void EnterNextPage()
    {
        battleItemPanel.NextPage();
        this.UpdateArrows();
    }

    // Set both scroll panel and arrow sprite.
    private void EnterPage(int to)
    {
        // The page field takes the target value only while it is below the panel's current page;
        // the panel's Page is always set.
        if (this.page < battleItemPanel.Page)
        {
            this.page = to;
        }
        battleItemPanel.Page = to;
    }

    // Callback method.
    private void OnPageChanged(TouchScrollPanel src)
    {
        // Keeps the page field, which the arrows and SavePrefs read, in step with the page the
        // panel reports.
        this.page = battleItemPanel.Page;
        this.UpdateArrows();
    }

    private void UpdateArrows()
    {
        // Re-fetches the current mode and camp data only to count it, then hides the left arrow on
        // page 0 and the right arrow on the last page.
        List<LevelGroup> lgInfo = new List<LevelGroup>();
        object[] lgInfoTmp = GetComponent<UIDataProvider>().getData(Mode, this.m_iCamp);
        foreach (object data in lgInfoTmp)
        {
            lgInfo.Add((LevelGroup)data);
        }
        // Index of the last page at six items per page: 6 items gives 1 - 1 = 0, 7 gives 1 + 0 =
        // 1, and 0 items gives -1, which hides the right arrow on page 0.
        int pageCnt = (lgInfo.Count / 6) + ((lgInfo.Count % 6 == 0) ? -1 : 0);
        if (page == 0)
        {
            leftArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
        }
        if (page >= pageCnt)
        {
            rightArrow.SetActive(false);
        }
        else
        {
            rightArrow.SetActive(true);
        }
    }

    // FakeHiding : Keep the variable only.
    private void FakeHiding()
    {
        // Destroys only contents and saves the prefs, leaving panel, modeIndex and page intact for
        // the next Show.
        DestroyImmediate(contents);
        CleanPart();
        SavePrefs();
    }

    private void CleanPart()
    {
        // The panel is left untouched, so FakeHiding can rebuild the contents inside the same
        // panel.
        contents = null;
        leftArrow = null;
        rightArrow = null;
        difficultyBtn = null;
        battleItemPanel = null;
    }

    private void CleanUp()
    {
        // The prefs are saved before modeIndex and page are zeroed, so the next LoadPrefs restores
        // the values from before the reset.
        SavePrefs();
        CleanPart();
        panel = null;
        modeIndex = 0;
        page = 0;
    }

    private void OnDestroy()
    {
        // CleanUp saves the prefs even when the object itself is destroyed; object references are
        // then released through MRelease.
        CleanUp();
        MRelease.ClearAllObjectPoint(this);
    }

    private void SavePrefs()
    {
        // The keys are the page Name plus a suffix, so each differently named page stores its own
        // state.
        PlayerPrefs.SetInt(this.Name + "_page", this.page);
        PlayerPrefs.SetInt(this.Name + "_modeIndex", this.modeIndex);
        PlayerPrefs.SetInt(this.Name + "_Camp", m_iCamp);
    }

    private void LoadPrefs()
    {
        // The camp is not loaded here; Show reads the "_Camp" key separately, and only for
        // non-activity pages.
        this.page = PlayerPrefs.GetInt(this.Name + "_page", 0);
        this.modeIndex = PlayerPrefs.GetInt(this.Name + "_modeIndex", 0);
    }

    /// <summary>
    /// Each camp tab handler stores its camp index, reloads the scroll panel with that camp's
    /// levels for the current mode, refreshes the arrows and goes back to page 0.
    /// </summary>
    private void OnWei(bool left)
    {
        this.m_iCamp = 1;
        this.battleItemPanel.Data = GetComponent<UIDataProvider>().getData(this.Mode, this.m_iCamp);
        this.UpdateArrows();
        this.EnterPage(0);
    }

    private void OnSu(bool left)
    {
        this.m_iCamp = 2;
        this.battleItemPanel.Data = GetComponent<UIDataProvider>().getData(this.Mode, this.m_iCamp);
        this.UpdateArrows();
        this.EnterPage(0);
    }

    private void OnWu(bool left)
    {
        this.m_iCamp = 3;
        this.battleItemPanel.Data = GetComponent<UIDataProvider>().getData(this.Mode, this.m_iCamp);
        this.UpdateArrows();
        this.EnterPage(0);
    }

    private void OnHan(bool left)
    {
        // Camp 0 is also the default that Show sets on first creation.
        this.m_iCamp = 0;
        this.battleItemPanel.Data = GetComponent<UIDataProvider>().getData(this.Mode, this.m_iCamp);
        this.UpdateArrows();
        this.EnterPage(0);
    }
}
