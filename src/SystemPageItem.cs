/*
 * Shows one SystemPage menu entry. SystemPage.MakeItem assigns Data and uses Button to hook up the
 * click, and SystemPage.OnBtnClicked reads Data back from the button's parent to run the entry's
 * callback.
 */
using UnityEngine;

public class SystemPageItem : MonoBehaviour {
    //====================== Members ======================
    private SystemPage.ItemData itemData;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private UIImageButton button;

    //====================== Properties ======================
    public UIImageButton Button {
        get { return this.button; }
        set { this.button = value; }
    }

    public SystemPage.ItemData Data {
        get { return this.itemData; }
        set
        {
            this.itemData = value;
            // The label is refreshed on each assignment by looking up labelID, so assigning null
            // throws here.
            this.label.text = CommonData.Instance.TranslatedString(itemData.labelID);
        }
    }
	// Use this for initialization
	void Start () {
	
	}

    //====================== Private stuff ======================
    void OnDestroy() {
        this.itemData = null;
        this.label = null;
        this.button = null;
    }
}
