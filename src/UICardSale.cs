/*
 * Wraps the card sale prefab. Show instantiates it under the top page's panel unless it already
 * exists and routes its leave callback to pop this page. Hide destroys it and clears the reference
 * so the next Show rebuilds it.
 */
using UnityEngine;

public class UICardSale : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject cardSale;

    #endregion // Private Variables

    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UICardSale).Name); }
    }

    public override UIPanel PagePanel
    {
        // Reads the UIPanel on the prefab root, so this is only usable while the prefab exists.
        get { return cardSale.GetComponent<UIPanel>(); }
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
        if (cardSale != null)
        {
            return;
        }

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/CardSaleManager") as GameObject;
        cardSale = NGUITools.AddChild(topPage.PagePanel.gameObject, prefabObj);
        CardSaleManager manager = cardSale.GetComponent<CardSaleManager>();
        // The prefab's leave callback pops this page from the page manager.
        manager.OnCardSalePageLeave = OnCardSalePageLeave;
    }

    public override void Hide()
    {
        if (cardSale != null)
        {
            DestroyImmediate(cardSale);
            cardSale = null;
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion // UIPage Method

    #region Private Methods

    private void OnCardSalePageLeave()
    {
        mainPageManager.PopPage();
    }

    #endregion // Private Methods

    #region OnDestroy

    void OnDestroy()
    {
        MRelease.ClearAllObjectPoint(this);
    }

    #endregion
}
