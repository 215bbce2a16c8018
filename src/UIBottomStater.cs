/*
 * A label-and-background badge created from a prefab and registered with StaterManager under a
 * type. The manager can find it with CheckState and set its text with SetValue. Registration
 * happens in initialize and is removed in OnDestroy.
 */
using UnityEngine;

public class UIBottomStater : MonoBehaviour, StaterManager.StaterComponent
{
    #region Naming Public and Protected Variables

    public StaterManager.Type StaterType { get { return type; } }

    #endregion

    #region Private Variables

    StaterManager.Type type;

    public UILabel label;
    public UISprite background;

    #endregion

    #region Initialize

    // Use this for initialization
    void Start()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Instantiates the prefab under the parent, places it, then sets its type and registers it, so
    /// the returned badge is ready for SetValue.
    /// </summary>
    public static UIBottomStater Show(GameObject parent, Vector3 localPostion, StaterManager.Type type)
    {
        GameObject prefabObj = Resources.Load("UILocal/Prefabs/BottomStater") as GameObject;
        UIBottomStater item = NGUITools.AddChild(parent, prefabObj).GetComponent<UIBottomStater>();
        item.transform.localPosition = localPostion;
        item.initialize(type);

        return item;        
    }

    public void initialize(StaterManager.Type type)
    {
        this.type = type;
        Register();
    }

    private void Register()
    {
        // Register is only called from initialize. If StaterManager does not exist at that moment,
        // the badge stays unregistered.
        if (StaterManager.Instance != null)
        {
            StaterManager.Instance.RegisterComponents(this);
        }
    }

    public bool CheckState(StaterManager.Type type)
    {
        return this.type == type;
    }

    public void SetValue(string value)
    {
        // An empty string hides both the label and the background. Any other value, including
        // null, shows them.
        if (value != string.Empty)
        {
            label.enabled = true;
            background.enabled = true;
        }
        else
        {
            label.enabled = false;
            background.enabled = false;
        }

        label.text = value;
    }

    #endregion

    #region OnDestroy

    void OnDestroy()
    {
        // Unregisters from the manager before the widget references are cleared.
        if (StaterManager.Instance != null)
        {
            StaterManager.Instance.RemoveComponents(this);
        }

        label = null;
        background = null;

        MRelease.ClearAllObjectPoint(this);
    }

    #endregion
}
