/*
 * Displays one entry of the store grid that StorePage builds. Setting Data fills the label from
 * the entry's text ID and decides whether the event widgets show. StorePage's MakeItem assigns
 * Data and reads Button to attach click handlers, and OnBtnClicked later reads Data back to choose
 * the target.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Game;

public class StorePageItem : MonoBehaviour 
{
    StorePage.ItemData itemData;
    [SerializeField] UILabel label;
    [SerializeField] UIImageButton button;

    //Used for Event Display
    [SerializeField] UILabel activityLabel;
    [SerializeField] UISprite activityBG;
    [SerializeField] UILabel activityTime;

    public UIImageButton Button
    {
        get { return button; }
        set { button = value; }
    }

    public StorePage.ItemData Data 
    { 
        get { return itemData; }
        set 
        { 
            itemData = value;
            // The label is set before the event check, so every entry gets its text whether or not
            // it carries an event.
            label.text = CommonData.Instance.TranslatedString(itemData.labelID);
            
            if(itemData.userData is Dictionary<string, object>)
            {
                Dictionary<string, object> datum = itemData.userData as Dictionary<string, object>;
                object eventData;
                // A dictionary without an eventData key leaves the event widgets as they were,
                // while a key holding null hides them.
                if (datum.TryGetValue("eventData", out eventData))
                {
                    if (eventData != null)
                    {
                        DisplayStoreActivity(true);
                        StoreEvent currEvent = eventData as StoreEvent;
                        // Dates are month/day without zero padding, so March 5 shows as 3/5.
                        string start = currEvent.startTime.ToString("M/d");
                        string end = currEvent.endTime.ToString("M/d");
                        activityLabel.text = MainUIGeneral.FormatString(5010001);
                        // For example, ratio 0.2 gives 20 and the two-section format yields
                        // "+20%", while -0.15 yields "-15%".
                        int ratioPercent = Convert.ToInt32(currEvent.ratio * 100);
                        string strRatio = string.Format("{0:+#;-#}%", ratioPercent);
                        // Discount events use text 5010006 and every other kind uses 5010007; the
                        // ratio and the date range in parentheses follow it.
                        int activityType = (currEvent.kind == StoreEvent.Kind.Discount ? 5010006 : 5010007);
                        activityTime.text = MainUIGeneral.FormatString(activityType) + strRatio + string.Format("({0}~{1})", start, end);
                    }
                    else 
                    {
                        DisplayStoreActivity(false);
                    }
                }
            }
            else
            {
                DisplayStoreActivity(false);
            }
        }
    }
	
	
    void Start() 
    {
	
	}

    void DisplayStoreActivity(bool show)
    {
        // Label, background and time are always toggled together.
        activityLabel.enabled = show;
        activityBG.enabled = show;
        activityTime.enabled = show;
    }

    void OnDestroy()
    {
        itemData = null;
        label = null;
        button = null;
        activityLabel = null;
        activityBG = null;
        activityTime = null;
    }
}
