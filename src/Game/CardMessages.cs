using System.Collections.Generic;
using GLib;
using LitJson;
using WebService;

namespace Game
{
	/// <summary>Sets the lock of each card of ids to the value at the same index; a locked card cannot be sold or fed.</summary>
	public class LockCardMsg : WebMsg
	{
		readonly List<string> ids;
		readonly List<bool> values;

		public LockCardMsg(List<string> ids, List<bool> values) {
			this.ids = ids;
			this.values = values;
		}

		public override string ActionUrl { get { return "card/lock"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Data["ids"] = CardChangeMsg.List(ids);
			serial.Data["values"] = CardChangeMsg.List(values);
			return true;
		}
	}

	/// <summary>
	/// The answers of the card requests: the changed cards take their place in the album, the sold
	/// or fed cards leave it, and the player's silver coins are what the server counted.
	/// </summary>
	public abstract class CardChangeMsg : WebMsg
	{
		public override void Deserialize(CJsonValue json) {
			PlayerData self = GameApp.Instance.SelfData;
			if (json.Data.ContainsKey("removed"))
				foreach (JsonData id in json.Data["removed"]) self.CardAlbum.Remove((string)id);
			if (json.Data.ContainsKey("card")) {
				Card card = Card.FromJson(json.Data["card"]);
				self.CardAlbum[card.ID] = card;
			}
			self.SilverCoin = json.Get<int>("silverCoin");
		}

		internal static JsonData List<T>(List<T> items) {
			return JsonMapper.ToObject(JsonMapper.ToJson(items));
		}
	}

	/// <summary>Ranks a card up to the next rank of the rank-up table, for the row's cost.</summary>
	public class CardRankupMsg : CardChangeMsg
	{
		readonly string cardID;
		public CardRankupResult m_Result = CardRankupResult.Error;

		public CardRankupMsg(string cardID) {
			this.cardID = cardID;
		}

		public override string ActionUrl { get { return "card/rankup"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("cardID", cardID);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			m_Result = json.Get<CardRankupResult>("result");
			base.Deserialize(json);
		}
	}

	/// <summary>Sells the cards for their price.</summary>
	public class SellCardMsg : CardChangeMsg
	{
		readonly List<string> ids;
		public SellCardResult m_Result = SellCardResult.Failed;

		public SellCardMsg(List<string> ids) {
			this.ids = ids;
		}

		public override string ActionUrl { get { return "card/sell"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Data["ids"] = List(ids);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			m_Result = json.Get<SellCardResult>("result");
			base.Deserialize(json);
		}
	}

	/// <summary>Feeds the cards to a card: it gains their experience, and they are used up.</summary>
	public class FeedCardMsg : CardChangeMsg
	{
		readonly string cardID;
		readonly List<string> feedIDs;
		public FeedCardResult m_Result = FeedCardResult.Error;

		public FeedCardMsg(string cardID, List<string> feedIDs) {
			this.cardID = cardID;
			this.feedIDs = feedIDs;
		}

		public override string ActionUrl { get { return "card/feed"; } }

		public override bool Serialize(GUtJsSerializer serial) {
			serial.Add("cardID", cardID);
			serial.Data["feeds"] = List(feedIDs);
			return true;
		}

		public override void Deserialize(CJsonValue json) {
			m_Result = json.Get<FeedCardResult>("result");
			base.Deserialize(json);
		}
	}
}
