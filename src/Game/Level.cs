using System;
using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// A row of the level group table: its camp (0-3), its mode (0 normal, 1 hard; the training
	/// groups have a mode of their own) and the group that must be cleared before it opens (0: none).
	/// </summary>
	public class LevelGroupInfo
	{
		public int m_ID;
		public int m_Camp;
		public int m_Mode;
		public int m_RequiredGroup;
		public string Name = string.Empty;
		public string Title = string.Empty;
		public List<int> m_LevelIDs = new List<int>();

		public static LevelGroupInfo FromJson(JsonData d) {
			LevelGroupInfo info = new LevelGroupInfo();
			info.m_ID = (int)d["id"];
			info.m_Camp = (int)d["camp"];
			info.m_Mode = (int)d["mode"];
			info.m_RequiredGroup = (int)d["require"];
			info.Name = (string)d["name"];
			info.Title = (string)d["title"];
			return info;
		}
	}

	/// <summary>A row of the level table.</summary>
	public class LevelInfo
	{
		public int m_ID;
		public int LevelGroupID;
		public string Name = string.Empty;
		public int m_Difficulty;
		public int m_StaminaCost;

		public static LevelInfo FromJson(JsonData d) {
			LevelInfo info = new LevelInfo();
			info.m_ID = (int)d["id"];
			info.LevelGroupID = (int)d["group"];
			info.Name = (string)d["name"];
			info.m_Difficulty = (int)d["difficulty"];
			info.m_StaminaCost = (int)d["stamina"];
			return info;
		}
	}

	/// <summary>A level group as the player meets it: its info and the activities that open it or add to it.</summary>
	public class LevelGroup
	{
		public LevelGroupInfo Info;
		/// <summary>The LevelGroup activity that opens the group, or null when it is always open.</summary>
		public Activity OpenActivity;
		/// <summary>An activity that adds a bonus to the group's levels, or null.</summary>
		public Activity BonusActivity;

		public LevelGroup(LevelGroupInfo info, List<Activity> activities) {
			Info = info;
			foreach (Activity a in activities) {
				if (a.Info.m_Parameters.Length == 0 || (a.Info.m_Parameters[0] != 0 && a.Info.m_Parameters[0] != info.m_ID)) continue;
				if (a.Type == ActivityType.LevelGroup) {
					if (a.Info.m_Parameters[0] == info.m_ID) OpenActivity = a;
				} else if (a.Type <= ActivityType.LevelStaminaCost || a.Type == ActivityType.LevelDropData) {
					if (BonusActivity == null || (a.IsAvailable && !BonusActivity.IsAvailable)) BonusActivity = a;
				}
			}
		}
	}

	public class Level
	{
		public LevelInfo Info;

		public Level(LevelInfo info) {
			Info = info;
		}

		public LevelGroupInfo LevelGroupInfo {
			get {
				LevelGroupInfo group;
				return CommonData.Instance.LevelGroupTable.TryGetValue(Info.LevelGroupID, out group) ? group : null;
			}
		}

		public int StaminaCost {
			get { return Info.m_StaminaCost; }
		}
	}

	/// <summary>The type and parameters of an activity: [0] the level group (0: all), [1] the bonus in hundredths.</summary>
	public class ActivityInfo
	{
		public int m_ID;
		public ActivityType m_Type;
		public int[] m_Parameters = new int[0];
	}

	/// <summary>An activity the server runs from its start to its end time.</summary>
	public class Activity
	{
		public ActivityInfo Info = new ActivityInfo();
		public DateTimeOffset StartTime;
		public DateTimeOffset EndTime;

		public static Activity FromEvent(TimedEvent e) {
			Activity a = new Activity();
			a.Info.m_ID = e.ID;
			a.Info.m_Type = (ActivityType)e.Kind;
			a.Info.m_Parameters = e.Parameters;
			a.StartTime = new DateTimeOffset(e.StartTime);
			a.EndTime = new DateTimeOffset(e.EndTime);
			return a;
		}

		public ActivityType Type {
			get { return Info.m_Type; }
		}

		public int BonusFactor {
			get { return Info.m_Parameters.Length > 1 ? Info.m_Parameters[1] : 0; }
		}

		public bool IsAvailable {
			get { return ServerTime.Now >= StartTime && ServerTime.Now < EndTime; }
		}

		/// <summary>It runs on every day from its start to its end.</summary>
		public bool IsEveryDay {
			get { return true; }
		}

		/// <summary>It starts and ends at the server's midnight, so it runs whole days.</summary>
		public bool IsWholeDay {
			get {
				TimeSpan offset = ServerTime.Now.Offset;
				return StartTime.ToOffset(offset).TimeOfDay == TimeSpan.Zero && EndTime.ToOffset(offset).TimeOfDay == TimeSpan.Zero;
			}
		}

		public DateTimeOffset NextStartTime {
			get { return StartTime; }
		}
	}
}
