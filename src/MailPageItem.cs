/*
 * Fills one mail list item. Assigning MailItem builds the item's card button and label references
 * once, then writes the sender, title, elapsed time and a new marker from the mail. Sender and
 * title are cut to one line of the label's font and end in three dots when text was dropped. The
 * time shows whole days, else hours, else minutes since SendTime, each through its own format
 * string. The new marker shows and pulses while the attachment has not been taken.
 */
using UnityEngine;

public class MailPageItem : MonoBehaviour
{
	string takeBtnStr = CommonData.Instance.TranslatedString(5000802);
	
	Game.Mail _mailItem;
	CardButton _cardBtn;

	public delegate void ItemBtnCallBack();
	
	UILabel _nameLabel;
	UILabel _infoLabel;
	UILabel _timeLabel;
	
	UILabel _takeBtnLabel;
	
	UISprite _newLabel;

	public GameObject cardBtnPref;
	public GameObject cardBtnPos;
	public GameObject itemName;
	public GameObject info;
	public GameObject time;
	public GameObject takeBtn;
	public GameObject newLabel;
	
	public ItemBtnCallBack OnButtonClick;
	
	#region Properties
	/// <summary>
	/// The setter builds the UI first so the labels exist before SetMailInfomation runs; a null
	/// mail leaves the previous texts as they were.
	/// </summary>
	public Game.Mail MailItem
	{
		get
		{
			return _mailItem;
		}
		set
		{
			_mailItem = value;
			SetUpUIComponent();
			
			if (_mailItem != null)
			{
				SetMailInfomation(_mailItem);
			}
		}
	}
	
	public CardButton CardBtn
	{
		get
		{
			return _cardBtn;
		}
	}
	#endregion

	#region String Section
	/// <summary>
	/// Widths in label units, divided by the label's x scale before wrapping.
	/// </summary>
	int TitleStrLen
	{
		get
		{
			return 160;
		}
	}
	
	int InfoStrLen
	{
		get
		{
			return 195;
		}
	}
	
	/// <summary>
	/// Translated format IDs for days, hours and minutes, used by index 0 to 2 in
	/// SetMailInfomation.
	/// </summary>
	static int[] timeFormationString = new int[]{
		5000816,
		5000817,
		5000818
	};
	#endregion
	
	void Start()
	{
	}
	
	/// <summary>
	/// Guards SetUpUIComponent so the card button is added once per item, however often MailItem is
	/// set.
	/// </summary>
	bool isUISetup = false;
	
	// Make all the components of the UI.
	void SetUpUIComponent()
	{
		if (isUISetup)
		{
			return;
		}
		isUISetup = true;
		
		// The card takes cardBtnPos's local position with z forced to -1.
		_cardBtn = NGUITools.AddChild(gameObject, cardBtnPref).GetComponent<CardButton>();
		Vector3 cardPos = cardBtnPos.transform.localPosition;
		cardPos.z = -1f;
		_cardBtn.transform.localPosition = cardPos;
		
		_nameLabel = itemName.GetComponent<UILabel>();
		_infoLabel = info.GetComponent<UILabel>();
		_timeLabel = time.GetComponent<UILabel>();
		
		_takeBtnLabel = takeBtn.GetComponentInChildren<UILabel>();
		
		_newLabel = newLabel.GetComponent<UISprite>();
		
		ShowStringContent();
	}
	
	void ShowStringContent()
	{
		if(_takeBtnLabel != null)
		{
			_takeBtnLabel.text = takeBtnStr;
		}
	}
	
	void SetMailInfomation(Game.Mail mail)
	{
		// Set title.
		string resultStr = string.Empty;
		Vector2 scale = _nameLabel.cachedTransform.localScale;
		// WrapText with one line at most keeps what fits in the width. When the result is shorter
		// than the sender, text was cut and three dots are appended.
		_nameLabel.font.WrapText(mail.Sender, out resultStr,
		                               TitleStrLen / scale.x,
		                               _nameLabel.lineHeight / scale.y,
		                               1, false,
		                               UIFont.SymbolStyle.None);
		if (mail.Sender.Length > resultStr.Length)
		{
			_nameLabel.text = resultStr + "...";
		}
		else
		{
			_nameLabel.text = mail.Sender;
		}
		
		// Set info.
		resultStr = string.Empty;
		scale = _infoLabel.cachedTransform.localScale;
		_infoLabel.font.WrapText(mail.Title, out resultStr,
		                               InfoStrLen / scale.x,
		                               _infoLabel.lineHeight / scale.y,
		                               1, false,
		                               UIFont.SymbolStyle.None);
		if (mail.Title.Length > resultStr.Length)
		{
			_infoLabel.text = resultStr + "...";
		}
		else
		{
			_infoLabel.text = mail.Title;
		}
		
		System.TimeSpan span = System.DateTime.Now - mail.SendTime;
		
		// Picks the largest nonzero unit: 1 day 5 hours shows 1 with the days format, 3 hours 40
		// minutes shows 3 with the hours format, and under an hour shows minutes.
		if (span.Days > 0)
		{
			_timeLabel.text = string.Format(MainUIGeneral.FormatString(timeFormationString[0]), span.Days);
		}
		else if (span.Hours > 0)
		{
			_timeLabel.text = string.Format(MainUIGeneral.FormatString(timeFormationString[1]), span.Hours);
		}
		else
		{
			_timeLabel.text = string.Format(MainUIGeneral.FormatString(timeFormationString[2]), span.Minutes);
		}

		_SetNewLabel(mail.AttachmentGot);
		
		_cardBtn.ShowISPIconButton();
	}
	
	void _SetNewLabel(bool attachmentGot)
	{
		// The marker sprite is visible only while the attachment has not been taken.
		_newLabel.enabled = !attachmentGot;
		
		TweenAlpha _newLabelAlpha = newLabel.GetComponent<TweenAlpha>();
		if(_newLabelAlpha != null)
		{
			// At once, so that TweenAlpha.Begin below makes a new tween instead of taking this one.
			DestroyImmediate(_newLabelAlpha);
		}
		
		if (!attachmentGot)
		{
			// Fades alpha toward 0.3 over 1 second in ping-pong style, so the marker pulses.
			_newLabelAlpha = TweenAlpha.Begin(newLabel, 1f, 0.3f);
			_newLabelAlpha.method = UITweener.Method.EaseIn;
			_newLabelAlpha.style = UITweener.Style.PingPong;
		}
	}

	void OnDestroy()
	{
		MRelease.ClearAllObjectPoint(this);
	}
}
