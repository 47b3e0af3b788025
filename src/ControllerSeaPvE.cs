using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ControllerSeaPvE : MonoBehaviour
{
	public List<ShipWarrior> shipList
	{
		get
		{
			return BattleMgr.Instance.listSelfShip;
		}
		set
		{
			BattleMgr.Instance.listSelfShip = value;
		}
	}
	
	
	public static LevelBase level
	{
		get
		{
			return LevelLoader.Instance.CurLevel;
		}
	}
	
	public static ControllerSeaPvE Instance;
	
	public Transform[] selfStarTransform; // 我的主角军船初始位置
	public Transform[] selfEndPosition; // 我的主角军船横向一字摆开结束位置
	
	// 计算当前生成了几艘船的状态量
	// 到当前数量的时候开始演出.
	private int SpawnWarriorNum;
	// 用来表明战斗可以正式开始了
	private bool isBattleBegin;
	
	
	public virtual void Awake()
	{
		Instance = this;
	}
	
	public virtual void Start()
	{
		GameMode.fightMode = Fight_Mode.SEAPVE;
		// The fleet is the main player's ships, in place of any earlier sea battle's.
		BattleMgr.Instance.Clear();
		if (Player.mainPlayer.ships != null)
			BattleMgr.Instance.listSelfShipCards.AddRange(Player.mainPlayer.ships);
		StartCoroutine(PlaySpawnShip());
	}
	
	// 通过协程将系统将军船逐步生成并进入战场
	private IEnumerator PlaySpawnShip()
	{
		SpawnWarriorNum = 0;
		// 生成主角的军船
		for(int i = 0; i < BattleMgr.Instance.listSelfShipCards.Count; i++)
		{
			// A null placeholder is reserved per card so the async callback can fill its own
			// index.
			shipList.Add(null);
			Spawn(BattleMgr.Instance.listSelfShipCards[i], i);
		}
		yield return null;
	}
	
	public void Spawn(ShipCard card, int nIndex)
	{
		if (card == null) // 没有配置军舰卡片返回
		{
			OnWarriorSkipped();
			return;
		}
		
		// 生成位置判定是否越界, 与生成数量有关.
		if (nIndex > (selfStarTransform.Length -1)) {
			Debug.LogError("selfStarTransform.Length is least then Index: "+nIndex);
			OnWarriorSkipped();
			return;
		}
		
		Vector3 spawnPos = selfStarTransform[nIndex].position;
		Quaternion spawnQuaternion = selfStarTransform[nIndex].rotation;
		
		ShipLoader.LoadShipWarriorAsyn(card, spawnPos, spawnQuaternion, ship => {
			if (ship == null)
			{
				OnWarriorSkipped();
				return;
			}
			
			// Guards against the ship list having shrunk before the load finished; the loaded ship
			// is destroyed.
			if (nIndex >= shipList.Count)
			{
				Debug.LogError("nIndex is out of range :" + nIndex);
				Destroy(ship.gameObject);
				return;
			}
			//for 海战
			ship.BindCombatData(ControllerDemoBattle.GetShipCardCombatData(card));
			
			if (shipList[nIndex] != null) {
				UnityEngine.Object.DestroyImmediate(shipList[nIndex].gameObject);
			}
			shipList[nIndex] = ship;
			OnWarriorSpawned(card, ship, nIndex);
		});
	}
	
	void OnWarriorSpawned(ShipCard warriorCard, Ship ship, int nIndex, bool isHelper = false)
	{
		ship.friendlyHpBar = true;
		ship.team = 0;
		SpawnWarriorNum += 1;
		ship.invincible = false;
		ship.navAgent.enabled = true;
		
		// The formation starts only when the last slot is done, whatever the order the ships arrive
		// in.
		if (SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count)
		{
			StartCoroutine(ActionBeforeBattle());
		}
	}
	
	/// <summary>
	/// A slot that gets no ship (no card, no start position or a failed load) counts as spawned, so
	/// the formation starts with the ships there are.
	/// </summary>
	void OnWarriorSkipped()
	{
		SpawnWarriorNum += 1;
		if (SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count)
		{
			StartCoroutine(ActionBeforeBattle());
		}
	}
	
	IEnumerator ActionBeforeBattle()
	{
		// The slots that got no ship are dropped.
		shipList.RemoveAll(ship => ship == null);
		// 游戏开始, 军舰先摆开阵型
		for (int i = 0; i < shipList.Count; i++)
		{
			// Ship i goes to end position i, so selfEndPosition needs at least as many entries as
			// ships.
			shipList[i].RunTo(selfEndPosition[i].position, 0.1f, true);
		}
		
		// 等待所有暂时从第二阶段移动到静止阵型的战舰
		for(int i = 0; i < shipList.Count; i++)
		{
			// Waits until ship i has arrived.
			while((shipList[i].transform.position-selfEndPosition[i].position).magnitude > 0.2f)
			{
				yield return null;
			}
		}
		
		for(int i = 0; i < shipList.Count; i++)
		{
			shipList[i].SetRotationImmediate(selfEndPosition[i].rotation);
		}
		
		yield return new WaitForSeconds(1.5f);
		isBattleBegin = true;
		
		//战舰开始播装大炮动画
		for(int i = 0; i < shipList.Count; i++)
		{
			// The ship's PvE AI, which onBattleBegin switches on and a melee fight group switches off.
			shipList[i].ai = shipList[i].gameObject.AddComponent<LevelPveShipAI>();
			if(shipList[i].onBattleBegin !=null)
			{
				shipList[i].onBattleBegin();
			}
		}
		
		yield return null;
	}
	
	public virtual void OnDestroy()
	{
		Instance = null;
	}
	
	#region 海战相关
	public virtual void OnGameOver(bool IsCouldRevive, float Waiting = 1f)
	{
		KofJoystickEvent.SetVisible(false);
		FightMgr.pause = true;
		StartCoroutine(OnGameOverCoroutine(IsCouldRevive, Waiting));
	}
	
	public virtual void OnTimeOut()
	{
		KofJoystickEvent.SetVisible(false);
		FightMgr.pause = true;
		StartCoroutine(OnGameTimeOut());
	}
	
	IEnumerator OnGameTimeOut()
	{
		GrayEffect.SetEnable(true);
		yield return new WaitForSeconds(0.5f);
		Singleton<LuaScriptMgr>.Instance.GetLuaFunction("OnGameTimeOut").Call();
		LevelLoader.Instance.PauseLevel();
	}
	
	IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
	{
		yield return new WaitForSeconds(Waiting);
		
		// IsGameOver stops a second loss from pausing the level and calling Lua again.
		if(!FightMgr.IsGameOver)
		{
			GrayEffect.SetEnable(true);
			LevelLoader.Instance.PauseLevel();
			FightMgr.IsGameOver = true;

			Singleton<LuaScriptMgr>.Instance.GetLuaFunction("OnBattleLose").Call(new object[] { IsCouldRevive });
		}
		
	}
	#endregion
	
	public virtual void Update()
	{
		if (isBattleBegin && !FightMgr.pause && shipList.TrueForAll(ship => ship.isDead)) {
			OnGameOver(false);
		}
		if (level == null) {
			return;
		}
		if (!FightMgr.pause && level.missionLeftTime == 0) {
			OnTimeOut();
		}
	}
	
}
