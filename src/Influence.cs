/*
 * Applies passive skill effects from party and equipment cards to one character's
 * CharacterAttribute during battle. Init collects each card's SkillLvInfo into buckets keyed by
 * its first condition code, applies the always-on and high-HP buckets, fills HP and rebuilds the
 * attributes. Battle events then reach the public On* methods, which apply or remove whole buckets
 * and mostly end in _CaculateCharacterAttr, the full rebuild. Timed effects such as guts live as
 * InfluenceSkillUnit objects that Update ticks and drops once they report completion. Init must
 * run before any event, because every path reads the attribute block and battle data it stores.
 */
using UnityEngine;
using Game;

using System.Collections.Generic;

public class Influence : MonoBehaviour {	

	#region Private Members
	/// <summary>
	/// Attribute block that every apply and remove step edits in place; the guts handling in OnCure
	/// and _OnPCDead also reaches other players' Influence components.
	/// </summary>
	private CharacterAttribute _pCharacterAttribute; 
	/// <summary>
	/// Buckets keyed by m_Codition[0], the matching CoditionType number; a bucket exists only once
	/// some skill with that code was added.
	/// </summary>
	private Dictionary<int, List<SkillLvInfo>> _pInfluences = new Dictionary<int, List<SkillLvInfo>>();
	/// <summary>
	/// Active timed units created by _GutsInfluence, ticked in Update and searched by _OnPCDead.
	/// </summary>
	private List<InfluenceSkillUnit> _pInfSkills = new List<InfluenceSkillUnit>();
	
	private BattleInputData _pBattleData;
	private int _iCardIndex;
	/// <summary>
	/// Multiplier passed to every unit's Update, so 0.5 makes guts and supply timers run at half
	/// speed.
	/// </summary>
	private float _fSlowAnimation = 1.0f;
	#endregion

	#region MyRegion
	public void Init(CharacterAttribute pc_attr, BattleInputData battle_data, int card_index)
	{
		_pCharacterAttribute = pc_attr;
        _pBattleData = battle_data;
		_iCardIndex = card_index;
		//AddInfluence
		_AddInfluence(battle_data.Characters[0].GetSkillLevelInfo(0));
        // The training battle has no helper (helperInfo is null).
        if(battle_data.helperInfo != null && battle_data.helperInfo.IsFriend){
            // Slot 3 of Characters is the helper; its skill counts only when helperInfo marks it
            // as a friend.
            _AddInfluence(battle_data.Characters[3].GetSkillLevelInfo(0));
        }
		// Each of the four equipment slots adds both its first and second skill when the slot is
		// filled.
		for(int i=0; i!=4; ++i)
		{
			if(battle_data.Equipments[i] != null){
				_AddInfluence(battle_data.Equipments[i].GetSkillLevelInfo(0));
				_AddInfluence(battle_data.Equipments[i].GetSkillLevelInfo(1));
            }
		}

        //ApplyInfluence
		_ApplyInfluence(CoditionType.AllPass);
		// The character starts at full HP, so the 100%, 80% and 60% HP buckets all apply here
		// before HP is set to MaxHP below.
		_ApplyInfluence(CoditionType.HP100PCOver);
		_ApplyInfluence(CoditionType.HP80PCOver);
		_ApplyInfluence(CoditionType.HP60PCOver);
		
		_pCharacterAttribute.HP = _pCharacterAttribute.MaxHP;
		// Rebuilds the attributes now that HP equals MaxHP, so MaxSP and the clamps are set before
		// the first event.
		_CaculateCharacterAttr();
	}

	private void _AddInfluence(SkillLvInfo skill_info)
	{
		if(skill_info != null)
		{
			// Only the first condition code picks the bucket; later entries such as thresholds or
			// combo steps are read by the code that handles that bucket.
			int condition = skill_info.m_Codition[0];
			if(!_pInfluences.ContainsKey(condition))
				_pInfluences.Add(condition, new List<SkillLvInfo>());
			_pInfluences[condition].Add(skill_info);
		}
	}

	private void SlowAnimation(float speed)
	{
		_fSlowAnimation = speed;
	}
	private void Update()
	{
		// Removing a unit shifts the rest down, so i is decremented to revisit the same index;
		// otherwise the unit after a removed one would skip a tick.
		if(_pInfSkills.Count > 0)
		{
			for(int i=0; i!=_pInfSkills.Count; ++i)
			{
				_pInfSkills[i].Update(_fSlowAnimation);
				if(_pInfSkills[i].IsCompleted())
				{
					_pInfSkills[i].Remove();
					_pInfSkills.RemoveAt(i);
					--i;
				}
			}
		}
	}
	private void OnDestroy()
	{
		MRelease.ClearAllObjectPoint(this);
	}
	
	public void OnDamage(int damage)
	{
		// Compares the HP ratio now with the ratio after adding damage. Example: MaxHP 1000, HP
		// 700, damage 150 gives 0.70 and 0.85, so only the 80% bucket is removed.
		float percent = (float)_pCharacterAttribute.HP / (float)_pCharacterAttribute.MaxHP;
		float percent_end = (float)(_pCharacterAttribute.HP + damage) / (float)_pCharacterAttribute.MaxHP;
		if(_pCharacterAttribute.HP + damage >= _pCharacterAttribute.MaxHP)
			_RemoveInfluence(CoditionType.HP100PCOver);
		if(percent_end >= 0.8f && percent < 0.8f)
			_RemoveInfluence(CoditionType.HP80PCOver);
		if(percent_end >= 0.6f && percent < 0.6f)
			_RemoveInfluence(CoditionType.HP60PCOver);
		// Crossing the 25% line the same way applies the below-25% bucket rather than removing
		// one.
		if(percent_end >= 0.25f && percent < 0.25f)
			_ApplyInfluence(CoditionType.HP25PCBelow);
			
		// At zero HP the death handling runs before the rebuild, so a guts unit that sets HP to 1
		// is already in place when the clamps run.
		if(_pCharacterAttribute.HP == 0)
		{
            _OnPCDead();
		}
        _CaculateCharacterAttr();
	}

	public void OnAtkDamage(int atk_damage)
	{
		int cond = (int)CoditionType.AtkDamage;
		if(_pInfluences.ContainsKey(cond))
		{
			foreach(SkillLvInfo skill_info in _pInfluences[cond])
			{
				foreach(SkillLvInfo.Function skill in skill_info.m_Function)
				{
					// Only function id 5 acts on landed attack damage; other functions in
					// AtkDamage skills are ignored here.
					if(skill.id == 5) //suckblood
						_SuckBlood(skill, skill_info.m_Target, atk_damage);
				}
			}
		}
	}

	public void OnCure(int add_hp)
	{
		//process guts
		if((float)_pCharacterAttribute.HP / (float)_pCharacterAttribute.MaxHP >= 0.7f)
		{
			GameObject obj_main_control_ = GameObject.FindGameObjectWithTag("main_control");
			ABFMainController mcrl_ = obj_main_control_.GetComponent<ABFMainController>();			
			mcrl_.ProcessPlayer(delegate(GameObject player)
			{
				List<InfluenceSkillUnit> skills = player.GetComponent<Influence>()._pInfSkills;
				for(int i=0; i<skills.Count; ++i) 
				{
					// Units are removed with RemoveAt without calling their Remove method, and i
					// is decremented to stay on the shifted next unit.
					if(skills[i].IsGuts()) { skills.RemoveAt(i); --i; }
				}
			});
		}
		
		if(add_hp == 0)
			return;
		else if(add_hp < 0)
		{
			// A negative amount goes through the damage path so HP-threshold buckets and death
			// handling still run; a positive one only rebuilds.
			OnDamage(add_hp);
		}
		else
		{
			_CaculateCharacterAttr();
		}
	}
	
	public void OnRevive()
	{
		_CaculateCharacterAttr();
	}
	
	public void On50Combo()
	{
        
		// Applies the bucket without a rebuild, so its changes to HP or SP stand until the next
		// _CaculateCharacterAttr.
		_ApplyInfluence(CoditionType.Combo50);
	}	
	public void OnChangePC()
	{
		_ApplyInfluence(CoditionType.ChangePC);
		_CaculateCharacterAttr();
	}	
	
	//player dead
	private void _OnPCDead()
	{
		GameObject pMainCtrlObj = GameObject.FindGameObjectWithTag("main_control");
		ABFMainController pMainCtrl = null;
		if(pMainCtrlObj)
		{
			pMainCtrl = pMainCtrlObj.GetComponent<ABFMainController>();
			// While the main controller reports loading as unfinished, a zero-HP event is ignored
			// entirely.
			if(pMainCtrl != null && !pMainCtrl.IsLoadGameCompleted)
				return;
		}
		
		// Only the first guts unit in the list decides: HP is set back to 1 if its timer has not
		// run out, and the method returns either way without applying new guts effects.
		foreach(InfluenceSkillUnit infl in _pInfSkills)
		{
			if(infl.IsGuts())
			{
				if(infl.OnGutsState())
				{
					_pCharacterAttribute.HP = 1;
				}
				
				return;
			}
		}
		
		if(pMainCtrl == null)
			return;
		
		// With no guts unit active, every player applies its own Guts bucket, whose function 7
		// then creates a new unit and sets that player's HP to 1.
		pMainCtrl.ProcessPlayer(delegate(GameObject player){
			
			player.GetComponent<Influence>()._ApplyInfluence(CoditionType.Guts);
		});
	}

	private void _CaculateCharacterAttr()
	{
        // Flags for the 100%, 80%, 60% and 25% buckets, taken from HP as it stood on entry, before
        // the recompute and re-applies below change it.
        bool[] setinfls_ = new bool[] {false, false, false, false};
		float hp_per = (float)_pCharacterAttribute.HP / (float)_pCharacterAttribute.MaxHP;
        if(_pCharacterAttribute.HP >= _pCharacterAttribute.MaxHP)
            setinfls_[0] = true;
        if(hp_per >= 0.8f)
            setinfls_[1] = true;
        if(hp_per >= 0.6f)
            setinfls_[2] = true;
        if(hp_per <= 0.25f)
            setinfls_[3] = true;

        // After this recompute, scene buckets and the always-on bucket are applied before the
        // HP-dependent ones, and the HPBelow check uses the ratio captured on entry.
        CharacterMaker.ComputerPCAttribute(_pCharacterAttribute, _pBattleData, _iCardIndex);
		_CheckSceneCondition();

		_ApplyInfluence(CoditionType.AllPass);
		for(int i=0; i!= 4; ++i)
		{
			if(setinfls_[i])
			{
				if(i == 0)
					_ApplyInfluence(CoditionType.HP100PCOver);
				else if(i == 1)
					_ApplyInfluence(CoditionType.HP80PCOver);
				else if(i == 2)
					_ApplyInfluence(CoditionType.HP60PCOver);
                else if (i == 3)
                    _ApplyInfluence(CoditionType.HP25PCBelow);
			}
		}
        _ApplyInfluence(CoditionType.HPBelow, hp_per);

		_pCharacterAttribute.HP = Mathf.Clamp(_pCharacterAttribute.HP, 0, _pCharacterAttribute.MaxHP);
		// MaxSP is a band of 100 to 600. Example: TotalSP 0 gives 100/100 = 1, so 100; TotalSP 700
		// or more gives at least 8, clamped to 6, so 600.
		_pCharacterAttribute.MaxSP = Mathf.Clamp((_pCharacterAttribute.TotalSP+100)/100,1,6) * 100;
		_pCharacterAttribute.SP = Mathf.Clamp(_pCharacterAttribute.SP, 0, _pCharacterAttribute.MaxSP);
	}	
	
	public void OnAttackAdditionDmg(GameObject pTargetObj)
	{
		_ApplyInfluence(CoditionType.AtkEnemy, pTargetObj);
	}
	
	public void OnCombo(int combo)
	{
		int idx = (int)CoditionType.Combo;
		if(_pInfluences.ContainsKey(idx) )
		{
			foreach(SkillLvInfo skill_info in _pInfluences[idx])
			{
				// A skill fires when combo is a multiple of its second condition entry. Example: a
				// step of 10 fires at combos 10, 20 and 30.
				if(skill_info.m_Codition[0] == (int)CoditionType.Combo &&
				   combo % skill_info.m_Codition[1] == 0)
				{ 
					
					_ApplyInfluence(skill_info, CoditionType.Combo, null); 
				}
			}
		}
	}
	
	#region ApplyInfluence
	/// <summary>
	/// _AttributeInfluence casts these values to Game.SkillLvInfo.CoditionType by number, and
	/// m_Codition[0] codes are matched against them, so each value must keep its number.
	/// </summary>
	enum CoditionType
	{
		AllPass		= 0,
		
		HP25PCBelow	= 10,
        HPBelow     = 80,

		HP100PCOver = 20,
		HP80PCOver = 21,
		HP60PCOver = 22,
		
		Combo50		= 30,
		Combo 		= 31,

		AtkDamage	= 40,
		AtkEnemy	= 41,

		ChangePC	= 50,

		Guts		= 60,
		
		SceneDayTime 	= 70,
		SceneCondition 	= 71,
		SceneLocation 	= 72,
	}
	private void _ApplyInfluence(CoditionType type)
	{
		int cond = (int)type;
		// A condition code with no bucket does nothing.
		if(_pInfluences.ContainsKey(cond))
		{
			foreach(SkillLvInfo skill_info in _pInfluences[cond])
			{
				_ApplyInfluence(skill_info, type, null);
			}
		}
	}
	
	private void _CheckSceneCondition()
	{
		// With no object tagged main_control, or no ABFMainController on it, no scene bucket
		// applies.
		GameObject obj_main_control_ = GameObject.FindGameObjectWithTag("main_control");
		if(obj_main_control_)
		{
			ABFMainController mcrl_ = obj_main_control_.GetComponent<ABFMainController>();
			if(mcrl_ != null)
			{
				if(_pInfluences.ContainsKey((int)CoditionType.SceneDayTime))
				{
					foreach(SkillLvInfo skill_info in _pInfluences[(int)CoditionType.SceneDayTime])
					{
						// Day-time, weather-like condition and location skills each fire only when
						// their second condition entry equals the controller's current value.
						if(skill_info.m_Codition[1] == mcrl_.SceneDayTime)
						{ 
							
							_ApplyInfluence(skill_info, CoditionType.SceneDayTime, null); 
						}
					}
				}

				if(_pInfluences.ContainsKey((int)CoditionType.SceneCondition))
				{
					foreach(SkillLvInfo skill_info in _pInfluences[(int)CoditionType.SceneCondition])
					{
						if(skill_info.m_Codition[1] == mcrl_.SceneCondition)
						{ 
							
							_ApplyInfluence(skill_info, CoditionType.SceneCondition, null); 
						}
					}
				}

				if(_pInfluences.ContainsKey((int)CoditionType.SceneLocation))
				{
					foreach(SkillLvInfo skill_info in _pInfluences[(int)CoditionType.SceneLocation])
					{
						if(skill_info.m_Codition[1] == mcrl_.SceneLocation)
						{ 
							
							_ApplyInfluence(skill_info, CoditionType.SceneLocation, null); 
						}
					}
				}
				
			}			
		}
	}
    
    private void _ApplyInfluence(CoditionType type, float parameter)
	{
		int cond = (int)type;
		if(_pInfluences.ContainsKey(cond))
		{
			foreach(SkillLvInfo skill_info in _pInfluences[cond])
			{
                // The HP ratio is compared in thousandths. Example: a ratio of 0.3 gives 300, so
                // skills whose threshold is 300 or higher apply.
                if(skill_info.m_Codition[0] == (int)CoditionType.HPBelow && (int)(parameter*1000f) <= skill_info.m_Codition[1]){
					_ApplyInfluence(skill_info, type, null);
                }
			}
		}
	}
    
    private void _ApplyInfluence(CoditionType type, GameObject pTargetObj)
	{
		int cond = (int)type;
		if(_pInfluences.ContainsKey(cond))
		{
			foreach(SkillLvInfo skill_info in _pInfluences[cond])
			{
				_ApplyInfluence(skill_info, type, pTargetObj);
			}
		}
	}
	
	private void _ApplyInfluence(SkillLvInfo skill_info, CoditionType type, GameObject pTargetObj)
	{
		// Each function of the skill is handled on its own; ids not listed in the switch, such as
		// 5 and 8, are skipped here.
		foreach(SkillLvInfo.Function skill in skill_info.m_Function)
		{
			switch(skill.id)
			{
			case 1:
			case 2: //Atk, Hp
				// Ids 1 and 2 both run the full attribute pass for the whole skill_info, once per
				// matching function.
				_AttributeInfluence(skill_info, skill_info.m_Target, type);
				break;
			case 4: //Cure
				_CureInfluence(skill, skill_info.m_Target);
				break;
			case 6: //Def
				// The resistance kind is fixed at 4 here, so this path only raises
				// EarthShockResistace.
				_DefInfluence(skill, skill_info.m_Target, 4);
				break;
			case 7: //guts
				_GutsInfluence(skill, skill_info.m_Target);
				break;
			case 9: //SPLighten
				_SPLighten(skill, skill_info.m_Target);
				break;
			case 10: //additin dmg
				// Only the AtkEnemy path passes a target; on other paths it is null and the extra
				// damage is skipped.
				_AdditionDmgInfluence(skill, pTargetObj);
				break;
			}
		}
	}
	#endregion
	
	#region Influence function
	private void _AttributeInfluence(SkillLvInfo skillinfo, int target, CoditionType type)
	{
		// Sums the stat deltas each filled character and equipment slot reports for this skill and
		// condition into the one attribute block; _RemoveAttributeInfluence subtracts the same
		// deltas, so the two loops must stay mirrored.
		for(int i=0; i!=4; ++i)
		{
			if(_pBattleData.Characters[i] != null)
			{
				if(i < 3 || _pBattleData.helperInfo.IsFriend) {
					Card card = _pBattleData.Characters[i];
					Game.SkillLvInfo.CoditionType apply_type = (Game.SkillLvInfo.CoditionType)type;
					Game.CardDataUpgrade interval = card.CaculateSkillUpdrade(skillinfo, apply_type);
					_pCharacterAttribute.MaxHP += interval.m_HealthPoint;
					_pCharacterAttribute.Atk += interval.m_AttackValue;
					_pCharacterAttribute.Int += interval.m_IntValue;
					_pCharacterAttribute.TotalSP += interval.m_SkillPoint;	
				}
			}
			
			if(_pBattleData.Equipments[i] != null){
				Card card = _pBattleData.Equipments[i];
				Game.SkillLvInfo.CoditionType apply_type = (Game.SkillLvInfo.CoditionType)type;
				Game.CardDataUpgrade interval = card.CaculateSkillUpdrade(skillinfo, apply_type);
				_pCharacterAttribute.MaxHP += interval.m_HealthPoint;
				_pCharacterAttribute.Atk += interval.m_AttackValue;
				_pCharacterAttribute.Int += interval.m_IntValue;
				_pCharacterAttribute.TotalSP += interval.m_SkillPoint;	
			}
		}
	}
	
	private void _CureInfluence(SkillLvInfo.Function skill, int target)
	{
		if(IsTarget(target))
		{
			// parameter[0] picks HP (0) or SP (1); the amount is Int times parameter[1] percent
			// plus parameter[2]. Example: Int 200, 50 and 10 give 100 + 10 = 110.
			if(skill.parameter[0] == 0) //HP
			{
				int oldhp = _pCharacterAttribute.HP;
				_pCharacterAttribute.HP = Mathf.Clamp(
					oldhp + Mathf.RoundToInt(_pCharacterAttribute.Int * skill.parameter[1] * 0.01f) + skill.parameter[2], 
					0, _pCharacterAttribute.MaxHP);
				// Passes the gain left after clamping, which can re-enter the guts and threshold
				// handling and trigger a rebuild.
				OnCure(_pCharacterAttribute.HP - oldhp);

				if(target == 0) {
					GameObject obj_main_control_ = GameObject.FindGameObjectWithTag("main_control");
					if(obj_main_control_){
						ABFMainController mcrl_ = obj_main_control_.GetComponent<ABFMainController>();
						if(mcrl_ != null)
						{
							// The controller is told the unclamped amount, and only when target is
							// 0.
							mcrl_.ModifyMainPlayerState(Mathf.RoundToInt(_pCharacterAttribute.Int * skill.parameter[1] * 0.01f) + skill.parameter[2], 0, _pCharacterAttribute);
						}
					}
				}
			}
			else if(skill.parameter[0] == 1) //SP
			{
				_pCharacterAttribute.SP = Mathf.Clamp(
					_pCharacterAttribute.SP + Mathf.RoundToInt(_pCharacterAttribute.Int * skill.parameter[1] * 0.01f) + skill.parameter[2], 
					0, _pCharacterAttribute.MaxSP);
				GameObject obj_main_control_ = GameObject.FindGameObjectWithTag("main_control");
				if(obj_main_control_){
					ABFMainController mcrl_ = obj_main_control_.GetComponent<ABFMainController>();
					if(mcrl_ != null)
					{
						mcrl_.ModifyMainPlayerState(0,Mathf.RoundToInt(_pCharacterAttribute.Int * skill.parameter[1] * 0.01f) + skill.parameter[2], _pCharacterAttribute);
					}
				}
			}
		}
	}
	
	private void _SPLighten(SkillLvInfo.Function skill, int target)
	{
		if(IsTarget(target))
		{
			if(skill.parameter[0] == 0) 
			{
				// Like the SP cure but based on a fixed 30 instead of Int. Example: parameter[1]
				// 50 and parameter[2] 5 give 15 + 5 = 20 SP.
				_pCharacterAttribute.SP = Mathf.Clamp(
					_pCharacterAttribute.SP + Mathf.RoundToInt(30 * skill.parameter[1] * 0.01f) + skill.parameter[2], 
					0, _pCharacterAttribute.MaxSP);
			}
		}
	}
	
	private void _SuckBlood(SkillLvInfo.Function skill, int target, int atk_damage)
	{
		if(IsTarget(target) && skill.parameter[0] == 0)
		{
			int oldhp = _pCharacterAttribute.HP;
			// parameter[1] is in thousandths of the damage dealt. Example: 100 with 500 damage
			// heals 50 HP, clamped to MaxHP.
			_pCharacterAttribute.HP = Mathf.Clamp(
				oldhp + Mathf.RoundToInt(skill.parameter[1]*0.001f*atk_damage), 
				0, _pCharacterAttribute.MaxHP);
			OnCure(_pCharacterAttribute.HP - oldhp);
		}
	}
	
	private void _DefInfluence(SkillLvInfo.Function skill, int target, int def_type)
	{
		if(IsTarget(target))
		{
			switch(def_type)
			{
			// Kind 3 has no case, so it changes nothing.
			case 0: _pCharacterAttribute.HitBackResistace ++; break;
			case 1: _pCharacterAttribute.HitUpResistace ++; break;
			case 2: _pCharacterAttribute.HitFlyResistace ++; break;
			case 4: _pCharacterAttribute.EarthShockResistace ++; break;
			case 5: _pCharacterAttribute.NoiseResistace ++; break;
			case 6: _pCharacterAttribute.FireResistace ++; break;
			case 7: _pCharacterAttribute.SleepResistace ++; break;
			}
		}
	}
	
	private void _GutsInfluence(SkillLvInfo.Function skill, int target)
	{		
		if(!IsTarget(target))
			return;
		
		// The unit's timer starts here, and while it has not run out, a zero-HP event sets HP back
		// to 1.
		InfluenceSkillUnit infskill_ = new InfluenceSkillUnit();
		infskill_.Init(this, skill);
		_pInfSkills.Add(infskill_);
		
		_pCharacterAttribute.HP = 1;
	}
	
	private void _AdditionDmgInfluence(SkillLvInfo.Function skill, GameObject pTargetObj)
	{
		if(pTargetObj != null && _pCharacterAttribute != null)
		{
			int dmg = FightingFomula.ComputeAdditionDamage(_pCharacterAttribute, pTargetObj.GetComponent<CharacterAttribute>(), skill);
			// DontRequireReceiver means a target without an OnApplyDamage handler simply takes
			// nothing, with no error.
			pTargetObj.SendMessage("OnApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion
	
	#region Remove Influence function
	private void _RemoveInfluence(CoditionType type)
	{
		int cond = (int)type;
		if(_pInfluences.ContainsKey(cond))
		{
			foreach(SkillLvInfo skill_info in _pInfluences[cond])
			{
				_RemoveInfluence(skill_info, type);
			}
		}
	}
	private void _RemoveInfluence(SkillLvInfo skill_info, CoditionType type)
	{
		// Attribute deltas are subtracted for every skill in the bucket whatever its function ids,
		// and only function 6 also has a reverse step.
		_RemoveAttributeInfluence(skill_info, skill_info.m_Target, type);
		foreach(SkillLvInfo.Function skill in skill_info.m_Function)
		{
			if(skill.id == 6)  //deffence
				_RemoveDefInfluence(skill, skill_info.m_Target, 4);
		}
	}
	
	private void _RemoveAttributeInfluence(SkillLvInfo skillinfo, int target, CoditionType type)
	{
		for(int i=0; i!=4; ++i)
		{
			if(_pBattleData.Characters[i] != null)
			{
				if(i < 3 || _pBattleData.helperInfo.IsFriend) {
					Game.Card card = _pBattleData.Characters[i];
					Game.SkillLvInfo.CoditionType apply_type = (Game.SkillLvInfo.CoditionType)type;
					Game.CardDataUpgrade interval = card.CaculateSkillUpdrade(skillinfo, apply_type);
					_pCharacterAttribute.MaxHP -= interval.m_HealthPoint;
					_pCharacterAttribute.Atk -= interval.m_AttackValue;
					_pCharacterAttribute.Int -= interval.m_IntValue;
					_pCharacterAttribute.TotalSP -= interval.m_SkillPoint;	
				}
			}
			
			if(_pBattleData.Equipments[i] != null){
				Game.Card card = _pBattleData.Equipments[i];
				Game.SkillLvInfo.CoditionType apply_type = (Game.SkillLvInfo.CoditionType)type;
				Game.CardDataUpgrade interval = card.CaculateSkillUpdrade(skillinfo, apply_type);
				_pCharacterAttribute.MaxHP -= interval.m_HealthPoint;
				_pCharacterAttribute.Atk -= interval.m_AttackValue;
				_pCharacterAttribute.Int -= interval.m_IntValue;
				_pCharacterAttribute.TotalSP -= interval.m_SkillPoint;	
			}
		}
	}
	
	private void _RemoveDefInfluence(SkillLvInfo.Function skill, int target, int def_type)
	{
		if(IsTarget(target))
		{
			switch(def_type)
			{
			case 0: _pCharacterAttribute.HitBackResistace --; break;
			case 1: _pCharacterAttribute.HitUpResistace --; break;
			case 2: _pCharacterAttribute.HitFlyResistace --; break;
			case 4: _pCharacterAttribute.EarthShockResistace --; break;
			case 5: _pCharacterAttribute.NoiseResistace --; break;
			case 6: _pCharacterAttribute.FireResistace --; break;
			case 7: _pCharacterAttribute.SleepResistace --; break;
			}
		}
	}
	#endregion
	
	#region IsTarget function
	/// <summary>
	/// Card-based check: 1 to 4 match camps 0 to 3, 5 equipment, 6 to 10 weapon kinds, and 11 to 13
	/// one camp or camp 3; any other code is false.
	/// </summary>
	private bool IsTarget(Card card, int target)
	{
		bool istarget = false;
		switch(target)
		{
		case 0: 
			istarget = true; 
			break;
		case 1:
		case 2:
		case 3:
		case 4: 
			if(card.Info.Camp == target - 1){
				istarget = true; 
			}
			break;
		case 5: 
			if(card.Info.Type == CardType.Equipment){ 
				istarget = true;
			}
			break;
		case 6: 
			if(card.IsSpear()){
				istarget = true; 
			}
			break;
		case 7: 
			if(card.IsSword()){
				istarget = true; 
			}
			break;
		case 8: 
			if(card.IsPunch()){
				istarget = true; 
			}
			break;
		case 9:
			if(card.IsHeavy()){
				istarget = true; 
			}
			break;
		case 10:
			if(card.IsPair()){
				istarget = true; 
			}
			break;
		case 11:
			if(card.Info.Camp == 0 || card.Info.Camp == 3) {
				istarget = true; 
			}
			break;
		case 12:
			if(card.Info.Camp == 1 || card.Info.Camp == 3) {
				istarget = true; 
			}
			break;
		case 13:
			if(card.Info.Camp == 2 || card.Info.Camp == 3) {
				istarget = true; 
			}
			break;
		}
		return istarget;
	}
	/// <summary>
	/// Same codes as the card check for 0 to 10, read from the flags of this character's own
	/// attribute block; 0 always matches and codes above 10 never do.
	/// </summary>
	private bool IsTarget(int target)
	{
		bool istarget = false;
		switch(target)
		{
		case 0: 
			istarget = true; 
			break;
		case 1: 
			if(_pCharacterAttribute.IsWei){ 
				istarget = true;
			}
			break;
		case 2: 
			if(_pCharacterAttribute.IsShu){ 
				istarget = true;
			}
			break;
		case 3: 
			if(_pCharacterAttribute.IsWu){ 
				istarget = true;
			}
			break;
		case 4: 
			if(_pCharacterAttribute.IsHan){ 
				istarget = true;
			}
			break;
		case 5: 
			if(_pCharacterAttribute.IsEquip){ 
				istarget = true;
			}
			break;
		case 6: 
			if(_pCharacterAttribute.IsSpear){ 
				istarget = true;
			}
			break;
		case 7: 
			if(_pCharacterAttribute.IsSword){ 
				istarget = true;
			}
			break;
		case 8: 
			if(_pCharacterAttribute.IsPunch){ 
				istarget = true;
			}
			break;
		case 9:
			if(_pCharacterAttribute.IsHeavy){ 
				istarget = true;
			}
			break;
		case 10:
			if(_pCharacterAttribute.IsPair){ 
				istarget = true;
			}
			break;
		}
		return istarget;
	}
	#endregion
	#endregion
}


/// <summary>
/// info skill unit  
/// </summary>
public class InfluenceSkillUnit {
	
	#region Member
	/// <summary>
	/// Owner and function handled by this unit; Remove clears both.
	/// </summary>
	private Influence _pInfluence;
	private SkillLvInfo.Function _pSkill;
	/// <summary>
	/// Duration for guts or period for supply, both taken from parameter[1].
	/// </summary>
	private float _fTimer;
	private float _fTimeCount;
	/// <summary>
	/// Supply roll threshold from parameter[2], compared against a random value from 0 to 100.
	/// </summary>
	private float _fRate;
	
	private bool _bCompleted;
	private bool _bEnable = true;
	#endregion
	#region Function
	public InfluenceSkillUnit()
	{
	}
	/// <summary>
	/// The finalizer clears the same references as Remove.
	/// </summary>
	~InfluenceSkillUnit()
	{
		Remove();
	}
	public void Init(Influence influence, SkillLvInfo.Function skill)
	{
		_pInfluence = influence;
		_pSkill = skill;
		
		if(IsGuts())
		{
			_fTimer = skill.parameter[1];
			_fTimeCount = 0.0f;
		}
		else if(IsSupply())
		{
			_fTimer = skill.parameter[1];
			_fRate = skill.parameter[2];
			_fTimeCount = 0.0f;
		}
	}
	public void Remove()
	{
		_pInfluence = null;
		_pSkill = null;
	}
	
	public void Update(float slowtime)
	{
		if(IsGuts())
		{
			_fTimeCount += Time.deltaTime * slowtime;
		}
		else if(IsSupply())
		{
			_fTimeCount += Time.deltaTime * slowtime;
			if(_fTimeCount > _fTimer)
			{
				_fTimeCount -= _fTimer;
				// When elapsed time passes the period, one period is subtracted so leftover time
				// carries into the next cycle.
				if(Random.Range(0f, 100f) >= _fRate)
				{
				}
			}
		}
	}
	
	public void Cure(float hp_percent)
	{
		// Completes a guts unit once the HP ratio reaches parameter[0] percent. Example: 70
		// completes it at 0.7 or above.
		if(IsGuts() && hp_percent >= _pSkill.parameter[0] * 0.01f)
			_bCompleted = true;
	}
	
	public bool OnGutsState()
	{
		// True while elapsed scaled time is within the duration; time keeps counting after that,
		// so the unit stays in the list but no longer revives.
		if(IsGuts() && _fTimeCount <= _fTimer){
			return true;
		}
		return false;
	}
	
	public bool IsGuts()	{ return _pSkill.id == 7; }
	public bool IsSupply()	{ return _pSkill.id == 8; }
	public bool IsCompleted(){ return _bCompleted; }
	#endregion
}
