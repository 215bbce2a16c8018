using UnityEngine;
using Game;

/// <summary>
/// The tutorial course: the steps a new player goes through. The step reached is kept per account,
/// under the key UpdatePage's StepRecord uses.
/// </summary>
public class CourseManager
{
	static CourseManager instance;

	public static CourseManager Instance {
		get {
			if (instance == null) instance = new CourseManager();
			return instance;
		}
	}

	/// <summary>The first step: the training level.</summary>
	public static string StartStep {
		get { return "EnterLevel_1"; }
	}

	/// <summary>The training battle the player is in, counted from 1 (0: none).</summary>
	public static int TrainingBattleIndex { get; set; }

	/// <summary>The PlayerPrefs key of the training battle index the battle page lists.</summary>
	public static string TrainingBattleKey {
		get { return GameApp.Instance.SelfData.AccountID + "TrainingBattle"; }
	}

	public static bool IsTraining {
		get { return Instance.TrainingEnable; }
	}

	/// <summary>The course runs.</summary>
	public bool TrainingEnable { get; private set; }

	public string StepRecord {
		get {
			string key = GameApp.Instance.SelfData.AccountID + "TrainingStep";
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : string.Empty;
		}
		set {
			string key = GameApp.Instance.SelfData.AccountID + "TrainingStep";
			if (string.IsNullOrEmpty(value))
				PlayerPrefs.DeleteKey(key);
			else
				PlayerPrefs.SetString(key, value);
		}
	}

	public void StartPlayerTraining() {
		TrainingEnable = true;
	}

	/// <summary>Goes on from the step kept.</summary>
	public void ContinuPlayerTraining(bool fromStart) {
		TrainingEnable = true;
	}

	public void StartTestPlayerTraining() {
		StepRecord = StartStep;
		StartPlayerTraining();
	}

	/// <summary>The index names one of the training battles.</summary>
	public bool CheckTrainingBattleIndex(int index) {
		return index >= 1 && index <= CommonData.Instance.GameSettings.GetTrainingLevelGroupID(GameApp.Instance.PlayerTrainingDataKey).Count;
	}

	/// <summary>A course button was tapped.</summary>
	public void NextStep(CourseButton button) {
	}

	/// <summary>A step that waits for a server answer has it.</summary>
	public void NextStepForSendMessage() {
	}
}
