using System;
using System.Collections.Generic;
using Game;
using UnityEngine;

/// <summary>
/// The settings the player data holds (music, sound, push, as the server sent them), one button
/// each that turns it on or off; the back button sends them to the server to keep, closes the
/// dialog and runs onBack.
/// </summary>
public class ConfigurationDialog : MonoBehaviour
{
	public GameObject items;
	public GameObject itemPrefab;
	public float itemSpacing = 80;
	Action onBack;

	public static ConfigurationDialog ShowV2(GameObject parent, Action onBack) {
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/ConfigurationDialog") as GameObject);
		ConfigurationDialog dialog = go.GetComponent<ConfigurationDialog>();
		dialog.onBack = onBack;
		int i = 0;
		foreach (string key in GameApp.Instance.SelfData.Settings.Keys) {
			GameObject item = NGUITools.AddChild(dialog.items, dialog.itemPrefab);
			item.name = key;
			item.transform.localPosition = new Vector3(0, -dialog.itemSpacing * i++, 0);
			MainUIGeneral.AddUIButtonMessage(item, go, "OnItemClicked", UIButtonMessage.Trigger.OnClick);
			dialog.ShowItem(item);
		}
		return dialog;
	}

	void ShowItem(GameObject item) {
		item.GetComponentInChildren<UILabel>().text = item.name + ": " + (GameApp.Instance.SelfData.Settings[item.name] ? "On" : "Off");
	}

	void OnItemClicked(GameObject item) {
		Dictionary<string, bool> settings = GameApp.Instance.SelfData.Settings;
		settings[item.name] = !settings[item.name];
		ShowItem(item);
		if (item.name == "music" && settings[item.name]) GameAudioManager.ReplayMusic();
	}

	void OnBackClicked(GameObject button) {
		GameApp.Instance.MsgHandler.SetSettings(GameApp.Instance.SelfData.Settings);
		Destroy(gameObject);
		if (onBack != null) onBack();
	}
}

/// <summary>The notification settings: the settings dialog, which holds the push setting.</summary>
public static class NotificationConfig
{
	public static void Show(GameObject parent, Action onBack) {
		ConfigurationDialog.ShowV2(parent, onBack);
	}
}
