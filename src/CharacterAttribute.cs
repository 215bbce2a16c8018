using UnityEngine;
using Game;

/// <summary>
/// A fighter's stats in battle. CharacterMaker sets the base values from the cards; Influence adds
/// the skills that hold; FightingFomula reads them.
/// </summary>
public class CharacterAttribute : MonoBehaviour
{
	public int HP;
	public int MaxHP;
	public int SP;
	public int MaxSP;
	public int Atk;
	public int Int;
	public int TotalSP;
	public float Defence;
	public float PvpAtkFactor = 1f;
	public float PvpINTFactor = 1f;
	public float _fAtkRate = 1f;
	public float _fAtkSpeed = 1f;
	/// <summary>0 Wei, 1 Shu, 2 Wu, 3 Han; _iCamp is the same camp.</summary>
	public int Camp;
	public int _iCamp;

	public bool IsHan, IsWei, IsShu, IsWu;
	/// <summary>On the player's side.</summary>
	public bool IsFriend;
	public bool IsEquip, IsSpear, IsSword, IsPunch, IsHeavy, IsPair;

	public int HitBackResistace;
	public int HitUpResistace;
	public int HitFlyResistace;
	public int EarthShockResistace;
	public int NoiseResistace;
	public int FireResistace;
	public int SleepResistace;

	/// <summary>The fighter's special skill, or null.</summary>
	public SkillLvInfo.Function _pSkill;
	/// <summary>The asset name of the body art.</summary>
	public string _sBody = string.Empty;
}

/// <summary>A computer-driven fighter's buffs, factors on its defence, attack and int.</summary>
public class NPCController : MonoBehaviour
{
	public float DefBuff = 1f;
	public float AtkBuff = 1f;
	public float IntBuff = 1f;
}

/// <summary>
/// One frame event of a battle script: IP2 the hurt reaction, IP3 its power, IP4 the knock-back
/// distance in hundredths, IP6 the air combo count, Frame the time a grab holds.
/// </summary>
public class BscFrameData
{
	public int IP2;
	public int IP3;
	public int IP4;
	public int IP6;
	public float Frame;
}

/// <summary>Makes a player character's stats from the battle's cards.</summary>
public static class CharacterMaker
{
	/// <summary>
	/// Resets the fighter to its card's stats at its level, plus the equipments' stats, with its
	/// camp and weapon, and its special skill. HP and SP are left as they are.
	/// </summary>
	public static void ComputerPCAttribute(CharacterAttribute attr, BattleInputData data, int cardIndex)
	{
		Card card = data.Characters[cardIndex];
		attr.MaxHP = card.HealthPoint;
		attr.Atk = card.AttackValue;
		attr.Int = card.IntPoint;
		attr.TotalSP = card.SKillPoint;
		attr.Defence = card.Info.Defence;
		foreach (Card equipment in data.Equipments)
		{
			if (equipment == null) continue;
			attr.MaxHP += equipment.HealthPoint;
			attr.Atk += equipment.AttackValue;
			attr.Int += equipment.IntPoint;
			attr.TotalSP += equipment.SKillPoint;
			attr.Defence += equipment.Info.Defence;
		}
		attr.PvpAtkFactor = attr.PvpINTFactor = 1f;
		attr._fAtkRate = attr._fAtkSpeed = 1f;

		attr.Camp = attr._iCamp = card.Info.Camp;
		attr.IsWei = card.Info.Camp == 0;
		attr.IsShu = card.Info.Camp == 1;
		attr.IsWu = card.Info.Camp == 2;
		attr.IsHan = card.Info.Camp == 3;
		attr.IsFriend = true;
		attr.IsEquip = card.Info.Type == CardType.Equipment;
		attr.IsSpear = card.IsSpear();
		attr.IsSword = card.IsSword();
		attr.IsPunch = card.IsPunch();
		attr.IsHeavy = card.IsHeavy();
		attr.IsPair = card.IsPair();

		attr.HitBackResistace = attr.HitUpResistace = attr.HitFlyResistace = attr.EarthShockResistace = 0;
		attr.NoiseResistace = attr.FireResistace = attr.SleepResistace = 0;

		SkillLvInfo special = card.GetSkillLevelInfo((int)CardInfo.SkillType.Npc);
		attr._pSkill = special != null && special.m_Function.Count > 0 ? special.m_Function[0] : null;
		attr._sBody = card.Info.Appearance.BodyName;
	}
}
