/*
 * Runs a scripted sea demo battle with generated ship cards. Start sets the SEAPVE fight mode,
 * builds warriorCount identical cards into BattleMgr and spawns one ship per card at the first
 * stage's start transforms. Each slot, whether loaded or skipped, bumps a counter. When the
 * counter reaches the card count, the ships sail to the stage end points and the battle begins.
 * Update ends the game when every ship is dead or mission time runs out. Each cleared sub-stage
 * moves the surviving ships on to the next DemoSubStage, whose transforms this flow indexes by
 * ship position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class DemoSubStage : MonoBehaviour {
	/// <summary>
	/// startTransforms is indexed by spawn slot or by surviving-ship order; endTransforms is
	/// indexed by position in the ship list.
	/// </summary>
	public Transform[] startTransforms;
	public Transform[] endTransforms;
}



public class ControllerDemoBattle : MonoBehaviour
{

	public static ControllerDemoBattle Instance;

	/// <summary>
	/// Reads and writes BattleMgr's self ship list, so this controller and BattleMgr share one
	/// list.
	/// </summary>
	public List<ShipWarrior> shipList {
		get { return BattleMgr.Instance.listSelfShip; }
		set { BattleMgr.Instance.listSelfShip = value; }
	}

	/// <summary>
	/// captainEntry and shipEntry are copied into every generated card.
	/// </summary>
	public int captainEntry = 0;
	public int shipEntry = 0;
	public int warriorCount = 0;
	public Transform destTransform = null;
	public DemoSubStage[] stages = null;
	/// <summary>
	/// Index into stages of the sub-stage in play, advanced in OnGameUnitDead.
	/// </summary>
	public int curSubStageIndex { get; set;}
	/// <summary>
	/// Set once the pre-battle move finishes; Update checks for defeat only after that.
	/// </summary>
	public bool isBattleBegin { get; set; }


	/// <summary>
	/// Counts slots finished, by spawn or skip, and is compared with the card count.
	/// </summary>
	private int SpawnWarriorNum = 0;

	public virtual void Awake()
	{
		Instance = this;
		isBattleBegin = false;
		curSubStageIndex = 0;
	}

	/// <summary>
	/// Appends warriorCount cards with fixed stats to listSelfShipCards, each linked both ways with
	/// a new captain card. Pids run from 1 to warriorCount, and cards already in the list stay.
	/// </summary>
	private void BuildCards() {
		for(int i=0; i<warriorCount; i++) {
			ShipCard shipCard = new ShipCard();
			shipCard = new ShipCard();
			shipCard.captainCard = new CaptainCard();
			shipCard.captainCard.entry = captainEntry;
			shipCard.captainCard.shipCard = shipCard;
            shipCard.entry = shipEntry;
            shipCard.finalProperty = new Property();
			shipCard.finalProperty.maxHP = 10000;
			shipCard.finalProperty.curHP = 10000;
			shipCard.finalProperty.damage = 100;
			shipCard.finalProperty.hit = 100;
			shipCard.finalProperty.crit = 40;
			shipCard.level = 99;
			shipCard.pid = i + 1;
			BattleMgr.Instance.listSelfShipCards.Add(shipCard);
		}
	}

    // Use this for initialization
    public virtual void Start()
    {
		GameMode.fightMode = Fight_Mode.SEAPVE;

		BuildCards();

		StartCoroutine(PlaySpawnShip());
    }

    private IEnumerator PlaySpawnShip()
    {
		SpawnWarriorNum = 0;

		Debug.LogWarning("BattleMgr.Instance.listSelfShipCards.Count = " + BattleMgr.Instance.listSelfShipCards.Count);

		for (int i = 0; i < BattleMgr.Instance.listSelfShipCards.Count; ++i)
		{
			// A null placeholder per slot lets each load callback fill its own index.
			shipList.Add(null);
			Spawn(BattleMgr.Instance.listSelfShipCards[i], i);
		}

		yield return null;

		yield return new WaitForSeconds(2f);

		// The fight panel appears a frame plus two seconds after the loads are started, whether or
		// not they have finished.
		UIUtility.ShowPanel("FightPanel");
    }

	/// <summary>
	/// 玩家武将加载
	/// </summary>
	public void Spawn(ShipCard card, int nIndex)
	{
		if (null == card) {
			Debug.LogWarning("card is null");
			OnWarriorSkipped();
			return;
		}

		// A slot beyond the first stage's start transforms is skipped; with 3 start transforms,
		// index 3 is skipped.
		if (nIndex > stages[0].startTransforms.Length-1) {
			Debug.LogError("startTransforms.Length is least then Index: " + nIndex);
			OnWarriorSkipped();
			return;
		}

		Vector3 position = stages[0].startTransforms[nIndex].position;
		Quaternion quaternion = stages[0].startTransforms[nIndex].rotation;
		Debug.LogWarning("ShipLoader.LoadShipWarriorAsyn" + nIndex);
		ShipLoader.LoadShipWarriorAsyn(card, position, quaternion, (ShipWarrior ship) => {
			if (ship == null) {
				OnWarriorSkipped();
				return;
			}
			Debug.LogWarning("ShipLoader.LoadShipWarriorAsyn return" + ship.name);
			// A ship whose index lies past the end of the list is destroyed instead of being
			// placed.
			if (nIndex >= shipList.Count)
			{
				Debug.LogError("nIndex is out of range :" + nIndex);
				Destroy(ship.gameObject);
				return;
			}
			ship.BindCombatData(GetShipCardCombatData(card));

			if (shipList[nIndex] != null)
			{
				GameObject.DestroyImmediate(shipList[nIndex].gameObject);
			}
			shipList[nIndex] = ship;

			// The ship's automatic HUD panel is turned off and a NormalShipHudPanel is created
			// explicitly.
			HudTarget hudTarget = ship.GetComponent<HudTarget>();
			if (hudTarget != null)
			{
				hudTarget.autoCreateHudPanel = false;
				hudTarget.CreateHudPanel("NormalShipHudPanel", 3, null, null);
			}
			OnWarriorSpawned(card, ship, nIndex, false);
		});
	}

	private void OnWarriorSpawned(ShipCard warriorCard, Ship ship, int nIndex , bool isHelper = false)
	{
		ship.friendlyHpBar = true;
		ship.team = 0;

		SpawnWarriorNum++;
		ship.invincible = false;
		ship.navAgent.enabled = true;

		StateMachineShipAI shipAI = null;

		// Melee and Ranged ships get their matching state-machine AI; for any other ship type no
		// AI is attached here.
		if (ship.shipType == ShipType.Melee) {
			shipAI = ship.gameObject.AddComponent<MeleeShipStateAI>();
		}else if(ship.shipType == ShipType.Ranged) {
			shipAI = ship.gameObject.AddComponent<RangedShipStateAI>();
		}
		if (null != shipAI){
			shipAI.gameunit = ship;
			ship.ai = shipAI;
			ship.onEnableAI = shipAI.OnEnableAi;
		}
		// SpawnWarriorNum counts the slots done, with or without a ship. The pre-battle move starts
		// once it equals the card count.
		if(SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count) {
			StartCoroutine(ActionBeforeBattle());
		}
	}

	/// <summary>
	/// A slot that gets no ship (no card, no start transform or a failed load) counts as spawned, so
	/// the pre-battle move starts with the ships there are.
	/// </summary>
	private void OnWarriorSkipped()
	{
		SpawnWarriorNum++;
		if(SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count) {
			StartCoroutine(ActionBeforeBattle());
		}
	}

	IEnumerator ActionBeforeBattle() {
		// The slots that got no ship are dropped.
		shipList.RemoveAll(ship => ship == null);
		yield return null;
		yield return new WaitForSeconds(1f);
		// endTransforms is indexed by a ship's position after null slots are removed, so stage 0
		// needs at least as many end transforms as ships, and each ship needs a
		// StateMachineShipAI.
		for(int i=0; i<shipList.Count; i++) {
			shipList[i].GetComponent<StateMachineShipAI>().RuntoDest(stages[0].endTransforms[i].position);
		}
		yield return new WaitForSeconds(1.5f);
	
		isBattleBegin = true;
		yield return null;
	}

    public virtual void OnDestroy()
    {
		Instance = null;
    }


    /// <summary>
    /// Pauses the fight at once; the lose handling runs after Waiting seconds.
    /// </summary>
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

    /// <summary>
    /// Greys the screen, then after half a second calls the Lua OnGameTimeOut function and pauses
    /// the level.
    /// </summary>
    private IEnumerator OnGameTimeOut()
    {
        GrayEffect.SetEnable(true);
        yield return new WaitForSeconds(0.5f);
        Singleton<LuaScriptMgr>.Instance.GetLuaFunction("OnGameTimeOut").Call();
        LevelLoader.Instance.PauseLevel();
    }

    private IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
    {
        yield return new WaitForSeconds(Waiting);

        // IsGameOver ensures the level is paused and Lua OnBattleLose is called only once, even if
        // this coroutine runs more than once.
        if (FightMgr.IsGameOver == false)
        {
            GrayEffect.SetEnable(true);
            LevelLoader.Instance.PauseLevel();
            FightMgr.IsGameOver = true;
            Singleton<LuaScriptMgr>.Instance.GetLuaFunction("OnBattleLose").Call(IsCouldRevive);
        }
    }

	public virtual void Update()
	{
		// TrueForAll is true for an empty list, so a battle left with no ships also takes the
		// game-over path; the pause it sets stops repeat calls.
		if (isBattleBegin && !FightMgr.pause && shipList.TrueForAll(ship => ship.isDead))
		{
			OnGameOver(false);
		}
		if (LevelLoader.Instance.CurLevel == null)
		{
			return;
		}
		// missionLeftTime must be exactly 0; the pause set by OnTimeOut stops this from firing
		// again.
		if (!FightMgr.pause && LevelLoader.Instance.CurLevel.missionLeftTime == 0)
		{
			OnTimeOut();
		}
	}
	
	/// <summary>
	/// Builds combat data from the card's final property, scaling most stats by multiplier. Speed,
	/// ragePoint and BuffDmgUp are copied unscaled, and a card without finalProperty yields default
	/// data. With maxHP 10000 and multiplier 2, maxHp is 20000, and a curHP of 10000 (within 0 to
	/// 20000) then replaces the scaled hp.
	/// </summary>
	public static GameUnitCombatData GetShipCardCombatData(ShipCard card, float multiplier = 1)
	{
		GameUnitCombatData data = new GameUnitCombatData();
		
		if (card.finalProperty == null)
		{
			return data;
		}
		float ratio = multiplier * 1f;
		data.hp = card.finalProperty.maxHP;
		data.hp *= ratio;
		data.maxHp = card.finalProperty.maxHP;
		data.maxHp *= ratio;
		data.damage = card.finalProperty.damage;
		data.damage *= ratio;
		data.armor = card.finalProperty.armor;
		data.armor *= ratio;
		data.crit = card.finalProperty.crit;
		data.crit *= ratio;
		data.dodge = card.finalProperty.dodge;
		data.dodge *= ratio;
		data.critDmgRatio = card.finalProperty.critDmgRatio;
		data.critDmgRatio *= ratio;
		data.hpSteal = card.finalProperty.hpSteal;
		data.hpSteal *= ratio;
		data.dmgPower = card.finalProperty.dmgPower;
		data.dmgPower *= ratio;
		data.dmgReduction = card.finalProperty.dmgReduction;
		data.dmgReduction *= ratio;
		data.armorReduction = card.finalProperty.armorReduction;
		data.armorReduction *= ratio;
		data.speed = card.finalProperty.speed;
		data.hit = card.finalProperty.hit;
		data.hit *= ratio;
		data.finaldmgUp = card.finalProperty.FinalDmgUp;
		data.finaldmgUp *= ratio;
		data.finaldmgDown = card.finalProperty.FinalDmgDown;
		data.finaldmgDown *= ratio;
		data.Resist = card.finalProperty.Resist;
		data.Resist *= ratio;
		
		data.physicdef = card.finalProperty.PhysicDef;
		data.physicdef *= ratio;
		data.magicdef = card.finalProperty.MagicDef;
		data.magicdef *= ratio;
		
		data.StormDefence = card.finalProperty.StormDefence;
		data.StormDefence *= ratio;
		data.StrategyDefence = card.finalProperty.StrategyDefence;
		data.StrategyDefence *= ratio;
		data.NaturalDefence = card.finalProperty.NaturalDefence;
		data.NaturalDefence*=ratio;
		data.CareerDefDec = card.finalProperty.CareerDefDec;
		data.CareerDefDec *= ratio;
		

		data.ragePoint = (int)card.finalProperty.ragePoint;
		data.lastAttend = float.MinValue;
		
		data.BuffDmgUp = card.finalProperty.BuffDmgUp;

        if (card.finalProperty.curHP >= 0 && card.finalProperty.curHP <= data.maxHp)
        {
            data.hp = card.finalProperty.curHP;
        }
		
		return data;
	}

	/// <summary>
	/// Each dead ShipCreature lowers creatureNum. When it reaches zero, the sub-stage index
	/// advances, and the transition starts only if another stage exists; after the last stage,
	/// curSubStageIndex equals stages.Length.
	/// </summary>
	public void OnGameUnitDead(GameUnit u)
	{
		if (u is ShipCreature)
		{
			BattleMgr.Instance.creatureNum--;
			if (BattleMgr.Instance.creatureNum <= 0)
			{
				curSubStageIndex++;
				if (curSubStageIndex >= stages.Length)
				{
					return;
				}
				StartCoroutine(DelayToNextStage());
			}
		}
	}

	private IEnumerator DelayToNextStage()
	{
		// Ultimate spells stay disabled for the whole transition and are re-enabled at its end.
		SeaPveFightPanel.Instance.SetEnableUltimateSpell(false);

		for (int i = 0; i < BattleMgr.Instance.listSelfShip.Count; i++)
		{
			if (BattleMgr.Instance.listSelfShip[i] == null || BattleMgr.Instance.listSelfShip[i].isDead)
				continue;

            // Speed is tripled for the exit run and set back on arrival. For example, maxSpeed 10
            // goes to 30, then back to 10.
            BattleMgr.Instance.listSelfShip[i].maxSpeed *= 3;
            BattleMgr.Instance.listSelfShip[i].acceleration *= 3;

			// Each live ship runs 120 units along destTransform's forward direction.
			BattleMgr.Instance.listSelfShip[i].RunTo(BattleMgr.Instance.listSelfShip[i].transform.position + destTransform.forward * 120,0.2f, true);
		}
		yield return new WaitForSeconds(7);


		UIEffect.PlayAt(23100001, 0, 0);

		yield return new WaitForSeconds(1);
		Debug.LogWarning(curSubStageIndex);
		// Live ships are placed on the new stage's start transforms in order, counting only live
		// ships, so the stage needs as many start transforms as survivors.
		if (stages[curSubStageIndex].gameObject != null)
		{
			stages[curSubStageIndex].gameObject.SetActive(true);
			for (int i = 0, subIndex = 0; i < BattleMgr.Instance.listSelfShip.Count; i++)
			{
				if (BattleMgr.Instance.listSelfShip[i] == null || BattleMgr.Instance.listSelfShip[i].isDead)
					continue;
				BattleMgr.Instance.listSelfShip[i].SetTransformImmediate(stages[curSubStageIndex].startTransforms[subIndex++]);

				BattleMgr.Instance.listSelfShip[i].ClearNormalSpellCD();

                BattleMgr.Instance.listSelfShip[i].maxSpeed /= 3;
                BattleMgr.Instance.listSelfShip[i].acceleration /= 3;
                // AI stays off while ships are repositioned and is switched back on two seconds
                // later.
                BattleMgr.Instance.listSelfShip[i].onEnableAI(false);

            }
		}
		
		
		yield return new WaitForSeconds(2);
		for (int i = 0; i < BattleMgr.Instance.listSelfShip.Count; i++)
		{
			if (BattleMgr.Instance.listSelfShip[i] == null || BattleMgr.Instance.listSelfShip[i].isDead)
				continue;
			BattleMgr.Instance.listSelfShip[i].onEnableAI(true);
		}
		yield return new WaitForSeconds(3);

		SeaPveFightPanel.Instance.SetEnableUltimateSpell(true);
	}


}
