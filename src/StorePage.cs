/*
 * Builds and runs the store menu page that UIPageManager shows. The page is a paged grid of
 * entries, and each entry either opens another store page by name or runs an action. Awake turns
 * the serialized clip list into a lookup and builds the entry list. Show builds the widgets under
 * the given panel and plays the enter clip. A click plays the leave clip and, after a fixed delay,
 * destroys only the contents and pushes the chosen page. While a store event is available, Update
 * rebuilds the entry list on a timer so the coin entry's event badge stays current.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Game;


public class StorePage : UIPageManager.UIPage
{
    /// <summary>
    /// Seconds between rebuilds of the entry list while a store event is available; each rebuild
    /// creates a fresh GameTimer, so the refresh keeps repeating.
    /// </summary>
    const float UPDATE_TIME = 10f;
    /// <summary>
    /// Delay in seconds before a leave callback runs; it is fixed and does not follow the clip's
    /// length.
    /// </summary>
    const float ANI_INTERVAL = 0.25f;
    /// <summary>
    /// Entries per column of a page; a page holds twice this, two columns of four.
    /// </summary>
    const int ITMES_PER_ROW = 4;

    [Serializable] 
	public class NameToAnimationClip { public AnimationClip clip; public string name = string.Empty; }
    /// <summary>
    /// Inspector list of clips keyed by name, which Awake copies into storePageContentsAni and then
    /// drops. Names must be unique, since ToDictionary throws on a repeated key, and PlayAnimation
    /// asks for "enter" and "leave".
    /// </summary>
    [SerializeField] List<NameToAnimationClip> nameToAniClipList = new List<NameToAnimationClip>();

    Dictionary<string, AnimationClip> storePageContentsAni;

    string pageToShow = string.Empty;


    /// <summary>
    /// One store entry: a label text ID plus userData, which OnBtnClicked reads as a page name
    /// (string), a dictionary holding "pageName", or an Action to run.
    /// </summary>
    public class ItemData
    {
        public int labelID;
        public object userData;
        public ItemData(int id, string page) { labelID = id; userData = page; }
        public ItemData(int id, Action fn) { labelID = id; userData = fn; }
        public ItemData(int id, object obj) { labelID = id; userData = obj; }
    }
    List<ItemData> itemData;

    StoreEvent currentEvent;
    GameTimer gameTimer;

    UIPageManager manager;
    GameObject panel;
    GameObject contents;

    GameObject leftArrow, rightArrow;
    TouchScrollPanel itemPanel;


    [SerializeField] Vector2 itemUnit = Vector2.zero;

    [SerializeField] float itemYShift;
    /// <summary>
    /// Current page index of the scroll panel, kept in step by OnPageChanged and read by
    /// UpdateArrows.
    /// </summary>
    int page;

    /// <summary>
    /// Title widget from SetupAniTop, held only long enough for SetupPrepaidGiftButton to parent to
    /// it, then cleared.
    /// </summary>
    GameObject aniTop;


	void Awake()
	{
        // Built once here because the source list is nulled right after; the entry list is also
        // made here so SetupUIWidgets can patch itemData[0] on each Show.
        storePageContentsAni = nameToAniClipList.ToDictionary(x => x.name, x => x.clip);
        nameToAniClipList = null;

        SetItemData();
	}
	

	void Update()
    {
        // A timer exists only after SetItemData or SetupUIWidgets found a store event.
        if (gameTimer != null && gameTimer.Elapsed)
        {
            // contents is non-null only while the page is on screen. A visible page gets fresh
            // entries pushed into the scroll panel and is kept on its page, while a hidden page
            // stops refreshing and updates StaterManager instead.
            if (contents != null)
            {
                SetItemData();
                itemPanel.Data = itemData.ToArray();
                EnterPage(page);
            }
            else
            {
                gameTimer = null;
                StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.StoreActivity);
            }
        }
	}


    // Outside Interfaces
    public override string Name { get { return "StorePage"; } }
    public override void Initialize(UIPageManager manager) { this.manager = manager; }
    public override void Show(UIPageManager.UIPage p)
    {
        SetupUIWidgets(p.PagePanel.gameObject);
        EnterPage(page);
    }
    public override void Hide()
    {
        DestroyImmediate(panel);
        CleanUp();
    }
    public override UIPanel PagePanel { get { return panel.GetComponent<UIPanel>(); } }


    // CallBacks
    public void OnBtnClicked(GameObject src)
    {
        // The clicked object is the button, whose parent carries the StorePageItem filled in by
        // MakeItem.
        ItemData data = src.transform.parent.GetComponent<StorePageItem>().Data;
        if (data.userData is string)
        {
            pageToShow = data.userData as string;
            // The push happens later in OnLeaveCompleted, invoked by name after ANI_INTERVAL, so
            // pageToShow must stay set until then.
            PlayAnimation("leave", "OnLeaveCompleted");
        }
        else if (data.userData is Dictionary<string, object>)
        {
            Dictionary<string, object> datum = data.userData as Dictionary<string, object>;
            pageToShow = datum["pageName"] as string;
            PlayAnimation("leave", "OnLeaveCompleted");
        }
        else
        {
            // Any other userData is taken as an Action, as built for the offer wall and
            // Event_ACupOfCoffee entries.
            Action fn = data.userData as Action;
            fn();
        }
    }
    public void OnLeaveCompleted()
    {
        // Only contents is destroyed and panel stays, so when this page shows again SetupUIWidgets
        // skips panel creation and rebuilds contents inside it.
        FakeHiding();
        manager.PushPage(pageToShow);
    } // Animation End Callback



    void SetItemData()
    {
        // With an event, a timer starts so Update rebuilds this list later; without one the timer
        // is dropped and StaterManager is updated for StoreActivity.
        currentEvent = GameApp.Instance.ActivityData.GetAvailableStoreEvent();
        if (currentEvent != null)
        {
            gameTimer = new GameTimer(UPDATE_TIME);
        }
        else
        {
            gameTimer = null;
            StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.StoreActivity);
        }
        // Both keys are read elsewhere: OnBtnClicked uses pageName and StorePageItem uses
        // eventData to show or hide the event badge.
        Dictionary<string, object> datum = new Dictionary<string, object>()
        { { "pageName", "StoreCoinSelectPage" }, { "eventData", currentEvent } };

        ItemData[] data = new ItemData[] 
        {
            new ItemData(5000602, datum),
            new ItemData(5000603, "StoreStaminaRecoverPage"),
            new ItemData(5000609, "StoreVitalityRecoverPage"),
            new ItemData(5000604, "StoreBoxExtendPage"),
            new ItemData(5000605, "StoreFriendExtendPage"),
            new ItemData(5000608, "StoreMoneySelectPage"),
            new ItemData(5001252, "StoreGiftPage"),
        };


        itemData = new List<ItemData>(data);

        // These are appended after the fixed seven, so the list holds eight entries, or nine with
        // the event flag set, which spills onto a second page.
        itemData.Add(new ItemData(5000606, new Action(ShowTapjoyOfferWall)));

        if (GameApp.Instance.Event_ACupOfCoffee)
        {
            itemData.Add(new ItemData(5001301, new Action(Event_ACupOfCoffee)));
        }
    }


    void SetupUIWidgets(GameObject parent)
    {
        // The event is re-read on every Show and the coin entry at index 0 is replaced, because
        // itemData was built in Awake or the last Update and may hold an older event.
        currentEvent = GameApp.Instance.ActivityData.GetAvailableStoreEvent();
        if (currentEvent != null)
        {
            gameTimer = new GameTimer(UPDATE_TIME);
        }
        else
        {
            gameTimer = null;
            StaterManager.Instance.SetTypeStaterValue(StaterManager.Type.StoreActivity);
        }

        Dictionary<string, object> datum = new Dictionary<string, object>()
        { { "pageName", "StoreCoinSelectPage" }, { "eventData", currentEvent } };
        itemData[0] = new ItemData(5000602, datum);

        // Existing contents means the page is still built; only the data above is refreshed.
        if (contents != null)
        {
            return;
        }

        if (panel == null)
        {
            panel = NGUITools.AddChild(parent);
            panel.name = "StorePagePanel";
            panel.AddComponent<UIPanel>();
        }

        // The day-pass page is pushed on top of this one, except during training.
        if (DayPassPage.DayPast && !CourseManager.IsTraining)
        {
            manager.PushPage("DayPassPage");
        }

        contents = NGUITools.AddChild(panel);
        contents.name = "StorePagePanelContents";
        contents.transform.localPosition = Vector3.zero;

        // SetupAniTop must run before SetupPrepaidGiftButton, which parents the button to aniTop.
        SetupAniTop();
        SetupItems();
        SetupArrow();
        SetupAnimations();


        if (GameApp.Instance.ActivityData.GetAvailablePrepaidEvent() != null)
        {
            SetupPrepaidGiftButton(aniTop);
        }

        aniTop = null;

        PlayAnimation("enter", null);   // Animation Start Callback
    }

    void PlayAnimation(string clipName, string callback)
    {
        // With no Animation component the clip is skipped but the callback is still invoked, so
        // navigation works without clips.
        if (contents.animation != null)
        {
            contents.animation.Play(clipName);
        }

        if (!string.IsNullOrEmpty(callback))
        {
            // callback is a method name for MonoBehaviour.Invoke, so it must match a method on
            // this component.
            Invoke(callback, ANI_INTERVAL);
        }
    }
    void SetupAniTop()
    {
        UIGeneralTopTitle ins = UIGeneralTopTitle.ShowTopTitle(
            contents, CommonData.Instance.TranslatedString(5000601), null, null, null, null);
        ins.gameObject.name = "Ani_Top";

        aniTop = ins.gameObject;
    }

    void SetupItems()
    {
        // Object Create
        TouchScrollPanel.Properties props = new TouchScrollPanel.Properties();
        props.itemPrefab = Resources.Load("UILocal/Prefabs/StorePageItem") as GameObject;
        props.pageDistance = 1024;
        props.Data = itemData.ToArray();
        props.layoutCallback = LayoutItems;
        props.makeItemCallback = MakeItem;
        // Eight per page, matching the eight positions that LayoutItems sets.
        props.itemsPerPage = 2 * ITMES_PER_ROW;
        props.btnClickedCallback = OnBtnClicked;
        props.scrollPageChanged = OnPageChanged;

        props.pageIdxLabelPrefab = Resources.Load("UILocal/Prefabs/SimpleLabel") as GameObject;
        props.pageIdxPosition = new Vector3(0, -196, -1f);

        // Scroll Panel Creation
        itemPanel = TouchScrollPanel.CreatePanel(contents, Resources.Load("UILocal/Prefabs/SimpleScrollPanel") as GameObject, props);
    } // TPanel Setup

    void MakeItem(GameObject aniItem, object data, string callbackAdapter)
    {
        StorePageItem item = aniItem.GetComponent<StorePageItem>();
        item.Data = data as ItemData;

        // Add Some Call-backs
        if (item.Button.GetComponent<UIButtonMessage>() == null)
        {
            // The handlers are added only when no UIButtonMessage exists yet, so calling MakeItem
            // again on the same object adds none twice; clicks go to the scroll panel under the
            // method name it passed as callbackAdapter.
            MainUIGeneral.AddUIButtonMessage(item.Button.gameObject, itemPanel.gameObject, callbackAdapter, UIButtonMessage.Trigger.OnClick);
            MainUIGeneral.AddUIButtonSoundPlayer(item.Button.gameObject, MainUIGeneral.SoundAgree);
            MainUIGeneral.AddDoubleClickPreventer(item.Button.gameObject);
        }
        // ~ Add Some Call-backs
    }

    void SetupPrepaidGiftButton(GameObject parent)
    {
        PrepaidGiftButton button = PrepaidGiftButton.Show(parent, new Vector3(-431f, 205f, 0), string.Empty);
        MainUIGeneral.AddUIButtonMessage(button.gameObject, this.gameObject,
                                                 "OnPrepaidGiftClick", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddCourseButton(button.gameObject, "storePage", "prePaidGiftBtn");
        MainUIGeneral.AddUIButtonSoundPlayer(button.gameObject, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(button.gameObject);

    }
    void OnPrepaidGiftClick(GameObject src)
    {
        // Advances the CourseManager step tied to the CourseButton added in
        // SetupPrepaidGiftButton, before the leave clip plays.
        CourseManager.Instance.NextStep(src.GetComponent<CourseButton>());

        PlayAnimation("leave", "OnLeaveCompleted_PrepaidGift");   // Animation Start Callback
    }
    public void OnLeaveCompleted_PrepaidGift()
    {
        FakeHiding();
        manager.PushPage("StoreGiftPage");
    } // Animation End Callback

    void LayoutItems(GameObject[] aniItems)
    {
        const int NumberOfButtonInAPage = ITMES_PER_ROW * 2;        // 4 rows * 2 cols
        var itemUnitX = new float[] { -itemUnit.x, itemUnit.x };
        Vector3 pos;
        for (int i = 0; i < NumberOfButtonInAPage; ++i)
        {
            pos = new Vector3();
            // i / 4 picks the column: items 0 to 3 go left at -itemUnit.x, and items 4 to 7 go
            // right at +itemUnit.x.
            pos.x = itemUnitX[i / ITMES_PER_ROW];

            // Within a column the Y values are 1.5, 0.5, -0.5 and -1.5 times itemUnit.y for i % 4
            // = 0, 1, 2, 3, each plus itemYShift. For example, i = 2 gets y = -itemUnit.y and is
            // even, so pos.y = -0.5 * itemUnit.y + itemYShift.
            float y = (i % ITMES_PER_ROW < ITMES_PER_ROW / 2) ? itemUnit.y : -itemUnit.y;
            if (i % ITMES_PER_ROW < ITMES_PER_ROW / 2)
            {
                if ((i % 2) == 0)
                    pos.y = y / 2 + y + itemYShift;
                else
                    pos.y = y / 2 + itemYShift;
            }
            else
            {
                if ((i % 2) == 0)
                    pos.y = y / 2 + itemYShift;
                else
                    pos.y = y / 2 + y + itemYShift;
            }

            // aniItems must hold at least eight objects.
            aniItems[i].transform.localPosition = pos;
        }
    } // Per page item layout policy

    void SetupAnimations()
    {
        // The component is added once; with no clips configured, contents stays without Animation
        // and PlayAnimation skips playback.
        if (storePageContentsAni != null && storePageContentsAni.Count > 0 && contents.animation == null)
        {
            contents.AddComponent<Animation>();
            foreach (var kv in storePageContentsAni) { contents.animation.AddClip(kv.Value, kv.Key); }
        }
    }

    void SetupArrow()
    {
        GameObject parent = NGUITools.AddChild(contents, Resources.Load("UILocal/Prefabs/Ani_Arrow") as GameObject);
        parent.name = "Ani_Arrow";

        leftArrow = parent.transform.FindChild("LButton").gameObject;        
        MainUIGeneral.AddCourseButton(leftArrow, "storepageswitch", "prev");
        // The arrows reach EnterPreviousPage and EnterNextPage by name through these strings, so
        // the method names must stay matched.
        MainUIGeneral.AddUIButtonMessage(leftArrow, gameObject, "EnterPreviousPage", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(leftArrow, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(leftArrow);

        rightArrow = parent.transform.FindChild("RButton").gameObject;
        MainUIGeneral.AddCourseButton(rightArrow, "storepageswitch", "next");
        MainUIGeneral.AddUIButtonMessage(rightArrow, gameObject, "EnterNextPage", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(rightArrow, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(rightArrow);

        // The arrows share itemYShift with the items so they stay level with the grid.
        parent.transform.localPosition = new Vector3(0, itemYShift, -1f);
    }

    void FakeHiding()
    {
        DestroyImmediate(contents);
        CleanPart();
    }

    void CleanPart()
    {
        contents = null;
    }
    void CleanUp()
    {
        CleanPart();

        // Called after Hide has destroyed panel; this only drops references.
        panel = null;
        pageToShow = null;
        leftArrow = null;
        rightArrow = null;
        itemPanel = null;
    }

    void OnDestroy()
    {
        storePageContentsAni = null;
        pageToShow = null;

        manager = null;
        panel = null;
        contents = null;
        leftArrow = null;
        rightArrow = null;
        itemPanel = null;
        itemData = null;
    }

    void UpdateArrows()
    {
        // Index of the last page: 9 entries at 8 per page gives 1, 8 entries gives 1 - 1 = 0, and
        // 0 entries gives -1, which hides the right arrow.
        int lastPage = itemPanel.Data.Length / itemPanel.ItemsPerPage + (itemPanel.Data.Length % itemPanel.ItemsPerPage == 0 ? -1 : 0);
        if (page == 0) { leftArrow.SetActive(false); } else { leftArrow.SetActive(true); }
        if (page >= lastPage) { rightArrow.SetActive(false); } else { rightArrow.SetActive(true); }
    }
    public void EnterPreviousPage()
    {
        itemPanel.PrevPage();
        UpdateArrows();
    }
    public void EnterNextPage()
    {
        itemPanel.NextPage();
        UpdateArrows();
    }

    void EnterPage(int to)
    {
        if (page < itemPanel.Page) 
        {
            page = to;
        }

        itemPanel.Page = to;
    }

    void OnPageChanged(TouchScrollPanel src)
    {
        // Called by the scroll panel on any page change, including swipes, so page and the arrows
        // follow the panel.
        page = itemPanel.Page;
        UpdateArrows();
    }

    void ShowTapjoyOfferWall()
	{
        // Runs when the offer wall entry is tapped; it is registered as an Action in SetItemData.
        ITapjoyAD.ShowOffers();
	}

    void ShowTapjoyOfferWall_Igaw()
	{
        // The close listener is set before the wall opens so that closing it is logged.
        Igaworks.setEventListener(() => {
			Debug.Log("Igaworks offer wall be closed.");
		});
        Igaworks.openOfferWall();
	}

    void Event_ACupOfCoffee()
    {
        // The reply handler is assigned before the request goes out, replacing any earlier one; a
        // reply of the expected type opens its URL with Application.OpenURL, and any other message
        // is ignored.
        GameApp.Instance.MsgHandler.Listener.OnReceive_ACupOfCoffee = (msg) =>
        {
            Receive_ACupOfCoffee reply = msg as Receive_ACupOfCoffee;
            if (reply != null) { Application.OpenURL(reply.ResultURl); }
        };
        GameApp.Instance.MsgHandler.Receive_ACupOfCoffee();
    }
}
