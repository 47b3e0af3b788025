using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The script of the world boss scene: it places the level's team at the spawner, the first hero
/// steered and every hero on its fight AI, and has the boss's loader spawn the boss. The fight
/// begins when the wait before it is over and ends when the boss falls, the whole team falls or
/// the level's time runs out; the level hears the result at once and again after a delay.
/// </summary>
public class LevelWorldBossScript : LevelScriptBase
{
    public static LevelWorldBossScript Instance { get; private set; }

    public Transform spawner;
    /// <summary>
    /// The boss's spawn point in the scene; it waits (createDelay below 0) for this script.
    /// </summary>
    public CreatureLoader bossLoader;
    public float finishDelay = 2f;

    /// <summary>
    /// The hero the player steers in the world boss scene.
    /// </summary>
    public Warrior ActiveWarrior { get; set; }

    public Creature boss { get; private set; }

    /// <summary>
    /// The world boss level this scene was loaded for.
    /// </summary>
    private LevelWorldBoss level;
    private float fightStartTime;
    private bool finished;

    void Awake()
    {
        Instance = this;
        level = LevelWorldBoss.current;
    }

    void Start()
    {
        // Nobody acts before the fight begins.
        FightMgr.pause = true;
        List<WarriorCard> team = level.GetTeam(Player.mainPlayer);
        FightMgr.Create(new List<FightPlayer> { new FightPlayer { warriors = team.ToArray() } }, null);
        for (int i = 0; i < team.Count; i++)
        {
            FightMgr.Instance.listSelfWarriorTeam.Add(null);
            int slot = i;
            WarriorCard card = team[i];
            WarriorLoader.LoadWarriorAsync(card, spawner.position, spawner.rotation, delegate(Warrior warrior)
            {
                warrior.BindCombatData(level.GetWarriorCombatData(card, 1f));
                warrior.team = 0;
                warrior.gameObject.AddComponent<LevelPveWarriorAI>();
                if (slot == 0)
                {
                    FightMgr.Instance.activeWarrior = ActiveWarrior = warrior;
                    warrior.isControlled = true;
                    warrior.gameObject.AddComponent<WorldBossWarriorController>().gameCamera = Camera.main;
                }
                FightMgr.Instance.listSelfWarriorTeam[slot] = warrior;
            });
        }
        bossLoader.CreateNow(delegate(Creature creature) { boss = creature; });
    }

    protected override void Update()
    {
        base.Update();
        List<Warrior> team = FightMgr.Instance.listSelfWarriorTeam;
        if (finished || boss == null || team.Contains(null))
        {
            return;
        }
        if (!level.isFighting)
        {
            // realFightLeftTime is -1 when there is no wait.
            if (level.realFightLeftTime <= 0)
            {
                level.isFighting = true;
                fightStartTime = Time.time;
                FightMgr.pause = false;
            }
            return;
        }
        bool isWinner = boss.isDead;
        if (isWinner || team.TrueForAll(w => w.isDead) || level.missionLeftTime == 0)
        {
            finished = true;
            FightMgr.pause = true;
            float combatTime = Time.time - fightStartTime;
            level.OnFinishCombat(isWinner, combatTime);
            this.ExecuteAfter(() => level.OnFinishCombatAfterDelay(isWinner, combatTime), finishDelay);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Back in the world boss scene after leaving the fight: the level the loader let go is the
    /// current one again, and the player waits to join again.
    /// </summary>
    public void ReEnter()
    {
        if (level != null)
        {
            LevelLoader.Instance.CreateLevel(level);
            level.isFighting = false;
        }
    }
}
