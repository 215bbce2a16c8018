using System;
using UnityEngine;

/// <summary>
/// Calls back with "click" when its key is pressed.
/// </summary>
public class UIKeyListener : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.Escape;
	public Action<string> callback;

	void Update() {
		if (Input.GetKeyDown(keyCode) && callback != null) callback("click");
	}
}
