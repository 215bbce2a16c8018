using System;
using System.Collections.Generic;
using LitJson;

namespace Game
{
	/// <summary>
	/// The activities, bulletins and events the server reported. Each Read method takes the answer
	/// of one of the requests that load them.
	/// </summary>
	public class ActivityData
	{
		/// <summary>Set when the bulletins are to be shown again.</summary>
		public bool BulletinsDirty;

		public List<TimedEvent> Activities = new List<TimedEvent>();
		public Dictionary<int, int> ActivityRecords = new Dictionary<int, int>();
		public List<string> ReceivedActivityRewards = new List<string>();
		public List<TimedEvent> Bulletins = new List<TimedEvent>();
		public List<TimedEvent> StoreEvents = new List<TimedEvent>();
		public List<TimedEvent> PrepaidEvents = new List<TimedEvent>();
		public int PrepaidTotal;
		/// <summary>This week's arena event and the ones before it.</summary>
		public List<PVPEvent> PVPEvents = new List<PVPEvent>();

		static void ReadEvents(JsonData list, List<TimedEvent> into) {
			into.Clear();
			foreach (JsonData e in list) into.Add(TimedEvent.FromJson(e));
		}

		/// <summary>The text of the daily post to the fan page.</summary>
		public string FBFeedContent = string.Empty;

		/// <summary>An activity has started or ended since the activities were read.</summary>
		public bool Expired {
			get {
				DateTime now = ServerTime.Now.LocalDateTime;
				foreach (TimedEvent e in Activities)
					if ((e.StartTime > activitiesReadAt && e.StartTime <= now) || (e.EndTime > activitiesReadAt && e.EndTime <= now)) return true;
				return false;
			}
		}

		DateTime activitiesReadAt;

		public void ReadActivities(JsonData d) {
			ReadEvents(d["activities"], Activities);
			activitiesReadAt = ServerTime.Now.LocalDateTime;
		}

		public List<Activity> GetActivities() {
			List<Activity> list = new List<Activity>();
			foreach (TimedEvent e in Activities) list.Add(Activity.FromEvent(e));
			return list;
		}

		/// <summary>The prepaid event that runs now, or null.</summary>
		public TimedEvent GetAvailablePrepaidEvent() {
			DateTime now = ServerTime.Now.LocalDateTime;
			foreach (TimedEvent e in PrepaidEvents)
				if (e.StartTime <= now && now < e.EndTime) return e;
			return null;
		}
		public void ReadBulletins(JsonData d) { ReadEvents(d["bulletins"], Bulletins); }
		public void ReadStoreEvents(JsonData d) { ReadEvents(d["events"], StoreEvents); }
		public void ReadPrepaidEvents(JsonData d) { ReadEvents(d["events"], PrepaidEvents); }

		public void ReadActivityRecords(JsonData d) {
			ActivityRecords.Clear();
			foreach (string id in d["records"].Keys) ActivityRecords[int.Parse(id)] = (int)d["records"][id];
		}

		public void ReadActivityRewards(JsonData d) {
			ReceivedActivityRewards.Clear();
			foreach (JsonData kind in d["received"]) ReceivedActivityRewards.Add((string)kind);
		}

		public void ReadPrepaidRecord(JsonData d) {
			PrepaidTotal = (int)d["total"];
		}

		public void ReadPVPEvents(JsonData d) {
			PVPEvents.Clear();
			foreach (JsonData e in d["events"]) PVPEvents.Add(PVPEvent.FromJson(e));
		}

		/// <summary>The arena event running now, or null.</summary>
		public PVPEvent GetAvailablePVPEvent() {
			DateTimeOffset now = ServerTime.Now;
			foreach (PVPEvent e in PVPEvents)
				if (e.m_StartTime <= now && now < e.m_EndTime) return e;
			return null;
		}

		/// <summary>The arena event that ended last, or null.</summary>
		public PVPEvent GetLastPVPEvent() {
			DateTimeOffset now = ServerTime.Now;
			PVPEvent last = null;
			foreach (PVPEvent e in PVPEvents)
				if (e.m_EndTime <= now && (last == null || e.m_EndTime > last.m_EndTime)) last = e;
			return last;
		}

		public bool PVPEventsIsEmpty() {
			return PVPEvents.Count == 0;
		}

		/// <summary>The bulletins of the kind that run now, or, with includeExpired, all of that kind.</summary>
		public List<TimedEvent> GetKindOfBulletins(AnnouncementKind kind, bool includeExpired) {
			List<TimedEvent> list = new List<TimedEvent>();
			DateTime now = ServerTime.Now.LocalDateTime;
			foreach (TimedEvent b in Bulletins)
				if (b.Kind == (int)kind && (includeExpired || (b.StartTime <= now && now < b.EndTime))) list.Add(b);
			return list;
		}

		/// <summary>The store event that runs now by the server's clock, or null.</summary>
		public StoreEvent GetAvailableStoreEvent() {
			DateTimeOffset now = ServerTime.Now;
			foreach (TimedEvent e in StoreEvents)
				if (e.StartTime <= now && now < e.EndTime)
					return new StoreEvent { startTime = e.StartTime, endTime = e.EndTime, ratio = e.Ratio, kind = (StoreEvent.Kind)e.Kind };
			return null;
		}
	}

	/// <summary>A store event: coins are sold with a discount or a bonus of ratio (0.2 = 20%).</summary>
	public class StoreEvent
	{
		public enum Kind
		{
			Discount,
			Bonus,
		}

		public DateTime startTime;
		public DateTime endTime;
		public double ratio;
		public Kind kind;
	}

	/// <summary>
	/// An activity, bulletin or event that runs from StartTime to EndTime. Kind, Ratio, Title and
	/// Content hold what the kind of event carries.
	/// </summary>
	public class TimedEvent
	{
		public int ID;
		public int Kind;
		public double Ratio;
		public string Title = string.Empty;
		public string Content = string.Empty;
		public int[] Parameters = new int[0];
		public DateTime StartTime;
		public DateTime EndTime;

		public static TimedEvent FromJson(JsonData d) {
			TimedEvent e = new TimedEvent();
			e.ID = (int)d["id"];
			if (d.ContainsKey("kind")) e.Kind = (int)d["kind"];
			if (d.ContainsKey("type")) e.Kind = (int)d["type"];
			if (d.ContainsKey("ratio")) e.Ratio = d["ratio"].IsDouble ? (double)d["ratio"] : (int)d["ratio"];
			if (d.ContainsKey("title")) e.Title = (string)d["title"];
			if (d.ContainsKey("content")) e.Content = (string)d["content"];
			if (d.ContainsKey("parameters")) {
				List<int> p = new List<int>();
				foreach (JsonData v in d["parameters"]) p.Add((int)v);
				e.Parameters = p.ToArray();
			}
			e.StartTime = DateTimeOffset.Parse((string)d["start"]).LocalDateTime;
			e.EndTime = DateTimeOffset.Parse((string)d["end"]).LocalDateTime;
			return e;
		}
	}
}
