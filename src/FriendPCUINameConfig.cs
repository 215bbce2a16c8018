using System;
using UnityEngine;

/// <summary>Shows the name the ID board shows of the player; the back button closes it and runs OnBack.</summary>
public class FriendPCUINameConfig : MonoBehaviour
{
	public UILabel nameLabel;
	public Action OnBack;

	void Start() {
		nameLabel.text = Game.GameApp.Instance.SelfData.Name;
	}

	void OnBackClicked(GameObject button) {
		Destroy(gameObject);
		if (OnBack != null) OnBack();
	}
}
