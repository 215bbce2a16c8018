using UnityEngine;

/// <summary>
/// Two texts side by side, as one label in two colours: the first in black (firstBlack) or the
/// content colour, the second in the title colour.
/// </summary>
public class UIMultipleLabel : MonoBehaviour
{
	public UILabel first;
	public UILabel second;

	public static UIMultipleLabel SetupMultiLabel(GameObject parent, Vector3 position, Vector3 scale, bool firstBlack, string text1, string text2) {
		UIMultipleLabel multi = NGUITools.AddChild(parent).AddComponent<UIMultipleLabel>();
		multi.name = "UIMultipleLabel";
		multi.transform.localPosition = position;
		multi.first = Label(multi.gameObject, "First", scale, text1, firstBlack ? new Color(0f, 0f, 0f) : MainUIGeneral.ContentColor);
		multi.second = Label(multi.gameObject, "Second", scale, text2, MainUIGeneral.TitleColor);
		multi.second.transform.localPosition = new Vector3(text1.Length * scale.x / 2f, 0f, 0f);
		return multi;
	}

	static UILabel Label(GameObject parent, string name, Vector3 scale, string text, Color color) {
		GameObject go = NGUITools.AddChild(parent);
		go.name = name;
		go.transform.localScale = scale;
		UILabel label = go.AddComponent<UILabel>();
		label.pivot = UIWidget.Pivot.Left;
		label.text = text;
		label.color = color;
		return label;
	}
}
