/*
 * Shows the detail page for one card. Show only prepares a UIPanel child under the top page,
 * clears the leave callback and hides the bottom buttons. The caller then passes the card to
 * DisplayCardInfo, which picks a prefab by card type and wires the detail page's back, feed and
 * rank-up callbacks to this class. Back runs OnCardInfoPageLeave and then pops the page. Feed and
 * rank-up store the card in Main.CardForJump and go through UICardMenu.LeaveTo.
 */
using UnityEngine;

public class UICardInfoPage : UIPageManager.UIPage
{
    #region Private Variables

    /// <summary>
    /// Copied into the detail page by DisplayCardInfo, so changing it afterwards does not affect a
    /// page that is already shown.
    /// </summary>
    public bool enableCardEvent = false;    //enable card event or not
    private CardInfoPage _cardInfoPage;
    private Game.Card _infoCard;

    #endregion // Private Variables

    public delegate void CallBackDelegate();
    //callback use for record exit function
    public CallBackDelegate OnCardInfoPageLeave;

    private UIPageManager mainPageManager;
    private GameObject cardInfoPage;
    private GameObject panel;
    /// <summary>
    /// Hide restores the bottom buttons only while this is true. Show resets it to true, so
    /// SetBottomBtnState(false) must be called after Show.
    /// </summary>
    public bool bottomBtnState = true;

    #region UIPage

    public override string Name
    {
        get { return (typeof(UICardInfoPage).Name); }
    }

    public override UIPanel PagePanel
    {
        get { return panel.GetComponent<UIPanel>(); }
    }

    #endregion

    #region Initialization

    // Use this for initialization
    void Start()
    {
    }
    
    #endregion

        #region UIPage Functions

    public override void Show(UIPageManager.UIPage topPage)
    {
        if (cardInfoPage != null)
        {
            return;
        }

        // The panel is created once and reused until Hide destroys it.
        if( panel == null )
        {
			panel = NGUITools.AddChild( topPage.PagePanel.gameObject );
			panel.AddComponent<UIPanel>();
            panel.name = "CardInfoPagePanel";
		}

        bottomBtnState = true;
        // Any callback from a previous showing is dropped, so callers set OnCardInfoPageLeave
        // after Show.
        OnCardInfoPageLeave = null;
        Main.Instance.HideBottomButtons( true ); 
    }

    public override void Hide()
    {
        if (bottomBtnState)
        {
            Main.Instance.HideBottomButtons(false);
        }

        // Destroying the panel also removes the detail prefab, which is its child. CleanUp then
        // drops the stale reference.
        DestroyImmediate( panel );
        panel = null;
        CleanUp();
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Needs the panel that Show creates. Each call adds another detail prefab under that panel.
    /// </summary>
    public void DisplayCardInfo(Game.Card card)
    {
        _infoCard = card;
        // Cards of type GENERAL use the CardInfoPageGeneral prefab, and every other type uses
        // CardInfoPage.
        string prefabName = card.Info.Type == Define.CardType.GENERAL ? "UILocal/Prefabs/CardInfoPageGeneral" : "UILocal/Prefabs/CardInfoPage";
        GameObject prefabObj = Resources.Load(prefabName) as GameObject;
        cardInfoPage = NGUITools.AddChild(panel, prefabObj);
        _cardInfoPage = cardInfoPage.GetComponent<CardInfoPage>();
        _cardInfoPage.IsEnableCardEvent = enableCardEvent;
        _cardInfoPage.OnBackFunction = OnInfoPageBack;
        _cardInfoPage.OnRankUpBtnClick = OnRankupInfoActive;
        _cardInfoPage.OnFeedClick = OnFeedCardActive;
        _cardInfoPage.OnRankUpClick = OnRankupCardActive;
        _cardInfoPage.ShowCardInfoPage(_infoCard);
    }

    public void SetBottomBtnState(bool state)
    {
        bottomBtnState = state;
    }

    #endregion

    #region CardInfoPage Callback and Event

    private void OnInfoPageBack(UIPageAnimation uiPageAnimation)
    {
        if (null != OnCardInfoPageLeave)
        {
            OnCardInfoPageLeave();
        }
        OnPageLeave();
    }

    #endregion

    #region Private Methods

    private void FakeHiding()
    {
        DestroyImmediate(cardInfoPage);

        // Cleanup
        CleanUp();
    }

    private void CleanUp()
    {
        cardInfoPage = null;
    }

    private void OnPageLeave()
    {
        mainPageManager.PopPage();
    }

    public void OnRankupInfoActive(Game.Card card)
    {
        // The rank-up info page is pushed with its bottom-button state set to false, so its Hide
        // leaves the buttons hidden.
        UIRankUpInfoPage uipage = Main.Instance.PageManager.PushPage("UIRankUpInfoPage") as UIRankUpInfoPage;
        uipage.SetBottomBtnState(false);
        uipage.DisplayCardInfo(card);
    }

    public void OnFeedCardActive(Game.Card card)
    {
        Main.Instance.CardForJump = card;
        // UIFeedCardPage.Show later takes the card from CardForJump and clears it. LeaveTo pushes
        // that page from the freshly shown card menu.
        mainPageManager.PopPagesTo(0);
        UICardMenu card_sys = mainPageManager.PushPage("UICardMenu") as UICardMenu;
        card_sys.LeaveTo("UIFeedCardPage");
    }

    public void OnRankupCardActive(Game.Card card)
    {
        Main.Instance.CardForJump = card;
        mainPageManager.PopPagesTo( 0 );
        UICardMenu card_sys = mainPageManager.PushPage("UICardMenu") as UICardMenu;
        card_sys.LeaveTo("UICardRankUp");
    }

    #endregion
}
