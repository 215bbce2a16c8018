using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's data tables, read from the JSON text assets under Resources/Data: the local strings
/// (the update and login scene's own texts), the main strings, the loading tips, the game settings,
/// the levels and level groups and the player levels.
/// </summary>
public class CommonData
{
	static CommonData instance;

	public static CommonData Instance {
		get {
			if (instance == null) instance = new CommonData();
			return instance;
		}
	}

	readonly Dictionary<int, string> localStrings = new Dictionary<int, string>();
	readonly Dictionary<int, string> strings = new Dictionary<int, string>();
	readonly List<string> tips = new List<string>();
	readonly System.Random random = new System.Random();

	public GameSettings GameSettings { get; private set; }
	public LevelTable LevelTable { get; private set; }
	public Dictionary<int, Game.LevelGroupInfo> LevelGroupTable { get; private set; }
	public PlayerLevelDataTable PlayerLevelDataTable { get; private set; }
	public RankupDataTable RankupDataTable { get; private set; }
	public SurpassDataTable SurpassDataTable { get; private set; }
	public OptionInfoTable OptionInfoTable { get; private set; }
	readonly Dictionary<Game.GachaType, GachaItemData> gachaTable = new Dictionary<Game.GachaType, GachaItemData>();

	static JsonData Table(string name) {
		return JsonMapper.ToObject(((TextAsset)Resources.Load("Data/" + name)).text);
	}

	static void ReadStrings(JsonData table, Dictionary<int, string> into) {
		into.Clear();
		foreach (string id in table.Keys) into[int.Parse(id)] = (string)table[id];
	}

	public void LoadDataFromResource() {
		ReadStrings(Table("LocalStrings"), localStrings);
		ReadStrings(Table("Strings"), strings);
		tips.Clear();
		foreach (JsonData tip in Table("Tips")) tips.Add((string)tip);
		GameSettings = new GameSettings(Table("GameSettings"));
		RankupDataTable = new RankupDataTable(Table("RankupData"));
		SurpassDataTable = new SurpassDataTable(Table("SurpassData"));
		PlayerLevelDataTable = new PlayerLevelDataTable(Table("PlayerLevels"));
		ReadLevels(Table("Levels"));
		CardInfoTable = Game.CardInfo.ReadTable(Table("Cards"));
		SkillTable = Game.SkillLvInfo.ReadTable(Table("Skills"));
		OptionInfoTable = new OptionInfoTable(Table("OptionInfo"));
		JsonData gacha = Table("Gacha");
		foreach (string type in gacha.Keys) gachaTable[(Game.GachaType)System.Enum.Parse(typeof(Game.GachaType), type)] = new GachaItemData(gacha[type]);
	}

	void ReadLevels(JsonData table) {
		LevelTable = new LevelTable();
		LevelGroupTable = new Dictionary<int, Game.LevelGroupInfo>();
		foreach (JsonData g in table["groups"]) {
			Game.LevelGroupInfo group = Game.LevelGroupInfo.FromJson(g);
			LevelGroupTable[group.m_ID] = group;
		}
		foreach (JsonData l in table["levels"]) {
			Game.LevelInfo level = Game.LevelInfo.FromJson(l);
			LevelTable.Data[level.m_ID] = level;
			LevelGroupTable[level.LevelGroupID].m_LevelIDs.Add(level.m_ID);
		}
	}

	/// <summary>The card table by card info id.</summary>
	public Dictionary<int, Game.CardInfo> CardInfoTable { get; private set; }

	/// <summary>The skill table by skill id, then level.</summary>
	public Dictionary<int, Dictionary<int, Game.SkillLvInfo>> SkillTable { get; private set; }

	static string Lookup(Dictionary<int, string> table, int id) {
		string text;
		if (table.TryGetValue(id, out text)) return text;
		Debug.LogWarning("No string " + id);
		return "#" + id;
	}

	public string TranslatedLocalString(int id) {
		return Lookup(localStrings, id);
	}

	public string TranslatedString(int id) {
		return Lookup(strings, id);
	}

	public GachaItemData GetGachaData(Game.GachaType type) {
		return gachaTable[type];
	}

	public string GetRandomTip() {
		return tips.Count == 0 ? string.Empty : tips[random.Next(tips.Count)];
	}
}

/// <summary>
/// The game settings table: for each training key, the training level, its level groups, the
/// cards the player fights it with and the course teacher's icon; the quick battle threshold.
/// </summary>
public class GameSettings
{
	readonly JsonData table;
	readonly JsonData training;

	public GameSettings(JsonData table) {
		this.table = table;
		training = table["training"];
	}

	/// <summary>The level whose clear lets the player use quick battles.</summary>
	public int GetQuickBattleLevelThreshold() {
		return (int)table["quickBattleLevelThreshold"];
	}

	/// <summary>The level groups of the training battles, in their order.</summary>
	public List<int> GetTrainingLevelGroupID(string key) {
		List<int> groups = new List<int>();
		foreach (JsonData id in training[key]["levelGroups"]) groups.Add((int)id);
		return groups;
	}

	/// <summary>The file name of the teacher's icon (under Texture/Icon) the course dialog shows.</summary>
	public string GetTrainingTeacherIconName(string key) {
		return (string)training[key]["teacherIcon"];
	}

	public int GetTrainingLevelID(string key) {
		return (int)training[key]["levelID"];
	}

	public List<int> GetTrainingFightCardData(string key) {
		List<int> cards = new List<int>();
		foreach (JsonData id in training[key]["cards"]) cards.Add((int)id);
		return cards;
	}

	/// <summary>The most honor a player can hold.</summary>
	public int GetMaxHonorValue() {
		return (int)table["arena"]["maxHonorValue"];
	}

	/// <summary>The arena score each designation needs, lowest first; the first needs 0.</summary>
	public List<int> GetDesignationScores() {
		List<int> scores = new List<int>();
		foreach (JsonData score in table["arena"]["designationScores"]) scores.Add((int)score);
		return scores;
	}
}

/// <summary>The option texts the system page shows ("About", "FAQ", "GuideBook"), by key.</summary>
public class OptionInfoTable
{
	public readonly Dictionary<string, string> Data = new Dictionary<string, string>();

	public OptionInfoTable(JsonData table) {
		foreach (string key in table.Keys) Data[key] = (string)table[key];
	}
}
