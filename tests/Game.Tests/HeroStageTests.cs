using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The hero stages' fight: units, damage and death, shields, auto objectives, machine units, the gold boss.</summary>
public class HeroStageTests
{
    static T Unit<T>(string name, Vector3 pos, int team, float hp = 100f) where T : GameUnit
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        obj.transform.position = pos;
        obj.AddComponent<NavMeshAgent>();
        T unit = obj.AddComponent<T>();
        obj.SetActive(true);
        GameUnitCombatData data = GameUnitCombatData.GetDefault();
        data.maxHp = data.hp = hp;
        data.damage = 30f;
        unit.BindCombatData(data);
        unit.team = team;
        return unit;
    }

    class DeathWatch : MonoBehaviour
    {
        public int deaths;
        void OnDead() { deaths++; }
    }

    [Fact]
    public void ImmuneShieldZeroesHitsForItsCountThenDamageAndDeathGoThrough()
    {
        EngineLoop.Reset();
        Host.LoadDataSets();
        Creature attacker = Unit<Creature>("attacker", Vector3.zero, 1);
        Warrior hero = Unit<Warrior>("hero", new Vector3(1, 0, 0), 0, 50f);
        DeathWatch watch = hero.gameObject.AddComponent<DeathWatch>();
        ImmuneToDamageShieldBuff shield = hero.gameObject.AddComponent<ImmuneToDamageShieldBuff>();
        shield.effected = hero;
        shield.source = hero;
        shield.Init(10f, 2);
        Host.Frames(1);

        attacker.DamageTarget(hero, 20f);
        attacker.DamageTarget(hero, 20f);
        Assert.Equal(50f, hero.hp);
        Host.Frames(2);
        // The second hit used the last charge: the shield is gone and hits land.
        Assert.True(shield == null);
        attacker.DamageTarget(hero, 20f);
        Assert.Equal(30f, hero.hp);
        attacker.DamageTarget(hero, 40f);
        Assert.True(hero.isDead);
        Assert.Equal(1, watch.deaths);
        // The dead take nothing and die once.
        attacker.DamageTarget(hero, 40f);
        Assert.Equal(1, watch.deaths);
    }

    [Fact]
    public void AutoObjectivesGoByPriorityThenNearestAndDropCompletedOnes()
    {
        EngineLoop.Reset();
        Host.LoadDataSets();
        FightMgr mgr = new FightMgr();
        Warrior hero = Unit<Warrior>("hero", Vector3.zero, 0);
        mgr.AddSelfWarrior(hero);
        AutoObjectiveManager objectives = new AutoObjectiveManager();
        AutoObjective Make(int pri, float x)
        {
            AutoObjective o = new GameObject("o").AddComponent<AutoObjective>();
            o.transform.position = new Vector3(x, 0, 0);
            o.priority = pri;
            return o;
        }
        AutoObjective farFirst = Make(0, 9f), nearFirst = Make(0, 3f), later = Make(1, 1f);
        objectives.Add(new[] { later, farFirst, nearFirst });
        Assert.Same(nearFirst, objectives.GetNext());
        nearFirst.SetComplete();
        Assert.Same(farFirst, objectives.GetNext());
        farFirst.SetComplete();
        Assert.Same(later, objectives.GetNext());
    }

    [Fact]
    public void RollerRollsToItsPointAndCastsOnTheEnemyItMeets()
    {
        EngineLoop.Reset();
        Host.LoadDataSets();
        FightMgr.pause = false;
        Warrior hero = Unit<Warrior>("hero", new Vector3(5, 0, 0), 0);
        GameObject obj = new GameObject("roller");
        obj.SetActive(false);
        obj.AddComponent<NavMeshAgent>();
        NormalSpellBase stomp = obj.AddComponent<NormalSpellBase>();
        stomp.radius = 2f;
        stomp.dmgRatio = 1f;
        MachineOperatedUnitRoller roller = obj.AddComponent<MachineOperatedUnitRoller>();
        roller.SpellCastOnApper = stomp;
        roller.targetPoint = new GameObject("end").transform;
        roller.targetPoint.position = new Vector3(10, 0, 0);
        obj.SetActive(true);

        Host.Frames(40);
        // It met the hero on its way (team 2 against 0) and the stomp hit him once, with the
        // default stats of a unit without a combat prop row.
        Assert.Equal(100f - GameUnitCombatData.GetDefault().damage, hero.hp);
        Assert.True(roller.transform.position.x < 10f);
    }

    [Fact]
    public void GoldBossWalksItsRouteAndEscapingSummarizesTheLevel()
    {
        EngineLoop.Reset();
        Host.LoadDataSets();
        LevelPvE level = new LevelPvE(1, 0, null);
        LevelLoader.Instance.CreateLevel(level);
        level.IsStart = true;
        Creature boss = Unit<Creature>("boss", Vector3.zero, 1);
        LevelGoldStageBossWaypoint first = new GameObject("wp1").AddComponent<LevelGoldStageBossWaypoint>();
        LevelGoldStageBossWaypoint last = new GameObject("wp2").AddComponent<LevelGoldStageBossWaypoint>();
        first.transform.position = new Vector3(3, 0, 0);
        last.transform.position = new Vector3(6, 0, 0);
        first.nextWaypoint = last;
        first.activateGoOnReach = new GameObject[0];
        last.activateGoOnReach = new GameObject[0];
        LevelGoldStageBossAI ai = boss.gameObject.AddComponent<LevelGoldStageBossAI>();
        ai.waypoint = first;

        Host.Frames(30);
        Assert.True(boss.CheckPosition(first.transform.position));
        Assert.True(level.IsStart);
        Host.Frames(60);
        // At the route's end the boss escapes: hidden, and the level is summarized.
        Assert.False(boss.gameObject.activeSelf);
        Assert.False(level.IsStart);
        LevelLoader.Instance.CreateLevel(null);
    }
}
