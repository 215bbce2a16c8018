/*
 * Adds the memo prefab under a parent, writes the given lines and button text into its labels, and
 * destroys the box when its button's click message arrives.
 */
using UnityEngine;

/// <summary>A note of a few lines with one button that closes it.</summary>
public class UIMemoBox : MonoBehaviour
{
	public class ButtonData
	{
		public string label;

		public ButtonData(string label) {
			this.label = label;
		}
	}

	public UILabel[] MemoLabels;
	public GameObject spliter;
	public UILabel buttonLabel;
	public Vector2 size;

	public bool HideSpliter {
		set { spliter.SetActive(!value); }
	}

	public static UIMemoBox Show(GameObject parent, Vector3 localPosition, Vector2 size, string[] lines, ButtonData button) {
		UIMemoBox box = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/UIMemoBox") as GameObject).GetComponent<UIMemoBox>();
		box.transform.localPosition = localPosition;
		box.size = size;
		// Labels beyond the given lines are blanked and extra lines are dropped: with three labels
		// and two lines, the third label is empty.
		for (int i = 0; i < box.MemoLabels.Length; ++i) box.MemoLabels[i].text = i < lines.Length ? lines[i] : string.Empty;
		box.buttonLabel.text = button.label;
		return box;
	}

	void OnButtonClicked() {
		Destroy(gameObject);
	}
}
