/*
 * Shows an animated arrow on a button after a short delay. Initialize must run first: it stores
 * the panel and creates the markObjs list, which ClearOldMark, ShowMark and IsEmptyMark all read.
 * DisplayTrainingMark saves the type and button, destroys earlier arrows and schedules ShowContent
 * with Invoke. ShowContent creates a contents child under the panel if there is none, then
 * ShowMark instantiates the prefab under the button, moves it vertically and starts a ping-pong
 * tween. NonDisplay cancels a pending ShowContent and destroys contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingMarkManager : MonoBehaviour
{
    #region Enumerations

    public enum MarkTpye
    {
        NonDisplay = 0,
        Down,
        Top,
        Num
    }

    #endregion // Enumerations

    #region Constant or Readonly

    /// <summary>
    /// Resources path that ShowMark loads each time it creates an arrow.
    /// </summary>
    [SerializeField]
    private string defaultMarkPrefab = "UILocal/Prefabs/TrainingMark";

    #endregion // Constant or Readonly

    #region Public and Protected Variables

    public string DefaultMarkPrefab
    {
        get { return defaultMarkPrefab; }
        set { defaultMarkPrefab = value; }
    }

    #endregion // Public and Protected Variables

    #region Private Variables

    /// <summary>
    /// Seconds between DisplayTrainingMark and ShowContent. It is read when Invoke is called, so
    /// changing it later does not alter a call that is already scheduled.
    /// </summary>
    float m_fDelayTime = 0.5f;

    UnityEngine.GameObject panel; // 所在畫面的Panel
    UnityEngine.GameObject contents;  // 提示箭頭的物件
    List<UnityEngine.GameObject> markObjs;
    /// <summary>
    /// markType and button keep DisplayTrainingMark's arguments for ShowContent, because an Invoke
    /// by name passes no parameters.
    /// </summary>
    MarkTpye markType;
    UnityEngine.GameObject button;

    /// <summary>
    /// 是否是在戰鬥場景
    /// </summary>
    private bool _inFightScene = false;

    #endregion // Private Variables

    #region MonoBehaviour Methods

    void Start()
    {
    }

    #endregion // MonoBehaviour Methods

    #region Public and Protected Methods

    /// <summary>
    /// Must be called before DisplayTrainingMark, ClearOldMark or IsEmptyMark, which all use the
    /// markObjs list created here.
    /// </summary>
    public void Initialize(UnityEngine.GameObject panel, bool inFightScene = false)
    {
        this.panel = panel;
        markObjs = new List<UnityEngine.GameObject>();
        _inFightScene = inFightScene;
    }

    public float DelayTime
    {
	    get { return m_fDelayTime; }
	    set { m_fDelayTime = value; }
    }

    /// <summary>
    /// NonDisplay cancels an arrow still waiting for its delay and removes the contents object;
    /// arrows already in markObjs stay until ClearOldMark runs.
    /// </summary>
    public void DisplayTrainingMark(MarkTpye type, UnityEngine.GameObject markBtn)
    {
        // 關閉的情況
        if (MarkTpye.NonDisplay == type)
        {
            // The string has to match the method name exactly, or the pending call still fires.
            CancelInvoke("ShowContent");
            if (contents != null)
            {
                FakeHiding();
            }
            return;
        }

        // 存起使用的變數
        markType = type;
        button = markBtn;

        // 清除舊的
        ClearOldMark();

        // ClearOldMark, called just above, cancels every pending Invoke. If DisplayTrainingMark is
        // called several times within the delay, only the last button gets an arrow.
        Invoke("ShowContent", DelayTime);
    }

    void ShowContent()
    {
        if (contents == null)
        {
            SetupUIWidget();
        }
        ShowMark(markType, button);
    }

    void SetupUIWidget()
    {
        // Only the contents object is parented to the panel. Arrows are made children of the
        // button.
        contents = NGUITools.AddChild(panel);
        contents.name = "TrainingMarkContents";

        // reset position
        contents.transform.localPosition = Vector3.zero;
    }

    void ShowMark(MarkTpye type, UnityEngine.GameObject markBtn)
    {
        // With a null button nothing is created and markObjs is left as it is.
        if (null == markBtn)
        {
            return;
        }

        float offset = 30.0f;
        // The distance is half the button's widget-bounds height minus 30. Example: a button 100
        // high gives 50 - 30 = 20 upward. For Down this becomes -20, and the arrow is also rotated
        // 180 degrees.
        float distance = NGUIMath.CalculateRelativeWidgetBounds(markBtn.transform).size.y / 2 - offset;

        GameObject markObj = null;

        // 創建箭頭物件
        markObj = NGUITools.AddChild(markBtn, Resources.Load(defaultMarkPrefab) as GameObject);
        // 加上UIPanel，它才會被算到誰的Depth
        markObj.AddComponent<UIPanel>();

        // 位置移到按鈕上
        markObj.transform.position = markBtn.transform.position;

        // 設定方向
        // 往下
        if (MarkTpye.Down == type)
        {
            markObj.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
            distance *= -1.0f;
        }

        // 設置它的高度
        if (_inFightScene)
        {
            // In the fight scene the arrow moves in local y and its local z is fixed at -10.
            Vector3 newPos = markObj.transform.localPosition;
            newPos.y += distance;
            newPos.z = -10;
            markObj.transform.localPosition = newPos;
        }
        else
        {
            // Outside the fight scene the arrow moves in local y, then its world z is set to the
            // panel's world z.
            Vector3 newPos = markObj.transform.localPosition;
            newPos.y += distance;
            markObj.transform.localPosition = newPos;

            newPos = markObj.transform.position;
            newPos.z = panel.transform.position.z;
            markObj.transform.position = newPos;
        }

        SetupMarkAnimation(markObj);
        markObjs.Add(markObj);
    }

    void SetupMarkAnimation(GameObject mark)
    {
        // The tween animates the prefab's first child, not the root that ShowMark positioned.
        GameObject arrow = mark.transform.GetChild(0).gameObject;
        if (null == arrow)
        {
            return;
        }
        // 記下目前的位置，動畫只往上移動一點
        Vector3 currPos = arrow.transform.localPosition;
        // Example: a child at local y 0 moves between 0 and 30. For a Down arrow the 180-degree
        // parent rotation makes this travel point downward on screen.
        float offset = 30.0f;
        Vector3 movePos = currPos;
        movePos.y += offset;

        // 它的方向本來就有朝上或是下，所以說直接往上移動就可以了
        TweenPosition tweenPosition = arrow.GetComponent<TweenPosition>();
        if (null != tweenPosition)
        {
            // Removes any tween already on the prefab child so that only the from and to values
            // set below apply.
            Destroy(tweenPosition);
        }

        tweenPosition = arrow.AddComponent<TweenPosition>();
        tweenPosition.style = UITweener.Style.PingPong;
        tweenPosition.from = currPos;
        tweenPosition.to = movePos;
        tweenPosition.duration = 0.5f;
        // Reset followed by Play(true) starts the ping-pong from currPos, taking 0.5 seconds each
        // way.
        tweenPosition.Reset();
        tweenPosition.Play(true);
    }

    public void ClearOldMark()
    {
        // CancelInvoke with no argument cancels every pending Invoke on this component, including
        // a scheduled ShowContent.
        CancelInvoke();
        for (int i = 0; i < markObjs.Count; ++i)
        {
            Destroy(markObjs[i]);
        }

        markObjs.Clear();
    }
    #endregion // Public and Protected Methods

    #region Private Methods

    private void FakeHiding()
    {
        // Destroy takes effect later, but CleanUp nulls the reference immediately, so the next
        // ShowContent builds a fresh contents object.
        GameObject.Destroy(contents);

        CleanUp();
    }
    
    private void CleanUp()
    {
        contents = null;
    }

    #endregion // Private Methods

    #region Properties

    public bool IsEmptyMark
    {
	    get 
        {
            // True after Initialize and after ClearOldMark, and false once ShowMark has added an
            // arrow.
            return 0 == markObjs.Count;
	    }
    }

    #endregion
}
