// Stand-in for the game server (continued): the gacha draws, from the game's own gacha table
// (Resources/Data/Gacha.json), the binding of an account to a Facebook or pelvoNo user, and the
// coupon portal.
using System;
using System.Collections.Generic;
using System.Net;
using LitJson;

public partial class GameServer
{
	readonly Random random = new Random();

	/// <summary>
	/// Takes the charge from the balance the gacha's fees are paid from and draws the cards from the
	/// gacha table by their weights into the album. The batch offer (fees[1]) is charged its price
	/// when its count is asked; the newbie draw is given once.
	/// </summary>
	JsonData BuyGacha(JsonData request, JsonData p) {
		string type = ((GachaKind)(int)request["type"]).ToString();
		int count = (int)request["count"];
		JsonData gacha = Table("Gacha")[type], fees = gacha["fees"];
		if (count < 1 || count > 10) return Error(3, "invalid count");
		if (type == "Newbie" && (bool)p["newbieGachaDrawn"]) return Error(3, "newbie draw already taken");
		int charge = fees.Count > 1 && count == (int)fees[1]["num"] ? (int)fees[1]["price"] : (int)fees[0]["price"] * count;
		string feeType = (string)gacha["feeType"];
		string balance = char.ToLower(feeType[0]) + feeType.Substring(1);
		if ((int)p[balance] < charge) return Error(3, "not enough " + balance);
		p[balance] = (int)p[balance] - charge;
		if (type == "Newbie") p["newbieGachaDrawn"] = true;
		int total = 0;
		foreach (JsonData c in gacha["cards"]) total += (int)c["weight"];
		JsonData cards = Arr();
		for (int i = 0; i < count; ++i) {
			int roll = random.Next(total);
			foreach (JsonData c in gacha["cards"]) {
				roll -= (int)c["weight"];
				if (roll >= 0) continue;
				JsonData card = Obj();
				card["id"] = (string)p["id"] + "-g" + Guid.NewGuid().ToString("N").Substring(0, 8);
				card["infoID"] = c["infoID"];
				card["level"] = 1;
				card["exp"] = 0;
				p["cards"].Add(card);
				cards.Add(card);
				break;
			}
		}
		JsonData d = Obj();
		d["charge"] = charge;
		d["cards"] = cards;
		foreach (string key in new[] { "goldCoin", "friendshipValue", "honorValue", "newbieGachaDrawn" }) d[key] = p[key];
		return d;
	}

	enum GachaKind { Friendship, General, Equipment, Newbie, Honor }

	/// <summary>
	/// Binds a Facebook user (by its token) or a pelvoNo user (by a code of the web sign-in) to the
	/// account, so that it signs in to the same account. Without a code the pelvoNo binding answers
	/// the web sign-in's address.
	/// </summary>
	JsonData Bind(string action, JsonData request, Account account) {
		JsonData d = Obj();
		d["result"] = false;
		string key, owner, uid = null, service = action == "player/bindFbUser" ? "fb:" : "pelvoNo:";
		if (service == "fb:") {
			key = "fb:" + Str(request, "fbUserId");
			if (!tokens.TryGetValue(Str(request, "accessToken"), out owner) || owner != key) {
				d["error"] = "FbAccessToken";
				return d;
			}
		} else if (codes.TryGetValue(Str(request, "code"), out uid)) {
			codes.Remove(Str(request, "code"));
			key = "pelvoNo:" + uid;
		} else {
			d["authURL"] = baseURL + "signin/pelvoNo/authorize?client_id=game&response_type=code&redirect_uri="
				+ Uri.EscapeDataString(baseURL + "signin/pelvoNo/done");
			return d;
		}
		Account bound;
		bool taken = accounts.TryGetValue(key, out bound);
		if (taken && bound == account) {
			d["error"] = "AlreadyBindSameId";
		} else if (taken) {
			d["error"] = service == "fb:" ? "FbUserExists" : "UserExists";
		} else if (account.Key.StartsWith("dev:")) {
			d["error"] = "AccountType";
		} else {
			foreach (KeyValuePair<string, Account> a in accounts)
				if (a.Value == account && a.Key.StartsWith(service)) d["error"] = "AlreadyBind";
			if (d.ContainsKey("error")) return d;
			accounts[key] = account;
			d["result"] = true;
			if (uid != null) {
				string relogin = Guid.NewGuid().ToString("N");
				reloginKeys[relogin] = uid;
				d["pelvono_uid"] = uid;
				d["pelvono_key"] = relogin;
			}
		}
		return d;
	}

	/// <summary>
	/// The coupon portal: asks for a code; a code sent as "input" is redeemed once per player (uid),
	/// its gift mailed to the player, and the page redirects to redirect_uri with the outcome as code:
	/// "OK", "NotFound", "Redeemed" or "PlayerNotFound".
	/// </summary>
	void CouponPortal(HttpListenerContext context) {
		var query = context.Request.QueryString;
		string input = query["input"];
		if (input == null) {
			Write(context, "text/html", "Enter your coupon code.");
			return;
		}
		JsonData p = FindPlayer(query["uid"] ?? string.Empty);
		string outcome = "OK";
		if (!data["coupons"].ContainsKey(input)) outcome = "NotFound";
		else if (p == null) outcome = "PlayerNotFound";
		else {
			if (!p.ContainsKey("coupons")) p["coupons"] = Arr();
			foreach (JsonData used in p["coupons"]) if ((string)used == input) outcome = "Redeemed";
		}
		if (outcome == "OK") {
			p["coupons"].Add(input);
			JsonData mail = JsonMapper.ToObject(data["coupons"][input].ToJson());
			mail["id"] = p["mails"].Count == 0 ? 1 : (int)p["mails"][p["mails"].Count - 1]["id"] + 1;
			mail["sendTime"] = DateTimeOffset.UtcNow.ToString("o");
			mail["read"] = false;
			mail["attachmentGot"] = false;
			p["mails"].Add(mail);
		}
		context.Response.StatusCode = 302;
		context.Response.RedirectLocation = query["redirect_uri"] + "?code=" + outcome;
	}
}
