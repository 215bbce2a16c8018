using System;
using UnityEngine;
using Game;

/// <summary>
/// The notifications the device shows while the game is closed: when the stamina is full again,
/// and when an activity battle opens. The device's scheduler is not in this program; what would be
/// scheduled is logged.
/// </summary>
public static class LocalNotificationManager
{
	public enum NotificationType
	{
		Statmina,
		ActBattle,
	}

	public static void CancelAllnotification() {
		Debug.Log("LocalNotification: cancel all");
	}

	public static void PushNotificationByType(NotificationType type) {
		PlayerData self = GameApp.Instance.SelfData;
		DateTimeOffset? at = null;
		if (type == NotificationType.Statmina) {
			PlayerLevelData row = CommonData.Instance.PlayerLevelDataTable.Get(self.Level);
			int ticks = (self.MaxStamina - self.Stamina + row.m_StaminaRecovery - 1) / row.m_StaminaRecovery;
			if (ticks > 0) at = ServerTime.Now.AddSeconds(ticks * row.m_StaminaRecoveryTime);
		} else {
			foreach (Activity a in GameApp.Instance.ActivityData.GetActivities())
				if (a.Type == ActivityType.LevelGroup && a.StartTime > ServerTime.Now && (at == null || a.StartTime < at)) at = a.StartTime;
		}
		if (at != null) Debug.Log("LocalNotification: " + type + " at " + at.Value.ToString("u"));
	}
}
