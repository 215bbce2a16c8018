using UnityEngine;

/// <summary>The button that leads to the prepaid gift while a prepaid event runs.</summary>
public class PrepaidGiftButton : MonoBehaviour
{
	public UILabel label;

	public static PrepaidGiftButton Show(GameObject parent, Vector3 localPosition, string text) {
		PrepaidGiftButton button = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/PrepaidGiftButton") as GameObject).GetComponent<PrepaidGiftButton>();
		button.transform.localPosition = localPosition;
		button.label.text = text;
		return button;
	}
}
