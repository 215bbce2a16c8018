/*
 * Shows a training tip dialog with a title, typed-out text and a teacher icon over a given panel.
 * A full-screen click advances the course, but only after the text has finished typing. Awake
 * reads the icon name, Initialize starts loading that icon, and DisplayTrainingAVG waits in a
 * coroutine until the load ends, whether it succeeds or fails. The first visible request builds
 * the widgets under the panel, and a NonDisplay request destroys them so the next request builds
 * them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingAVGManager : MonoBehaviour
{
    private bool _assetLoadOK = false;

    private string _tracherName = string.Empty;
    public UIPanel Panel
    { 
        // Valid only after Initialize has stored panel.
        get { return panel.GetComponent<UIPanel>(); }
    }

    public enum AVGType
    {
        NonDisplay,
        Down,
        Top,

        /// <summary>
        /// Num marks the count of real values; ShowAVG uses each value's integer as an index into
        /// its position list.
        /// </summary>
        Num
    }

    /// <summary>
    /// The dialog prefab's WidgetsCollector must hold the title, content and icon objects at
    /// indices 0, 1 and 2.
    /// </summary>
    private UILabel AVGTitle
    {
        get { return ((avgDialog.GetComponent<WidgetsCollector>().collects[0]) as GameObject).GetComponent<UILabel>(); }
    }

    private UILabel AVGContent
    {
        get { return ((avgDialog.GetComponent<WidgetsCollector>().collects[1]) as GameObject).GetComponent<UILabel>(); }
    }

    private UITexture AVGIcon
    {
        get { return ((avgDialog.GetComponent<WidgetsCollector>().collects[2]) as GameObject).GetComponent<UITexture>(); }
    }

    GameObject panel;
    GameObject contents;
    GameObject avgDialog;
    GameObject screenBtn;
    /// <summary>
    /// False while the tip is typing, so screen clicks are ignored until OnTypewriterDone sets it.
    /// </summary>
    bool contentDisplayed = false;
    ABAssetModel assetModel;

    public bool ContentDisplayed
    {
        get { return contentDisplayed; }
    }

	// Use this for initialization
	void Awake ()
    {
        // The icon name is fixed here, so Initialize must run after Awake to load the right asset.
        _tracherName = CommonData.Instance.GameSettings.GetTrainingTeacherIconName(Game.GameApp.Instance.PlayerTrainingDataKey);
	}

    void Start()
    {
    }

    
    /// <summary>
    /// 初始化控件
    /// </summary>
    /// <param name="panel"></param>
    public void Initialize(GameObject panel)
    {
        this.panel = panel;

        // Resetting the flag makes later display requests wait for this new load.
        _assetLoadOK = false;
        var listener = new ABAssetModel.Listener()
        {
            onLoadError = _LoadIconAssetErroe,
            onLoadComplete = _LoadIconAssetComplete
        };

        var path = "Texture/Icon/";

        var assetList = new List<string>();
        assetList.Add(path + _tracherName);
        assetModel = new ABAssetModel();
        assetModel.InceptTask(assetList, listener);    
    }

    public void DisplayTrainingAVG(AVGType type, int tipID)
    {
        StartCoroutine(WaitDisplay(type, tipID));
    }

    IEnumerator WaitDisplay(AVGType type, int tipID)
    {
        // Display waits until the icon asset has loaded, or has failed to load: then the dialog
        // shows without the icon.
        while (_assetLoadOK == false)
        {
            yield return null;
        }

        if (type == AVGType.NonDisplay)
        {
            if (contents != null)
            {
                FakeHiding();
            }
        }
        else
        {
            if (contents == null)
            {
                SetupUIWidget();
            }

            ShowAVG(type, tipID);
        }
    }

    void SetupUIWidget()
    {
        contents = NGUITools.AddChild(panel);
        contents.name = "TrainingAVGContents";
        contents.transform.localPosition = Vector3.zero;

        avgDialog = NGUITools.AddChild(contents, Resources.Load("UILocal/Prefabs/AVGDialog") as GameObject);
        
        screenBtn = NGUITools.AddChild(contents);
        BoxCollider bc = NGUITools.AddWidgetCollider(screenBtn);
        // A 1136 by 768 collider covers the screen so a click anywhere reaches OnScreenBtnClick.
        bc.size = new Vector3(1136, 768, 1);
        MainUIGeneral.AddCourseButton(screenBtn, "TrainingAVG", "Screen");

        MainUIGeneral.AddUIButtonMessage(screenBtn, gameObject, "OnScreenBtnClick", UIButtonMessage.Trigger.OnClick);
    }

    void ShowAVG(AVGType type, int tipID)
    {
        AVGTitle.text = CommonData.Instance.TranslatedString(6002032);

        TypewriterEffectEx tex = AVGContent.gameObject.GetComponent<TypewriterEffectEx>();
        if (tex != null)
        {
            // Replacing the typewriter component restarts typing for the new tip instead of
            // continuing the old one.
            GameObject.Destroy(tex);
        }
        tex = AVGContent.gameObject.AddComponent<TypewriterEffectEx>();
        tex.eventListener = gameObject;
        tex.FinalText = MainUIGeneral.FormatString(tipID);

        // The wait loop in WaitDisplay has ended before this point, so loading has finished,
        // successfully or not.
        AVGIcon.mainTexture = assetModel.GetAsset(_tracherName) as Texture; 

        List<Vector3> heightList = new List<Vector3>();
        heightList.Add(Vector3.zero);
        heightList.Add(new Vector3(0, -237f));
        heightList.Add(new Vector3(0, 237f));

        // For example, Top is 2, so the dialog moves to y 237, and Down is 1, so it moves to y
        // -237.
        avgDialog.transform.localPosition = heightList[(int)type];
        // Each new tip blocks clicks again until its text has finished typing.
        contentDisplayed = false;
    }

    void _LoadIconAssetErroe(int index, string error)
    {
        Debug.LogWarning("Icon Asset" + _tracherName + "Load error : " + error);
        _assetLoadOK = true;
    }

    void _LoadIconAssetComplete(int index)
    {
        _assetLoadOK = true;
    }

    void FakeHiding()
    {
        // Destroying contents also removes the dialog and screen button, and CleanUp clears the
        // reference so the next display rebuilds them.
        GameObject.Destroy(contents);
        CleanUp();
    }

    void CleanUp()
    {
        contents = null;
    }

    void OnScreenBtnClick(GameObject go)
    {
        if (contentDisplayed)
        {
            CourseManager.Instance.NextStep(go.GetComponent<CourseButton>());
        }
    }

    void OnTypewriterDone()
    {
        // The typewriter is given this object as its eventListener, and this method unlocks the
        // screen click.
        contentDisplayed = true;
    }
}
