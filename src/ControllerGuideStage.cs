/*
 * Runs a guided tutorial stage. The Start coroutine sets up the follow camera, hooks the
 * teleporter, lists the attending warriors from the fight teams, and loads each one out of sight
 * into its slot of listSelfWarriorTeam. After the level-start trigger plays, hero 0 comes in as
 * the controlled warrior, and searches start for the first creature and the boss before the fight
 * panels are shown. Update keeps the camera on the active warrior and drives the auto objective.
 * The switch methods swap the active warrior, either by loading from a card or by restoring a
 * warrior already loaded, and mirror the swap in team 0's first two slots.
 */
using UnityEngine;
using System.Collections;
using DataConnectDef;
using System.Collections.Generic;
using System;


public class ControllerGuideStage : MonoBehaviour
{
    public Transform warriorSpawnPoint;
    public Transform warriorNextSpawnPoint;

    public Teleporter teleporter;

    public CreatureLoader bossLoader;

    private Camera gameCamera;

    /// <summary>
    /// 第一个出现的Creature，在Start时统计
    /// </summary>
    public Creature firstCreature { get; private set; }
    /// <summary>
    /// Set by LoadBoss when the loader's creature appears, or by PlayBossEscape's scan.
    /// </summary>
    public Creature boss { get; private set; }

    private LookTargetCamera _cameraController;
    public LookTargetCamera cameraController { get { return _cameraController; } set { _cameraController = value; } }

    /// <summary>
    /// Flattened in team order; the card at index 0 hides the joystick when switched in by card.
    /// </summary>
    public List<WarriorCard> attendingWarriors = new List<WarriorCard>();
    /// <summary>
    /// True while a card-based switch waits for its load, so a second card switch returns false
    /// meanwhile; it clears only in the load callback.
    /// </summary>
    private bool isWarriorSwitching;

    private ControllerUtility.WarriorControlState warriorControlState;

    private AutoObjectiveManager autoObjectiveMgr;
    public AutoObjectiveManager AutoObjectiveMgr { get { return autoObjectiveMgr; } }

    private float interruptAutoObjectiveTimer;

    private bool isSecondHeroTrigger;

    private bool isBossEscapeTrigger;

    void Awake()
    {
        // Registers as LevelGuideStage's static controller; OnDestroy clears it.
        LevelGuideStage.controller = this;
        autoObjectiveMgr = new AutoObjectiveManager();
    }

    void OnDestroy()
    {
        LevelGuideStage.controller = null;
    }
    
    /// <summary>
    /// 英雄队伍数据构造
    /// </summary>
    private void BuildWarriorAttending()
    {
        // Cleared first so a second call does not duplicate cards; null cards are skipped.
        attendingWarriors.Clear();

        if(FightMgr.Instance.listSelfTeam != null)
        {
            for(int i = 0; i < FightMgr.Instance.listSelfTeam.Count; i++)
            {
                foreach(WarriorCard warriorCard in FightMgr.Instance.listSelfTeam[i].warriors)
                {
                    if (warriorCard == null)
                        continue;

                    attendingWarriors.Add(warriorCard);

                    LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard, 1f);
                }
            }
        }
    }

    public void OnTrigger1Finished()
    {
        // Uses the Warrior overload: the warrior loaded into slot 1 is restored at the next spawn
        // point and made controlled. If slot 1 is still null nothing switches, but the panel is
        // still refreshed and the dodge button locked.
        SwitchNextWarrior(FightMgr.Instance.listSelfWarriorTeam[1]);
        PveFightBottomPanel.instance.OnActiveWarriorChange();

        PveFightBottomPanel.instance.DodgeBtn.SetLock(true);
    }

    private void PlayBossEscape()
    {
        // Pauses the fight and the auto objective before the escape plays.
        FightMgr.pause = true;
        FightMgr.autoObjectiveWorking = false;

        Creature[] creatures = GameObject.FindObjectsOfType<Creature>();
        foreach (Creature creature in creatures)
        {
            // If several creatures are bosses, the last one found is kept.
            if (creature.IsBoss)
            {
                boss = creature;
            }
        }
        if (boss != null)
        {
            boss.animator.CrossFade("Escape", 0);
            // The boss object is destroyed after the delay of 3 passed to ExecuteAfter, leaving
            // the escape animation time to play.
            boss.ExecuteAfter(()=>
            {
                Destroy(boss.gameObject);
            }, 3);
        }
    }



    private void EnterLogin()
    {
        // Fires the stage's end event when one is set.
        if (LevelGuideStage.current != null && LevelGuideStage.current.onEndEvent != null)
        {
            LevelGuideStage.current.onEndEvent.Invoke();
        }

        if (PveFightBottomPanel.instance != null)
        {
            // Update turns help-button updating off each frame while a warrior is active, so
            // turning it on here holds only until the next such Update.
            PveFightBottomPanel.instance.isUpdateHelpBtns = true;
        }
    }



    IEnumerator Start()
    {
        // This waits a single frame and does not loop, so Start continues even if no main player
        // exists yet.
        if(Player.mainPlayer == null)
        {
            yield return null;
        }

        gameCamera = Camera.main;
  
        // Reuses a LookTargetCamera on the main camera, or adds one.
        LookTargetCamera cameraControl = gameCamera.GetComponent<LookTargetCamera>();
        cameraController = cameraControl;

        if (cameraControl == null)
            cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();

        // Snaps the camera to the spawn point before any warrior exists.
        cameraController.UpdateTargetPosImmediate(warriorSpawnPoint.position);

        if (teleporter != null)
        {
            teleporter.onEnter2OtherLevel = () =>
            {
                LevelGuideStage.current.TeleportNextLevel();
            };
        }

        BuildWarriorAttending();

        // At least two warriors are required, as hero 1 is switched in by OnTrigger1Finished.
        if (attendingWarriors.Count < 2)
        {
            Debug.LogError("GuideJsonData is Error");
            yield break;
        }

        for (int i = 0; i < attendingWarriors.Count; i++)
        {
            // A null placeholder is added before Spawn so the load callback can write
            // warriorList[nIndex].
            FightMgr.Instance.listSelfWarriorTeam.Add(null);

            Spawn(attendingWarriors[i], FightMgr.Instance.listSelfWarriorTeam, i);
        }


        //entering animation
        TriggerOnLevelStart CmpStartTrigger = gameObject.GetComponent<TriggerOnLevelStart>();
        if (CmpStartTrigger != null)
        {
            CmpStartTrigger.OnLevelStart();
            GameMode.isActionPlay = true;

            // The wait lasts until the trigger's delay is over and its actions have ended, which
            // clears isActionPlay.
            yield return new WaitForSeconds(CmpStartTrigger.delayDoAction);

            while (GameMode.isActionPlay)
            {
                yield return null;
            }
        }

        //进入战斗
        // Hero 0 loads asynchronously; control waits for his callback to fill slot 0.
        while (FightMgr.Instance.listSelfWarriorTeam[0] == null)
        {
            yield return null;
        }

        // SwitchWarrior(Warrior) brings hero 0 back from far away at the spawn point; it does not
        // set isControlled, hence the next line.
        SwitchWarrior(FightMgr.Instance.listSelfWarriorTeam[0]);
        FightMgr.Instance.listSelfWarriorTeam[0].isControlled = true;

        // Both searches run as separate coroutines, polling every frame.
        StartCoroutine(InitCreatures());
        StartCoroutine(LoadBoss());

        while (FightMgr.Instance.activeWarrior == null)
        {
            yield return null;
        }

        // Auto objective starts off. The panel gets closures, so it reads and writes the live
        // values.
        FightMgr.autoObjectiveWorking = false;

        PveFightBottomPanel.Show(
            () => this.enabled,
            () => FightMgr.Instance.activeWarrior,
            (v) => FightMgr.autoObjectiveWorking = v,
            () => FightMgr.autoObjectiveWorking,
            true,
            true);
        GuideStageFightPanel.Show();
    }

    void Update()
    {
        // Nothing runs until a warrior is active.
        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        if(PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.isUpdateHelpBtns = false;
        }

        // The camera target follows the active warrior each frame.
        cameraController.targetPosition = FightMgr.Instance.activeWarrior.transform.position;

        //自动交互 == 新手关：靠近第一个刷出的怪物
        autoObjectiveMgr.UpdateWarriorAutoObjective(FightMgr.Instance.activeWarrior, FightMgr.autoObjectiveWorking, interruptAutoObjectiveTimer > 0);
    }


    #region 英雄管理

    /// <summary>
    /// 切换英雄
    /// </summary>
    public bool SwitchNextWarrior(WarriorCard warriorCard)
    {
        // Loads the card at the next spawn point, facing the way the active warrior faces; that
        // warrior must be non-null here and in the callback. Once loaded, the new warrior replaces
        // the active one. The old warrior is parked far away and loses control, and its card goes
        // to team 0 slot 1 while the new card takes slot 0.
        if (warriorCard == null || isWarriorSwitching)
        {
            return false;
        }

        Vector3 warriorStartPos = warriorNextSpawnPoint.position;
        Quaternion warriorStartRot = FightMgr.Instance.activeWarrior.transform.rotation;

        isWarriorSwitching = true;

        WarriorLoader.LoadWarriorAsync(warriorCard, warriorStartPos, warriorStartRot, (warrior) =>
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard, 1f));

            if (FightMgr.Instance.activeWarrior != null)
            {
                FightMgr.Instance.activeWarrior.MoveFarAway();
                FightMgr.Instance.listSelfTeam[0].warriors[0] = warriorCard;
                FightMgr.Instance.listSelfTeam[0].warriors[1] = FightMgr.Instance.activeWarrior.warriorCard;
            }

            FightMgr.Instance.activeWarrior.isControlled = false;
            FightMgr.Instance.activeWarrior = warrior;
            FightMgr.Instance.activeWarrior.isControlled = true;

            KofJoystickEvent.OnWarriorLoaded(warrior);

            if (PveFightBottomPanel.instance != null)
            {
                PveFightBottomPanel.instance.OnActiveWarriorChange();
            }

            if (attendingWarriors.IndexOf(warriorCard) == 0)
            {
                KofJoystickEvent.SetVisible(false);
            }
            FightMgr.Instance.AddSelfWarrior(warrior);
            warrior.EnablePassiveSpells();
            warrior.friendlyHpBar = true;
            warrior.team = 0;

            isWarriorSwitching = false;
        });

        return true;
    }

    /// <summary>
    /// Loads a card into warriorList[nIndex] without making it active. Next to an active warrior
    /// the position is 1 unit away at a random angle in [0, π). Sin is then never negative, so the
    /// offset lies on the +z side: angle π/2 gives (0, 0, 1). With no active warrior the spawn
    /// point is used. A null card returns without loading.
    /// </summary>
    public void Spawn(WarriorCard card, List<Warrior> warriorList, int nIndex)
    {
        if (card == null)
        {
            return;
        }
        float angle = UnityEngine.Random.Range(0, Mathf.PI);
        float r = 1f;
        Vector3 warriorStartPos = FightMgr.Instance.activeWarrior != null ?
            FightMgr.Instance.activeWarrior.transform.position + new Vector3(Mathf.Cos(angle) * r, 0, Mathf.Sin(angle) * r)
            : warriorSpawnPoint.position;
        Quaternion warriorStartRot = FightMgr.Instance.activeWarrior != null ? FightMgr.Instance.activeWarrior.transform.rotation :
            warriorSpawnPoint.rotation;

        WarriorLoader.LoadWarriorAsync(card, warriorStartPos, warriorStartRot, (warrior) =>
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f));

            warrior.EnablePassiveSpells();

            // An earlier occupant of the slot is destroyed at once, so each slot holds one
            // warrior.
            if (warriorList[nIndex] != null)
            {
                GameObject.DestroyImmediate(warriorList[nIndex].gameObject);
            }

            FightMgr.Instance.AddSelfWarrior(warrior);
            warrior.EnablePassiveSpells();
            warrior.friendlyHpBar = true;

            // The new warrior is parked far away; SwitchWarrior or SwitchNextWarrior later
            // restores it at a spawn point.
            warrior.MoveFarAway();

            warrior.team = 0;

            warriorList[nIndex] = warrior;
        });
    }

    /// <summary>
    /// Restores a loaded warrior at the spawn point and makes it active. The old active warrior is
    /// parked far away, and the two cards swap into team 0 slots 0 and 1. Control flags are left as
    /// they are. Returns false only for a null warrior.
    /// </summary>
    public bool SwitchWarrior(Warrior warrior)
    {
        if (warrior == null)
        {
            return false;
        }

        warrior.RestoreFromFarAway(warriorSpawnPoint.position, warriorSpawnPoint.rotation);

        if (FightMgr.Instance.activeWarrior != null)
        {
            FightMgr.Instance.activeWarrior.MoveFarAway();
            FightMgr.Instance.listSelfTeam[0].warriors[0] = warrior.warriorCard;
            FightMgr.Instance.listSelfTeam[0].warriors[1] = FightMgr.Instance.activeWarrior.warriorCard;
        }

        FightMgr.Instance.activeWarrior = warrior;
        KofJoystickEvent.OnWarriorLoaded(warrior);

        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }

        return true;
    }
    /// <summary>
    /// Same swap as SwitchWarrior(Warrior), but at the next spawn point, and control moves from the
    /// old active warrior to the new one.
    /// </summary>
    public bool SwitchNextWarrior(Warrior warrior)
    {
        if (warrior == null)
        {
            return false;
        }

        warrior.RestoreFromFarAway(warriorNextSpawnPoint.position, warriorNextSpawnPoint.rotation);

        if (FightMgr.Instance.activeWarrior != null)
        {
            FightMgr.Instance.activeWarrior.MoveFarAway();
            FightMgr.Instance.activeWarrior.isControlled = false;

            FightMgr.Instance.listSelfTeam[0].warriors[0] = warrior.warriorCard;
            FightMgr.Instance.listSelfTeam[0].warriors[1] = FightMgr.Instance.activeWarrior.warriorCard;
        }

        FightMgr.Instance.activeWarrior = warrior;
        FightMgr.Instance.activeWarrior.isControlled = true;
        KofJoystickEvent.OnWarriorLoaded(warrior);

        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }

        return true;
    }

    /// <summary>
    /// Loads a card next to the active warrior, at the same random half-circle offset as Spawn, and
    /// makes it active once loaded. Unlike the card-based SwitchNextWarrior it leaves isControlled
    /// untouched, and it uses the old warrior only when that warrior is non-null.
    /// </summary>
    public bool SwitchWarrior(WarriorCard warriorCard)
    {
        if (warriorCard == null || isWarriorSwitching)
        {
            return false;
        }

        float angle = UnityEngine.Random.Range(0, Mathf.PI);
        float r = 1f;
        Vector3 warriorStartPos = FightMgr.Instance.activeWarrior != null ? 
            FightMgr.Instance.activeWarrior.transform.position + new Vector3(Mathf.Cos(angle) * r, 0, Mathf.Sin(angle) * r) 
            : warriorSpawnPoint.position;
        Quaternion warriorStartRot = FightMgr.Instance.activeWarrior != null ? FightMgr.Instance.activeWarrior.transform.rotation :
            warriorSpawnPoint.rotation;

        isWarriorSwitching = true;

        WarriorLoader.LoadWarriorAsync(warriorCard, warriorStartPos, warriorStartRot, (warrior) =>
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard, 1f));

            if (FightMgr.Instance.activeWarrior != null)
            {
                FightMgr.Instance.activeWarrior.MoveFarAway();
                FightMgr.Instance.listSelfTeam[0].warriors[0] = warriorCard;
                FightMgr.Instance.listSelfTeam[0].warriors[1] = FightMgr.Instance.activeWarrior.warriorCard;
            }

            FightMgr.Instance.activeWarrior = warrior;
            KofJoystickEvent.OnWarriorLoaded(warrior);

            if (PveFightBottomPanel.instance != null)
            {
                PveFightBottomPanel.instance.OnActiveWarriorChange();
            }

            if (attendingWarriors.IndexOf(warriorCard) == 0)
            {
                KofJoystickEvent.SetVisible(false);
            }
            FightMgr.Instance.AddSelfWarrior(warrior);
            warrior.EnablePassiveSpells();
            warrior.friendlyHpBar = true;
            warrior.team = 0;

            isWarriorSwitching = false;
        });

        return true;
    }
    #endregion



    /// <summary>
    /// 等候Creature出现，直到任务的出现出现。
    /// </summary>
    public IEnumerator InitCreatures()
    {
        // Polls once per frame until a creature with an AutoObjective of priority 0 appears; if
        // several match in one scan, the last one is kept.
        while (firstCreature == null)
        {
            Creature[] creatures = FindObjectsOfType<Creature>();
            foreach (Creature creature in creatures)
            {
                if (creature.GetComponent<AutoObjective>() != null && creature.GetComponent<AutoObjective>().priority == 0)
                {
                    firstCreature = creature.gameObject.GetComponent<Creature>();
                }
            }

            yield return null;
        }
    }

    public IEnumerator LoadBoss()
    {
        if (bossLoader == null)
        {
            yield break;
        }

        // After the loader object is activated, the boss is recognised by an AutoObjective
        // priority equal to the loader's.
        int bossPriority = bossLoader.autoObjectivePri;
        bossLoader.gameObject.SetActive(true);
        while (boss == null)
        {
            Creature[] creatures = FindObjectsOfType<Creature>();
            foreach (Creature creature in creatures)
            {
                if (creature.GetComponent<AutoObjective>() != null && creature.GetComponent<AutoObjective>().priority == bossPriority)
                {
                    boss = creature.gameObject.GetComponent<Creature>();
                    // The boss found gets an agro radius of 5000.
                    creature.GetComponent<NormalCreatureAI>().agroRadius = 5000;
                }
            }

            yield return null;
        }
    }



}
