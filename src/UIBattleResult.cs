/*
 * Shows the battle result prefab over the current page and handles where the player goes on
 * leaving it. Show reads the finished game instance from the cross-scene object table to record
 * the level and group IDs, disables the bottom buttons and routes the prefab's leave callback to
 * OnPageLeave. OnPageLeave pops this page, re-enables the buttons, chooses between the battle page
 * and the intro page, opens dialogs based on the recorded group and the BattleGroupNewClear flag,
 * then clears the flag.
 */
using UnityEngine;
using Game;

public class UIBattleResult : UIPageManager.UIPage
{
    #region Private Variables

    private UIPageManager mainPageManager;
    private GameObject battleResult;
    /// <summary>
    /// -1 means no level is known. If Show finds no game instance, the IDs from the previous result
    /// remain.
    /// </summary>
    private int resultGroupID = -1;
    private int resultLevelID = -1;
    /// <summary>
    /// Compared with resultGroupID in OnPageLeave to decide whether to open the bind-account
    /// dialog.
    /// </summary>
    private int eventGroupID = 1003;

    #endregion // Private Variables

    #region UIPage Functions

    public override string Name
    {
        get { return (typeof(UIBattleResult).Name); }
    }

    public override UIPanel PagePanel
    {
        get { return battleResult.GetComponent<UIPanel>(); }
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
        // Hide destroys the prefab without nulling the field. Unity's overloaded == treats a
        // destroyed object as null, so a later Show still rebuilds it.
        if (battleResult != null)
        {
            return;
        }
        Game.Instance gameInstance = (Game.Instance)CrossSceneDataModel.Instance.objectTable["BattleInstance"] ;
        if (null != gameInstance)
        {
            Game.LevelInfo levelInfo = CommonData.Instance.LevelTable.FindLevelInfo(gameInstance.m_InfoID);
            // A level that is missing from LevelTable gives group -1, which matches neither group
            // check in OnPageLeave.
            resultGroupID = null != levelInfo ? levelInfo.LevelGroupID : -1;
            resultLevelID = gameInstance.m_InfoID;
        }

        Main.Instance.DisabelBottomButton(true);        

        GameObject prefabObj = Resources.Load("UILocal/Prefabs/BattleResultManager") as GameObject;
        battleResult = NGUITools.AddChild(topPage.PagePanel.gameObject, prefabObj);

        // 設置它的OnPageLeaveFunction
        battleResult.GetComponent<BattleResultManager>().OnPageLeaveFunction = OnPageLeave;
        return;        
    }

    public override void Hide()
    {
        if (battleResult != null)
        {
            DestroyImmediate(battleResult);
        }
    }

    public override void Initialize(UIPageManager manager)
    {
        mainPageManager = manager;
    }

    /// <summary>
    /// Reads an int flag: missing or 0 gives false, and any other value gives true. The setter only
    /// handles false, by removing the key; setting true does nothing.
    /// </summary>
    public bool BattleGroupNewClear
    {
        get
        {
            if (CrossSceneDataModel.Instance.intTable.ContainsKey("BattleGroupNewClear"))
            {
                return CrossSceneDataModel.Instance.intTable["BattleGroupNewClear"] == 0 ? false : true;
            }

            return false;
        }
        set
        {
            if (value == false)
            {
                CrossSceneDataModel.Instance.intTable.Remove("BattleGroupNewClear");
            }
        }
    }
    #endregion // UIPage Method

    #region BattleResultManager Callback

    private void OnPageLeave()
    {
        mainPageManager.PopPage();
        Main.Instance.DisabelBottomButton(false);
        
        //完成新手任務則開啟綁定帳號dialog
        if (!GameApp.Instance.ActivityData.BulletinsDirty || (CourseManager.Instance != null && CourseManager.Instance.TrainingEnable))
        {
            mainPageManager.PushPage("BattlePage");
            if (BattleGroupNewClear && eventGroupID == resultGroupID)
            {
                Main.Instance.ShowBindAccountDialog();
            }
            if (BattleGroupNewClear && Main.Instance.FacebookPageGroupID == resultGroupID)
            {
                Main.Instance.ShowFacebookPageDialog();
                // Stores 1 under the FacebookLogin key in PlayerPrefs after the dialog is
                // requested.
                PlayerPrefs.SetInt("FacebookLogin", 1);
            }
        }
        else
        {
            Main.Instance.IntroPage();
        }

        // Cleared after both checks, so these dialogs open once per new clear.
        BattleGroupNewClear = false;
    }

    #endregion
}
