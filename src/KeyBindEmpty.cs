using UnityEngine;

/// <summary>
/// Binds the Escape key to nothing while its object is up, so the key does not reach the buttons
/// bound beneath it (the pages under a full-screen web view).
/// </summary>
public class KeyBindEmpty : KeyBindButton
{
	public void Initialize(GameObject owner) {
		Initialize(null, KeyCode.Escape);
	}
}
