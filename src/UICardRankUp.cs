/*
 * A rank-up page on its own UIPanel child. Show instantiates the rank-up prefab, wires its leave
 * and store callbacks and gives it a card. That card is either one passed in through
 * Main.CardForJump or one saved before a store visit. The store handlers save the manager's
 * current card, destroy only the prefab and push a store page, so a later Show can restore the
 * card into a new prefab.
 */
using UnityEngine;

public class UICardRankUp : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject cardRankUp;
    private GameObject panel;
    private Game.Card currentRankupCard;

    #endregion // Private Variables

    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UICardRankUp).Name); }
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
        if (cardRankUp != null)
        {
            return;
        }

        // The panel is kept through store visits; only the prefab is destroyed there.
        if (panel == null)
        {
            panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
            panel.AddComponent<UIPanel>();
        }

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/CardRankUpManager") as GameObject;
        cardRankUp = NGUITools.AddChild(panel, prefabObj);
        CardRankUpManager manager = cardRankUp.GetComponent<CardRankUpManager>();
        manager.OnCardRankUpLeave = LeaveCardRankUp;
        manager.OnEnterStoreFn = EnterStoreBuyMoneyPage;
        manager.OnEnterGoldStoreFn = EnterStoreBuyGoldPage;

        // 有Jump的話就把 CardForJump 的Card 跟 currentRankupCard 交換，且把 CardForJump = null
        if (Main.Instance.CardForJump != null)
        {
            currentRankupCard = Main.Instance.CardForJump;
            Main.Instance.CardForJump = null;
        }

        // The saved card is handed over once and then dropped.
        if (null != currentRankupCard)
        {
            manager.CardOnRankUp = currentRankupCard;
            currentRankupCard = null;
        }
        
    }

    public override void Hide()
    {
        if( panel != null )
        {
            // The prefab is destroyed along with its parent panel. The cardRankUp field keeps a
            // destroyed object, which Unity's == treats as null in Show.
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

    public void LeaveCardRankUp(CardRankUpManager manager)
    {
        mainPageManager.PopPage();
    }

    public void EnterStoreBuyMoneyPage(CardRankUpManager manager)
    {
        // The card is read before DestroyImmediate removes the manager.
        currentRankupCard = cardRankUp.GetComponent<CardRankUpManager>().CardOnRankUp;
        DestroyImmediate(cardRankUp);
        cardRankUp = null;
        mainPageManager.PushPage("StoreMoneySelectPage");
    }

    public void EnterStoreBuyGoldPage(CardRankUpManager manager)
    {
        currentRankupCard = cardRankUp.GetComponent<CardRankUpManager>().CardOnRankUp;
        DestroyImmediate(cardRankUp);
        cardRankUp = null;
        mainPageManager.PushPage("StoreCoinSelectPage");
    }

    #endregion // Private Methods
}
