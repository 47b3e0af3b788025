/*
 * Tests traps, scene triggers and condition operators by building their GameObjects directly,
 * sending trigger contacts by hand and stepping frames through Host. Unit builds a combat unit
 * with a team and full health, Trap builds a trigger sphere carrying the component under test, and
 * Touch stands in for the engine's contact. Each test works at its own x offset (100, 200 and so
 * on), so objects left over from one test stay out of another's ranges. The checks read hp,
 * property modifiers, action logs, and `== null`, which under Unity's equality is true once an
 * object has been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Traps, scene triggers and condition operators: the host places the objects, sends the trigger contacts and steps frames.</summary>
public class TrapAndTriggerTests
{
    /// <summary>
    /// Unity delays Awake and OnEnable of components added to an inactive object until it is
    /// activated. Keeping the object inactive until the collider, NavMeshAgent and unit are all on
    /// it means the unit starts up with all three present.
    /// </summary>
    static T Unit<T>(string name, Vector3 pos, int team, float hp = 1000f) where T : GameUnit
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        obj.transform.position = pos;
        obj.AddComponent<SphereCollider>();
        obj.AddComponent<NavMeshAgent>();
        T unit = obj.AddComponent<T>();
        obj.SetActive(true);
        GameUnitCombatData data = GameUnitCombatData.GetDefault();
        // Both maxHp and hp take the given value, so every unit starts at full health. Tests that
        // need a wound lower hp afterwards, as with the hurt warrior at 500 of 1000.
        data.maxHp = data.hp = hp;
        unit.BindCombatData(data);
        unit.team = team;
        return unit;
    }

    /// <summary>
    /// The trap object has no unit or team, only a trigger sphere and the component, and its name
    /// is taken from the component's type.
    /// </summary>
    static T Trap<T>(Vector3 pos) where T : Component
    {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.transform.position = pos;
        obj.AddComponent<SphereCollider>().isTrigger = true;
        return obj.AddComponent<T>();
    }

    /// <summary>The engine's contact: sent only while the trap's collider is on.</summary>
    static void Touch(Component trap, GameUnit unit, bool enter = true)
    {
        // A trap with no collider always gets the message. One whose collider is disabled gets
        // nothing, which is how the buff pickup's one-second closed period and the spent scene
        // trigger are observed.
        if (trap.collider == null || trap.collider.enabled)
        {
            trap.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", unit.collider);
        }
    }

    /// <summary>
    /// The caster sits 20 units away on team 1, so only the team-0 warriors are targets. near is 1
    /// unit from the trap and is hit. far is 8 units away, outside the area, and is only hit when
    /// it is touched.
    /// </summary>
    [Fact]
    public void DamageTrapHitsEnemiesInRangeEachIntervalAfterItsDelayAndAnEnteringWarriorAtOnce()
    {
        Vector3 o = new Vector3(100, 0, 0);
        Creature caster = Unit<Creature>("caster", o + new Vector3(0, 0, 20), 1);
        NormalSpellBase spell = caster.gameObject.AddComponent<NormalSpellBase>();
        Warrior near = Unit<Warrior>("near", o + new Vector3(1, 0, 0), 0);
        Warrior far = Unit<Warrior>("far", o + new Vector3(8, 0, 0), 0);
        PeriodicAreaDamageTrap trap = Trap<PeriodicAreaDamageTrap>(o);
        trap.caster = caster;
        trap.casterSpell = spell;
        trap.enemychecktime = 0.5f;
        trap.beginCheckTime = 0.7f;
        trap.lifetime = 1.8f;

        Host.Frames(6);
        // No tick has come in the first six frames, because beginCheckTime delays the first check.
        Assert.Equal(1000f, near.hp);
        Host.Frames(30);
        // Ticks near 0.7, 1.0 and 1.5 s, of the caster's damage (10) each; then the lifetime is over.
        Assert.Equal(970f, near.hp);
        Assert.Equal(1000f, far.hp);
        Touch(trap, far);
        // Entering deals a single hit of the caster's damage at once: 1000 - 10 = 990. The
        // periodic ticks never reached far at 8 units.
        Assert.Equal(990f, far.hp);
    }

    [Fact]
    public void HealAndPoisonAreasGiveBasePlusAShareOfMaxHpEachTick()
    {
        Vector3 o = new Vector3(200, 0, 0);
        Warrior healer = Unit<Warrior>("healer", o, 0);
        Warrior hurt = Unit<Warrior>("hurt", o + new Vector3(1, 0, 0), 0, 1000f);
        hurt.hp = 500f;
        PeriodicAreaHealTrap heal = Trap<PeriodicAreaHealTrap>(o);
        heal.caster = healer;
        heal.checktimeIntervl = 1f;
        heal.lifetime = 1.5f;

        // The walker and the poison sit 30 and 31 units along z from the heal area. That keeps the
        // two areas apart, and the walker 1 unit from the poison's centre.
        Warrior walker = Unit<Warrior>("walker", o + new Vector3(0, 0, 30), 0, 2000f);
        PoisonAreaTrap poison = Trap<PoisonAreaTrap>(o + new Vector3(0, 0, 31));
        // As in the lifetime test, the poison trap's object is given a GameUnit component of its
        // own.
        poison.gameObject.AddComponent<GameUnit>();
        poison.baseAmount = 50f;
        poison.maxHpPerc = 0.05f;
        poison.enemychecktime = 1f;
        poison.lifetime = 1.5f;

        Host.Frames(20);
        // One tick each: 10 + 10% of 1000, and 50 + 5% of 2000.
        Assert.Equal(610f, hurt.hp);
        Assert.Equal(1850f, walker.hp);
        Touch(poison, walker);
        // Touching applies a full tick again at once: 1850 - (50 + 5% of 2000) = 1700.
        Assert.Equal(1700f, walker.hp);
    }

    [Fact]
    public void BuffPickupsOpenAfterASecondBuffTheToucherOrItsTeamAndGo()
    {
        Vector3 o = new Vector3(300, 0, 0);
        // a is given 2000 max hp and then set to 1000 hp. That leaves room for three heals of 200
        // without reaching the cap.
        new FightMgr();
        Warrior a = Unit<Warrior>("a", o, 0, 2000f);
        Warrior b = Unit<Warrior>("b", o + new Vector3(1, 0, 0), 0);
        Creature monster = Unit<Creature>("monster", o, 1);
        FightMgr.Instance.AddSelfWarrior(a);
        FightMgr.Instance.AddSelfWarrior(b);
        a.hp = 1000f;

        HpBuffTrap hpTrap = Trap<HpBuffTrap>(o);
        hpTrap.targetType = ModPropBuffTrap.TargetUnitType.Warrior;
        hpTrap.baseAmount = 100f;
        hpTrap.maxHpPerc = 0.05f;
        hpTrap.lifetime = 1.8f;
        hpTrap.healInterval = 0.5f;
        // The pickup's collider starts disabled and opens only after a second, so contacts before
        // then are ignored.
        Assert.False(hpTrap.collider.enabled);
        Host.Frames(11);
        Assert.True(hpTrap.collider.enabled);
        // targetType Warrior ignores the Creature. The pickup stays open and is still there for
        // the warrior's touch.
        Touch(hpTrap, monster);
        Assert.True(hpTrap.collider.enabled);
        Touch(hpTrap, a);
        Host.Frames(25);
        // Three heals of 100 + 5% of 2000.
        Assert.Equal(1600f, a.hp);
        // The pickup is destroyed once its lifetime is over.
        Assert.True(hpTrap == null);

        ModPropBuffTrap propTrap = Trap<ModPropBuffTrap>(o);
        // AllWarrior spreads the buff from the toucher to every warrior added through
        // AddSelfWarrior. That is why a is buffed when only b touches.
        propTrap.targetType = ModPropBuffTrap.TargetUnitType.AllWarrior;
        propTrap.modField = PropModField.Damage;
        propTrap.baseAmount = 5f;
        propTrap.maxPerc = 0.5f;
        propTrap.lifetime = 1f;
        Host.Frames(11);
        Touch(propTrap, b);
        // Both of the team: 10 + 5 + 50% of 10.
        Assert.Equal(20f, a.GetPropModValue(PropModField.Damage));
        Assert.Equal(20f, b.GetPropModValue(PropModField.Damage));
        Host.Frames(12);
        // After the 1-second lifetime both modifiers drop back to the base damage of 10 and the
        // pickup is gone.
        Assert.Equal(10f, a.GetPropModValue(PropModField.Damage));
        Assert.Equal(10f, b.GetPropModValue(PropModField.Damage));
        Assert.True(propTrap == null);
    }

    /// <summary>
    /// Collects each parameter passed to OpenGate, the method that MessageFuncTrigger calls by
    /// name, so the test can count deliveries.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void OpenGate(string param) { got.Add(param); }
    }

    [Fact]
    public void SafeZoneMoveToPointAndMessageTriggersAnswerTheActiveWarrior()
    {
        Host.Launched();
        Vector3 o = new Vector3(400, 0, 0);
        new FightMgr();
        Warrior hero = Unit<Warrior>("hero", o, 0);
        Warrior other = Unit<Warrior>("other", o, 0);
        FightMgr.Instance.AddSelfWarrior(hero);
        // The second delegate makes hero the active warrior for the panel. The safe zone, the
        // MoveToPoint glide and the message trigger all answer only that unit.
        PveFightBottomPanel.Show(() => true, () => hero, null, () => false, false, false);
        Assert.True(EngineLoop.RunUntil(() => PveFightBottomPanel.instance != null, 5f));
        PveFightBottomPanel bottom = PveFightBottomPanel.instance;
        SafeZoneTrap zone = Trap<SafeZoneTrap>(o);
        Touch(zone, hero);
        Assert.False(bottom.isSkillEnabled);
        // Another unit leaving the zone does not re-enable skills. Only the active warrior's exit
        // turns them back on.
        Touch(zone, other, false);
        Assert.False(bottom.isSkillEnabled);
        Touch(zone, hero, false);
        Assert.True(bottom.isSkillEnabled);
        UIUtility.HidePanel("PveFightBottomPanel");

        GameObject cam = new GameObject("camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<LookTargetCamera>();
        Transform point = new GameObject("point").transform;
        point.position = o + new Vector3(4, 0, 0);
        MoveToPoint glide = Trap<MoveToPoint>(o);
        glide.target = point;
        glide.speed = 10f;
        MoveToPointNew glideAny = Trap<MoveToPointNew>(o);
        glideAny.target = point;
        glideAny.speed = 10f;
        Host.Frames(1);
        // MoveToPoint ignores the non-active unit, so other stays at o.
        Touch(glide, other);
        Touch(glide, hero);
        Host.Frames(10);
        // The glide ends on its last frame short of the point: within one frame's move.
        Assert.InRange(Vector3.Distance(point.position, hero.transform.position), 0f, 1f);
        Assert.Equal(o, other.transform.position);
        Assert.False(FightMgr.pause);
        hero.transform.position = o;
        // A second touch after resetting the hero does not move it again, so this glide works only
        // once.
        Touch(glide, hero);
        Host.Frames(10);
        Assert.Equal(o, hero.transform.position);
        // MoveToPointNew takes any unit and runs on every touch. Two rounds each carry other to
        // within one unit of the point.
        for (int i = 0; i < 2; i++)
        {
            other.transform.position = o;
            Touch(glideAny, other);
            Host.Frames(10);
            Assert.InRange(Vector3.Distance(point.position, other.transform.position), 0f, 1f);
        }
        Object.Destroy(cam);

        Receiver gate = new GameObject("gate").AddComponent<Receiver>();
        MessageFuncTrigger message = Trap<MessageFuncTrigger>(o);
        message.target = gate.gameObject;
        message.messageFunc = "OpenGate";
        message.messageParam = "north";
        Touch(message, other);
        // The message goes out once, for the hero only. The other unit's touch and the hero's
        // second touch add nothing, so the list holds a single "north".
        Touch(message, hero);
        Touch(message, hero);
        Assert.Equal(new[] { "north" }, gate.got);
    }

    [Fact]
    public void WingTowerTrapsActForTheirTowerDummy()
    {
        Vector3 o = new Vector3(500, 0, 0);
        // The dummy is on team 0 at 20 units. The traps act for it, so the team-1 creature is the
        // target and the team-0 friend is spared.
        WingTowerTrapDummy tower = Unit<WingTowerTrapDummy>("tower", o + new Vector3(0, 0, 20), 0);
        Creature enemy = Unit<Creature>("enemy", o + new Vector3(1, 0, 0), 1);
        Warrior friend = Unit<Warrior>("friend", o, 0);
        List<GameUnit> attackers = new List<GameUnit>();
        // Recording each attacker shows whose name the trap damage is dealt in.
        enemy.onGetDamage += p => attackers.Add(p.attacker);

        WingTowerPerodicTrap periodic = new GameObject("periodic").AddComponent<WingTowerPerodicTrap>();
        periodic.transform.position = o;
        periodic.interval = 0.5f;
        periodic.spellEffects = new[] { periodic.gameObject.AddComponent<SpellEffectBase>() };
        periodic.spellEffects[0].baseAmount = 100f;
        periodic.trapDummy = tower;
        WingTowerAuraTrap aura = new GameObject("aura").AddComponent<WingTowerAuraTrap>();
        aura.transform.position = o;
        aura.modField = PropModField.Armor;
        aura.modValue = -5f;
        aura.trapDummy = tower;
        Host.Frames(7);
        // One effect of 100 from the periodic trap: 1000 - 100 = 900. The armor aura of -5 lands
        // on the enemy only.
        Assert.Equal(900f, enemy.hp);
        Assert.Equal(1000f, friend.hp);
        Assert.Equal(-5f, enemy.GetPropModValue(PropModField.Armor));
        Assert.Equal(0f, friend.GetPropModValue(PropModField.Armor));
        Object.Destroy(periodic.gameObject);
        // With the enemy moved 10 units away, one frame is enough for the aura to take its armor
        // modifier off.
        enemy.transform.position = o + new Vector3(10, 0, 0);
        Host.Frames(1);
        Assert.Equal(0f, enemy.GetPropModValue(PropModField.Armor));

        WingTowerTriggerTrap trigger = Trap<WingTowerTriggerTrap>(enemy.transform.position);
        trigger.spellEffects = new[] { trigger.gameObject.AddComponent<SpellEffectBase>() };
        trigger.spellEffects[0].baseAmount = 50f;
        trigger.trapDummy = tower;
        Host.Frames(1);
        // The friend's touch does nothing. The enemy's touch applies the 50-point effect once: 900
        // - 50 = 850.
        Touch(trigger, friend);
        Touch(trigger, enemy);
        Host.Frames(1);
        Assert.Equal(850f, enemy.hp);
        // Both hits, periodic and triggered, name the tower dummy as the attacker, and the trigger
        // trap is destroyed after firing.
        Assert.Equal(new GameUnit[] { tower, tower }, attackers);
        Assert.True(trigger == null);
    }

    [Fact]
    public void WingTowerTrapsWithoutADummyWarnInTheirOwnNameAndGo()
    {
        List<string> log = new List<string>();
        Application.LogCallback record = (text, stack, type) => log.Add(text);
        // The handler is removed before the asserts, so later log lines stay out of the list.
        Application.logMessageReceived += record;
        WingTowerAuraTrap aura = new GameObject("aura").AddComponent<WingTowerAuraTrap>();
        WingTowerPerodicTrap periodic = new GameObject("periodic").AddComponent<WingTowerPerodicTrap>();
        Host.Frames(1);
        Application.logMessageReceived -= record;
        Assert.Contains("WingTowerAuraTrap does not assigned an owner.", log);
        Assert.Contains("WingTowerPerodicTrap does not assigned an owner.", log);
        // Each trap logs a warning with its own type name and is destroyed within one frame.
        Assert.True(aura == null && periodic == null);
    }

    /// <summary>
    /// A scene action that logs its name and stays busy for busyFrames Update calls. With 3 it is
    /// busy from DoAction until the third Update counts left from 3 to 0. With 0 it is never busy.
    /// </summary>
    class StepAction : SceneActionBase
    {
        public List<string> log;
        public int busyFrames;
        int left;
        public override void DoAction() { log.Add(name); left = busyFrames; isBusy = left > 0; }
        void Update() { if (isBusy && --left <= 0) isBusy = false; }
    }

    static StepAction Step(List<string> log, string name, int busyFrames = 0)
    {
        StepAction action = new GameObject(name).AddComponent<StepAction>();
        action.log = log;
        action.busyFrames = busyFrames;
        return action;
    }

    [Fact]
    public void SceneTriggersRunTheirActionsInTurnAndGroupedOnesWaitForEachOther()
    {
        Vector3 o = new Vector3(600, 0, 0);
        List<string> log = new List<string>();
        TriggerOnLevelStart onStart = new GameObject("onStart").AddComponent<TriggerOnLevelStart>();
        onStart.levelType = LevelTypes.Stage;
        onStart.actions.Add(Step(log, "intro", 3));
        onStart.actions.Add(Step(log, "talk"));
        Host.Frames(1);
        onStart.OnLevelStart();
        // The intro is still busy, so the talk has not started, and GameMode.isActionMove is true
        // while the actions run.
        Host.Frames(2);
        Assert.Equal(new[] { "intro" }, log);
        Assert.True(GameMode.isActionMove);
        Host.Frames(4);
        Assert.Equal(new[] { "intro", "talk" }, log);
        Assert.False(GameMode.isActionMove);

        new FightMgr();
        Warrior hero = Unit<Warrior>("hero", o, 0);
        FightMgr.Instance.AddSelfWarrior(hero);
        Trigger3 enter = Trap<Trigger3>(o);
        TriggerOnLevelStart waiting = enter.gameObject.AddComponent<TriggerOnLevelStart>();
        foreach (SceneTriggerBase trigger in new SceneTriggerBase[] { enter, waiting })
        {
            trigger.levelType = LevelTypes.Stage;
            // With waitOtherTrigger on both, the started trigger holds its action until the
            // contact trigger also fires. Then door runs, followed by boss.
            trigger.waitOtherTrigger = true;
        }
        enter.actions.Add(Step(log, "door"));
        waiting.actions.Add(Step(log, "boss"));
        Host.Frames(1);
        waiting.OnLevelStart();
        Host.Frames(2);
        // Only intro and talk are logged, so boss is still waiting on the enter trigger.
        Assert.Equal(2, log.Count);
        Touch(enter, hero);
        Host.Frames(2);
        Assert.Equal(new[] { "intro", "talk", "door", "boss" }, log);
        // After firing, the enter trigger's collider is disabled, so later contacts are ignored.
        Assert.False(enter.collider.enabled);

        TriggerFromAction again = new GameObject("again").AddComponent<TriggerFromAction>();
        again.actions.Add(Step(log, "wave", 2));
        Host.Frames(1);
        // TriggerFromAction can be started again after it finishes. Each start runs wave once,
        // about two busy frames, and isTriggerFinished is false from the start until the action is
        // done.
        for (int i = 0; i < 2; i++)
        {
            again.StartTrigger();
            Assert.False(again.isTriggerFinished);
            Host.Frames(4);
            Assert.True(again.isTriggerFinished);
        }
        Assert.Equal(2, log.FindAll(a => a == "wave").Count);
    }

    [Fact]
    public void AOneTimeTriggerStartsInAWorldStageNotWonYetAndStaysOffOnceItIsWon()
    {
        int pid = CityTests.EnterCity().pid;
        // Out of any stage, no stage being played is won.
        Assert.Equal(false, LuaSystem.Instance().RunScript("return IsThisStageOpen()")[0]);
        // The server's record has stage 1002 won, and the main player is asked for again; world stage 2001 is not won yet.
        string won = "\"1002\": {\"entry\": 1002, \"score\": 3, \"isPassed\": true}";
        // The server record is set to hold only stage 1002 as won, before the main player is
        // requested again.
        Host.Server.Game.Players[pid]["stages"] = LitJson.JsonMapper.ToObject("{" + won + "}");
        PlayerUtility.RequestMainPlayer();
        Assert.True(EngineLoop.RunUntil(() => Player.mainPlayer != null, 10f));
        LuaSystem.Instance().RunScript("LuaHelp.EnterWorldStage(2001, 0, '')");
        // Entering world stage 2001 loads the scene with entry 200002. The wait also covers the
        // end of loading.
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 200002 && !Scene.isLoading, 10f));
        List<string> log = new List<string>();
        foreach (string name in new[] { "first", "won" })
        {
            Trigger1 once = new GameObject(name).AddComponent<Trigger1>();
            once.levelType = LevelTypes.Stage;
            // With isPassNoTrigger, a trigger created while the stage is not yet won runs its
            // action. One created after the record shows the stage won does not, so only "first"
            // is logged.
            once.isPassNoTrigger = true;
            once.actions.Add(Step(log, name));
            Host.Frames(2);
            // The server's record has the world stage won too, and the main player is asked for again.
            Host.Server.Game.Players[pid]["stages"] = LitJson.JsonMapper.ToObject("{" + won + ", \"2001\": {\"entry\": 2001, \"score\": 3, \"isPassed\": true}}");
            PlayerUtility.RequestMainPlayer();
            Assert.True(EngineLoop.RunUntil(() => Player.mainPlayer != null, 10f));
        }
        Assert.Equal(new[] { "first" }, log);
        // Leaving the level and waiting for the city returns the game to where EnterCity put it.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
    }

    [Fact]
    public void SceneTriggersFireOnKillsHpFractionAndPlayerLevel()
    {
        Vector3 o = new Vector3(700, 0, 0);
        List<string> log = new List<string>();
        new FightMgr();
        Warrior hero = Unit<Warrior>("hero", o, 0);
        FightMgr.Instance.AddSelfWarrior(hero);
        Creature boss = Unit<Creature>("boss", o + new Vector3(50, 0, 0), 1);
        Creature[] guards = { Unit<Creature>("guard1", o + new Vector3(50, 0, 0), 1), Unit<Creature>("guard2", o + new Vector3(50, 0, 0), 1) };
        foreach (Creature guard in guards) guard.creatureEntry = 7;

        GameObject killsObject = new GameObject("kills");
        // The trigger is built inactive, so both kill lists are set before its startup reads them.
        killsObject.SetActive(false);
        Trigger2 kills = killsObject.AddComponent<Trigger2>();
        kills.levelType = LevelTypes.Stage;
        kills.KillTargetListByRef = new GameUnit[] { boss };
        // Firing needs the boss, given by reference, plus two creatures with entry 7. After the
        // boss and one guard are killed, the condition is still short.
        kills.KillTargetList = new[] { new ObjectiveKillMonsterByIdParam { monsterId = 7, count = 2 } };
        kills.actions.Add(Step(log, "killed"));
        killsObject.SetActive(true);
        Trigger4 hurt = new GameObject("hurt").AddComponent<Trigger4>();
        hurt.levelType = LevelTypes.Stage;
        hurt.targetType = Trigger4.TargetUnitType.ActiveWarrior;
        hurt.lessPercent = 0.3f;
        hurt.actions.Add(Step(log, "hurt"));
        // The main player is swapped for one at level 5 and restored before the final assert, so a
        // failing check cannot leave the swap in place.
        Player oldPlayer = Player.mainPlayer;
        Player.mainPlayer = new Player();
        Player.mainPlayer.level = 5;
        Trigger5 levelUp = new GameObject("levelUp").AddComponent<Trigger5>();
        levelUp.levelType = LevelTypes.Stage;
        levelUp.level = 6;
        levelUp.actions.Add(Step(log, "level"));
        Host.Frames(2);

        boss.GetDamageReal(hero, 5000f);
        guards[0].GetDamageReal(hero, 5000f);
        // Hero hp goes from 1000 to 400, which is 40% and not below the 30% threshold. The later
        // 150-point hit takes it to 250, or 25%, and fires the trigger.
        hero.GetDamageReal(boss, 600f);
        Player.mainPlayer.level = 6;
        Host.Frames(2);
        Assert.Equal(new[] { "level" }, log);
        guards[1].GetDamageReal(hero, 5000f);
        hero.GetDamageReal(boss, 150f);
        Host.Frames(2);
        Player.mainPlayer = oldPlayer;
        // The level trigger fires first, when level 6 is reached. The kill trigger fires on the
        // second guard, then the hp trigger.
        Assert.Equal(new[] { "level", "killed", "hurt" }, log);
    }

    [Fact]
    public void ConditionOperatorsCompareNumbersByValueAndTextInOrder()
    {
        // Values that parse as numbers compare by value, so "5" equals "5.0" and 10 is not less
        // than 9. Either a string or a ConditionValue works as the right side.
        Assert.True(new EqualConditionOperator(new ConditionValue("5"), "5.0").Check());
        Assert.True(new LargeConditionOperator(new ConditionValue("10"), "9").Check());
        Assert.False(new LessConditionOperator(new ConditionValue("10"), new ConditionValue("9")).Check());
        // Non-numeric text compares in order and with case, so "apple" is less than "banana" but
        // not equal to "Apple".
        Assert.True(new LessConditionOperator(new ConditionValue("apple"), "banana").Check());
        Assert.False(new EqualConditionOperator(new ConditionValue("apple"), "Apple").Check());
    }

    [Fact]
    public void ATrapOfLifetimeZeroTicksOnAndAHealFormulaReadsTheCastersSpell()
    {
        Vector3 o = new Vector3(800, 0, 0);
        Warrior walker = Unit<Warrior>("walker", o, 0, 2000f);
        PoisonAreaTrap poison = Trap<PoisonAreaTrap>(o);
        poison.gameObject.AddComponent<GameUnit>();
        poison.baseAmount = 10f;
        poison.enemychecktime = 1f;
        // A lifetime of 0 does not end the trap. 1900 is ten ticks of 10 from 2000.
        poison.lifetime = 0f;

        Warrior healer = Unit<Warrior>("healer", o + new Vector3(0, 0, 30), 0);
        NormalSpellBase spell = healer.gameObject.AddComponent<NormalSpellBase>();
        Warrior hurt = Unit<Warrior>("hurt", o + new Vector3(1, 0, 30), 0);
        hurt.hp = 100f;
        PeriodicAreaHealTrap heal = Trap<PeriodicAreaHealTrap>(o + new Vector3(0, 0, 30));
        heal.caster = healer;
        heal.casterSpell = spell;
        // The formula is read with damage taken from the caster's spell. With HealHpPrec at 0
        // there is no max-hp share, so each tick heals 10 * 2 + 5 = 25.
        heal.HealBaseAmount.formula = "damage*2+(5)";
        heal.HealHpPrec = 0f;
        heal.checktimeIntervl = 1f;
        heal.lifetime = 4.5f;

        Host.Frames(106);
        Assert.Equal(1900f, walker.hp);
        // The caster's damage is 10: 10 * 2 + 5 a tick, four ticks.
        Assert.Equal(200f, hurt.hp);
    }
}

