/*
 * Shows a world-battle HUD for the Warrior given as the HUD target's parameter: HP bar, name
 * tinted for other camps, level, camp icon and crystal icon. Assigning the warrior through
 * curWarrior runs InitShow, which sets the static parts and subscribes to the card's crystal
 * changes. After that, Update refreshes only the HP bar, and OnCrystalChange redraws the crystal
 * icon from the card. If no Warrior appears, the panel and its target are destroyed after about
 * 0.1 seconds.
 */
using UnityEngine;

public class WorldBattleHudPanel : HudPanelLogic {
	private const float threshold = 1.5f;
	
	private const float hideTime = 1;
	
	public UISlider hpPercSlider;

	public UILabel playerNameLabel;
	public UILabel	playerLevelLabel;

	public UITexture		iconCamp;
	public UITexture		iconCrystal;

	public Color friendlyColor = new Color(112f/255, 249f/255, 0);
	
	public Color hostileColor = new Color(255f/255, 80f/255, 20f/255);
	
	private float hideHpTimer = 2.5f;
	private int   lastCamp = -1;
	
	/// <summary>
	/// NGUI color tag put in front of names of players in another camp, so they render red.
	/// </summary>
	private string otherCamp = "[FF0000]";
	
	private float delTimer = 0;
	private Warrior _curWarrior;
	/// <summary>
	/// The setter runs InitShow for every non-null value, so each assignment subscribes
	/// OnCrystalChange again; Update assigns only while the field is null.
	/// </summary>
	private Warrior curWarrior
	{
		get{
			return _curWarrior;
		}

		set{
			
			_curWarrior = value;
			if( null != _curWarrior){
				
				InitShow();
			
			}
			
		}
		
	}

	void Awake()
	{
		hpPercSlider.alpha = 1f;
	}

	void OnDestroy()
	{
		// The card outlives the panel, so its handler goes with the panel.
		if ((object)_curWarrior != null && _curWarrior.warriorCard != null && _curWarrior.warriorCard.player != null && _curWarrior.warriorCard.player.worldBattleCard != null)
			_curWarrior.warriorCard.player.worldBattleCard.onCrystalChange -= OnCrystalChange;
	}
	
	void InitShow(){
		
		if (ControllerPKBattle.Instance == null)
		{
			return;
		}
		
		if (curWarrior.warriorCard == null 
		    || curWarrior.warriorCard.player == null 
		    || curWarrior.warriorCard.player.worldBattleCard == null)
		{
			return ;
		}

		if (hpPercSlider != null)
		{	
			
			hpPercSlider.foregroundWidget.color = (curWarrior.friendlyHpBar) ? friendlyColor : hostileColor;
		}


		PlayerBase player = curWarrior.warriorCard.player;
		WorldBattleCard wbCard = player.worldBattleCard;
		// Subscribed once per warrior assignment and removed when the panel is destroyed.
		wbCard.onCrystalChange += OnCrystalChange;

		//名称
		if (playerNameLabel != null)
		{
			if (wbCard.camp != ControllerPKBattle.Instance.camp)
			{
				playerNameLabel.text = otherCamp + player.nickname;
			}
			else
			{
				playerNameLabel.text = player.nickname;
			}
		}

		//等级
		if (playerLevelLabel != null)
		{
			// Uses mineShowLevel only when it is positive and the controller reports isInMimeWar;
			// for example, a mineShowLevel of 0 falls back to player.level.
			playerLevelLabel.text = (ControllerPKBattle.mineShowLevel <= 0 || !ControllerPKBattle.Instance.isInMimeWar) ? player.level.ToString() : ControllerPKBattle.mineShowLevel.ToString();
		}

		//阵营
		if (iconCamp != null)
		{  
			int camp = wbCard.camp;
			// lastCamp skips reloading an icon already shown; -1 and any camp other than 1 or 2
			// leave the icon unchanged.
			if (camp != lastCamp && camp != -1)
			{
				if (camp == 1 || camp == 2)
				{
					lastCamp = camp;
					string campIconPath = (string)LuaSystem.Instance().CacheCall("Template.GetWBCampIconPathByCamp", new object[] {camp})[0];
					iconCamp.MainTexture = new TextureEx(campIconPath, null);
				}
			}
		}
		//水晶
		if (iconCrystal != null)
		{
			int crystalId = 0;
			
			if (FightMgr.Instance.activeWarrior == null)
			{
				// With no active warrior, InitShow returns before touching the crystal icon, so
				// the icon keeps its prefab state until OnCrystalChange fires.
				return;
			}
			
			if (curWarrior == FightMgr.Instance.activeWarrior)
			{
				// Lua numbers arrive as double, hence the double-then-int cast; for the active
				// warrior, the Lua value is also written back to the card.
				crystalId = (int)(double)LuaSystem.Instance().CacheCall("CWorldBattleMgr.GetWBCrystal", new object[0])[0];
				wbCard.crystal = crystalId;
			}
			else
			{
				crystalId = wbCard.crystal;
			}
			
			if (crystalId == 0)
			{
				iconCrystal.gameObject.SetActive(false);
			}
			else 
			{
				iconCrystal.gameObject.SetActive(true);
				//水晶图标
				string crystalIconPath = (string)LuaSystem.Instance().CacheCall("Template.GetWbCrystalIconPathById", new object[] {crystalId})[0];
				iconCrystal.MainTexture = new TextureEx(crystalIconPath, null);
			}
			
		}		
		
	}
	public void OnCrystalChange(){
		if (curWarrior == null 
		    || curWarrior.warriorCard == null 
		    || curWarrior.warriorCard.player == null 
		    || curWarrior.warriorCard.player.worldBattleCard == null)
		{
			return ;
		}
		
		if (iconCrystal == null)
			return;
		
		int crystalId = curWarrior.warriorCard.player.worldBattleCard.crystal;
		
		if (crystalId == 0)
		{
			iconCrystal.gameObject.SetActive(false);
		}
		else 
		{
			iconCrystal.gameObject.SetActive(true);
			//水晶图标
			string crystalIconPath = (string)LuaSystem.Instance().CacheCall("Template.GetWbCrystalIconPathById", new object[] {crystalId})[0];
			iconCrystal.MainTexture = new TextureEx(crystalIconPath, null);
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		if (hudTarget == null) return;
		
		if (curWarrior == null)
		{
			curWarrior = hudTarget.hudPanelParam as Warrior;
		}

		if (curWarrior == null)
		{
			Debug.LogWarning("WorldBattleHudPanel's hudPanelParam must be a Warrior");
			
			delTimer += Time.deltaTime;
			if(delTimer > 0.1f)
			{
				GameObject.Destroy(hudTarget.gameObject);
				GameObject.Destroy(this.gameObject);
			}
			return;
		}
		
		if (hpPercSlider != null)
		{   
			
			if (curWarrior.isDead || curWarrior.alwaysHideHpBar)
			{
				hpPercSlider.gameObject.SetActive(false);
			}
			else
			{
				hpPercSlider.value = curWarrior.hp / curWarrior.maxHp;
				hpPercSlider.gameObject.SetActive(true);

			}
		}

	}
	
	
}
