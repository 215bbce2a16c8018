/*
 * Computes combat numbers from two CharacterAttribute objects: hit damage, extra skill-function
 * damage, damage from NPC attackers, healing, and the hurt reaction a hit causes. CHurtInfo
 * carries that reaction, including its state, knockback distance, combo count and grab timing.
 * Every damage path subtracts the defender's Defence, multiplied by the target's
 * NPCController.DefBuff when there is one, and raises any result below 1 to 1. A null attacker
 * always yields 1.
 */
using UnityEngine;

//行動結果情報
public class CHurtInfo
{
    /// <summary>
    /// NONE means the hit causes no reaction. The CAUGHT_* states are produced only by frame codes
    /// 100 to 104 in ComputerHurtPose.
    /// </summary>
    public enum HurtState
    {
        NONE,
        HITBACK,        //背面
        AIRCOMBO,       // 空中コンボ
        HITFLY,         // 吹き飛ばし
		EARTHSHOCK,		// 地震
        NOIZE,          // ノイズ
        FIRE,           // 炎ダメージ
        SLEEP,          // スリープ

        CAUGHT_SPEAR_SKILL04,
        CAUGHT_PUNCH_ATTACK05,
        CAUGHT_PUNCH_SKILL03,
        CAUGHT_PUNCH_SKILL04,
        CAUGHT_HEAVY_ATTACK05,
    };
    //攻撃者の場所
    public Vector3 m_AttackerPos;
    //被攻撃結果
    public HurtState m_HurtState;
    //被攻撃結果移動距離
    public float m_fDistance;
    //空中コンボ回数
    public int m_iCombo;
    //担がれる時間
    public float m_fCaugthTime;
    public bool m_bMuso;
    //担ぐときスピード調整
    public float m_fAnimeSpeed = 1f;
};

public class FightingFomula
{
	/// <summary>
	/// Example without a skill: Atk 100, PvpAtkFactor 1, _fAtkRate 1, pose_rate 1.5 and defence 20
	/// give (int)(150 − 20) = 130. Against a different _iCamp, _CheckClamp then makes this
	/// (int)(130 × 1.1) = 143.
	/// </summary>
	public static int ComputerDamage(CharacterAttribute source_attr, CharacterAttribute target_attr, float pose_rate, bool is_skill)
	{
		if (source_attr == null)		return 1;
		
		// NPCの素質バフ
		NPCController	target_npc = target_attr.GetComponent<NPCController>();
		float	target_def = target_attr.Defence;
		if (target_npc != null)		target_def *= target_npc.DefBuff;
			
		int	damage = 0;
		float	cur_clamp = 1f;
		// The 1.3 boost applies only when neither side IsHan and their Camp values differ. It
		// scales the attack before defence is subtracted, while _CheckClamp scales the result
		// after.
		if (!source_attr.IsHan && !target_attr.IsHan && source_attr.Camp != target_attr.Camp)
		{
			cur_clamp = 1.3f;
		}
		
		if(is_skill && source_attr._pSkill != null)
		{
			// parameter[1] is a percentage (150 → 1.5) and parameter[2] is a flat bonus added
			// before defence. parameter[0] picks the stat: 1 uses Int, 2 TotalSP, 3 MaxHP, and
			// anything else uses Atk.
			float	skill_rate = source_attr._pSkill.parameter[1] * 0.01f;
			float	skill_bonus = source_attr._pSkill.parameter[2];
			if (source_attr._pSkill.parameter[0] == 1)
			{
				damage = (int)(source_attr.Int * source_attr.PvpINTFactor * source_attr._fAtkRate * pose_rate * skill_rate * cur_clamp + skill_bonus - target_def);
			}
			else if (source_attr._pSkill.parameter[0] == 2)
			{
				damage = (int)(source_attr.TotalSP * source_attr._fAtkRate * pose_rate * skill_rate * cur_clamp + skill_bonus - target_def);
			}
			else if (source_attr._pSkill.parameter[0] == 3)
			{
				damage = (int)(source_attr.MaxHP * source_attr._fAtkRate * pose_rate * skill_rate * cur_clamp + skill_bonus - target_def);
			}
			else
			{
				damage = (int)(source_attr.Atk * source_attr.PvpAtkFactor * source_attr._fAtkRate * pose_rate * skill_rate * cur_clamp + skill_bonus - target_def);
			}
		}
		else
		{
			damage = (int)(source_attr.Atk * source_attr.PvpAtkFactor * source_attr._fAtkRate * pose_rate * cur_clamp - target_def);
		}

		// The int cast truncates, so 130 × 0.9 gives 117; a small positive value can drop to 0
		// here and is then raised by the floor below.
		damage = (int)(damage * _CheckClamp(source_attr, target_attr));

        // Guarantees at least 1 damage even when defence exceeds the attack.
        if (damage < 1)			damage = 1;

        return damage;
	}

    //技の告示などのダメージ
	public static int ComputeAdditionDamage(CharacterAttribute source_attr, CharacterAttribute target_attr, Game.SkillLvInfo.Function skill)
	{
		if (source_attr == null)		return 1;
		
		NPCController	npc_con = target_attr.GetComponent<NPCController>();
		float	target_def = target_attr.Defence;
		if (npc_con != null)		target_def *= npc_con.DefBuff;
		
		int	damage = 0;
		float	rate = skill.parameter[1] / 1000f;
		switch (skill.parameter[0])
		{
		case 0:	// MaxHP
			damage = (int)(source_attr.MaxHP * source_attr._fAtkRate * rate - target_def);
			break;
		case 1:	// 物理攻撃
			damage = (int)(source_attr.Atk * source_attr._fAtkRate * rate - target_def);
			break;
		case 2:	// 魔法攻撃
			damage = (int)(source_attr.Int * source_attr._fAtkRate * rate - target_def);
			break;
		case 3:	// 技1攻撃
			damage = (int)(source_attr.TotalSP * source_attr._fAtkRate * rate - target_def);
			break;
		}
		
		if (damage < 1)			damage = 1;
		
		return damage;
	}
	
	public static int ComputerDamageFromNPC(CharacterAttribute source_attr, CharacterAttribute target_attr, float pose_rate)
	{
		if (source_attr == null)		return 1;
		
		// NPCの素質バフ
		NPCController	npc_con = target_attr.GetComponent<NPCController>();
		float	target_def = target_attr.Defence;
		if (npc_con != null)		target_def *= npc_con.DefBuff;
		
		float	cur_clamp = 1f;
		// Unlike ComputerDamage, the 1.3 boost also requires the attacker to be IsFriend, and no
		// _CheckClamp scaling follows.
		if (source_attr.IsFriend && !source_attr.IsHan && !target_attr.IsHan && source_attr.Camp != target_attr.Camp)
		{
			cur_clamp = 1.3f;
		}
		int damage = (int)(source_attr.Atk * source_attr.PvpAtkFactor * source_attr._fAtkRate * pose_rate * cur_clamp - target_def);
        
        if (damage < 1)			damage = 1;
        
        return damage;
	}
	
	/// <summary>
	/// IP2 selects the reaction and IP3 is its strength, which must strictly exceed the defender's
	/// matching resistance; equal values give NONE. Codes 100 to 104 apply grab states regardless
	/// of resistance, taking the caught time from frame_data.Frame. IP2 values not listed, such as
	/// 3, leave NONE.
	/// </summary>
	public static CHurtInfo	ComputerHurtPose(CharacterAttribute atker_attr, CharacterAttribute defer_attr, BscFrameData frame_data)
	{
	    CHurtInfo pHurtValue = new CHurtInfo();

        switch (frame_data.IP2)
        {
        // 背面
        case 0: 
			{
				if (frame_data.IP3 > defer_attr.HitBackResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.HITBACK;
			}
            break;
        // 空中コンボ
        case 1: 
            {
                if (frame_data.IP3 > defer_attr.HitUpResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.AIRCOMBO;
            }
            break;
        // 打ち上げ
        case 2: 
            {
				if (frame_data.IP3 > defer_attr.HitFlyResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.HITFLY;
            }
            break;
		// 地震
		case 4: 
			{
				if (frame_data.IP3 > defer_attr.EarthShockResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.EARTHSHOCK;
			}
			break;
		// ノイズ状態
		case 5: 
			{
				if (frame_data.IP3 > defer_attr.NoiseResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.NOIZE;
			}
			break;
		// 炎攻撃状態
		case 6: 
			{
				if (frame_data.IP3 > defer_attr.FireResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.FIRE;
			}
			break;
		// 睡眠状態
		case 7: 
			{
				if (frame_data.IP3 > defer_attr.SleepResistace)		pHurtValue.m_HurtState = CHurtInfo.HurtState.SLEEP;
			}
			break;

		case 100: 
			{
                pHurtValue.m_HurtState = CHurtInfo.HurtState.CAUGHT_SPEAR_SKILL04;
				pHurtValue.m_fCaugthTime = frame_data.Frame;
				pHurtValue.m_fAnimeSpeed = 1.0f;
			}
			break;
		case 101: 
			{
                pHurtValue.m_HurtState = CHurtInfo.HurtState.CAUGHT_PUNCH_ATTACK05;
				pHurtValue.m_fCaugthTime = frame_data.Frame;
				pHurtValue.m_fAnimeSpeed = 1.0f;
			}
			break;
		case 102: 
			{
                pHurtValue.m_HurtState = CHurtInfo.HurtState.CAUGHT_PUNCH_SKILL03;
				pHurtValue.m_fCaugthTime = frame_data.Frame;
				pHurtValue.m_fAnimeSpeed = 1.0f;
			}
			break;
		case 103: 
			{
                pHurtValue.m_HurtState = CHurtInfo.HurtState.CAUGHT_PUNCH_SKILL04;
				pHurtValue.m_fCaugthTime = frame_data.Frame;
				pHurtValue.m_fAnimeSpeed = 1.0f;
			}
			break;
		case 104: 
			{
                pHurtValue.m_HurtState = CHurtInfo.HurtState.CAUGHT_HEAVY_ATTACK05;
				pHurtValue.m_fCaugthTime = frame_data.Frame;
				// Only this grab follows the attacker's attack speed, so its animation speed
				// matches the attacker's _fAtkSpeed.
				pHurtValue.m_fAnimeSpeed = atker_attr._fAtkSpeed;
			}
			break;
        }
        
        if (pHurtValue.m_HurtState != CHurtInfo.HurtState.NONE)
        {
			// IP4 is in hundredths, so 250 gives a distance of 2.5. The combo count is raised to
			// at least 1. With NONE, the distance and combo both stay 0.
			pHurtValue.m_fDistance = frame_data.IP4 * 0.01f;
			pHurtValue.m_iCombo = frame_data.IP6;
            if (pHurtValue.m_iCombo < 1)
            {
                pHurtValue.m_iCombo = 1;
            }
        }

        return pHurtValue;
    }
	
	/// <summary>
	/// Han attackers are unscaled; other attackers get ×1.1 against a different _iCamp and ×0.9
	/// against the same one.
	/// </summary>
	private static float _CheckClamp(CharacterAttribute source_attr, CharacterAttribute target_attr)
	{
		if (source_attr.IsHan)
		{
			return 1f;
		}
		else 
		{
			if (source_attr._iCamp != target_attr._iCamp)
			{
				return 1.1f;
			}
			else 
			{
				return 0.9f;
			}
		}
	}


    /// <summary>
    /// 治癒量の計算
    /// </summary>
    /// <param name="source_attr">ヒーラー</param>
    /// <param name="target_attr">患者</param>
    /// <param name="is_skill">skillやってるのか</param>
    /// <param name="cure_rate">治癒料率</param>
    /// <returns>治癒量</returns>
    public static int ComputerCurePoint(CharacterAttribute source_attr, CharacterAttribute target_attr,bool is_skill, int cure_rate)
    {
        if (source_attr == null) return 1;

        //NPC素質補正
        float fBuff = 1.0f;
        NPCController source_npc = source_attr.GetComponent<NPCController>();
        //攻撃/魔法
        if (source_npc != null)
        { 
            if(source_attr._pSkill != null && source_attr._pSkill.parameter[0] == 0)
            {
                fBuff *= source_npc.AtkBuff;
            }
            else
            {
                fBuff *= source_npc.IntBuff;
            }
        }
        int cure_point = 0;
        if (is_skill && source_attr._pSkill != null)
        {
            if(source_attr._pSkill.parameter[0] == 0)
            {
                cure_point = (int)(source_attr.Atk * source_attr.PvpAtkFactor * source_attr._pSkill.parameter[1] * 0.01f * fBuff)+source_attr._pSkill.parameter[2];
            }
            else
            {
                cure_point = (int)(source_attr.Int * source_attr.PvpINTFactor * source_attr._pSkill.parameter[1] * 0.01f * fBuff)+source_attr._pSkill.parameter[2];
            }
        }
        else
        {
            cure_point = (int)(source_attr.Int * source_attr.PvpINTFactor * fBuff);
        }
        // The floor comes before cure_rate, so a 1-point heal at cure_rate 50 becomes (int)0.5 =
        // 0. A cure_rate of 0 or less leaves the amount unchanged.
        if (cure_point < 1) cure_point = 1;
		
		// 治癒料率反映
		if (cure_rate > 0)
		{
			cure_point = (int)(cure_point * cure_rate / 100f);
		}

        return cure_point;
    }
}
