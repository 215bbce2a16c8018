using UnityEngine;
using Game;

public class ListButtonProperty : MonoBehaviour {
	public UILabel mainLabel;
	public UILabel subLabel;
	private string _mainStr = string.Empty;
	private string _subStr = string.Empty;
	private Activity _activity = null;
	private int cardActivityStartIndex = 7;
	private int numIndex = 1;
	private float denominator = 100f;
	private int[] activityStrID = new int[] {5000146, 5000147, 5000148, 5000149, 5000150};
	private int _index = -1;
	public string pushPage = string.Empty;

	public int Index {
		get {
			return _index;
		} 

		set {
			_index = value;
		}
	}
	// Use this for initialization
	void Start () {
	
	}

	public void DisplayInfo(string mainStr, Activity activity) {
		_mainStr = mainStr;
		mainLabel.text = _mainStr;
		_activity = activity;
		// Only activity types at or above 7 carry a bonus line. activityStrID maps types 7 to 11,
		// and a higher type would index past the array.
		if (_activity != null && _activity.Info.m_Type >= (ActivityType)cardActivityStartIndex) {
			_subStr = GenerateActivityInfoStr(activity);
		}
		else {
			_subStr = string.Empty;
		}
		subLabel.text = _subStr;
		if (_subStr != string.Empty) {
			AddSubLabelTween();
		}
	}

	private string GenerateActivityInfoStr(Activity activity) {
		// The parameter is stored in hundredths, e.g. 150 becomes 1.5.
		float value = (float)(activity.Info.m_Parameters[numIndex]) / denominator;
		return string.Format(MainUIGeneral.FormatString(activityStrID[(int)activity.Info.m_Type - cardActivityStartIndex]), value);
	}

	private void AddSubLabelTween() {
		// Any old tween is replaced so that repeated DisplayInfo calls do not stack pulses. The
		// tween goes from the colour at full alpha, whatever alpha the old tween left, to the same
		// colour with zero alpha, so the text fades in and out.
		TweenColor tc = subLabel.gameObject.GetComponent<TweenColor>();
		if (tc != null) {
			Destroy(tc);
		}
		tc = subLabel.gameObject.AddComponent<TweenColor>();
		tc.style = UITweener.Style.PingPong;
		tc.method = UITweener.Method.EaseInOut;
		Color color = subLabel.color;
		color.a = 1;
		tc.from = color;
		color.a = 0;
		tc.to = color;
		tc.Reset();
		tc.Play(true);
	}
}
