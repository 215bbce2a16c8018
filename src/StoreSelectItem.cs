/*
 * Fills one contact row from its ContactInfo in one of four layouts: a battle pick showing level
 * and a value of 0, 10 or 5, a friend pick showing time since last seen, a pending friend request,
 * or a friend check with the main button disabled. ContactInfo must be set before any layout
 * method runs, since each reads it. The layout methods change only labels and button states.
 */
using Game;
using UnityEngine;

public class StoreSelectItem : MonoBehaviour 
{
    [SerializeField] CardButton headIconPrefab;
    [SerializeField] UnityEngine.Vector3 headIconPosition = Vector3.zero;

    [SerializeField] UILabel labelTitle;
    [SerializeField] UILabel labelTopRight;
    [SerializeField] UILabel labelBottomLeft;

    [SerializeField] UIImageButton button;
    [SerializeField] UIImageButton acceptButton;
    [SerializeField] UIImageButton declineButton;

	/// <summary>
	/// Format text IDs for days, hours and minutes, indexed in that order by MakeFriendSelect.
	/// </summary>
	private static int[] timeFormat = {5000821, 5000822, 5000823};

    private ContactInfo contactInfo = null;

    public ContactInfo ContactInfo 
    { 
        get { return contactInfo; }
        set { contactInfo = value; }
    }

    public bool IsFriend
    {
        // Reads through ContactInfo, so it throws if no ContactInfo has been set.
        get { return ContactInfo.IsFriend; }
    }

    void MakeBattleSelect()
    {
        labelTopRight.text = CommonData.Instance.TranslatedString(5000322) + contactInfo.Level.ToString();
		if (IsFriend) {
            // [ffff00] and [-] are NGUI color markup: friends show yellow with 10 and others white
            // with 5, and either shows 0 once IsValueGotToday is true.
            labelBottomLeft.text = "[ffff00]" + CommonData.Instance.TranslatedString(5000323) + "[-] " + string.Format(MainUIGeneral.FormatString(5000325), contactInfo.IsValueGotToday ? "0" : "10");
		} else {
            labelBottomLeft.text = "[ffffff]" + CommonData.Instance.TranslatedString(5000324) + "[-] " + string.Format(MainUIGeneral.FormatString(5000325), contactInfo.IsValueGotToday ? "0" : "5");
		}

        // Only the main button stays; accept and decline are hidden.
        acceptButton.gameObject.SetActive(false);
        declineButton.gameObject.SetActive(false);
    }
    void MakeFriendSelect()
    {
        labelTopRight.text = CommonData.Instance.TranslatedString(5000322) + contactInfo.Level.ToString();
        // The thresholds treat the difference as seconds, and integer division truncates. For
        // example, 90000 is over 86400 and shows 1 with the day format, exactly 86400 falls to
        // hours as 24, 3600 falls to minutes as 60, and under 60 shows 0.
        long t = ServerTime.TimeStamp - contactInfo.LastAliveTime;
        if (t > 86400) 
        {
            t /= 86400;
			labelBottomLeft.text = string.Format(MainUIGeneral.FormatString(timeFormat[0]), t);
        } 
        else if (t > 3600) 
        {
            t /= 3600;
			labelBottomLeft.text = string.Format(MainUIGeneral.FormatString(timeFormat[1]), t);
        } 
        else 
        {
            t /= 60;
			labelBottomLeft.text = string.Format(MainUIGeneral.FormatString(timeFormat[2]), t);
        }

        acceptButton.gameObject.SetActive(false);
        declineButton.gameObject.SetActive(false);
    }
    void MakeFriendRequest()
    {
        labelBottomLeft.text = CommonData.Instance.TranslatedString(5000931);
        // Moves the label to x = -78, keeping its y, at z = -1; accept and decline are left as
        // they are.
        labelBottomLeft.transform.localPosition = new Vector3(-78, labelBottomLeft.transform.localPosition.y, -1);

        labelTopRight.text = string.Empty;

        button.isEnabled = false;
    }
    void MakeFriendCheck()
    {
        // Same text as a friend pick, but the main button is disabled.
        MakeFriendSelect();

        button.isEnabled = false;
    }
	
	void Start() 
    {
	
	}

    void OnDestroy()
    {
        headIconPrefab = null;

        labelTitle = null;
        labelTopRight = null;
        labelBottomLeft = null;
        button = null;
        acceptButton = null;
        declineButton = null;

        contactInfo = null;
    }
}
