/*
 * Each frame, reads the GameUnit given as the HUD target's parameter and drives one HP slider's
 * color, visibility, value and fade. When the current tournament entry is one of two listed ids
 * and both team lists exist, color comes from team membership: the self team or the first enemy
 * team. Otherwise it comes from the unit's friendlyHpBar flag. Auto-hiding bars restart a timer on
 * every HP change and fade out once it passes the threshold.
 */
using UnityEngine;

public class GameUnitHudPanel : HudPanelLogic
{
	private const float threshold = 1.5f;
	
	private const float hideTime = 1;
	
	public UISlider hpPercSlider;
	
	public Color friendlyColor = new Color(112f/255, 249f/255, 0);
	
	public Color hostileColor = new Color(255f/255, 80f/255, 20f/255);
	
	private float lastHpValue = -1f;
	
	/// <summary>
	/// Starts above threshold, so an auto-hiding bar begins invisible: (2.5 - 1) / 1 clamps to 1,
	/// and cos(π/2) is 0.
	/// </summary>
	private float hideHpTimer = 2.5f;
	
	void Awake()
	{
		hpPercSlider.alpha = 0;
	}
	
	public override void Update()
	{
		base.Update();

		if (hudTarget == null) return;

		GameUnit gameUnit = hudTarget.hudPanelParam as GameUnit;
		
		if (gameUnit == null)
		{
			Debug.LogWarning("GameUnitHudPanel's hudPanelParam must be a GameUnit");
			return;
		}

		if (hpPercSlider != null)
		{
			bool colorFixedBySide = false;
			
			//如果是推图需求，则需要根据敌我来定死颜色
			if ( null != LevelTournament.current && ( 700005 == LevelTournament.current.entry || 700001 == LevelTournament.current.entry ) )
			{
				if ( null != FightMgr.Instance.listSelfWarriorTeam && null != FightMgr.Instance.listEnemyTeam && FightMgr.Instance.listEnemyTeam.Count > 0 )
				{
					colorFixedBySide = true;
				
					bool foundThisWarrior = false;
					foreach (Warrior w in FightMgr.Instance.listSelfWarriorTeam)
					{
						if ( null != w && w.pid == gameUnit.pid )
						{
							hpPercSlider.foregroundWidget.color = friendlyColor;
							foundThisWarrior = true;
							break;
						}
					}
					
					if ( !foundThisWarrior )
					{
						foreach (WarriorCard card in FightMgr.Instance.listEnemyTeam[0].warriors)
						{
							if ( null != card && card.pid == gameUnit.pid )
							{
								// Enemy members get pure red rather than hostileColor; a unit in
								// neither list keeps its previous color while the side-fixed flag
								// stays set.
								hpPercSlider.foregroundWidget.color = new Color(1,0,0);
								break;
							}
						}
					}
				}
			}

			if (!colorFixedBySide)
			{
				if (gameUnit.friendlyHpBar)
				{
					hpPercSlider.foregroundWidget.color = friendlyColor;
				}
				else
				{
					hpPercSlider.foregroundWidget.color = hostileColor;
				}
			}		
			
			if (gameUnit.isDead || gameUnit.alwaysHideHpBar)
			{
			    hpPercSlider.gameObject.SetActive(false);
			}
			else
			{
			    hpPercSlider.value = gameUnit.hp / gameUnit.maxHp;
			    hpPercSlider.gameObject.SetActive(true);
				if (gameUnit.autoHideHpBar)
				{
					if ((gameUnit.hp != lastHpValue) && lastHpValue != -1)
					{
						hideHpTimer = 0;
					}					
					if (hideHpTimer > threshold && !colorFixedBySide)
					{
						// With hideTime 1, a timer of 1.5 gives 0.5 and alpha cos(π/4) ≈ 0.71; at
						// 2 or more it clamps to 1 and alpha is 0. Bars with side-fixed colors
						// stay at alpha 1.
						hpPercSlider.alpha = Mathf.Cos( (Mathf.Clamp01((hideHpTimer-hideTime)/hideTime) )*Mathf.PI/2);
					}
					else
					{
						hpPercSlider.alpha = 1;
					}
					hideHpTimer += Time.deltaTime;
				}
				else
				{
					hpPercSlider.alpha = 1;
				}
				lastHpValue = gameUnit.hp;
				
			}
		}
	}
}
