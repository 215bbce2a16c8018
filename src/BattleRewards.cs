using UnityEngine;

/// <summary>
/// An object of the battle field with a death animation: once dead (the OnDead message) it lasts
/// fDeadTime seconds.
/// </summary>
public class SObjAnimation : MonoBehaviour
{
	public float fDeadTime;

	void OnDead()
	{
		Destroy(gameObject, fDeadTime);
	}
}

/// <summary>The reward counter of the battle HUD: cards that fly to TargetPosition are counted.</summary>
public class HUDPlayerRewards : MonoBehaviour
{
	public Transform TargetPosition;
	public int RewardCount;

	public void AddNewReward(RewardGain gain)
	{
		RewardCount++;
	}
}

/// <summary>
/// A dropped card: it flies to moveTarget in flyTime seconds, then calls OnMoveFinishCallBack and is
/// gone. Without a target it stays where it is.
/// </summary>
public class RewardGain : MonoBehaviour
{
	public delegate void MoveFinish(RewardGain gain);

	public int quality;
	public int stars;
	public Camera uiHUDCamera;
	public Camera maiCamera;
	public Transform moveTarget;
	public MoveFinish OnMoveFinishCallBack;
	public float flyTime = 0.5f;

	Vector3 from;
	float elapsed = -1f;

	void Update()
	{
		if (moveTarget == null) return;
		if (elapsed < 0f)
		{
			from = transform.position;
			elapsed = 0f;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp(elapsed / flyTime, 0f, 1f);
		transform.position = from + (moveTarget.position - from) * t;
		if (t < 1f) return;
		if (OnMoveFinishCallBack != null) OnMoveFinishCallBack(this);
		moveTarget = null;
		Destroy(gameObject);
	}
}

/// <summary>The battle's sound effects, played through GameAudioManager.</summary>
public class GameSoundManager
{
	static GameSoundManager instance;

	public static GameSoundManager Instance {
		get {
			if (instance == null) instance = new GameSoundManager();
			return instance;
		}
	}

	public void PlaySE(string path)
	{
		GameAudioManager.PlaySound(path);
	}
}

/// <summary>A character's animation player; the battle scene holds the rest of it.</summary>
public class CharAnimation
{
	/// <summary>The hit motion a character plays.</summary>
	public enum HitAnimeState
	{
		None,
		HitBack,
		AirCombo,
		HitFly,
		EarthShock,
		Noise,
		Fire,
		Sleep,
		Caught,
	}
}

/// <summary>
/// Types FinalText into the label one letter at a time (charsPerSecond), then sends OnTypewriterDone
/// to eventListener.
/// </summary>
public class TypewriterEffectEx : MonoBehaviour
{
	public GameObject eventListener;
	public string FinalText = string.Empty;
	public int charsPerSecond = 40;

	float typed;
	bool done;

	void Update()
	{
		if (done) return;
		typed += Time.deltaTime * charsPerSecond;
		int count = Mathf.Clamp((int)typed, 0, FinalText.Length);
		GetComponent<UILabel>().text = FinalText.Substring(0, count);
		if (count < FinalText.Length) return;
		done = true;
		if (eventListener != null) eventListener.SendMessage("OnTypewriterDone", SendMessageOptions.DontRequireReceiver);
	}
}
