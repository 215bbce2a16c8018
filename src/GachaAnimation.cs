using System;
using UnityEngine;

/// <summary>
/// The effect played before drawn cards are revealed: the one of the card's rank (sfxIndex 0 to 3,
/// lowest first) or the one of a multi draw, with its sound. When it has run, it goes and onFinished
/// runs.
/// </summary>
public class GachaAnimation : MonoBehaviour
{
	public UISprite effect;
	public float duration = 1.5f;
	Action onFinished;

	public static GachaAnimation ShowMultiGacha(GameObject parent, Vector3 position, Action onFinished) {
		return Show(parent, position, "gacha_multi", onFinished);
	}

	public static GachaAnimation Show(GameObject parent, Vector3 position, int sfxIndex, Action onFinished) {
		return Show(parent, position, "gacha_rank" + sfxIndex, onFinished);
	}

	static GachaAnimation Show(GameObject parent, Vector3 position, string effectName, Action onFinished) {
		GameObject go = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/GachaAnimation") as GameObject);
		go.transform.localPosition = position;
		GachaAnimation animation = go.GetComponent<GachaAnimation>();
		animation.effect.spriteName = effectName;
		animation.onFinished = onFinished;
		GameAudioManager.PlaySound("se_" + effectName);
		animation.Invoke("Finish", animation.duration);
		return animation;
	}

	void Finish() {
		Destroy(gameObject);
		if (onFinished != null) onFinished();
	}
}
