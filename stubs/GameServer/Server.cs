// Stand-in for the game server and its sign-in service, on 127.0.0.1. Accounts live in memory,
// seeded from ServerData.json; every answer is computed from the request and that state.
// Game requests are JSON posts to /<action>; the session is the "session" cookie that login/login
// sets. The sign-in service answers under /signin/, the coupon portal (Gacha.cs) under /portal/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using LitJson;

public partial class GameServer
{
	class Account
	{
		public string Key;
		public string Password = string.Empty;
		public JsonData Player;
	}

	readonly HttpListener listener = new HttpListener();
	readonly string dataFile;
	readonly object gate = new object();
	readonly string baseURL;

	JsonData data;
	JsonData playerLevels;   // the game's own player level table
	Dictionary<string, Account> accounts;
	Dictionary<string, Account> sessions;
	Dictionary<string, string> codes;        // one-time sign-in code -> pelvoNo uid
	Dictionary<string, string> reloginKeys;  // pelvoNo relogin key -> uid
	Dictionary<string, string> pelvoNoPasswords;
	Dictionary<string, string> tokens;       // SDK token or sid -> "fb:<id>", "uc:<user>", "baidu:<user>"
	int nextID;

	/// <summary>New accounts start without a player, so the client runs its name entry.</summary>
	public bool Playerless;
	/// <summary>Older clients are told to update (errorcode 2).</summary>
	public string MinVersion;
	/// <summary>Actions closed for maintenance: they answer errorcode 4.</summary>
	public HashSet<string> Closed;

	public GameServer(int port, string dataFile) {
		this.dataFile = dataFile;
		baseURL = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(baseURL);
		Reset();
	}

	/// <summary>Back to the state the data file seeds.</summary>
	public void Reset() {
		lock (gate) {
			data = JsonMapper.ToObject(File.ReadAllText(dataFile));
			playerLevels = Table("PlayerLevels");
			accounts = new Dictionary<string, Account>();
			sessions = new Dictionary<string, Account>();
			codes = new Dictionary<string, string>();
			reloginKeys = new Dictionary<string, string>();
			pelvoNoPasswords = new Dictionary<string, string>();
			tokens = new Dictionary<string, string>();
			nextID = 10001;
			Playerless = false;
			MinVersion = (string)data["minVersion"];
			Closed = new HashSet<string>();
			foreach (JsonData action in data["closed"]) Closed.Add((string)action);
		}
	}

	public void Start() {
		listener.Start();
		listener.BeginGetContext(OnContext, null);
	}

	public void Stop() {
		listener.Close();
	}

	void OnContext(IAsyncResult ar) {
		HttpListenerContext context;
		try {
			context = listener.EndGetContext(ar);
		} catch (Exception) {
			return;
		}
		listener.BeginGetContext(OnContext, null);
		try {
			lock (gate) Handle(context);
		} catch (Exception e) {
			Console.Error.WriteLine("GameServer: " + e);
			context.Response.StatusCode = 500;
		}
		context.Response.Close();
	}

	static void Write(HttpListenerContext context, string contentType, string text) {
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		context.Response.ContentType = contentType;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	void Handle(HttpListenerContext context) {
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		if (path.StartsWith("signin/")) {
			SignIn(context, path.Substring("signin/".Length));
			return;
		}
		if (path.StartsWith("coffee/")) {
			Write(context, "text/html", "A cup of coffee for player " + path.Substring("coffee/".Length) + ".");
			return;
		}
		if (path.StartsWith("portal/")) {
			CouponPortal(context);
			return;
		}
		JsonData request;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			request = JsonMapper.ToObject(reader.ReadToEnd());
		JsonData answer = Answer(path, request, context);
		Console.Error.WriteLine("GameServer: " + path + " -> " + Shorten(answer.ToJson()));
		Write(context, "application/json", answer.ToJson());
	}

	static string Shorten(string s) {
		return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
	}

	static JsonData Obj() {
		JsonData d = new JsonData();
		d.SetJsonType(JsonType.Object);
		return d;
	}

	static JsonData Arr() {
		JsonData d = new JsonData();
		d.SetJsonType(JsonType.Array);
		return d;
	}

	static JsonData Error(int code, string msg) {
		JsonData d = Obj();
		d["errorcode"] = code;
		d["msg"] = msg;
		return d;
	}

	static string Str(JsonData request, string key) {
		return request.ContainsKey(key) && request[key] != null ? request[key].ToString() : string.Empty;
	}

	bool Outdated(JsonData request) {
		Version client, min = Version.Parse(MinVersion);
		return !Version.TryParse(Str(request, "version"), out client) || client < min;
	}

	JsonData Answer(string action, JsonData request, HttpListenerContext context) {
		if (Closed.Contains(action)) return Error(4, "maintenance");
		if (Outdated(request)) return Error(2, "update required");
		if (action == "login/pelvoNoUrl") {
			JsonData d = Obj();
			d["url"] = baseURL + "signin/pelvoNo/relogin";
			d["client_id"] = "game";
			return d;
		}
		if (action == "login/login") return Login(request, context);

		Cookie cookie = context.Request.Cookies["session"];
		Account account;
		if (cookie == null || !sessions.TryGetValue(cookie.Value, out account)) return Error(1, "session");
		if (action == "player/logout") {
			sessions.Remove(cookie.Value);
			return Obj();
		}
		if (action == "player/getPlayer") {
			if (account.Player != null) Recover(account.Player);
			JsonData d = Obj();
			d["exists"] = account.Player != null;
			d["player"] = account.Player == null ? null : Profile(account.Player);
			return d;
		}
		if (action == "player/validateName") return ValidateName(Str(request, "name"));
		if (action == "player/bindFbUser" || action == "player/bindPelvoNo") return Bind(action, request, account);
		if (account.Player == null) return Error(3, "no player");
		return PlayerAnswer(action, request, account.Player);
	}

	// ---- sign-in ----

	JsonData Login(JsonData request, HttpListenerContext context) {
		int kind = (int)request["kind"];
		string username = Str(request, "username"), password = Str(request, "password"), userData = Str(request, "userData");
		string key = null;
		JsonData d = Obj();
		d["result"] = false;
		switch (kind) {
			case 0: // the developers' own accounts
				foreach (JsonData dev in data["devAccounts"])
					if ((string)dev["username"] == username && (string)dev["password"] == password) key = "dev:" + username;
				if (key == null) d["msg"] = "wrong username or password";
				break;
			case 1: // guest: the device's own name and password
				if (username.Length == 0) {
					d["msg"] = "no username";
				} else {
					key = "guest:" + username;
					Account known;
					if (accounts.TryGetValue(key, out known) && known.Password != password) {
						key = null;
						d["msg"] = "wrong password";
					}
				}
				break;
			case 2: { // pelvoNo: a code from the web sign-in or the relogin
				string uid;
				if (codes.TryGetValue(userData, out uid)) {
					codes.Remove(userData);
					key = "pelvoNo:" + uid;
					string relogin = Guid.NewGuid().ToString("N");
					reloginKeys[relogin] = uid;
					d["pelvono_uid"] = uid;
					d["pelvono_key"] = relogin;
					d["isbind"] = true;
				} else {
					d["authURL"] = baseURL + "signin/pelvoNo/authorize?client_id=game&response_type=code&redirect_uri="
						+ Uri.EscapeDataString(baseURL + "signin/pelvoNo/done");
				}
				break;
			}
			case 3: case 4: case 6: { // Facebook (user id + token), UC and Baidu (sid)
				string owner;
				string prefix = kind == 3 ? "fb:" : kind == 4 ? "uc:" : "baidu:";
				if (tokens.TryGetValue(userData, out owner) && owner.StartsWith(prefix) && (kind != 3 || owner == prefix + username)) key = owner;
				else d["msg"] = "invalid token";
				break;
			}
			default:
				d["msg"] = "unknown login kind " + kind;
				break;
		}
		if (key == null) return d;
		foreach (JsonData frozen in data["frozen"]) {
			if ((string)frozen == key) {
				d["msg"] = "freezed";
				return d;
			}
		}
		Account account;
		if (!accounts.TryGetValue(key, out account)) {
			account = new Account { Key = key, Password = password };
			if (!Playerless) account.Player = NewPlayer();
			accounts[key] = account;
		}
		if (account.Player != null) account.Player["lastAlive"] = Now();
		string session = Guid.NewGuid().ToString("N");
		sessions[session] = account;
		context.Response.AppendHeader("Set-Cookie", "session=" + session + "; Path=/");
		TimeSpan offset = TimeSpan.FromHours((int)data["utcOffset"]);
		d["result"] = true;
		d["now"] = DateTimeOffset.UtcNow.ToOffset(offset).ToString("o");
		d["utcOffset"] = (int)data["utcOffset"];
		return d;
	}

	void SignIn(HttpListenerContext context, string service) {
		var query = context.Request.QueryString;
		string user = query["user"] ?? string.Empty;
		JsonData d = Obj();
		if (service == "pelvoNo/authorize") {
			// The web sign-in page: signs the user in as the username and password the game sent,
			// registering them when the service does not know them (a new uid when the username is
			// empty), and redirects with a one-time code.
			string username = query["username"] ?? string.Empty, password = query["password"] ?? string.Empty;
			string uid = username.EndsWith("@login.example") ? username.Substring(0, username.Length - "@login.example".Length) : (nextID++).ToString();
			string known;
			if (pelvoNoPasswords.TryGetValue(uid, out known) && known != password) {
				Write(context, "text/html", "Wrong username or password.");
				return;
			}
			pelvoNoPasswords[uid] = password;
			string code = Guid.NewGuid().ToString("N");
			codes[code] = uid;
			context.Response.StatusCode = 302;
			context.Response.RedirectLocation = query["redirect_uri"] + "?code=" + code + "&state=" + Uri.EscapeDataString(query["state"] ?? string.Empty);
			return;
		}
		if (service == "pelvoNo/relogin") {
			string uid;
			string key = query["key"] ?? string.Empty;
			d["valid"] = reloginKeys.TryGetValue(key, out uid);
			if (uid != null) {
				string code = Guid.NewGuid().ToString("N");
				codes[code] = uid;
				d["code"] = code;
			} else {
				d["msg"] = "invalid key";
			}
		} else if (service == "pelvoNo/done") {
			Write(context, "text/html", "Signed in.");
			return;
		} else if (service == "fb" || service == "uc" || service == "baidu") {
			if (user.Length == 0) {
				d["error"] = "no user signed in on the device";
			} else {
				string token = Guid.NewGuid().ToString("N");
				if (service == "fb") {
					tokens[token] = "fb:fb-" + user;
					d["userId"] = "fb-" + user;
					d["accessToken"] = token;
				} else {
					tokens[token] = service + ":" + user;
					d["sid"] = token;
				}
			}
		} else {
			context.Response.StatusCode = 404;
			return;
		}
		Write(context, "application/json", d.ToJson());
	}

	// ---- players ----

	JsonData NewPlayer() {
		JsonData seed = data["newPlayer"];
		JsonData p = JsonMapper.ToObject(seed.ToJson());
		string id = (nextID++).ToString();
		p["id"] = id;
		p["name"] = "P" + id;
		JsonData cards = Arr();
		int n = 0;
		foreach (JsonData c in seed["cards"]) {
			JsonData card = JsonMapper.ToObject(c.ToJson());
			card["id"] = id + "-c" + (++n);
			cards.Add(card);
		}
		p["cards"] = cards;
		JsonData groups = Arr();
		for (int g = 0; g < 6; ++g) {
			JsonData group = Arr();
			foreach (JsonData slot in seed["group"])
				group.Add(g == 0 && (int)slot >= 0 ? (string)cards[(int)slot]["id"] : string.Empty);
			groups.Add(group);
		}
		p["groups"] = groups;
		p.Remove("group");
		p["currentGroup"] = 0;
		p["friends"] = Arr();
		p["levelRecords"] = Obj();
		p["instance"] = null;
		p["newbieGachaDrawn"] = false;
		p["activityRecords"] = Obj();
		p["prepaidTotal"] = 0;
		p["promoReceived"] = Arr();
		p["staminaTime"] = Now();
		p["vitalityTime"] = Now();
		JsonData mails = Arr();
		foreach (JsonData m in seed["mails"]) {
			JsonData mail = JsonMapper.ToObject(m.ToJson());
			mail["id"] = mails.Count + 1;
			mail["sendTime"] = DateTimeOffset.UtcNow.AddMinutes(-(int)m["ageMinutes"]).ToString("o");
			mail.Remove("ageMinutes");
			if (!mail.ContainsKey("attachment")) mail["attachment"] = null;
			mail["read"] = false;
			mail["attachmentGot"] = false;
			mails.Add(mail);
		}
		p["mails"] = mails;
		return p;
	}

	IEnumerable<JsonData> Players() {
		foreach (Account a in accounts.Values)
			if (a.Player != null) yield return a.Player;
	}

	JsonData FindPlayer(string id) {
		foreach (JsonData p in Players())
			if ((string)p["id"] == id) return p;
		return null;
	}

	static JsonData Profile(JsonData p) {
		JsonData d = Obj();
		foreach (string key in new[] { "id", "name", "level", "exp", "stamina", "staminaTime", "vitality", "vitalityTime", "goldCoin", "silverCoin", "flags", "friendshipValue", "honorValue" })
			d[key] = p[key];
		return d;
	}

	static JsonData Contact(JsonData p) {
		JsonData d = Obj();
		d["id"] = p["id"];
		d["name"] = p["name"];
		d["level"] = p["level"];
		d["card"] = Leader(p);
		if (p.ContainsKey("lastAlive")) d["lastAlive"] = p["lastAlive"];
		return d;
	}

	static JsonData Leader(JsonData p) {
		string id = (string)p["groups"][(int)p["currentGroup"]][0];
		foreach (JsonData card in p["cards"])
			if ((string)card["id"] == id) return card;
		return null;
	}

	JsonData ValidateName(string name) {
		JsonData d = Obj();
		d["result"] = false;
		StringBuilder bad = new StringBuilder();
		foreach (char c in name)
			if (!char.IsLetterOrDigit(c) && bad.ToString().IndexOf(c) < 0) bad.Append(c);
		int min = (int)data["nameLength"][0], max = (int)data["nameLength"][1];
		if (name.Length < min || name.Length > max) {
			d["error1"] = "invalid length";
			d["error2"] = min + "~" + max;
		} else if (bad.Length > 0) {
			d["error1"] = "invalid characters";
			d["error2"] = bad.ToString();
		} else {
			foreach (JsonData p in Players()) {
				if (((string)p["name"]).Equals(name, StringComparison.OrdinalIgnoreCase)) {
					d["error1"] = "player exist";
					d["error2"] = name;
					return d;
				}
			}
			d["result"] = true;
		}
		return d;
	}

	/// <summary>The events of a table that run today, with their times from the day offsets.</summary>
	JsonData Events(string table) {
		JsonData list = Arr();
		TimeSpan offset = TimeSpan.FromHours((int)data["utcOffset"]);
		DateTimeOffset today = new DateTimeOffset(DateTimeOffset.UtcNow.ToOffset(offset).Date, offset);
		foreach (JsonData e in data[table]) {
			JsonData d = JsonMapper.ToObject(e.ToJson());
			d["start"] = today.AddDays(e["startDay"].IsDouble ? (double)e["startDay"] : (int)e["startDay"]).ToString("o");
			d["end"] = today.AddDays((int)e["endDay"]).ToString("o");
			d.Remove("startDay");
			d.Remove("endDay");
			list.Add(d);
		}
		return list;
	}

	JsonData PlayerAnswer(string action, JsonData request, JsonData p) {
		Recover(p);
		JsonData d = Obj();
		switch (action) {
			case "player/getCardAlbum":
				d["capacity"] = p["capacity"];
				d["cards"] = p["cards"];
				return d;
			case "player/getCardGroup":
				d["current"] = p["currentGroup"];
				d["groups"] = p["groups"];
				return d;
			case "activity/get":
				d["activities"] = Events("activities");
				return d;
			case "contact/contactList": {
				JsonData friends = Arr(), helpers = Arr();
				foreach (JsonData other in Players()) {
					if (other == p) continue;
					bool friend = false;
					foreach (JsonData id in p["friends"]) friend |= (string)id == (string)other["id"];
					if (friend) friends.Add(Contact(other));
					else if (helpers.Count < 5) helpers.Add(Contact(other));
				}
				d["friends"] = friends;
				d["helpers"] = helpers;
				return d;
			}
			case "player/getlevelRecords":
				d["records"] = p["levelRecords"];
				return d;
			case "player/getInstance":
				d["instance"] = p["instance"];
				return d;
			case "card/newbieGachaRecord":
				d["drawn"] = p["newbieGachaDrawn"];
				return d;
			case "mail/inbox":
				d["mails"] = p["mails"];
				return d;
			case "promo/getActivityReward":
				d["received"] = p["promoReceived"];
				return d;
			case "bulletin/getBulletins":
				d["bulletins"] = Events("bulletins");
				return d;
			case "activity/getactivityRecords":
				d["records"] = p["activityRecords"];
				return d;
			case "store/getEvents":
				d["events"] = Events("storeEvents");
				return d;
			case "store/gatPrepaidEvent":
				d["events"] = Events("prepaidEvents");
				return d;
			case "store/getPrepaidRecord":
				d["total"] = p["prepaidTotal"];
				return d;
			case "player/getSettings":
				d["settings"] = p["settings"];
				return d;
			case "player/setSettings":
				foreach (string key in new List<string>(p["settings"].Keys))
					if (request["settings"].ContainsKey(key) && request["settings"][key].IsBoolean)
						p["settings"][key] = (bool)request["settings"][key];
				d["settings"] = p["settings"];
				return d;
			case "pvp/getTodayPVPEvent":
				d["events"] = Events("pvpEvents");
				return d;
			case "pvp/getEventRecord":
				return PVPRecords(p);
			case "player/formCardGroup":
				return FormCardGroup(request, p);
			case "level/enter":
				return EnterLevel(request, p);
			case "level/leave":
				return LeaveLevel(request, p);
			case "pvp/leave":
				return LeavePVPLevel(request, p);
			case "promo/getPromoReward":
				return GetPromoReward(Str(request, "kind"), p);
			case "mail/read": case "mail/getAttachment": case "mail/delete":
				return MailAnswer(action, (int)request["mailID"], p);
			case "event/aCupOfCoffee":
				d["url"] = baseURL + "coffee/" + p["id"];
				return d;
			case "card/lock": return LockCard(request, p);
			case "card/rankup": return RankupCard(request, p);
			case "card/sell": return SellCard(request, p);
			case "card/feed": return FeedCard(request, p);
			case "card/buyGacha":
				return BuyGacha(request, p);
			case "login/reportIssue":
				d["result"] = true;
				d["url"] = baseURL + "support";
				d["data"] = "uid=" + Uri.EscapeDataString((string)p["id"]) + "&name=" + Uri.EscapeDataString((string)p["name"])
					+ "&device=" + Uri.EscapeDataString(Str(request, "device")) + "&os=" + Uri.EscapeDataString(Str(request, "os"));
				return d;
		}
		return Error(4, "unknown action " + action);
	}

	JsonData EnterLevel(JsonData request, JsonData p) {
		int levelID = (int)request["levelID"];
		JsonData level = null;
		foreach (JsonData l in data["levels"])
			if ((int)l["id"] == levelID) level = l;
		JsonData d;
		if (level == null) {
			d = Error(3, "no level " + levelID);
			d["result"] = 4; // EnterLevelResult.NotFound
			return d;
		}
		int cost = (int)level["staminaCost"];
		if ((int)p["stamina"] < cost) {
			d = Error(3, "not enough stamina");
			d["result"] = 5; // EnterLevelResult.NotEnoughStamina
			return d;
		}
		p["stamina"] = (int)p["stamina"] - cost;
		Recover(p);
		JsonData helper = FindPlayer(Str(request, "helperID"));
		JsonData instance = Obj();
		instance["infoID"] = levelID;
		instance["pvp"] = false;
		instance["helper"] = helper == null ? null : Contact(helper);
		instance["helpCard"] = helper == null ? null : Leader(helper);
		p["instance"] = instance;
		d = Obj();
		d["instance"] = instance;
		d["player"] = Profile(p);
		return d;
	}

	// ---- stamina, levels and rewards ----

	static long Now() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	JsonData LevelRow(JsonData p) {
		JsonData last = null;
		foreach (JsonData row in playerLevels) {
			last = row;
			if ((int)row["level"] == (int)p["level"]) break;
		}
		return last;
	}

	int MaxLevel() {
		return (int)playerLevels[playerLevels.Count - 1]["level"];
	}

	/// <summary>
	/// Adds the stamina and vitality that came back since their times, a tick of the level's
	/// recovery time at a time, up to the most; a full value's time is now.
	/// </summary>
	void Recover(JsonData p) {
		JsonData row = LevelRow(p);
		foreach (string kind in new[] { "stamina", "vitality" }) {
			string time = kind + "Time", rule = kind + "Recovery";
			int max = (int)row[kind == "stamina" ? "maxStamina" : "maxVitality"], value = (int)p[kind];
			long since = (long)p[time], now = Now();
			if (value < max) {
				long ticks = (now - since) / (int)row[rule + "Time"];
				value = (int)Math.Min(max, value + ticks * (int)row[rule]);
				since += ticks * (int)row[rule + "Time"];
			}
			p[kind] = value;
			p[time] = value >= max ? now : since;
		}
	}

	JsonData NewCard(JsonData p, int infoID) {
		JsonData card = Obj();
		card["id"] = (string)p["id"] + "-c" + (p["cards"].Count + 1) + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
		card["infoID"] = infoID;
		card["level"] = 1;
		card["exp"] = 0;
		p["cards"].Add(card);
		return card;
	}

	/// <summary>A win credits the level's experience (levelling up by the player level table), the money and the cards dropped, and counts the clear.</summary>
	JsonData LeaveLevel(JsonData request, JsonData p) {
		JsonData instance = p["instance"];
		if (instance == null || (bool)instance["pvp"]) return Error(3, "not in a level");
		int levelID = (int)instance["infoID"];
		bool completed = (bool)request["win"] && !(bool)request["cheat"];
		JsonData d = Obj(), cards = Arr();
		int money = 0;
		if (completed) {
			foreach (JsonData l in data["levels"])
				if ((int)l["id"] == levelID) p["exp"] = (int)p["exp"] + (int)l["exp"];
			for (JsonData row = LevelRow(p); (int)p["exp"] >= (int)row["exp"] && (int)p["level"] < MaxLevel(); row = LevelRow(p)) {
				p["exp"] = (int)p["exp"] - (int)row["exp"];
				p["level"] = (int)p["level"] + 1;
			}
			money = (int)request["money"];
			p["silverCoin"] = (int)p["silverCoin"] + money;
			foreach (JsonData drop in request["drops"])
				foreach (JsonData infoID in drop) cards.Add(NewCard(p, (int)infoID));
			string key = levelID.ToString();
			p["levelRecords"][key] = (p["levelRecords"].ContainsKey(key) ? (int)p["levelRecords"][key] : 0) + 1;
		}
		p["instance"] = null;
		d["completed"] = completed;
		d["levelID"] = levelID;
		d["dropMoney"] = money;
		d["cards"] = cards;
		d["player"] = Profile(p);
		d["records"] = p["levelRecords"];
		return d;
	}

	/// <summary>An arena battle gives honor and, while an arena event runs, a score in the event's record.</summary>
	JsonData LeavePVPLevel(JsonData request, JsonData p) {
		JsonData instance = p["instance"];
		if (instance == null || !(bool)instance["pvp"]) return Error(3, "not in an arena battle");
		bool win = (bool)request["win"] && !(bool)request["cheat"];
		JsonData rule = data["pvp"];
		int honor = (int)rule[win ? "winHonor" : "loseHonor"], score = (int)rule[win ? "winScore" : "loseScore"];
		JsonData running = null;
		DateTimeOffset now = DateTimeOffset.UtcNow;
		foreach (JsonData e in Events("pvpEvents"))
			if (DateTimeOffset.Parse((string)e["start"]) <= now && now < DateTimeOffset.Parse((string)e["end"])) running = e;
		JsonData d = Obj();
		if (running != null) {
			JsonData record = null;
			foreach (JsonData r in p["pvpRecords"])
				if ((int)r["eventID"] == (int)running["id"]) record = r;
			if (record == null) {
				record = Obj();
				record["eventID"] = running["id"];
				record["score"] = 0;
				record["battles"] = 0;
				record["victories"] = 0;
				p["pvpRecords"].Add(record);
			}
			record["score"] = (int)record["score"] + score;
			record["battles"] = (int)record["battles"] + 1;
			record["victories"] = (int)record["victories"] + (win ? 1 : 0);
		}
		p["honorValue"] = (int)p["honorValue"] + honor;
		p["instance"] = null;
		d["honor"] = honor;
		d["score"] = score;
		d["win"] = win;
		d["eventAvailable"] = running != null;
		d["eventID"] = running == null ? 0 : (int)running["id"];
		d["player"] = Profile(p);
		JsonData records = PVPRecords(p);
		d["records"] = records["records"];
		d["topRange"] = records["topRange"];
		return d;
	}

	/// <summary>A promotion's reward goes to the inbox once (result 0); asked again, result 1.</summary>
	JsonData GetPromoReward(string kind, JsonData p) {
		if (!data["promoRewards"].ContainsKey(kind)) return Error(3, "no promotion " + kind);
		JsonData d = Obj();
		foreach (JsonData received in p["promoReceived"]) {
			if ((string)received == kind) {
				d["result"] = 1;
				return d;
			}
		}
		p["promoReceived"].Add(kind);
		JsonData mail = Obj();
		mail["id"] = p["mails"].Count == 0 ? 1 : (int)p["mails"][p["mails"].Count - 1]["id"] + 1;
		mail["senderID"] = -1001;
		mail["sender"] = "Game master";
		mail["title"] = "Reward";
		mail["content"] = "Thank you for your rating.";
		mail["attachment"] = JsonMapper.ToObject(data["promoRewards"][kind].ToJson());
		mail["sendTime"] = DateTimeOffset.UtcNow.ToString("o");
		mail["attachmentGot"] = false;
		p["mails"].Add(mail);
		d["result"] = 0;
		return d;
	}

	/// <summary>The player of the account with that player id, for a test to set up what the client cannot.</summary>
	public JsonData PlayerOf(string id) {
		lock (gate) return FindPlayer(id);
	}

	// ---- arena and card groups ----

	/// <summary>
	/// The player's arena records, each ranked among all players' records of its event by score
	/// (rank 0 before a first battle), and the first rank of each reward bracket.
	/// </summary>
	JsonData PVPRecords(JsonData p) {
		JsonData records = Arr();
		foreach (JsonData r in p["pvpRecords"]) {
			JsonData record = JsonMapper.ToObject(r.ToJson());
			int rank = 0;
			if ((int)r["battles"] > 0) {
				rank = 1;
				foreach (JsonData other in Players())
					foreach (JsonData o in other["pvpRecords"])
						if (other != p && (int)o["eventID"] == (int)r["eventID"] && (int)o["battles"] > 0 && (int)o["score"] > (int)r["score"]) ++rank;
			}
			record["rank"] = rank;
			records.Add(record);
		}
		JsonData d = Obj();
		d["records"] = records;
		d["topRange"] = data["pvpTopRange"];
		return d;
	}

	/// <summary>Stores each group sent (card ids of the player's own cards, "" for an empty slot) and the current group.</summary>
	JsonData FormCardGroup(JsonData request, JsonData p) {
		JsonData groups = request["groups"];
		foreach (string key in groups.Keys) {
			int index = int.Parse(key);
			if (index < 0 || index >= p["groups"].Count) return Error(3, "no group " + key);
			foreach (JsonData id in groups[key])
				if ((string)id != string.Empty && !OwnsCard(p, (string)id)) return Error(3, "not the player's card " + id);
		}
		foreach (string key in groups.Keys) p["groups"][int.Parse(key)] = groups[key];
		p["currentGroup"] = (int)request["groupID"];
		return Obj();
	}

	static bool OwnsCard(JsonData p, string id) {
		foreach (JsonData card in p["cards"])
			if ((string)card["id"] == id) return true;
		return false;
	}

	// ---- the inbox ----

	/// <summary>Reads, deletes or takes the attachment of one of the player's mails.</summary>
	JsonData MailAnswer(string action, int mailID, JsonData p) {
		JsonData mails = p["mails"], mail = null, d;
		int index = 0;
		for (int i = 0; i < mails.Count; ++i)
			if ((int)mails[i]["id"] == mailID) { mail = mails[i]; index = i; }
		if (mail == null) {
			d = Error(3, "no mail " + mailID);
			d["result"] = 2; // AttachmentResult.NotExist
			return d;
		}
		d = Obj();
		if (action == "mail/read") {
			mail["read"] = true;
			return d;
		}
		if (action == "mail/delete") {
			((System.Collections.IList)mails).RemoveAt(index);
			return d;
		}
		if ((bool)mail["attachmentGot"]) {
			d = Error(3, "attachment already got");
			d["result"] = 3; // AttachmentResult.AlreadyGot
			return d;
		}
		JsonData a = mail["attachment"], card = null;
		if (a != null) {
			int amount = (int)a["amount"];
			switch ((int)a["kind"]) { // AttachmentKind
				case 1:
					if (p["cards"].Count >= (int)p["capacity"]) {
						d = Error(3, "card album full");
						d["result"] = 4; // AttachmentResult.CardAlbumFull
						return d;
					}
					card = NewCard(p, (int)a["id"]);
					break;
				case 2: Add(p, "friendshipValue", amount); break;
				case 3: Add(p, "silverCoin", amount); break;
				case 4: Add(p, "goldCoin", amount); break;
				case 5: Add(p, "honorValue", amount); break;
			}
		}
		mail["attachmentGot"] = true;
		d["result"] = 0; // AttachmentResult.OK
		d["player"] = Profile(p);
		d["card"] = card;
		return d;
	}

	static void Add(JsonData p, string key, int amount) {
		p[key] = (p.ContainsKey(key) ? (int)p[key] : 0) + amount;
	}
}
