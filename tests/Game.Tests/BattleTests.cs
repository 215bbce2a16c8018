using System.Collections.Generic;
using System.Reflection;
using Game;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle parts as the battle scene calls them: fighters made by CharacterMaker from cards of
/// the card table, their skills (Influence), the formulas, the drop box and the cut-in.
/// </summary>
public class BattleTests
{
	public BattleTests() {
		Host.Reset();
		foreach (System.Type t in new[] { typeof(CommonData), typeof(CrossSceneDataModel) })
			t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		CommonData.Instance.LoadDataFromResource();
	}

	/// <summary>Characters 0-2, the helper's card (3) and up to four equipments, as the scene gets them.</summary>
	static BattleInputData Battle(int[] characters, int[] equipments, bool friendHelper = false) {
		BattleInputData data = new BattleInputData { Characters = new Card[4], Equipments = new Card[4] };
		for (int i = 0; i < characters.Length; ++i) data.Characters[i] = MainUIGeneral.GenerateDefaultCard(characters[i]);
		for (int i = 0; i < equipments.Length; ++i) data.Equipments[i] = MainUIGeneral.GenerateDefaultCard(equipments[i]);
		data.helperInfo = new ContactInfo { Type = friendHelper ? ContactType.Friend : ContactType.Stranger };
		return data;
	}

	/// <summary>A player character: its stats from CharacterMaker, then its skills set up.</summary>
	static CharacterAttribute Fighter(BattleInputData data, int index = 0, bool skills = true) {
		GameObject go = new GameObject("PC" + index);
		CharacterAttribute attr = go.AddComponent<CharacterAttribute>();
		CharacterMaker.ComputerPCAttribute(attr, data, index);
		if (skills) go.AddComponent<Influence>().Init(attr, data, index);
		return attr;
	}

	static CharacterAttribute Enemy(int infoID) {
		CharacterAttribute attr = Fighter(Battle(new[] { infoID }, new int[0]), 0, false);
		attr.IsFriend = false;
		return attr;
	}

	static ABFMainController MainControl() {
		GameObject go = new GameObject("MainControl");
		go.tag = "main_control";
		ABFMainController main = go.AddComponent<ABFMainController>();
		main.IsLoadGameCompleted = true;
		return main;
	}

	static int[] Team = { 1001, 1002, 1003 };

	[Fact]
	public void CharacterMakerGivesTheCardsStatsAtTheirLevel() {
		BattleInputData data = Battle(Team, new[] { 2001, 2002 });
		data.Characters[1].Level = 3;
		CharacterAttribute attr = Fighter(data, 1, false);

		// 1002 at level 3 (900+2*40 HP, 180+2*9 atk, 160+2*8 int, 120+2*6 sp, def 15) and the equipments.
		Assert.Equal(980 + 200, attr.MaxHP);
		Assert.Equal(198 + 30, attr.Atk);
		Assert.Equal(176 + 40, attr.Int);
		Assert.Equal(132, attr.TotalSP);
		Assert.Equal(15f + 10f, attr.Defence);
		Assert.True(attr.IsShu && attr.IsSword && !attr.IsWei && !attr.IsHan && attr.IsFriend);
		Assert.Equal(1, attr.Camp);
		Assert.Equal(new[] { 1, 200, 10 }, attr._pSkill.parameter);
		Assert.Equal("body_1002", attr._sBody);
	}

	[Fact]
	public void InitAppliesTheLeaderTheFriendHelperAndTheEquipmentSkills() {
		// Leader 1001: attack +10% of every card's attack (20, 18, 22, the charm's 3, the friend's
		// 25). Helper 1004: int +20% for Han cards (its own 120) at 80% HP or more. Armour: the
		// earth-shock resistance at 60% HP or more.
		CharacterAttribute friend = Fighter(Battle(new[] { 1001, 1002, 1003, 1004 }, new[] { 2001, 2002 }, true));
		Assert.Equal(1200, friend.MaxHP);
		Assert.Equal(1200, friend.HP);
		Assert.Equal(230 + 20 + 18 + 22 + 3 + 25, friend.Atk);
		Assert.Equal(190 + 24, friend.Int);
		Assert.Equal(1, friend.EarthShockResistace);
		Assert.Equal(200, friend.MaxSP);

		// A helper who is not a friend brings neither the skill nor the card's share.
		CharacterAttribute stranger = Fighter(Battle(new[] { 1001, 1002, 1003, 1004 }, new[] { 2001, 2002 }));
		Assert.Equal(230 + 20 + 18 + 22 + 3, stranger.Atk);
		Assert.Equal(190, stranger.Int);
	}

	[Fact]
	public void TheTrainingBattleHasNoHelper() {
		BattleInputData data = Battle(Team, new[] { 2001, 2002, 2003 });
		data.helperInfo = null;
		Assert.Equal(200 + 30 + 20 + 20 + 18 + 22 + 3 + 2, Fighter(data).Atk);
	}

	[Fact]
	public void NormalAndSkillDamageAcrossAndWithinCamps() {
		CharacterAttribute wei = Fighter(Battle(Team, new[] { 2001, 2002 }), 0, false);  // atk 230, def 30
		CharacterAttribute shu = Enemy(1002);                                           // def 15
		CharacterAttribute weiEnemy = Enemy(1001);                                      // def 20

		// Across camps: (230*1.3 - 15) truncated, then *1.1.
		Assert.Equal((int)((int)(230 * 1.3f - 15f) * 1.1f), FightingFomula.ComputerDamage(wei, shu, 1f, false));
		// The same camp: no 1.3, and *0.9.
		Assert.Equal((int)((int)(230f - 20f) * 0.9f), FightingFomula.ComputerDamage(wei, weiEnemy, 1f, false));
		// Skill [0 atk, 150%, +20] at pose 2.
		Assert.Equal((int)((int)(230 * 2f * 1.5f * 1.3f + 20f - 15f) * 1.1f), FightingFomula.ComputerDamage(wei, shu, 2f, true));
		// Without a skill, is_skill changes nothing.
		wei._pSkill = null;
		Assert.Equal(FightingFomula.ComputerDamage(wei, shu, 1f, false), FightingFomula.ComputerDamage(wei, shu, 1f, true));
	}

	[Fact]
	public void SkillDamageTakesTheStatItsSkillNames() {
		CharacterAttribute target = Enemy(1001);  // Wei, def 20
		// 1002 [1 int, 200%, +10], 1003 [2 skill points, 120%], 1004 [3 max HP, 10%] (Han: no camp factors).
		Assert.Equal((int)((int)(160 * 2f * 1.3f + 10f - 20f) * 1.1f), FightingFomula.ComputerDamage(Enemy(1002), target, 1f, true));
		Assert.Equal((int)((int)(80 * 1.2f * 1.3f - 20f) * 1.1f), FightingFomula.ComputerDamage(Enemy(1003), target, 1f, true));
		Assert.Equal(99, FightingFomula.ComputerDamage(Enemy(1004), target, 1f, true));  // 1200 * 10 * 0.01f is just under 120
	}

	[Fact]
	public void DefenceBuffsAndTheFloorOfOne() {
		CharacterAttribute wei = Enemy(1001);
		CharacterAttribute han = Enemy(1004);  // def 30
		han.gameObject.AddComponent<NPCController>().DefBuff = 2f;
		Assert.Equal((int)((200f - 60f) * 1.1f), FightingFomula.ComputerDamage(wei, han, 1f, false));
		han.Defence = 1000f;
		Assert.Equal(1, FightingFomula.ComputerDamage(wei, han, 1f, false));
		Assert.Equal(1, FightingFomula.ComputerDamageFromNPC(wei, han, 1f));
		Assert.Equal(1, FightingFomula.ComputerDamage(null, han, 1f, false));
	}

	[Fact]
	public void NPCDamageGetsTheCampBoostOnlyOnThePlayersSide() {
		CharacterAttribute npc = Enemy(1003);   // atk 220, Wu
		CharacterAttribute pc = Enemy(1001);    // def 20, Wei
		Assert.Equal((int)(220f - 20f), FightingFomula.ComputerDamageFromNPC(npc, pc, 1f));
		npc.IsFriend = true;
		Assert.Equal((int)(220 * 1.3f - 20f), FightingFomula.ComputerDamageFromNPC(npc, pc, 1f));
	}

	static BscFrameData Frame(int code, int power) {
		return new BscFrameData { IP2 = code, IP3 = power, IP4 = 250, IP6 = 0, Frame = 1.5f };
	}

	[Fact]
	public void HurtReactionsMeetTheirOwnResistance() {
		CharacterAttribute atker = Enemy(1004);
		CharacterAttribute defer = Enemy(1001);
		defer.HitBackResistace = defer.HitUpResistace = defer.EarthShockResistace = defer.FireResistace = defer.SleepResistace = 5;
		defer.HitFlyResistace = defer.NoiseResistace = 1;
		CHurtInfo.HurtState[] states = {
			CHurtInfo.HurtState.HITBACK, CHurtInfo.HurtState.AIRCOMBO, CHurtInfo.HurtState.HITFLY, CHurtInfo.HurtState.NONE,
			CHurtInfo.HurtState.EARTHSHOCK, CHurtInfo.HurtState.NOIZE, CHurtInfo.HurtState.FIRE, CHurtInfo.HurtState.SLEEP };
		for (int code = 0; code < states.Length; ++code) {
			Assert.Equal(CHurtInfo.HurtState.NONE, FightingFomula.ComputerHurtPose(atker, defer, Frame(code, 1)).m_HurtState);
			Assert.Equal(states[code], FightingFomula.ComputerHurtPose(atker, defer, Frame(code, code == 2 || code == 5 ? 2 : 6)).m_HurtState);
		}
		CHurtInfo hurt = FightingFomula.ComputerHurtPose(atker, defer, Frame(0, 6));
		Assert.Equal(2.5f, hurt.m_fDistance);
		Assert.Equal(1, hurt.m_iCombo);
		Assert.Equal(0f, FightingFomula.ComputerHurtPose(atker, defer, Frame(0, 5)).m_fDistance);
	}

	[Fact]
	public void GrabsHoldForTheirFrameWhateverTheResistance() {
		CharacterAttribute atker = Enemy(1004);
		atker._fAtkSpeed = 1.5f;
		CharacterAttribute defer = Enemy(1001);
		defer.HitBackResistace = 100;
		for (int code = 100; code <= 104; ++code) {
			CHurtInfo hurt = FightingFomula.ComputerHurtPose(atker, defer, Frame(code, 0));
			Assert.Equal(CHurtInfo.HurtState.CAUGHT_SPEAR_SKILL04 + (code - 100), hurt.m_HurtState);
			Assert.Equal(1.5f, hurt.m_fCaugthTime);
			Assert.Equal(code == 104 ? 1.5f : 1f, hurt.m_fAnimeSpeed);
		}
	}

	[Fact]
	public void HealAmounts() {
		CharacterAttribute healer = Enemy(1001);  // atk 200, int 150, skill [0 atk, 150%, +20]
		CharacterAttribute patient = Enemy(1002);
		Assert.Equal((int)(200 * 150 * 0.01f) + 20, FightingFomula.ComputerCurePoint(healer, patient, true, 0));
		Assert.Equal(150 / 2, FightingFomula.ComputerCurePoint(healer, patient, false, 50));
		CharacterAttribute intHealer = Enemy(1002);  // int 160, skill [1 int, 200%, +10]
		Assert.Equal((int)(160 * 200 * 0.01f) + 10, FightingFomula.ComputerCurePoint(intHealer, patient, true, 0));
		// An NPC's buff: attack for an attack skill, int for an int skill.
		healer.gameObject.AddComponent<NPCController>().AtkBuff = 2f;
		intHealer.gameObject.AddComponent<NPCController>().IntBuff = 3f;
		Assert.Equal((int)(200 * 150 * 0.01f * 2f) + 20, FightingFomula.ComputerCurePoint(healer, patient, true, 0));
		Assert.Equal((int)(160 * 200 * 0.01f * 3f) + 10, FightingFomula.ComputerCurePoint(intHealer, patient, true, 0));
	}

	/// <summary>Takes a hit as the scene does: HP goes down, then Influence hears of the change.</summary>
	static void Hit(CharacterAttribute attr, int damage) {
		attr.HP = Mathf.Clamp(attr.HP - damage, 0, attr.MaxHP);
		attr.GetComponent<Influence>().OnDamage(-damage);
	}

	[Fact]
	public void HPBandsHoldWhileTheHPIsInThem() {
		// Leader 1002: +300 HP for Shu cards at full HP; armour: earth-shock resistance at 60% or
		// more; banner: +40 skill points at 50% or less.
		CharacterAttribute attr = Fighter(Battle(new[] { 1002, 1001, 1003 }, new[] { 2001, 2004 }));
		Assert.Equal(900 + 200 + 50 + 300, attr.MaxHP);
		Assert.Equal(1, attr.EarthShockResistace);
		Assert.Equal(120, attr.TotalSP);

		Hit(attr, 100);
		Assert.Equal(1150, attr.MaxHP);
		Assert.Equal(1150, attr.HP);
		Hit(attr, 600);  // 550 of 1150: under 60%, under 50%
		Assert.Equal(0, attr.EarthShockResistace);
		Assert.Equal(120 + 40 * 5, attr.TotalSP);  // each card of the team gains the 40
		Assert.Equal(400, attr.MaxSP);
	}

	[Fact]
	public void FallingToAQuarterCuresWithTheLeadersSkill() {
		// Leader 1003: at 25% HP or less, HP + int*50% + 100.
		CharacterAttribute attr = Fighter(Battle(new[] { 1003, 1001, 1002 }, new int[0]));
		Assert.Equal(800, attr.MaxHP);
		Hit(attr, 500);
		Assert.Equal(300, attr.HP);
		Hit(attr, 150);  // 150 = 18.75%: cured by 100*50% + 100 = 150
		Assert.Equal(300, attr.HP);
	}

	[Fact]
	public void AttackingStealsLifeAndHitsHarder() {
		ABFMainController main = MainControl();
		// Charm: 10% of the damage dealt comes back as HP; a hit adds atk*1.5 - def damage.
		CharacterAttribute attr = Fighter(Battle(Team, new[] { 2002 }));
		main.MainPC = attr.gameObject;
		Hit(attr, 500);
		int hp = attr.HP;
		attr.GetComponent<Influence>().OnAtkDamage(300);
		Assert.Equal(hp + 30, attr.HP);

		CharacterAttribute enemy = Enemy(1002);
		DamageTaker taker = enemy.gameObject.AddComponent<DamageTaker>();
		attr.GetComponent<Influence>().OnAttackAdditionDmg(enemy.gameObject);
		Assert.Equal((int)(attr.Atk * 1.5f - 15f), taker.damage);
	}

	class DamageTaker : MonoBehaviour
	{
		public int damage;

		void OnApplyDamage(int d) {
			damage = d;
		}
	}

	[Fact]
	public void CombosAndAChangeOfCharacterRaiseSkillPoints() {
		ABFMainController main = MainControl();
		// Drum: +50 SP at 50 combo, +15 attack per card every 10 combo; banner: SP + int*20% + 10
		// on a change of character.
		BattleInputData data = Battle(Team, new[] { 2003, 2004 });
		CharacterAttribute attr = Fighter(data);
		CharacterAttribute other = Fighter(data, 1);
		main.MainPC = other.gameObject;
		int atk = attr.Atk;
		Influence influence = attr.GetComponent<Influence>();
		influence.On50Combo();
		Assert.Equal(50, attr.SP);
		influence.OnCombo(25);
		Assert.Equal(atk, attr.Atk);
		influence.OnCombo(30);
		Assert.Equal(atk + 15 * 5, attr.Atk);

		influence.OnChangePC();
		Assert.Equal(50 + Mathf.RoundToInt(attr.Int * 0.2f) + 10, attr.SP);
		Assert.Equal(Mathf.RoundToInt(attr.Int * 0.2f) + 10, other.SP);  // the main PC gains the same
		Assert.Equal(atk, attr.Atk);  // the combo's attack lasts until the stats are made again
	}

	[Fact]
	public void AChangeOfCharacterRaisesTheMainCharactersSkillPointsOnce() {
		ABFMainController main = MainControl();
		CharacterAttribute attr = Fighter(Battle(Team, new[] { 2004 }));
		main.MainPC = attr.gameObject;
		attr.GetComponent<Influence>().OnChangePC();
		Assert.Equal(Mathf.RoundToInt(attr.Int * 0.2f) + 10, attr.SP);
	}

	[Fact]
	public void SceneSkillsHoldInTheirScene() {
		ABFMainController main = MainControl();
		main.SceneDayTime = 1;
		main.SceneLocation = 3;
		// Chart: +100 HP a card by day time 1, +10 attack a card in scene condition 2; map: +10
		// int a card in location 3.
		CharacterAttribute attr = Fighter(Battle(new[] { 1003, 1001, 1002 }, new[] { 2005, 2006 }));
		Assert.Equal(800 + 100 * 5, attr.MaxHP);
		Assert.Equal(220, attr.Atk);
		Assert.Equal(100 + 10 * 5, attr.Int);
		main.SceneCondition = 2;
		attr.GetComponent<Influence>().OnRevive();
		Assert.Equal(220 + 10 * 5, attr.Atk);
	}

	[Fact]
	public void GutsKeepsEveryPlayerAliveForItsTime() {
		ABFMainController main = MainControl();
		// Armour: at death, HP stays 1 for 5 seconds.
		BattleInputData data = Battle(Team, new[] { 2001 });
		CharacterAttribute attr = Fighter(data);
		CharacterAttribute other = Fighter(data, 1);
		main.MainPC = attr.gameObject;
		Hit(attr, 5000);
		Assert.Equal(1, attr.HP);
		Assert.Equal(1, other.HP);

		Host.Run(4f);
		Hit(attr, 100);
		Assert.Equal(1, attr.HP);
		Host.Run(2f);
		Hit(attr, 100);
		Assert.Equal(0, attr.HP);

		// A heal to 70% ends the guts, so the next death is held again.
		attr.HP = attr.MaxHP;
		attr.GetComponent<Influence>().OnCure(attr.MaxHP);
		Hit(attr, 5000);
		Assert.Equal(1, attr.HP);
	}

	[Fact]
	public void DeathWaitsForTheSceneToLoad() {
		ABFMainController main = MainControl();
		main.IsLoadGameCompleted = false;
		CharacterAttribute attr = Fighter(Battle(Team, new[] { 2001 }));
		Hit(attr, 5000);
		Assert.Equal(0, attr.HP);
	}

	/// <summary>The battle's main control with its assets loaded and the HUD's reward counter.</summary>
	static ABFMainController LoadedMainControl() {
		ABFMainController main = MainControl();
		List<string> assets = new List<string> { "Battle/box_card_rander", "Battle/CutIn", "Texture/Figure/body_1001" };
		foreach (string colour in new[] { "white", "green", "blue", "purple" }) assets.Add("Battle/box_card_" + colour);
		main.AssetModelObj.InceptTask(assets, null);
		GameObject hud = new GameObject("HUDReward");
		main.HUDPlayerReward = hud.AddComponent<HUDPlayerRewards>();
		main.HUDPlayerReward.TargetPosition = new GameObject("Target").transform;
		main.HUDPlayerReward.TargetPosition.position = new Vector3(5f, 5f, 0f);
		return main;
	}

	static ABFMainController.DropBoxInfo Drop(int index, int infoID) {
		return new ABFMainController.DropBoxInfo { _iIndex = index, _pCardInfo = CommonData.Instance.CardInfoTable[infoID] };
	}

	[Fact]
	public void AChestKeepsItsDropsAndPopsTheCardsToTheRewardBar() {
		ABFMainController main = LoadedMainControl();
		GameObject box = new GameObject("Chest");
		box.AddComponent<SObjAnimation>();
		DropBox dropBox = box.AddComponent<DropBox>();
		dropBox.Init(main.HUDPlayerReward.gameObject);
		dropBox.AddDropInfo(Drop(4, 2001));
		dropBox.AddDropInfo(Drop(7, 1004));
		box.SendMessage("OnDead");

		Assert.Equal(new List<int> { 4, 7 }, CrossSceneDataModel.Instance.objectTable["ChestDrop"]);
		Host.Frame();
		GameObject card = GameObject.Find("care01/box_card_white(Clone)");
		Assert.NotNull(card);
		Assert.Null(GameObject.Find("care02/box_card_purple(Clone)"));
		Host.Run(0.2f);
		RewardGain purple = GameObject.Find("care02/box_card_purple(Clone)").GetComponent<RewardGain>();
		Assert.Equal(new[] { 3, 4 }, new[] { purple.quality, purple.stars });
		Assert.Contains("Sound: Sound/UI/UI_getcard", Host.Log);

		Host.Run(1f);
		Assert.Equal(2, main.HUDPlayerReward.RewardCount);
		Assert.True(card == null);
		Assert.True(box != null);
		Host.Run(1f);
		Assert.True(box == null);

		ABFMainController.ClearSave();
		Assert.False(CrossSceneDataModel.Instance.objectTable.ContainsKey("ChestDrop"));
	}

	[Fact]
	public void AMobsRandomDropGoesToTheRewardBarAndTheBoxIsGone() {
		ABFMainController main = LoadedMainControl();
		GameObject box = new GameObject("RandomBox");
		DropBox dropBox = box.AddComponent<DropBox>();
		dropBox.Init();
		dropBox.AddDropInfo(Drop(2, 1002));
		dropBox.OnDead();
		Assert.Equal(new List<int> { 2 }, CrossSceneDataModel.Instance.objectTable["RandomMobDrop"]);
		Assert.False(CrossSceneDataModel.Instance.objectTable.ContainsKey("ChestDrop"));
		Host.Run(1f);
		Assert.Equal(1, main.HUDPlayerReward.RewardCount);
		Assert.True(box == null);

		// A box that is never broken goes at once, with nothing kept.
		GameObject unbroken = new GameObject("RandomBox");
		unbroken.AddComponent<DropBox>().Init();
		Host.Frame();
		Assert.True(unbroken == null);
		Assert.Equal(1, ((List<int>)CrossSceneDataModel.Instance.objectTable["RandomMobDrop"]).Count);
	}

	[Fact]
	public void TheCutInShowsTheMainCharacterAndPausesTheSceneForTwoSeconds() {
		ABFMainController main = LoadedMainControl();
		main.MainPC = Fighter(Battle(Team, new int[0]), 0, false).gameObject;
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		Animation running = new GameObject("Soldier").AddComponent<Animation>();
		Animation stopped = new GameObject("Flag").AddComponent<Animation>();
		stopped.enabled = false;

		GameObject cutIn = (GameObject)Object.Instantiate(main.AssetModelObj.GetAsset("CutIn"));
		cutIn.GetComponent<CutinSetting>().Init(1);
		Assert.False(running.enabled);
		Assert.Same(camera.transform, cutIn.transform.parent);
		Assert.Equal("body_1001", cutIn.transform.Find("cut_in_01/center/char").GetComponent<MeshRenderer>().material.mainTexture.name);
		Assert.False(cutIn.transform.Find("cut_in_02").gameObject.activeSelf);

		Host.Run(2.1f);
		Assert.True(cutIn == null);
		Assert.True(running.enabled);
		Assert.False(stopped.enabled);
	}

	[Fact]
	public void WithoutTheBattleSceneTheCutInIsDropped() {
		GameObject cutIn = new GameObject("CutIn");
		cutIn.AddComponent<CutinSetting>().Init(1);
		Host.Frame();
		Assert.True(cutIn == null);
	}
}
