using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Game;

/// <summary>
/// The tutorial course: the steps a new player goes through (Resources/Data/Course). Each step
/// shows the teacher's dialog with a tip and an arrow on a course button, and waits for a course
/// button (buttons are named by group and id, as MainUIGeneral.AddCourseButton names them) or, with
/// none named, for a server answer; then the course moves to the next step, and after the last it
/// ends. The step reached is kept per account; UpdatePage's StepRecord is this one.
/// </summary>
public class CourseManager
{
	class Step
	{
		public string id;
		public TrainingAVGManager.AVGType dialog;
		public int tip;
		public TrainingMarkManager.MarkTpye mark;
		public string[] arrow;
		public string[] awaits;
	}

	static CourseManager instance;
	readonly List<Step> steps = new List<Step>();
	TrainingAVGManager avg;
	TrainingMarkManager marks;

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
		StepRecord = StartStep;
		TrainingEnable = true;
		Show();
	}

	/// <summary>
	/// Goes on from the step kept; the step is shown now when display is set, else once the page
	/// the main scene leads to (after a battle, the battle page) is up.
	/// </summary>
	public void ContinuPlayerTraining(bool display) {
		TrainingEnable = true;
		if (display) Show();
		else if (Main.Instance != null) Main.Instance.StartCoroutine(ShowOnBattlePage());
	}

	IEnumerator ShowOnBattlePage() {
		while (Main.Instance.PageManager.Peek() == null || Main.Instance.PageManager.Peek().Name != "BattlePage")
			yield return null;
		Show();
	}

	public void StartTestPlayerTraining() {
		StartPlayerTraining();
	}

	/// <summary>The index names one of the training battles.</summary>
	public bool CheckTrainingBattleIndex(int index) {
		return index >= 1 && index <= CommonData.Instance.GameSettings.GetTrainingLevelGroupID(GameApp.Instance.PlayerTrainingDataKey).Count;
	}

	/// <summary>A course button was tapped: the course moves on if the step waits for it.</summary>
	public void NextStep(CourseButton button) {
		Step step = Current();
		if (step != null && button != null && step.awaits != null && step.awaits[0] == button.group && step.awaits[1] == button.id)
			MoveOn(step);
	}

	/// <summary>A server answer came: the course moves on if the step waits for one.</summary>
	public void NextStepForSendMessage() {
		Step step = Current();
		if (step != null && step.awaits == null)
			MoveOn(step);
	}

	Step Current() {
		if (!TrainingEnable) return null;
		if (steps.Count == 0) {
			foreach (JsonData s in JsonMapper.ToObject(((TextAsset)Resources.Load("Data/Course")).text)) {
				steps.Add(new Step {
					id = (string)s["id"],
					dialog = (TrainingAVGManager.AVGType)System.Enum.Parse(typeof(TrainingAVGManager.AVGType), (string)s["dialog"]),
					tip = (int)s["tip"],
					mark = (TrainingMarkManager.MarkTpye)System.Enum.Parse(typeof(TrainingMarkManager.MarkTpye), (string)s["mark"]),
					arrow = Names(s["arrow"]),
					awaits = Names(s["awaits"]),
				});
			}
		}
		string record = StepRecord;
		foreach (Step step in steps)
			if (step.id == record) return step;
		return null;
	}

	static string[] Names(JsonData groupAndID) {
		return groupAndID == null ? null : new string[] { (string)groupAndID[0], (string)groupAndID[1] };
	}

	void MoveOn(Step step) {
		int next = steps.IndexOf(step) + 1;
		if (next < steps.Count) {
			StepRecord = steps[next].id;
			Show();
			return;
		}
		StepRecord = string.Empty;
		TrainingEnable = false;
		if (avg == null) return;
		marks.ClearOldMark();
		Object.Destroy(avg.gameObject);
	}

	/// <summary>Shows the step's dialog and arrow on a panel of their own over the main scene's UI.</summary>
	void Show() {
		Step step = Current();
		if (step == null || Main.Instance == null) return;
		if (avg == null) {
			GameObject panel = NGUITools.AddChild(Main.Instance.rootPanel.gameObject);
			panel.name = "TrainingPanel";
			panel.transform.localPosition = new Vector3(0f, 0f, -20f);
			panel.AddComponent<UIPanel>();
			avg = panel.AddComponent<TrainingAVGManager>();
			avg.Initialize(panel);
			marks = panel.AddComponent<TrainingMarkManager>();
			marks.Initialize(panel);
		}
		avg.DisplayTrainingAVG(step.dialog, step.tip);
		marks.ClearOldMark();
		marks.DisplayTrainingMark(step.mark, FindButton(step));
	}

	static GameObject FindButton(Step step) {
		if (step.arrow != null)
			foreach (CourseButton b in Object.FindObjectsOfType(typeof(CourseButton)) as CourseButton[])
				if (b.group == step.arrow[0] && b.id == step.arrow[1]) return b.gameObject;
		return null;
	}
}
