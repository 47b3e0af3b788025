/*
 * Heals the caster's living allies within range at every checktimeIntervl tick while the lifetime
 * timer runs. Each heal is HealBaseAmount plus a fraction of the ally's maxHp. Nothing is healed
 * in multiplayer or world boss levels.
 */
using UnityEngine;

public class PeriodicAreaHealTrap : Doodad {
	
	[HideInInspector]
	public NormalSpellBase casterSpell;
	
	[HideInInspector]
	public GameUnit caster;
	
	// 生存时间为0的话永远存在（视为被动范围技能特效进行处理）
	public float lifetime = 5f;
	
	// 治疗间隔
	public float checktimeIntervl = 0.8f;
	
	// 治疗范围
	public float range = 3f;

	public FormulaFloat HealBaseAmount=10f;

	public float HealHpPrec=0.1f;

	private CTimer tCheckEnemy=new CTimer();
	
	private CTimer tCheckLast=new CTimer();
	public override void Start() {
		
		base.Start();

		if (casterSpell != null) {
			// HealBaseAmount is evaluated against the spell's formula context only when a spell is
			// set.
			HealBaseAmount.SetContext (casterSpell.formulaContext);
		}
		this.tCheckEnemy.StartUp(this.checktimeIntervl);
		this.tCheckLast.StartUp(this.lifetime);
	}
	
	private void Update() {
		if(this.caster == null)
		{
			return;
		}
		if(this.tCheckLast.IsActive() && !this.tCheckLast.IsTimeOut() ) {
			if(this.tCheckEnemy.IsActive() && this.tCheckEnemy.ToNextTime()) {
				GameUnit[] arrFriends = this.caster.FindFriendsInRadius(transform.position, this.range);
				for(int i=0;i<arrFriends.Length;++i) {
					// E.g. base 10, maxHp 500 and HealHpPrec 0.1 heal 60 per tick.
					if((arrFriends[i]!=null)&&(!arrFriends[i].isDead) && !LevelBase.IsMultiPlayerLevel() && !LevelBase.IsWorldBossLevel())
						arrFriends[i].GetHeal(caster, HealBaseAmount + arrFriends[i].maxHp * HealHpPrec);
				}
			}
		} else if(this.tCheckLast.IsActive() && this.tCheckLast.IsTimeOut() ) {
			this.tCheckLast.Clear();
		}
	}
	
}
