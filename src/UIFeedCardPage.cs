/*
 * The feed page. Show builds a UIPanel child once, instantiates the feed prefab, wires its back
 * and store callbacks and then hands the manager any pending target card and feed list. A pending
 * target comes from Main.CardForJump or from a store handler. The store handlers save the
 * manager's target and feed list, destroy the prefab and push a store page. Each pending value is
 * passed once and then cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFeedCardPage : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
	private GameObject feedCardPage = null;
    private GameObject panel = null;

    /// <summary>
    /// Pending target card and feed list waiting for the next Show.
    /// </summary>
    private Game.Card currentIncress;
    private List<Game.Card> currentFeeds;

    #endregion // Private Variables

    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UIFeedCardPage).Name); }
    }

    public override UIPanel PagePanel
    {
        get { return panel.GetComponent<UIPanel>(); }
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
        if (feedCardPage != null)
        {
            return;
        }

        // The panel is created once and kept through store visits.
        if (panel == null)
        {
            panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
            panel.AddComponent<UIPanel>();
        }

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/FeedCardManager") as GameObject;
		feedCardPage = NGUITools.AddChild(panel, prefabObj);
        FeedCardManager manager = feedCardPage.GetComponent<FeedCardManager>();
        manager.OnBackFn = LeaveFeedCardPage;
        manager.OnEnterStoreFn = EnterStoreBuyMoneyPage;
        manager.OnEnterGoldStoreFn = EnterBuyGoldPage;

        // 有Jump的話就把 CardForJump 的Card 跟 currentIncress 交換，且把 CardForJump = null
        if (Main.Instance.CardForJump != null)
        {
            currentIncress = Main.Instance.CardForJump;
            Main.Instance.CardForJump = null;
        }

        if (null != currentIncress)
        {
            manager.IncreaseCard = currentIncress;
            currentIncress = null;
        }

        // The feed list is assigned only when one was saved by a store handler.
        if (null != currentFeeds)
        {
            manager.FeedCard = currentFeeds;
            currentFeeds = null;
        }

    }

    public override void Hide()
    {
        // currentIncress and currentFeeds are left as they are here, so the target card and the
        // feed list kept for a store visit are still handed over by the next Show.
        feedCardPage = null;
        if( panel != null )
        {
            DestroyImmediate( panel );
            panel = null;
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion // UIPage Method

    #region Private Methods

	public void LeaveFeedCardPage()
    {
        mainPageManager.PopPage();
    }

	public void EnterStoreBuyMoneyPage()
    {
        // Both values are read before DestroyImmediate removes the manager.
        currentIncress = feedCardPage.GetComponent<FeedCardManager>().IncreaseCard;
        currentFeeds = feedCardPage.GetComponent<FeedCardManager>().FeedCard;
        DestroyImmediate(feedCardPage);
        feedCardPage = null;
        // When this store page's handler runs, only the prefab is gone. The panel remains, and
        // Show rebuilds the prefab inside it.
        mainPageManager.PushPage("StoreMoneySelectPage");
    }

    private void EnterBuyGoldPage()
    {
        currentIncress = feedCardPage.GetComponent<FeedCardManager>().IncreaseCard;
        currentFeeds = feedCardPage.GetComponent<FeedCardManager>().FeedCard;
        DestroyImmediate(feedCardPage);
        feedCardPage = null;
        mainPageManager.PushPage("StoreCoinSelectPage");
    }

    #endregion // Private Methods
}
