// Stand-in for the game server (continued): the card actions. Their rules come from the game's own
// data tables (Resources/Data beside the server's data file): the rank-up table and the card table.
using System.Collections.Generic;
using System.IO;
using LitJson;

public partial class GameServer
{
	JsonData Table(string name) {
		return JsonMapper.ToObject(File.ReadAllText(Path.Combine(Path.GetDirectoryName(dataFile), "Resources", "Data", name + ".json")));
	}

	static JsonData OwnedCard(JsonData p, string id) {
		foreach (JsonData card in p["cards"])
			if ((string)card["id"] == id) return card;
		return null;
	}

	static bool InGroup(JsonData p, string id) {
		foreach (JsonData group in p["groups"])
			foreach (JsonData slot in group)
				if ((string)slot == id) return true;
		return false;
	}

	/// <summary>The cards of the ids, each owned, unlocked, in no group and named once; null when one is not.</summary>
	static List<JsonData> Spendable(JsonData p, JsonData ids, string except) {
		List<JsonData> cards = new List<JsonData>();
		foreach (JsonData id in ids) {
			JsonData card = OwnedCard(p, (string)id);
			if (card == null || (string)id == except || cards.Contains(card) || IsLocked(card) || InGroup(p, (string)id)) return null;
			cards.Add(card);
		}
		return cards;
	}

	static bool IsLocked(JsonData card) {
		return card.ContainsKey("locked") && (bool)card["locked"];
	}

	static void RemoveCards(JsonData p, List<JsonData> gone, JsonData answer) {
		JsonData kept = Arr(), removed = Arr();
		foreach (JsonData card in p["cards"]) {
			if (gone.Contains(card)) removed.Add(card["id"]);
			else kept.Add(card);
		}
		p["cards"] = kept;
		answer["removed"] = removed;
	}

	static JsonData Refusal(int result, string msg) {
		JsonData d = Error(3, msg);
		d["result"] = result;
		return d;
	}

	JsonData LockCard(JsonData request, JsonData p) {
		JsonData ids = request["ids"], values = request["values"];
		if (ids.Count != values.Count) return Error(3, "ids and values differ in length");
		for (int i = 0; i < ids.Count; ++i)
			if (OwnedCard(p, (string)ids[i]) == null) return Error(3, "no card " + ids[i]);
		for (int i = 0; i < ids.Count; ++i) OwnedCard(p, (string)ids[i])["locked"] = (bool)values[i];
		return Obj();
	}

	JsonData RankupCard(JsonData request, JsonData p) {
		JsonData card = OwnedCard(p, Str(request, "cardID")), rankup = null;
		if (card != null)
			foreach (JsonData row in Table("RankupData"))
				if (rankup == null && (int)row["infoID"] == (int)card["infoID"]) rankup = row;
		if (rankup == null) return Refusal(4, "no such card or no rank-up for it"); // CardRankupResult.Error
		int cost = (int)rankup["cost"];
		if ((int)p["silverCoin"] < cost) return Refusal(2, "not enough silver coins"); // CardRankupResult.ChargeFailed
		p["silverCoin"] = (int)p["silverCoin"] - cost;
		card["infoID"] = rankup["nextRankInfoID"];
		JsonData d = Obj();
		d["result"] = 0;
		d["card"] = card;
		d["silverCoin"] = p["silverCoin"];
		return d;
	}

	JsonData SellCard(JsonData request, JsonData p) {
		List<JsonData> cards = Spendable(p, request["ids"], null);
		if (cards == null || cards.Count == 0) return Refusal(1, "cards not owned, locked or in a group"); // SellCardResult.Failed
		int price = 0;
		foreach (JsonData card in cards) price += CardValue(card, "price");
		p["silverCoin"] = (int)p["silverCoin"] + price;
		JsonData d = Obj();
		RemoveCards(p, cards, d);
		d["result"] = 0;
		d["silverCoin"] = p["silverCoin"];
		return d;
	}

	JsonData FeedCard(JsonData request, JsonData p) {
		string targetID = Str(request, "cardID");
		JsonData target = OwnedCard(p, targetID);
		List<JsonData> feeds = target == null ? null : Spendable(p, request["feeds"], targetID);
		if (feeds == null || feeds.Count == 0 || feeds.Count > 6) return Refusal(2, "cards not owned, locked or in a group"); // FeedCardResult.Error
		int cost = 0, exp = 0;
		foreach (JsonData card in feeds) {
			cost += CardValue(card, "feedCost");
			exp += CardValue(card, "feedExp");
		}
		if ((int)p["silverCoin"] < cost) return Refusal(1, "not enough silver coins"); // FeedCardResult.ChargeFailed
		p["silverCoin"] = (int)p["silverCoin"] - cost;
		GainExp(target, exp);
		JsonData d = Obj();
		RemoveCards(p, feeds, d);
		d["result"] = 0;
		d["card"] = target;
		d["silverCoin"] = p["silverCoin"];
		return d;
	}

	/// <summary>The card table's row of the card's info.</summary>
	JsonData CardRow(JsonData card) {
		foreach (JsonData row in Table("Cards"))
			if ((int)row["id"] == (int)card["infoID"]) return row;
		return null;
	}

	int CardValue(JsonData card, string field) {
		return (int)CardRow(card)[field];
	}

	/// <summary>
	/// Adds the experience: each time it reaches what the level needs (levelExp: level 1's, then the
	/// gain a level), the card rises a level, up to its highest (maxLevel and the limit breaks').
	/// </summary>
	void GainExp(JsonData card, int exp) {
		JsonData row = CardRow(card);
		int level = (int)card["level"], maxLevel = (int)row["maxLevel"] + (card.ContainsKey("surpassLevel") ? (int)card["surpassLevel"] : 0);
		exp += (int)card["exp"];
		while (level < maxLevel) {
			int need = (int)row["levelExp"][0] + (int)row["levelExp"][1] * (level - 1);
			if (exp < need) break;
			exp -= need;
			++level;
		}
		card["level"] = level;
		card["exp"] = level < maxLevel ? exp : 0;
	}
}
