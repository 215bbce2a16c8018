/*
 * Wraps the card bag prefab. Show instantiates it under the top page's panel and routes its leave
 * callback to pop this page. Hide passes the prefab's card ID and value lists to the message
 * handler's LockCard, then destroys the prefab and clears the reference so the next Show rebuilds
 * it.
 */
using UnityEngine;

public class UICardBag : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject cardBag;

    #endregion // Private Variables

    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UICardBag).Name); }
    }

    public override UIPanel PagePanel
    {
	    // Reads the UIPanel on the prefab root, so this is only usable between Show and Hide.
	    get { return cardBag.GetComponent<UIPanel>(); }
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
        // While the prefab exists, a repeated Show changes nothing.
        if (cardBag != null)
        {
            return;
        }

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/CardBagManager") as GameObject;
        cardBag = NGUITools.AddChild(topPage.PagePanel.gameObject, prefabObj);

        cardBag.GetComponent<CardBagManager>().OnPageLeaveFunction = OnPageLeave;
    }

    public override void Hide()
    {
        if (cardBag != null)
        {
            CardBagManager manager = cardBag.GetComponent<CardBagManager>();
            // LockCard is sent only when both lists have at least one entry.
            if (manager != null && manager.m_CardIDList.Count > 0 && manager.m_CardValueList.Count > 0)
            {
                Game.GameApp.Instance.MsgHandler.LockCard(manager.m_CardIDList, manager.m_CardValueList);
            }
            DestroyImmediate(cardBag);
            cardBag = null;
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion // UIPage Method

    #region CardMenuManager Callback

    private void OnPageLeave()
    {
        mainPageManager.PopPage();
    }
    #endregion

    #region OnDestroy

    void OnDestroy()
    {
        MRelease.ClearAllObjectPoint(this);
    }

    #endregion
}
