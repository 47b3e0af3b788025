/*
 * Drives the player side of a club stage fight. Start resets the fight state, finds or adds the
 * camera controller, collects the attending warriors and starts the spawn coroutine. That
 * coroutine loads each warrior asynchronously into FightMgr's self warrior list and waits for the
 * first one to become the active warrior. It then loads the boss through LevelClubStage, shows the
 * bottom panel and starts the boss's timer spell. Each frame, Update follows the active warrior
 * with the camera, updates target marking and runs FightMgr, until the fight is paused or the
 * warrior dies.
 */
using UnityEngine;
using System.Collections.Generic;


public class ControllerClubStage : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static ControllerClubStage Instance;

    private Camera gameCamera;

    private LookTargetCamera _cameraController;
    public LookTargetCamera cameraController{   
        get{ return _cameraController; } 
        set{ _cameraController = value; }
    }
    
    public Vector3 spawnPosition;
    public Quaternion spawnRotation;

    [HideInInspector]
    public List<WarriorCard> warriorsAttending = new List<WarriorCard>();

    public static LevelBase level {
        get { return LevelLoader.Instance.CurLevel; }
    }

    /// <summary>
    /// The marked target is held as a getter made by MakeSafeRef rather than as a direct reference;
    /// the property yields null while no target is set.
    /// </summary>
    protected System.Func<GameUnit> curMarkedTargetGetter;
    protected GameUnit markedTarget
    {
        get
        {
            return (curMarkedTargetGetter == null) ? null : curMarkedTargetGetter();
        }
        set
        {
            curMarkedTargetGetter = value == null ? null : value.MakeSafeRef();
        }
    }

    public virtual void Awake() {
        Instance = this;
    }

    public virtual void OnDestroy() {
        Instance = null;
    }

    void Start() {
        gameCamera = Camera.main;

        FightMgr.pause = false;
        DefaultSpellCastRule.GetDefault();
        GameMode.fightMode = Fight_Mode.PVE;

        // A controller assigned beforehand is kept; otherwise the main camera's LookTargetCamera
        // is used, and one is added if the camera has none.
        if (_cameraController == null) {
            _cameraController = gameCamera.GetComponent<LookTargetCamera>();
            if (_cameraController == null)
                _cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();
        }

        _cameraController.UpdateTargetPosImmediate(spawnPosition);

        BuildWarriorAttending();

        StartCoroutine(PlaySpawnWarrior());
    }

    /// <summary>
    /// Fills warriorsAttending from every self team's non-null cards and ensures a default combat
    /// data entry. If none comes back flagged as default, the captain's data is flagged. If the
    /// captain's card is not among the cards, no default is set.
    /// </summary>
    void BuildWarriorAttending()
    {
        warriorsAttending.Clear();
        bool hasDefault = false;
        GameUnitCombatData captainCombatData = null;
        if (FightMgr.Instance.listSelfTeam != null) {

            for (int i = 0; i < FightMgr.Instance.listSelfTeam.Count; ++i) {
                
                foreach (WarriorCard card in FightMgr.Instance.listSelfTeam[i].warriors)
                {
                    if (card == null) continue;

                    warriorsAttending.Add(card);
                    GameUnitCombatData data = level.GetWarriorCombatData(card, 1f);

                    if (card == level.GetCaptainWarriorCard())
                    {
                        captainCombatData = data;
                    }

                    if (data.isDefault) 
                    {
                        hasDefault = true;
                    }
                }
            }
        }

        if (!hasDefault && captainCombatData != null)
        {
            captainCombatData.isDefault = true;
        }
    }

    System.Collections.IEnumerator PlaySpawnWarrior() {
        yield return new WaitForSeconds(0.3f);

        // Each slot gets a null placeholder first, so each asynchronous load callback can write
        // into its own index whatever order the loads finish in.
        FightMgr.Instance.listSelfWarriorTeam.Clear();
        for (int i = 0; i < warriorsAttending.Count; ++i) {
            FightMgr.Instance.listSelfWarriorTeam.Add(null);
            Spawn(warriorsAttending[i], FightMgr.Instance.listSelfWarriorTeam, i);
        }

        // The slot 0 warrior becomes the active warrior in OnWarriorSpawned, so this waits for
        // that load to finish before the boss is loaded.
        while (FightMgr.Instance.activeWarrior == null) {
            yield return null;
        }

        //装载boss怪
        if (LevelClubStage.current != null) {
            LevelClubStage.current.LoadCreature();
        }


        // The panel gets getters for this component's enabled flag and the active warrior, plus a
        // setter and getter bound to FightMgr.autoObjectiveWorking.
        PveFightBottomPanel.Show(() => { return enabled; }
            , () => { return FightMgr.Instance.activeWarrior; }
            , (v) => { FightMgr.autoObjectiveWorking = v; }
            , () => { return FightMgr.autoObjectiveWorking; }
            , true
            , true
            , false);

        yield return new WaitForSeconds(1.5f);

        // Polls every 0.15 seconds until a boss Creature has been assigned to
        // LevelClubStageScript.clubBoss.
        while (LevelClubStageScript.clubBoss == null)
        {
            yield return new WaitForSeconds(0.15f);
        }

        if (LevelClubStageScript.clubBoss != null)
        {
            ClubStageTimerSpell spell = LevelClubStageScript.clubBoss.GetComponent<ClubStageTimerSpell>();
            if (spell != null)
            {
                spell.BeginClubStageFight();
            }
            else {
                Debug.LogWarning("ClubStageTimerSpell is null");
            }

            if (PveFightPanel.instance != null && PveFightPanel.instance.bossInfo != null)
            {
                PveFightPanel.instance.bossInfo.CheckUpdate();
            }
        }
    }


    public void Spawn(WarriorCard card, List<Warrior> warriorList, int nIndex) {
        if (card == null) {
            return;
        }

        // Slot 0 spawns exactly at spawnPosition. Other slots land 1 unit away at a random angle
        // in [0, π), where sin is non-negative, so they sit on the +z half-circle. An angle of π/2
        // gives an offset of about (0, 0, 1).
        float radian = UnityEngine.Random.Range(0, Mathf.PI);
        float radius = 1f;
        Vector3 newSpawnPos = spawnPosition;
        if (nIndex != 0) {
            newSpawnPos = spawnPosition + new Vector3(Mathf.Cos(radian) * radius, 0, Mathf.Sin(radian) * radius);
        }

        WarriorLoader.LoadWarriorAsync(card, newSpawnPos, spawnRotation, (warrior) => {

            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f));
            warrior.EnablePassiveSpells();

            OnWarriorSpawned(card, warrior, nIndex);

            // A warrior already in the slot is destroyed before the new one takes its place.
            if (warriorList[nIndex] != null) {
                GameObject.DestroyImmediate(warriorList[nIndex].gameObject);
            }
            warriorList[nIndex] = warrior;
        });
    }

    void OnWarriorSpawned(WarriorCard warriorCard, Warrior warrior, int nIndex) {

        // Only the slot 0 warrior becomes the player-controlled active warrior, with the death
        // slow motion, joystick binding and hero effect attached.
        if (nIndex == 0) {
            FightMgr.Instance.activeWarrior = warrior;

            SlowMotionOnDead slowMotionOnDead = NGUITools.AddMissingComponent<SlowMotionOnDead>(warrior.gameObject);
            slowMotionOnDead.vibrate = "vibrate_09";             //震动挂在死亡慢镜头上，以便所有游戏中的死亡都有这个震动效果
            KofJoystickEvent.OnWarriorLoaded(warrior);

            warrior.isControlled = true;

            EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero, (GameObject eff) =>
            {
                eff.transform.AttachTo(warrior.transform, true);
                eff.transform.localScale = Vector3.one;
                FightMgr.Instance.ObjMainHeroEff = eff;
            }, null);

        }

        FightMgr.Instance.AddUnit(warrior.pid, warrior, false);

        if (warriorCard.isCaptain)
        {
            warrior.EquipWeaponSoul();
        }

        warrior.EnablePassiveSpells();

        warrior.friendlyHpBar = true;
        warrior.team = 0;
        if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell != null && FightMgr.Instance.ultimateSpells != null)
        {
            FightMgr.Instance.ultimateSpells.Add(warrior.spellFilter.ultimateSpell);
        }
        NGUITools.AddMissingComponent<LevelPveWarriorAI>(warrior.gameObject);
        if (warrior.spellFilter != null && warrior.spellFilter.prologueSpell != null)
        {
            warrior.spellFilter.prologueSpell.Cast(null);
        }

        // With the hero-join sequence on, non-leading warriors are moved away. Otherwise each
        // warrior is made vulnerable and its navigation agent switched on at once.
        if (GameMode.IsHeroJoinSeq) {
            if (nIndex != 0) {
                warrior.MoveFarAway();
            }
        }
        else{
            warrior.invincible = false;
            warrior.navAgent.enabled = true;
        }
    }

    public void OnGameOver() {
        KofJoystickEvent.SetVisible(false);
        FightMgr.pause = true;
    }

    void Update() {

        if (FightMgr.pause) {
            return;
        }

        if (FightMgr.Instance.activeWarrior == null) {
            return;
        }

        // A dead active warrior triggers OnGameOver, which sets FightMgr.pause, so later frames
        // return at the first check.
        if (FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.isDead) {
            OnGameOver();
            return;
        }

        // The camera target follows the active warrior's position each frame before FightMgr
        // advances the fight.
        markedTarget = ControllerUtility.UpdateTargetMarking(FightMgr.Instance.activeWarrior, markedTarget);
        Vector3 targetPos = FightMgr.Instance.activeWarrior.transform.position;
        _cameraController.targetPosition = targetPos;

        FightMgr.Instance.Run();
    }
}
