/*
 * A poison area driven by a GameUnit on the same object. Start sets that unit's team and
 * invincibility. Then, at each enemychecktime tick during its lifetime, it deals real damage to
 * every attackable enemy around the unit. A warrior entering the trigger takes one extra hit of
 * the same size.
 */
using UnityEngine;
using System.Collections;

public class PoisonAreaTrap: Doodad {
	
	public float baseAmount;
	
	public float maxHpPerc;

	public int hurtEffectId;
	
	// 生存时间为0的话永远存在（视为被动范围技能特效进行处理）
	public float lifetime = 5f;
	
	// 伤害间隔
	public float enemychecktime=0.8f;
	
	// 伤害范围
	public float range=3f;
	
	private CTimer tCheckEnemy=new CTimer();
	
	private CTimer tCheckLast=new CTimer();

	private GameUnit unit;
	
	IEnumerator Open() {
		yield return new WaitForSeconds(1);
		
	}
	
	void Close() {
	}
	
	public override void Start() {
		
		base.Start();
		
		this.tCheckEnemy.StartUp(this.enemychecktime);
		this.tCheckLast.StartUp(this.lifetime);
		// Update and OnEnter use this unit as the attacker and the search centre, so the object
		// has to carry a GameUnit.
		unit = gameObject.GetComponent<GameUnit>();

		if (unit != null) {
			unit.team = 2;		// 敌方阵营中立
			unit.invincible = true;		// 无懈可击
		}
	}

	private void Update() {
		if(this.tCheckLast.IsActive() && !this.tCheckLast.IsTimeOut() ) {
			if(this.tCheckEnemy.IsActive() && this.tCheckEnemy.ToNextTime()) {
				GameUnit[] arrEnemies = unit.FindEnemiesInRadius(unit.transform.position, this.range);	
				for(int i=0;i<arrEnemies.Length;++i) {
					if(unit.CanAttack(arrEnemies[i])) {
						// Damage is baseAmount plus maxHpPerc of the victim's maxHp, e.g. 20 +
						// 0.05 × 1000 = 70.
						arrEnemies[i].GetDamageReal(unit, baseAmount + maxHpPerc * arrEnemies[i].maxHp);
						arrEnemies[i].PlayHurt(this.hurtEffectId);
					}
				}
			}
		} else if(this.tCheckLast.IsActive() && this.tCheckLast.IsTimeOut() ) {
			this.tCheckLast.Clear();
		}
	}
	
	public override void OnEnter(GameObject other) {
		if(other == null) {
			return;
		}
		
		Warrior war = other.GetComponent<Warrior>();
		if(war == null) {
			
			return;
		}

		if(unit.CanAttack(war)) {
			war.GetDamageReal(unit, baseAmount + maxHpPerc * war.maxHp);
			war.PlayHurt(this.hurtEffectId);
		}
	}
	
}
