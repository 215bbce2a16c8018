/*
 * Wraps the group-editing prefab. Show chooses the group to edit: when the top page is an
 * ArenaGroupPage it uses group 5 and marks the manager as arena. Otherwise it uses
 * SelfData.CurrentGroupID, which UICardMenu sets before pushing this page. The prefab's finish
 * callback pops the page.
 */
using UnityEngine;

public class UIEditGroup : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject editGroup;
    private int _currentGroup = 0;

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
        get { return (typeof(UIEditGroup).Name); }
    }

    public override UIPanel PagePanel
    {
        get { return editGroup.GetComponent<UIPanel>(); }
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
        if (editGroup != null)
        {
            return;
        }

        // arena edit page
        bool arena = topPage as ArenaGroupPage == null ? false : true;
        // Example: pushed from the card menu with CurrentGroupID 2, this edits group 2 with arena
        // false. Pushed over an ArenaGroupPage, it edits group 5 with arena true.
        CurrentGroup = arena ? 5 : Game.GameApp.Instance.SelfData.CurrentGroupID;

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/EditGroupManager") as GameObject;
        editGroup = NGUITools.AddChild(topPage.PagePanel.gameObject, prefabObj);
        EditGroupManager manager = editGroup.GetComponent<EditGroupManager>();
        manager.CurrentGroup = CurrentGroup;
        // The page is popped only after the prefab reports that its leave has finished.
        manager.OnEditGroupLeaveFinish = ShowTopPage;
        manager.arena = arena;
        return;
    }

    public override void Hide()
    {
        if (editGroup != null)
        {
            DestroyImmediate(editGroup);
            // Nulling the field lets the next Show rebuild the prefab.
            editGroup = null;
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    #endregion // UIPage Method

    #region Private Methods

    private void ShowTopPage()
    {
        mainPageManager.PopPage();
    }
    #endregion // Private Methods
}
