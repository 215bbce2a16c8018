using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Taps the button it is on when its key is pressed, while its target (the screen the button
/// belongs to) is there. Of the buttons bound to one key, only the last one still active answers,
/// so a dialog's Escape closes the dialog alone.
/// </summary>
public class KeyBindButton : MonoBehaviour
{
	GameObject target;
	KeyCode key;

	public KeyCode Key { get { return key; } }

	public void Initialize(GameObject target, KeyCode key) {
		this.target = target;
		this.key = key;
		UIKeyBindManager.Instance.Add(this);
	}

	void Update() {
		if (target != null && Input.GetKeyDown(key) && UIKeyBindManager.Instance.IsFront(this))
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy() {
		UIKeyBindManager.Instance.UpdateState();
	}
}

/// <summary>The key bound buttons, in the order they were bound.</summary>
public class UIKeyBindManager
{
	static UIKeyBindManager instance;

	public static UIKeyBindManager Instance {
		get {
			if (instance == null) instance = new UIKeyBindManager();
			return instance;
		}
	}

	readonly List<KeyBindButton> buttons = new List<KeyBindButton>();

	public void Add(KeyBindButton button) {
		buttons.Remove(button);
		buttons.Add(button);
		UpdateState();
	}

	/// <summary>Drops the buttons that are gone.</summary>
	public void UpdateState() {
		buttons.RemoveAll(b => b == null);
	}

	/// <summary>The button is the last active one bound to its key.</summary>
	public bool IsFront(KeyBindButton button) {
		for (int i = buttons.Count - 1; i >= 0; --i) {
			KeyBindButton b = buttons[i];
			if (b != null && b.Key == button.Key && b.enabled && b.gameObject.activeInHierarchy) return b == button;
		}
		return false;
	}
}
