/*
 * Shows a modal report from a prefab with the given description and information, plus one OK
 * button that can also be triggered by Escape. Show fills the text and plays the opening
 * animation. CloseWindow advances the course step, plays the closing animation and destroys the
 * dialog half a second later.
 */
using Game;
using UnityEngine;

public class BattleReportDialog : MonoBehaviour
{
    public UILabel description;
    public UILabel information;
    public UILabel buttonLabel;
    public GameObject button;
    public GameObject window;
    public UILabel titleLable;

    // Return an instance of this object.
    public static BattleReportDialog Show(GameObject parent, string description, string information)
    {
        BattleReportDialog ret = NGUITools.AddChild(parent,
            Resources.Load("UILocal/Prefabs/BattleReportDialogPanel") as GameObject)
            .GetComponent<BattleReportDialog>(); 

        // The z offset of -50 puts the dialog in front of the parent's other children.
        ret.transform.localPosition = new Vector3(0f, 0f, -50f);
        ret.description.text = description;
        ret.information.text = information;

        // Panel Buttons
        ret.buttonLabel.text = CommonData.Instance.TranslatedString(5000014);
        MainUIGeneral.AddCourseButton(ret.button, "battlereportdialog", "ok");
        MainUIGeneral.AddUIButtonMessage(ret.button, ret.gameObject, "CloseWindow", UIButtonMessage.Trigger.OnClick);
        MainUIGeneral.AddUIButtonSoundPlayer(ret.button, MainUIGeneral.SoundAgree);
        MainUIGeneral.AddDoubleClickPreventer(ret.button);

        // Esc key event.
        KeyBindButton key = ret.button.AddComponent<KeyBindButton>();
        key.Initialize(ret.gameObject, KeyCode.Escape);

        ret.window.GetComponent<Animation>().Play("SortButtonPage_in");
        return ret;
    }

    private void Start()
    {
        // The prefab may lack a title label, so it is set only when one is assigned.
        if( null!=titleLable )
            titleLable.text = CommonData.Instance.TranslatedString(5000331);
    }

    private void CloseWindow()
    {
        CourseManager.Instance.NextStep(button.GetComponent<CourseButton>());

        window.GetComponent<Animation>().Play("SortButtonPage_out");
        // The 0.5 s delay leaves time for the closing animation before the object is removed.
        Destroy(gameObject, 0.5f);
    }

    private void OnDestroy()
    {
        this.information = this.description = this.buttonLabel = null;
        this.window = null;
    }
}
