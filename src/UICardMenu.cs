/*
 * The card menu hub page. Show builds a CardMenuPanel with its own UIPanel under the top page,
 * instantiates the menu prefab and registers five handlers in MenuBtnFunction. Each handler, and
 * LeaveTo, stores the target page name in pushPage. If the manager has an open CurrentMenu, that
 * menu's LeaveCardMenuPage runs first and then calls PushSubPage. Otherwise the menu prefab is
 * destroyed and the page is pushed immediately. Only Hide destroys the panel, so after FakeHiding
 * a later Show rebuilds just the menu prefab.
 */
using UnityEngine;

public class UICardMenu : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject cardMenu;
    private GameObject cardMenuPanel;
    private int _currentGroup = 0;
    /// <summary>
    /// Holds the target page name between a handler and PushSubPage, which may run later after the
    /// sub-menu's leave step.
    /// </summary>
    private string pushPage = string.Empty;

    #endregion // Private Variables

    #region Properties

    public int CurrentGroup
    {
        get { return _currentGroup; }
        set { _currentGroup = value; }
    }

    #endregion // Properties
    
    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UICardMenu).Name); }
    }

    public override UIPanel PagePanel
    {
        get { return cardMenuPanel.GetComponent<UIPanel>(); }
    }

    #endregion // UIPage Functions

    #region Initialization

    // Use this for initialization
    void Start()
    {
    }
    
    #endregion // Initialization

    #region UIPage Method

    public override void Show(UIPageManager.UIPage topPage)
    {
        // The panel is created only once and survives FakeHiding.
        if (null == cardMenuPanel)
        {
            cardMenuPanel = NGUITools.AddChild(topPage.PagePanel.gameObject);
            cardMenuPanel.name = "CardMenuPanel";
            cardMenuPanel.AddComponent<UIPanel>();
        }

        // After FakeHiding sets cardMenu to null, this check lets Show rebuild the menu inside the
        // existing panel.
        if (cardMenu != null)
        {
            return;
        }

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/CardMenuManager") as GameObject;
        cardMenu = NGUITools.AddChild(cardMenuPanel, prefabObj);
        CardMenuManager manager = cardMenu.GetComponent<CardMenuManager>();
        // Each handler's position in this list is its index, as noted on each line. Reordering the
        // list changes which handler an index runs.
        manager.MenuBtnFunction = new System.Collections.Generic.List<CardMenuManager.MenuBtnDelegate>();
        manager.MenuBtnFunction.Add(ShowEditCardGroup); // 0
        manager.MenuBtnFunction.Add(ShowFeedCardPage); // 1
        manager.MenuBtnFunction.Add(ShowCardRankUpPage); // 2
        manager.MenuBtnFunction.Add(ShowCardBag); // 3
        manager.MenuBtnFunction.Add(ShowCardSale); // 4

        pushPage = string.Empty;
    }

    public override void Hide()
    {
        if (null != cardMenuPanel)
        {
            // Destroying the panel also removes the menu prefab beneath it. CleanUp then nulls
            // both fields.
            DestroyImmediate(cardMenuPanel);
        }

        CleanUp();
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion // UIPage Method

    #region CardMenuManager Callback

    private void ShowEditCardGroup()
    {
        // Without a menu or manager the group ID is reset to 0. Otherwise the manager's
        // CurrentGroup is copied to SelfData, which UIEditGroup.Show reads.
        if (null == cardMenu || null == cardMenu.GetComponent<CardMenuManager>())
        {
            Game.GameApp.Instance.SelfData.CurrentGroupID = 0;
        }
        else
        {
            Game.GameApp.Instance.SelfData.CurrentGroupID = cardMenu.GetComponent<CardMenuManager>().CurrentGroup;
        }
        pushPage = "UIEditGroup";
        // With an open sub-menu, its leave step runs first and PushSubPage completes the switch.
        // With none, the switch happens here.
        if (cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null)
        {
            cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage(PushSubPage);
        }
        else
        {
			FakeHiding();
			mainPageManager.PushPage( pushPage );
		}
    }

    private void ShowFeedCardPage()
    {
        pushPage = "UIFeedCardPage";
        if (cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null)
        {
            cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage(PushSubPage);
        }
        else
        {
			FakeHiding();
			mainPageManager.PushPage( pushPage );
		}
	}

    private void ShowCardRankUpPage()
    {
        pushPage = "UICardRankUp";
        if (cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null)
        {
            cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage(PushSubPage);
        }
        else
        {
			FakeHiding();
			mainPageManager.PushPage( pushPage );
		}
    }

	private void ShowCardBag()
    {
        pushPage = "UICardBag";
		if( cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null )
        {
			cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage( PushSubPage );
		}
        else
        {
			FakeHiding();
			mainPageManager.PushPage( pushPage );
		}
	}

    private void ShowCardSale()
    {
        pushPage = "UICardSale";
        if (cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null)
        {
            cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage(PushSubPage);
        }
        else
        {
            FakeHiding();
            mainPageManager.PushPage(pushPage);
        }
    }

    /// <summary>
    /// Leaves the menu to the page, as the menu's own buttons do (the card info page's feed and
    /// rank-up buttons come this way).
    /// </summary>
    public void LeaveTo(string pageName)
    {
        // Requires cardMenu to exist, so Show must have run. UICardInfoPage calls this immediately
        // after pushing this page.
        pushPage = pageName;
        if (cardMenu.GetComponent<CardMenuManager>().CurrentMenu != null)
        {
            cardMenu.GetComponent<CardMenuManager>().CurrentMenu.GetComponent<CardMenu>().LeaveCardMenuPage(PushSubPage);
        }
        else
        {
            FakeHiding();
            mainPageManager.PushPage(pushPage);
        }
    }

    /// <summary>
    /// Reads pushPage when it runs, so a handler that fires before the leave step finishes changes
    /// the destination.
    /// </summary>
    private void PushSubPage(UIPageAnimation uiPageAnim)
    {
        FakeHiding();
        mainPageManager.PushPage(pushPage);
    }

    #endregion

    #region Private Methods

    private void FakeHiding()
    {
        // Destroy takes effect later, but the field is nulled at once so Show can rebuild the
        // menu.
        GameObject.Destroy(cardMenu);
        cardMenu = null;
    }

    private void CleanUp()
    {
        cardMenuPanel = null;
        cardMenu = null;
    }

    #endregion // Private Methods
}
