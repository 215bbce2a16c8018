/*
 * Shows the player's arena record for either the running or the previous PVP event, chosen by the
 * Arg that the top page must implement. Show looks up the event. With no event it opens a message
 * box that pops the page; otherwise it builds the contents: a title bar, record labels filled from
 * the event's score record, a full-screen tap area and the enter animation. A tap anywhere or the
 * return button plays the leave animation and pops the page 0.25 s later.
 */
using System;
using UnityEngine;
using Game;

public class ArenaInfoPage : UIPageManager.UIPage 
{
    /// <summary>
    /// Implemented by the page that opens this one; Show casts topPage to it to learn which week to
    /// show.
    /// </summary>
    public interface Arg
    {
        Type type { get; }
    }

    public enum Type
    {
        LastWeek,
        ThisWeek,
    }    

    //animation clip
    public AnimationClip[] animationClip;

    private UIPageManager manager;

    private GameObject panel;
    private GameObject contents;

    private WidgetsCollector widgetsCollector;			//collect all widgets
    
    public override string Name
	{
		get { return "ArenaInfoPage"; }
	}

	public override UIPanel PagePanel
	{
		get { return panel.GetComponent<UIPanel>(); }
	}

	/// <summary>
	/// topPage must implement Arg or the cast throws, and it is read even when panel already
	/// exists. A missing event shows the message box, and no contents are built.
	/// </summary>
	public override void Show(UIPageManager.UIPage topPage)
	{
		if (panel == null)
		{
			panel = NGUITools.AddChild(topPage.PagePanel.gameObject);
			panel.name = "ArenaInfoPage";
			panel.AddComponent<UIPanel>();
		}

        bool thisWeek = ((Arg)topPage).type == Type.ThisWeek;
        PVPEvent pvpEvent;

        if (thisWeek)
        {
            pvpEvent = GameApp.Instance.ActivityData.GetAvailablePVPEvent();
            if (pvpEvent == null)
            {
                ShowNoEventMsgBox();
            }
            else
            {
                CreatContents(pvpEvent, (int)StringDefine.ID.UIEventState, thisWeek);
            }
        }
        else
        {
            pvpEvent = GameApp.Instance.ActivityData.GetLastPVPEvent();
            if (pvpEvent == null)
            {
                ShowNoEventMsgBox();
            }
            else
            {
                CreatContents(pvpEvent, (int)StringDefine.ID.UIArenaHistory, thisWeek);
            }
        }
	}

    /// <summary>
    /// Destroys the panel at once and clears the references, so the next Show builds everything
    /// anew.
    /// </summary>
    public override void Hide()
    {
		GameObject.DestroyImmediate(panel);

        panel = null;
        contents = null;
        widgetsCollector = null;
    }

	public override void Initialize(UIPageManager manager)
	{
		this.manager = manager;
    }
    
    void OnAniTopBtnClicked(bool left)
    {
        if (left)
        {
            PopPage();
        }
    }

    void SetupAniTop(int title)
    {
        UIGeneralTopTitle uiGeneralTopTitle = UIGeneralTopTitle.ShowTopTitle(contents,
                                                                  CommonData.Instance.TranslatedString(title),
                                                                  CommonData.Instance.TranslatedString((int)StringDefine.ID.UIReturn),
                                                                  OnAniTopBtnClicked,
                                                                  null,
                                                                  null);

        GameObject Ani_Top = uiGeneralTopTitle.gameObject;
        Ani_Top.name = "Ani_Top";
    }

    /// <summary>
    /// Fills the labels from the event's score record. GetDesignationIdx takes score by ref and
    /// returns the designation index; through required it gives the score needed for the next
    /// designation, and a required of 0 marks the top designation.
    /// </summary>
    void SetupItem(PVPEvent pvpEvent, bool thisWeek)
    {
        var arena = Main.Instance.arena;

        // 擂台 & 历史数据
        /********************************************************************/
        GladiatorInfo gladiatorInfo = GameApp.Instance.SelfData.GetPVPScoreRecord(pvpEvent.m_EventID);

        int score = gladiatorInfo.Score;
        int required;
        int designationIdx = arena.GetDesignationIdx(ref score, out required);
        // 荣誉
        int honorValue = GameApp.Instance.SelfData.HonorValue;
        int maxHonorValue = CommonData.Instance.GameSettings.GetMaxHonorValue();
        // 荣衔
        bool hasMaxDesignation = (required == 0);
        /********************************************************************/

        // 擂台荣誉和荣衔
        (widgetsCollector.collects[0] as GameObject).GetComponent<UILabel>().text
            = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaRank), CommonData.Instance.TranslatedString(arena.GetDesignationUIContent(designationIdx)));

        // 战斗次数和胜利场数
        string formatStr = CommonData.Instance.TranslatedString((int)StringDefine.ID.ArenaContinuousStreak) + " " +
            CommonData.Instance.TranslatedString((int)StringDefine.ID.ArenaHistoryMaxWinning);
        (widgetsCollector.collects[1] as GameObject).GetComponent<UILabel>().text
            = string.Format(MainUIGeneral.FormatString(formatStr), gladiatorInfo.BattleCount, gladiatorInfo.Victory);

        // 排名
        if (gladiatorInfo.Rank == 0)
        {
            (widgetsCollector.collects[4] as GameObject).GetComponent<UILabel>().text = CommonData.Instance.TranslatedString((int)StringDefine.ID.UIArenaNoRank);
        }
        else
        {
            (widgetsCollector.collects[4] as GameObject).GetComponent<UILabel>().text
                = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaHistoryRank), gladiatorInfo.Rank);
        }

        // Only the running event shows the score, the gap to the next designation, honor and
        // progress. The gap is required minus score, with score as GetDesignationIdx left it, or
        // required itself (0) at the top. The slider is score / required, for example 30 / 100 =
        // 0.3, or full at the top, which also avoids dividing by zero. The score label uses
        // gladiatorInfo.Score, not the local copy.
        if (thisWeek)
        {
            // 擂台积分
            (widgetsCollector.collects[5] as GameObject).GetComponent<UILabel>().text
                = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaHistoryScore), gladiatorInfo.Score);

            // 下一级荣衔
            (widgetsCollector.collects[6] as GameObject).GetComponent<UILabel>().text
                = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaHistoryNextDesignation), hasMaxDesignation ? required : required - score);

            // 当前荣誉
            (widgetsCollector.collects[7] as GameObject).GetComponent<UILabel>().text
                = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaHistoryMyHonour), honorValue);

            // 最大荣誉
            (widgetsCollector.collects[8] as GameObject).GetComponent<UILabel>().text
                = string.Format(MainUIGeneral.FormatString((int)StringDefine.ID.ArenaHistoryMaxHonour), maxHonorValue);

            // 进度条
            (widgetsCollector.collects[9] as GameObject).GetComponent<UISlider>().sliderValue = hasMaxDesignation ? 1.0f : (float)score / (float)required;
        }
        else
        {
            //排名信息居中显示
            GameObject label = widgetsCollector.collects[10] as GameObject;
            // Moves label 10 to the midpoint between its own x and label 11's x, then hides label
            // 11; with x values of 100 and 300, label 10 goes to 200.
            GameObject label2 = widgetsCollector.collects[11] as GameObject;
            Vector3 localP = label.transform.localPosition;
            localP.x += label2.transform.localPosition.x;
            localP.x *= 0.5f;
            label.transform.localPosition = localP;
            label2.SetActive(false);
        }
    }

    /// <summary>
    /// The tap area is destroyed first, so further taps cannot reach it during the leave animation.
    /// </summary>
    void OnScreenBtnClicked(GameObject screenBtn)
    {
        GameObject.Destroy(screenBtn);
        PopPage();
    }

    /// <summary>
    /// A 1136 by 960 collider under contents turns a tap anywhere on the page into
    /// OnScreenBtnClicked.
    /// </summary>
    void SetupScreenButton()
    {
        GameObject collider = NGUITools.AddChild(contents);  
        BoxCollider bc = NGUITools.AddWidgetCollider(collider);
        bc.size = new Vector3(1136f, 960f, 1f);

        MainUIGeneral.AddUIButtonMessage(collider, this.gameObject, "OnScreenBtnClicked", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddCourseButton(collider, "ArenaInfoPage", "ScreenBtn");
        MainUIGeneral.AddDoubleClickPreventer(collider);
    }

    /// <summary>
    /// animationClip needs four clips: 0 and 1 for this week, 2 and 3 for last week.
    /// </summary>
    void SetupAnimations(bool thisWeek)
    {
        //   animations
        contents.AddComponent<Animation>();
        if (thisWeek)
        {
            contents.animation.AddClip(animationClip[0], "enter");
            contents.animation.AddClip(animationClip[1], "leave");
        }
        else
        {
            contents.animation.AddClip(animationClip[2], "enter");
            contents.animation.AddClip(animationClip[3], "leave");
        }
    }

    void _PopPage()
    {
        manager.PopPage();
    }

    /// <summary>
    /// Plays the leave animation and pops the page 0.25 s later through _PopPage.
    /// </summary>
    void PopPage()
    {
        PlayLeave("_PopPage");
    }

    void InvokeCallback(string callback)
    {
        if (!string.IsNullOrEmpty(callback))
            Invoke(callback, 0.25f);
    }
    void PlayEnter(string callback = "")
    {
        contents.animation.Play("enter");
        InvokeCallback(callback);
    }
    void PlayLeave(string callback = "")
    {
        contents.animation.Play("leave");
        InvokeCallback(callback);
    }

    /// <summary>
    /// Shown when no event exists. Contents were never built, so OK pops the page directly, without
    /// a leave animation.
    /// </summary>
    private void ShowNoEventMsgBox()
    {
        var info = new UIMessageBoxInfo
        {
            title = CommonData.Instance.TranslatedString(5000031),
            infomation = CommonData.Instance.TranslatedString((int)StringDefine.ID.Messagebox_NoEvent),
            okString = CommonData.Instance.TranslatedString(5000014),
        };
        UIMessageBox.Show(info, PagePanel, () => manager.PopPage());
    }

    /// <summary>
    /// contents and widgetsCollector must be set before the setup calls, which read them; the enter
    /// animation plays last, once its clips are added.
    /// </summary>
    private void CreatContents(PVPEvent pvpEvent, int title, bool thisWeek)
    {
        contents = NGUITools.AddChild(panel, Resources.Load("UILocal/Prefabs/ArenaInfoPageContents") as GameObject);

        widgetsCollector = contents.GetComponent<WidgetsCollector>();

        SetupAniTop(title);
        SetupItem(pvpEvent, thisWeek);
        SetupScreenButton();
        SetupAnimations(thisWeek);

        PlayEnter(string.Empty);
    }
}
