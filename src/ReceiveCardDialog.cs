/*
 * Show adds the prefab under parent, keeps onBack and lists each card's name on its own line, in
 * array order; an empty array leaves the label blank. OnBackClicked destroys the dialog, then runs
 * onBack when one was given.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;

/// <summary>Lists the cards a draw brought; its button closes it and runs onBack.</summary>
public class ReceiveCardDialog : MonoBehaviour
{
	public UILabel cardsLabel;
	Action onBack;

	public static ReceiveCardDialog Show(GameObject parent, Card[] cards, Action onBack) {
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/ReceiveCardDialog") as GameObject);
		ReceiveCardDialog dialog = go.GetComponent<ReceiveCardDialog>();
		dialog.onBack = onBack;
		List<string> names = new List<string>();
		foreach (Card card in cards) names.Add(CardTextureDisplay.CardName(card));
		dialog.cardsLabel.text = string.Join("\n", names.ToArray());
		return dialog;
	}

	void OnBackClicked(GameObject button) {
		Destroy(gameObject);
		if (onBack != null) onBack();
	}
}
