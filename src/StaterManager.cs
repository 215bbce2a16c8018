using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// The badges of the bottom bar: each badge registers for one Type, and SetTypeStaterValue gives
/// the badges of that type the value computed from the player's data (empty: nothing to show).
/// </summary>
public class StaterManager : MonoBehaviour
{
	public enum Type
	{
		Mail,
		Friend,
		Battle,
		ActBattle,
		StoreActivity,
		FriendGacha,
	}

	public interface StaterComponent
	{
		Type StaterType { get; }
		bool CheckState(Type type);
		void SetValue(string value);
	}

	public static StaterManager Instance { get; set; }

	readonly List<StaterComponent> components = new List<StaterComponent>();

	public void initialize() {
		components.Clear();
	}

	public void RegisterComponents(StaterComponent component) {
		components.Add(component);
		component.SetValue(Value(component.StaterType));
	}

	public void RemoveComponents(StaterComponent component) {
		components.Remove(component);
	}

	public void SetTypeStaterValue(Type type) {
		string value = Value(type);
		foreach (StaterComponent c in components.ToArray())
			if (c.CheckState(type)) c.SetValue(value);
	}

	static string Count(int n) {
		return n > 0 ? n.ToString() : string.Empty;
	}

	/// <summary>
	/// Mail: the mails whose attachment is not taken, and those counted as sent since the inbox was
	/// fetched. Battle: the new groups of the battle page's mode; ActBattle: the activities that open
	/// a group now. StoreActivity: a store event runs. This fragment holds no friend requests or
	/// friend points, so Friend and FriendGacha stay empty.
	/// </summary>
	static string Value(Type type) {
		PlayerData self = GameApp.Instance.SelfData;
		int n = 0;
		switch (type) {
			case Type.Mail:
				n = self.SimulationMailCount;
				foreach (Mail m in self.Inbox.Values)
					if (!m.AttachmentGot) ++n;
				return Count(n);
			case Type.Battle:
				foreach (LevelGroup g in self.GetAvaliableLevels(0, -1))
					if (self.IsNewLevelGroup(g.Info.m_ID)) ++n;
				return Count(n);
			case Type.ActBattle:
				foreach (Activity a in GameApp.Instance.ActivityData.GetActivities())
					if (a.Type == ActivityType.LevelGroup && a.IsAvailable) ++n;
				return Count(n);
			case Type.StoreActivity:
				System.DateTime now = ServerTime.Now.LocalDateTime;
				foreach (TimedEvent e in GameApp.Instance.ActivityData.StoreEvents)
					if (e.StartTime <= now && now < e.EndTime) ++n;
				return Count(n);
		}
		return string.Empty;
	}
}

/// <summary>A logo on a bottom button, shown while its type has a value.</summary>
public class UILogoStater : MonoBehaviour, StaterManager.StaterComponent
{
	public GameObject logo;

	StaterManager.Type type;

	public StaterManager.Type StaterType { get { return type; } }

	public static UILogoStater Show(GameObject parent, Vector3 localPosition, StaterManager.Type type, string prefabName) {
		UILogoStater stater = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/" + prefabName) as GameObject).GetComponent<UILogoStater>();
		stater.transform.localPosition = localPosition;
		stater.type = type;
		if (StaterManager.Instance != null) StaterManager.Instance.RegisterComponents(stater);
		return stater;
	}

	public bool CheckState(StaterManager.Type type) {
		return this.type == type;
	}

	public void SetValue(string value) {
		logo.SetActive(!string.IsNullOrEmpty(value));
	}

	void OnDestroy() {
		if (StaterManager.Instance != null) StaterManager.Instance.RemoveComponents(this);
	}
}
