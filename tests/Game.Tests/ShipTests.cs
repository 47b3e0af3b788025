/*
 * Drives the ship combat code end to end through a launched game host. Helpers build ship cards,
 * load warships and creature ships through their loaders, attach state-machine AIs and place
 * marker transforms. Each test then steps the loop with Host.Frames or EngineLoop.RunUntil until a
 * condition holds or its time limit passes. Battle results are read from the Lua state through a
 * `return` expression. Most tests start from Sea or SeaPvE, so a launched game or a signed-in sea
 * scene exists before any ship is loaded, and some tests destroy the cameras and other objects
 * they made before returning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ship battles: loading, ship units, the ship AIs, the sea stages, the world ship and the relic dig.</summary>
public class ShipTests
{
    /// <summary>
    /// Builds a level 5 ship card whose captain card points back at it, so code holding either card
    /// can reach the other.
    /// </summary>
    static ShipCard Card(int shipEntry, int pid, int captain = 101)
    {
        ShipCard card = new ShipCard { entry = shipEntry, pid = pid, level = 5 };
        card.captainCard = new CaptainCard { entry = captain, shipCard = card };
        return card;
    }

    /// <summary>
    /// Loads a warship from a fresh card and waits up to 10 s of loop time for the load callback,
    /// which is the only way the ship is handed back; the test fails if it never fires. The ship is
    /// put on team 0, and one frame is run before it is returned.
    /// </summary>
    static ShipWarrior Warship(int shipEntry, int pid, Vector3 at, int captain = 101)
    {
        ShipWarrior ship = null;
        ShipLoader.LoadShipWarriorAsyn(Card(shipEntry, pid, captain), at, Quaternion.identity, s => ship = s);
        Assert.True(EngineLoop.RunUntil(() => ship != null, 10f));
        ship.team = 0;
        Host.Frames(1);
        return ship;
    }

    /// <summary>A creature ship spawned by a ShipCreatureLoader placed at at, facing -z.</summary>
    static ShipCreature Pirate(int entry, Vector3 at, Transform dest = null)
    {
        // Snapshot of the creature ships already present, so the wait below picks out the one this
        // loader spawns even when other pirates exist.
        ShipCreature[] before = Object.FindObjectsOfType<ShipCreature>();
        GameObject spawn = new GameObject("spawn");
        spawn.transform.position = at;
        spawn.transform.rotation = Quaternion.LookRotation(Vector3.back);
        ShipCreatureLoader loader = spawn.AddComponent<ShipCreatureLoader>();
        loader.shipEntry = entry;
        loader.desTransform = dest;
        ShipCreature ship = null;
        // The assignment inside the predicate captures the newcomer on the frame it appears;
        // FirstOrDefault yields null until then, which keeps the wait going.
        Assert.True(EngineLoop.RunUntil(() => (ship = Object.FindObjectsOfType<ShipCreature>().FirstOrDefault(c => !before.Contains(c))) != null, 10f));
        Host.Frames(1);
        return ship;
    }

    /// <summary>A launched game, with no ship loaded yet.</summary>
    static void Sea()
    {
        // Fails the test at once if the launch reports false.
        Assert.True(Host.Launch());
    }

    /// <summary>A player of the server signed in, gone from the city to the sea scene.</summary>
    static void SeaPvE(string account)
    {
        LoginTests.InCityAs(account);
        Scene.LoadScene(900003);
        // Both conditions are checked, so the test goes on only once this scene is current and no
        // load is still in progress.
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 900003 && !Scene.isLoading, 10f));
    }

    [Fact]
    public void AWarshipLoadsFromItsCardAndAMissingTemplateFails()
    {
        Sea();
        // Placed at x = 5 so the position check below shows that the loader honours the given
        // point.
        ShipWarrior ship = Warship(11, 7, new Vector3(5, 0, 0));

        Assert.Equal(new Vector3(5, 0, 0), ship.transform.position);
        Assert.NotNull(ship.transform.Find("Avatar/ShipModel(Clone)"));
        Captain captain = ship.GetComponentInChildren<Captain>();
        // Captain and ship are linked both ways: captain.ship and ship.captain must be the same
        // pair.
        Assert.Same(ship, captain.ship);
        Assert.Same(captain, ship.captain);
        // 101 is the default captain entry that Card gives.
        Assert.Equal(101, captain.captainId);
        Assert.Single(ship.GetComponents<Ship>());
        Assert.Equal(ShipType.Melee, ship.shipType);
        Assert.Equal(8f, ship.maxSpeed);
        Assert.Equal(7, ship.pid);
        Assert.Equal(5, ship.Level);
        Assert.Same(ship, ship.GetComponent<ShipBasicSpellRule>().caster);
        Assert.Single(ship.normalSpells);

        bool called = false;
        ShipWarrior failed = ship;
        // Ship 13 has no usable template: the callback runs synchronously with null, so `called`
        // is already true when the call returns, and `failed`, seeded with a real ship, has been
        // overwritten.
        ShipLoader.LoadShipWarriorAsyn(Card(13, 8), Vector3.zero, Quaternion.identity, s => { called = true; failed = s; });
        Assert.True(called);
        Assert.Null(failed);

        // A creature whose ship has no row loads nothing.
        called = false;
        ShipLoader.LoadShipCreatureAsyn(13, Vector3.zero, Quaternion.identity, s => called = true);
        Assert.False(called);

        // A second loader that wakes goes, and the first stays the one in use.
        new GameObject("loader").AddComponent<ShipLoader>();
        // Loading through the fresh loader still works, and afterwards only one ShipLoader is left
        // in the scene.
        Warship(12, 9, Vector3.zero);
        Assert.Single(Object.FindObjectsOfType<ShipLoader>());
    }

    [Fact]
    public void AShipSailsAtItsSpeedTakesHitsAndSinksAfterDeath()
    {
        Sea();
        // No warship has loaded: the pirate's own load makes the ship loader.
        ShipCreature pirate = Pirate(11, new Vector3(0, 0, 100));
        // Creature ships get a negative pid at or below -101, and the same number serves as their
        // creature ID.
        Assert.True(pirate.pid <= -101);
        Assert.Equal(pirate.pid, pirate.creatureID);
        Assert.Equal((int)CombatUnitTeams.Creature, pirate.team);
        Assert.Equal(1000f, pirate.maxHp);
        Assert.Equal(50f, pirate.combatData.damage);
        Assert.Single(pirate.normalSpells);
        Assert.True(EngineLoop.RunUntil(() => pirate.GetComponentInChildren<MaterialAutoDestroy>() != null, 5f));
        // The hull renders with the MaterialAutoDestroy's own material instance, while the wake
        // keeps a different material.
        Material own = pirate.GetComponentInChildren<MaterialAutoDestroy>().material;
        Assert.Same(own, pirate.transform.Find("Avatar/ShipModel(Clone)/Hull").GetComponent<SkinnedMeshRenderer>().material);
        Assert.NotSame(own, pirate.transform.Find("Avatar/ShipModel(Clone)/Wake").GetComponent<MeshRenderer>().material);

        // Runs toward z = 60; after 10 frames the test expects z to be about 92, so 8 units are
        // covered.
        pirate.RunTo(new Vector3(0, 0, 60), 0.1f, true);
        Host.Frames(10);
        // Precision 0 compares the values rounded to whole numbers.
        Assert.Equal(92f, pirate.transform.position.z, 0);

        // 1000 hp minus 300 leaves 700 and puts the animator in Hurt; a null attacker is accepted.
        pirate.GetDamageReal(null, 300f);
        Assert.Equal(700f, pirate.hp);
        Assert.Equal("Hurt", pirate.animator.currentState);

        // The further 700 takes hp to 0, which marks the ship dead.
        pirate.GetDamageReal(null, 700f);
        Assert.True(pirate.isDead);
        // After death the ship stays active for at least 30 frames, is deactivated by frame 80,
        // and has sunk to between -24 and -30 in y by then.
        Host.Frames(30);
        Assert.True(pirate.gameObject.activeSelf);
        Host.Frames(50);
        Assert.False(pirate.gameObject.activeSelf);
        Assert.InRange(pirate.transform.position.y, -30f, -24f);
    }

    /// <summary>
    /// Attaches an AI of type T and links it both ways, as the AI's gameunit and as the ship's ai,
    /// so the AI drives this ship and code that reaches ship.ai finds it.
    /// </summary>
    static T Ai<T>(Ship ship) where T : StateMachineShipAI
    {
        T ai = ship.gameObject.AddComponent<T>();
        ai.gameunit = ship;
        ship.ai = ai;
        return ai;
    }

    [Fact]
    public void AMeleeShipClosesAtFullSpeedThenHandsTheFightToAMeleeGroup()
    {
        Sea();
        ShipCreature pirate = Pirate(12, new Vector3(0, 0, 80));
        // The pirate's AI is switched off so it stays put as a fixed target.
        pirate.ai.isEnableAI = false;
        ShipWarrior ship = Warship(11, 1, Vector3.zero);
        // The bound combat data replaces the card's stats: 5000 hp and 300 damage, enough for the
        // ship to win the group fight below.
        ship.BindCombatData(new GameUnitCombatData { hp = 5000, maxHp = 5000, damage = 300 });
        // The ship starts facing +x, 90 degrees off the pirate, so after 20 frames an angle under
        // 80 shows it has turned toward +z.
        ship.transform.rotation = Quaternion.LookRotation(Vector3.right);
        MeleeShipStateAI ai = Ai<MeleeShipStateAI>(ship);
        Host.Frames(20);

        // Out of the green ring: full speed, turning toward the pirate.
        Assert.Equal(8f, ship.MoveSpeed);
        Assert.True(Vector3.Angle(ship.transform.forward, Vector3.forward) < 80f);
        // No fight group exists yet while the ships are still far apart.
        Assert.Null(Object.FindObjectOfType<SimpleMeleeFightGroup>());

        // A stay the melee AI has no state for, then back to the state before it: the ship closes on.
        ai.CallStay(pirate);
        ai.SwitchLastState();
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<SimpleMeleeFightGroup>() != null, 10f));
        SimpleMeleeFightGroup group = Object.FindObjectOfType<SimpleMeleeFightGroup>();
        Assert.Same(ship, group.source);
        Assert.Same(pirate, group.dest);
        // While the group fights, both ships' AIs are off.
        Assert.False(ai.isEnableAI);
        Assert.False(pirate.ai.isEnableAI);
        // The group forms with the two ships between 15 and 30 units apart.
        Assert.InRange((pirate.transform.position - ship.transform.position).magnitude, 15f, 30f);

        // The group fights it out; the winner's AI comes back on.
        Assert.True(EngineLoop.RunUntil(() => pirate.isDead, 30f));
        // Two frames after the pirate dies, the winner's AI is back on and the group is gone.
        Host.Frames(2);
        Assert.True(ai.isEnableAI);
        Assert.Null(Object.FindObjectOfType<SimpleMeleeFightGroup>());
    }

    [Fact]
    public void InsideTheBlueRingAShipEasesToItsBlueSpeedCirclesAndFires()
    {
        Sea();
        // The pirate starts only 10 units ahead, inside the blue ring from the first frame.
        ShipCreature pirate = Pirate(12, new Vector3(0, 0, 10));
        pirate.ai.isEnableAI = false;
        ShipWarrior ship = Warship(11, 1, Vector3.zero);
        ship.BindCombatData(new GameUnitCombatData { hp = 1000, maxHp = 1000, damage = 120 });
        Ai<MeleeShipStateAI>(ship);
        Host.Frames(5);
        // After 5 frames the speed is already below the maximum of 8, so the easing has begun.
        Assert.True(ship.MoveSpeed < 8f);
        Host.Frames(30);
        // Pirate 12 starts at 1200 hp, so hp at or below 1080 means at least one hit of 120 has
        // landed.
        Assert.True(pirate.hp <= 1080f);
        // Eased to maxSpeed * blueSpeedRate, with the pirate kept abeam.
        Assert.Equal(4f, ship.MoveSpeed, 0);
        // A dot product under 0.5 in magnitude puts the pirate more than 60 degrees off the bow on
        // either side.
        Assert.True(Mathf.Abs(Vector3.Dot(ship.transform.forward, (pirate.transform.position - ship.transform.position).normalized)) < 0.5f);

        // A ranged ship eases to its blue speed too, and holds the pirate abeam on its left between casts.
        ShipWarrior ranged = Warship(12, 2, pirate.transform.position + Vector3.right * 10f, 102);
        ranged.BindCombatData(new GameUnitCombatData { hp = 1000, maxHp = 1000, damage = 1 });
        Ai<RangedShipStateAI>(ranged);
        // Angle between the ship's left side and the direction to the pirate; 0 means the pirate
        // is exactly abeam to port.
        System.Func<float> offAbeam = () => Vector3.Angle(-ranged.transform.right, pirate.transform.position - ranged.transform.position);
        Assert.True(EngineLoop.RunUntil(() => ranged.MoveSpeed < 4.5f && offAbeam() < 1f, 10f, 0.1f));
        // Three frames later the pirate is still abeam, so the bearing is held rather than merely
        // crossed.
        Host.Frames(3);
        Assert.True(offAbeam() < 1f);
        Assert.Equal(4f, ranged.MoveSpeed, 0);
    }

    [Fact]
    public void ARangedShipApproachesThenCirclesAndFiresInTheGreenAndBlueRings()
    {
        Sea();
        // At 45 units the pirate starts outside the range the ranged ship fires from.
        ShipCreature pirate = Pirate(12, new Vector3(0, 0, 45));
        pirate.ai.isEnableAI = false;
        ShipWarrior ship = Warship(12, 1, Vector3.zero, 102);
        ship.BindCombatData(new GameUnitCombatData { hp = 1000, maxHp = 1000, damage = 30 });
        RangedShipStateAI ai = Ai<RangedShipStateAI>(ship);
        Host.Frames(10);
        // After 10 frames nothing has been fired yet, and the ship has moved forward past z = 2 on
        // its approach.
        Assert.Equal(1200f, pirate.hp);
        Assert.True(ship.transform.position.z > 2f);

        // Green ring: eases toward maxSpeed * greenSpeedRate and fires once in range.
        Assert.True(EngineLoop.RunUntil(() => pirate.hp < 1200f, 10f));
        Assert.InRange((pirate.transform.position - ship.transform.position).magnitude, 0f, 30f);
        Host.Frames(40);
        // With 30 damage a hit, hp at or below 1140 means at least two hits have landed.
        Assert.True(pirate.hp <= 1140f);
        Assert.True(ai.isEnableAI);
    }

    [Fact]
    public void ACreatureShipFindsTheNearestEnemyChasesIntoRangeAndCasts()
    {
        Sea();
        ShipWarrior ship = Warship(11, 1, Vector3.zero);
        ship.BindCombatData(new GameUnitCombatData { hp = 1000, maxHp = 1000 });
        ShipCreature pirate = Pirate(12, new Vector3(0, 0, 60));
        // The loaded AI is disabled and NormalShipCreatureAI is added, so only the new AI steers
        // the pirate.
        pirate.ai.enabled = false;
        pirate.gameObject.AddComponent<NormalShipCreatureAI>();
        Host.Frames(8);
        // Idle found the ship and faced it.
        Assert.True(Vector3.Angle(pirate.transform.forward, Vector3.back) < 1f);
        Assert.True(EngineLoop.RunUntil(() => ship.hp < 1000f, 10f));
        // The pirate stops between 34 and 35.01 units from the ship before casting.
        Assert.InRange((pirate.transform.position - ship.transform.position).magnitude, 34f, 35.01f);
        // One hit of 60: 1000 − 60 = 940.
        Assert.Equal(940f, ship.hp);
    }

    static Transform Point(string name, Vector3 at, Transform parent = null, Vector3? facing = null)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.position = at;
        // Position and rotation are world values, and the facing defaults to +z.
        t.rotation = Quaternion.LookRotation(facing ?? Vector3.forward);
        return t;
    }

    static object Lua(string expression)
    {
        // Prefixing `return ` makes the expression's value the script's first result; numbers come
        // back as double, as the Lua checks compare with 10.0.
        return LuaSystem.Instance().RunScript("return " + expression)[0];
    }

    [Fact]
    public void TheDemoBattleSpawnsItsFleetThePiratesDeathStartsTheNextStageAndTheLevelTimesOut()
    {
        Sea();
        DemoSubStage stage0 = new GameObject("Stage0").AddComponent<DemoSubStage>();
        // Stage 0 has a start and an end point for each of the two ships.
        stage0.startTransforms = new[] { Point("s0", new Vector3(0, 0, 0), stage0.transform), Point("s1", new Vector3(10, 0, 0), stage0.transform) };
        stage0.endTransforms = new[] { Point("e0", new Vector3(0, 0, 20), stage0.transform), Point("e1", new Vector3(10, 0, 20), stage0.transform) };
        DemoSubStage stage1 = new GameObject("Stage1").AddComponent<DemoSubStage>();
        // Stage 1's start points lie far away at z = 500, and the stage starts inactive, so its
        // activation marks the change of stage.
        stage1.startTransforms = new[] { Point("s0", new Vector3(0, 0, 500), stage1.transform), Point("s1", new Vector3(10, 0, 500), stage1.transform) };
        stage1.gameObject.SetActive(false);
        ShipCreature pirate = Pirate(12, new Vector3(0, 0, 70));
        List<float> pirateHits = new List<float>();
        pirate.onGetDamage += p => pirateHits.Add(p.dmgAmount);
        // The stage's level, with 60 s on its clock.
        Player.mainPlayer = new Player { WBtimeLeft = 60 };
        LevelLoader.Instance.CreateLevel(new LevelWorldBoss(0, false, null, null));
        LevelLoader.Instance.StartLevel();

        ControllerDemoBattle demo = new GameObject("DemoBattle").AddComponent<ControllerDemoBattle>();
        demo.captainEntry = 101;
        demo.shipEntry = 11;
        demo.warriorCount = 2;
        demo.destTransform = Point("exit", Vector3.zero);
        demo.stages = new[] { stage0, stage1 };
        // Waits until both ships of warriorCount exist; shipList fills as the loads complete.
        Assert.True(EngineLoop.RunUntil(() => demo.shipList.Count == 2 && demo.shipList.All(s => s != null), 10f));
        ShipWarrior[] fleet = demo.shipList.ToArray();
        // Each demo ship has 10000 hp, and pids run 1 and 2 in spawn order.
        Assert.All(fleet, s => Assert.Equal(10000f, s.hp));
        Assert.Equal(new[] { 1, 2 }, fleet.Select(s => s.pid));
        Assert.Equal(Fight_Mode.SEAPVE, GameMode.fightMode);

        // The fleet sails to its end points, then fights the pirate.
        Host.Frames(40);
        // After 40 frames the second ship is past z = 10 on its way to its end point at z = 20.
        Assert.True(fleet[1].transform.position.z > 10f);
        Assert.True(EngineLoop.RunUntil(() => pirate.isDead, 30f));
        Assert.True(UIUtility.IsPanelShowing("FightPanel"));

        // The last creature's death starts stage 1: the survivors are placed at its start points.
        Assert.True(EngineLoop.RunUntil(() => stage1.gameObject.activeSelf, 30f));
        // The survivor is moved exactly onto stage 1's second start point and keeps its maxSpeed
        // of 8.
        Assert.Equal(new Vector3(10, 0, 500), fleet[1].transform.position);
        Assert.Equal(8f, fleet[1].maxSpeed);
        // The AI is off on arrival and back on within 25 frames.
        Assert.False(fleet[1].ai.isEnableAI);
        Host.Frames(25);
        Assert.True(fleet[1].ai.isEnableAI);
        // Twelve hits of 100 sink the pirate's 1200 hp.
        Assert.Equal(Enumerable.Repeat(100f, 12), pirateHits);
        // Each ship's lost hp is a whole multiple of 60, the pirate's damage per hit.
        Assert.All(fleet, s => Assert.Equal(0f, (10000f - s.hp) % 60f));
        Assert.True(fleet[0].hp + fleet[1].hp < 20000f);

        // No creature is left in stage 1: the level's time runs out, the fight pauses and Lua hears of it.
        Assert.NotEqual("timeout", Lua("SeaBattle.result"));
        Assert.True(EngineLoop.RunUntil(() => "timeout".Equals(Lua("SeaBattle.result")), 30f));
        // A timeout leaves ElapsedTime equal to the 60 s clock and pauses both the fight manager
        // and the level.
        Assert.Equal(60, LevelLoader.Instance.CurLevel.ElapsedTime);
        Assert.True(FightMgr.pause);
        Assert.True(LevelLoader.Instance.CurLevel.IsPaused);
        // Clears the static main player this test set.
        Player.mainPlayer = null;
    }

    /// <summary>The sea PvE stage's controller as the scene holds it: the fleet is the main player's melee and ranged ship.</summary>
    static ShipWarrior[] SeaPvEFleet()
    {
        ControllerSeaPvE stage = new GameObject("SeaPvE").AddComponent<ControllerSeaPvE>();
        stage.selfStarTransform = new[] { Point("s0", Vector3.zero), Point("s1", new Vector3(10, 0, 0)) };
        // The end markers face +x, so ships at rest there point along x.
        stage.selfEndPosition = new[] { Point("e0", new Vector3(0, 0, 40), null, Vector3.right), Point("e1", new Vector3(10, 0, 40), null, Vector3.right) };
        Assert.True(EngineLoop.RunUntil(() => stage.shipList.Count == 2 && stage.shipList.All(s => s != null), 10f));
        // The fleet's cards are the main player's ships, in the same order.
        Assert.Equal(Player.mainPlayer.ships, stage.shipList.Select(s => s.shipCard));
        return stage.shipList.ToArray();
    }

    [Fact]
    public void TheSeaPvEFleetFormsUpSailsIntoRangeStopsAndFiresOneShellPerCastUntilItIsSunk()
    {
        SeaPvE("sailor");
        ShipCreature pirate = Pirate(12, new Vector3(5, 0, 150));
        ShipWarrior[] fleet = SeaPvEFleet();
        // Ships 11 and 12 fight with their ShipAttTemplate rows: 240 hp, 50 a hit.
        Assert.All(fleet, s => Assert.Equal(240f, s.hp));
        int begun = 0;
        Vector3[] atBegin = new Vector3[2];
        for (int i = 0; i < 2; i++)
        {
            int k = i;
            // k copies the loop index so each handler records its own ship; capturing i would
            // leave every handler seeing 2.
            fleet[i].onBattleBegin += () => { begun++; atBegin[k] = fleet[k].transform.position; };
        }
        Assert.True(EngineLoop.RunUntil(() => begun == 2, 20f));
        // Each ship begins battle within 0.2 of its end point, and ship 1 faces +x like its end
        // marker.
        Assert.True((atBegin[0] - new Vector3(0, 0, 40)).magnitude < 0.2f);
        Assert.True((atBegin[1] - new Vector3(10, 0, 40)).magnitude < 0.2f);
        Assert.True(Vector3.Angle(fleet[1].transform.forward, Vector3.right) < 1f);
        Assert.All(fleet, s => Assert.True(s.GetComponent<LevelPveShipAI>().isEnableAI));

        // Each cast is made standing within the spell's range; each shell lands as one hit of the card's damage.
        List<float> pirateHits = new List<float>(), fleetHits = new List<float>();
        List<float>[] castFrom = { new List<float>(), new List<float>() };
        pirate.onGetDamage += p => pirateHits.Add(p.dmgAmount);
        foreach (ShipWarrior ship in fleet) ship.onGetDamage += p => fleetHits.Add(p.dmgAmount);
        float[] cooling = new float[2];
        Assert.True(EngineLoop.RunUntil(() =>
        {
            for (int k = 0; k < 2; k++)
            {
                // A cast shows as the cooldown jumping up by more than 0.5 between polled steps;
                // the distance to the pirate is stored if the ship stood still, else -1, which the
                // range checks below reject.
                if (fleet[k].normalSpells[0].cdRemain > cooling[k] + 0.5f)
                    castFrom[k].Add(fleet[k].IsStop() ? (pirate.transform.position - fleet[k].transform.position).magnitude : -1f);
                cooling[k] = fleet[k].normalSpells[0].cdRemain;
            }
            return FightMgr.IsGameOver;
        }, 60f));
        Assert.Equal("lose", Lua("SeaBattle.result"));
        // The first casts are made from 25–35 units for the ranged ship and from 10–20 for the
        // melee ship.
        Assert.InRange(castFrom[1][0], 25f, 35f);
        Assert.InRange(castFrom[0][0], 10f, 20f);
        Assert.All(castFrom[0], d => Assert.InRange(d, 0f, 20f));
        Assert.All(castFrom[1], d => Assert.InRange(d, 0f, 35f));

        // The pirate sank the fleet, 4 hits of 60 a ship: the stage is lost, with no revive.
        Host.Frames(10);
        Assert.All(fleet, s => Assert.True(s.isDead));
        // Eight hits of 60: 240 / 60 = 4 a ship, for two ships.
        Assert.Equal(Enumerable.Repeat(60f, 8), fleetHits);
        // Every recorded cast landed as exactly one hit of 50 on the pirate.
        Assert.Equal(Enumerable.Repeat(50f, castFrom[0].Count + castFrom[1].Count), pirateHits);
        // The pirate's hp is its 1200 minus 50 for each hit.
        Assert.Equal(1200f - 50f * pirateHits.Count, pirate.hp);
        Assert.Equal(false, Lua("SeaBattle.canRevive"));
        Assert.True(FightMgr.IsGameOver);
    }

    [Fact]
    public void AMeleePirateBoardsTheSeaPvEShipsOneByOneAndEachFightGroupFightsAtTheShipsOwnDamage()
    {
        SeaPvE("boarded");
        // Pirate 11 is a melee ship with 1000 hp, so it fights by boarding.
        ShipCreature pirate = Pirate(11, new Vector3(5, 0, 150));
        ShipWarrior[] fleet = SeaPvEFleet();
        List<float> pirateHits = new List<float>(), fleetHits = new List<float>();
        pirate.onGetDamage += p => pirateHits.Add(p.dmgAmount);
        foreach (ShipWarrior ship in fleet) ship.onGetDamage += p => fleetHits.Add(p.dmgAmount);

        // Each green-ring hand-off switches off the pirate's AI and the boarded ship's PvE AI.
        List<Ship> boarded = new List<Ship>();
        Assert.True(EngineLoop.RunUntil(() =>
        {
            SimpleMeleeFightGroup group = Object.FindObjectOfType<SimpleMeleeFightGroup>();
            // Each ship is recorded only the first time a group targets it; at that moment the
            // group's source must be the pirate, and the target's PvE AI and the pirate's AI must
            // both be off.
            if (group != null && !boarded.Contains(group.dest))
            {
                boarded.Add(group.dest);
                Assert.Same(pirate, group.source);
                Assert.IsType<LevelPveShipAI>(group.dest.ai);
                Assert.False(group.dest.ai.isEnableAI || pirate.ai.isEnableAI);
            }
            return FightMgr.IsGameOver;
        }, 90f));
        Assert.Equal("lose", Lua("SeaBattle.result"));

        // The pirate's 50 sinks each 240 hp ship in 5 hits; the fleet's hits are its rows' 50.
        Assert.Equal(fleet.OrderBy(s => s.pid), boarded.OrderBy(s => s.pid));
        Assert.All(fleet, s => Assert.True(s.isDead));
        // 240 / 50 needs 5 hits a ship, so there are 10 hits of 50 for two ships.
        Assert.Equal(Enumerable.Repeat(50f, 10), fleetHits);
        Assert.Equal(Enumerable.Repeat(50f, pirateHits.Count), pirateHits);
        // The pirate's hp is its 1000 minus 50 for each hit.
        Assert.Equal(1000f - 50f * pirateHits.Count, pirate.hp);
        Assert.Equal(false, Lua("SeaBattle.canRevive"));
    }

    [Fact]
    public void TheShipHudFollowsDamageAndSailors()
    {
        Sea();
        ShipWarrior ship = Warship(11, 1, Vector3.zero);
        ship.BindCombatData(new GameUnitCombatData { hp = 1000, maxHp = 1000 });
        // A friendly bar and a sailor maximum of 200 set the panel's colour and the denominator of
        // its sailor slider.
        ship.friendlyHpBar = true;
        ship.maxSailorLife = 200;
        HudTarget hud = ship.GetComponent<HudTarget>();
        hud.CreateHudPanel("NormalShipHudPanel", 3);
        Assert.True(EngineLoop.RunUntil(() => hud.hudPanel != null, 5f));
        // The panel is filled after it exists, so two more frames run before it is read.
        Host.Frames(2);
        NormalShipHudPanel panel = (NormalShipHudPanel)hud.hudPanel;
        Assert.Equal("Drake", panel.lblName.text);
        Assert.Equal(panel.friendlyHpColor, panel.shipHpPercSlider.foregroundWidget.color);

        ship.GetDamageReal(null, 250f);
        // 250 damage out of 1000 hp leaves 0.75.
        Assert.Equal(0.75f, panel.shipHpPercSlider.value, 3);
        ship.curSailorLife = 50;
        // 50 of 200 sailors gives 0.25, read straight after the assignment with no frame in
        // between.
        Assert.Equal(0.25f, panel.sailorHpPercSlider.value, 3);
    }

    [Fact]
    public void ASeaPvEFleetWithMoreShipsThanStartPointsFormsUpWithTheShipsThatFit()
    {
        SeaPvE("crowded");
        ControllerSeaPvE stage = new GameObject("SeaPvE").AddComponent<ControllerSeaPvE>();
        // Only one start and end point exist, so only the first of the player's ships is formed
        // up.
        stage.selfStarTransform = new[] { Point("s0", Vector3.zero) };
        stage.selfEndPosition = new[] { Point("e0", new Vector3(0, 0, 10)) };
        Assert.True(EngineLoop.RunUntil(() => stage.shipList.Count == 1 && stage.shipList[0].ai != null, 20f));
        Assert.Same(Player.mainPlayer.ships[0], stage.shipList[0].shipCard);
    }

    [Fact]
    public void TheJoystickSteersTheWorldShipAndTheCameraFollows()
    {
        Sea();
        // The MainCamera tag lets Unity's Camera.main find this camera.
        GameObject cameraObject = new GameObject("Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<FollowTargetCamera>();
        EasyJoystick stick = new GameObject("Move_Turn_Joystick").AddComponent<EasyJoystick>();
        stick.JoystickName = "Move_Turn_Joystick";
        WorldShip ship = new GameObject("WorldShip").AddComponent<WorldShip>();
        CaptainJoystick joystick = new GameObject("CaptainJoystick").AddComponent<CaptainJoystick>();
        joystick.ship = ship;
        Host.Frames(1);

        // A drag to the right turns the ship to starboard while it moves forward.
        stick.Drag(new Vector2(1, 0));
        Assert.True(CaptainJoystick.IsWorking());
        Host.Frames(30);
        Assert.InRange(ship.transform.position.z, 20f, 50f);
        // After 30 frames the heading is 5–7 degrees right of +z.
        Assert.InRange(Vector3.Angle(Vector3.forward, ship.transform.forward), 5f, 7f);
        Assert.True(ship.transform.forward.x > 0f);
        // The camera sits exactly 30 units behind the ship along its own view direction.
        Assert.Equal(ship.transform.position - cameraObject.transform.forward * 30f, cameraObject.transform.position);

        stick.Release();
        Host.Frames(30);
        // After release and 30 frames the ship no longer moves over the next 5 frames.
        Vector3 stopped = ship.transform.position;
        Host.Frames(5);
        Assert.Equal(stopped, ship.transform.position);
        Object.DestroyImmediate(joystick.gameObject);
        Object.DestroyImmediate(cameraObject);
    }

    [Fact]
    public void AClickedRelicIsDugWithinThreeUnitsElseTheCaptainWalksOver()
    {
        Sea();
        GameObject cameraObject = new GameObject("Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        // A KofJoystickEvent with an EasyJoystick child is made only if none exists yet.
        if (KofJoystickEvent.Instance == null)
        {
            GameObject kof = new GameObject("KofJoystick");
            new GameObject("stick").AddComponent<EasyJoystick>().transform.parent = kof.transform;
            kof.AddComponent<KofJoystickEvent>();
        }
        GameObject spawn = new GameObject("RelicCaptainSpawn");
        // The spawn is inactive while AvatarId is set, so the loader's Awake, which runs on
        // activation, already sees the id.
        spawn.SetActive(false);
        spawn.AddComponent<RelicCaptainLoader>().AvatarId = 2101;
        spawn.SetActive(true);
        GameObject relicObject = new GameObject("Relic");
        relicObject.transform.position = new Vector3(10, 0, 0);
        relicObject.AddComponent<NavMeshObstacle>();
        RelicItem relic = relicObject.AddComponent<RelicItem>();
        relic.avatarId = 2101;
        // Waits for the relic captain and for the relic's model, which brings an Animator.
        Assert.True(EngineLoop.RunUntil(() => RelicCaptain.relicCaptain != null && relicObject.GetComponentInChildren<Animator>() != null, 5f));
        RelicCaptain captain = RelicCaptain.relicCaptain;

        // The first click comes from more than 3 units away: the captain walks over and stops 2–3
        // units from the relic.
        relic.OnClick();
        Assert.True(EngineLoop.RunUntil(() => !captain.isRunning, 5f));
        float distance = (captain.transform.position - relicObject.transform.position).magnitude;
        Assert.InRange(distance, 2f, 3f);

        // Now within range, a click digs: the captain plays Spell0, the relic's model plays Dead,
        // and Lua records x = 10 and kind 11.
        relic.OnClick();
        Assert.Equal("Spell0", captain.ani.currentState);
        Assert.Equal("Dead", relicObject.GetComponentInChildren<Animator>().currentState);
        Assert.Equal(10.0, Lua("SeaBattle.dugRelics[#SeaBattle.dugRelics].x"));
        Assert.Equal(11.0, Lua("SeaBattle.dugRelics[#SeaBattle.dugRelics].kind"));
        // 31 frames after the dig the relic object has been destroyed.
        Host.Frames(31);
        Assert.True(relicObject == null);

        // A relic with no model is dug the same way.
        GameObject bare = new GameObject("BareRelic");
        // The bare relic is placed 1 unit from the captain, within range, so the first click digs
        // it.
        bare.transform.position = captain.transform.position + new Vector3(0, 0, 1);
        bare.AddComponent<NavMeshObstacle>();
        bare.AddComponent<RelicItem>();
        Host.Frames(1);
        bare.GetComponent<RelicItem>().OnClick();
        Assert.Equal((double)bare.transform.position.z, Lua("SeaBattle.dugRelics[#SeaBattle.dugRelics].z"));
        Host.Frames(31);
        Assert.True(bare == null);
        Object.DestroyImmediate(captain.gameObject);
        Object.DestroyImmediate(cameraObject);
    }

    [Fact]
    public void TheMissilePreviewLiesAlongTheLineUntilTheTargetDies()
    {
        Sea();
        Creature target = new GameObject("PreviewTarget").AddComponent<Creature>();
        target.transform.position = new Vector3(0, 0, 10);
        Host.Frames(1);
        // Hp is set one frame after the creature is created, and the preview below reads it.
        target.hp = 100;
        TrajectoryAI preview = new GameObject("Gun").AddComponent<TrajectoryAI>();
        preview.missileName = "cannonball";
        preview.targetName = "PreviewTarget";
        // The preview shows five cannonball markers.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "CannonBall(Clone)") == 5, 5f));
        float[] along = Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == "CannonBall(Clone)").Select(r => r.transform.position.z).OrderBy(z => z).ToArray();
        // The markers lie 1.6 apart, from z = 2 to 8.4, along the line toward the target at z =
        // 10.
        Assert.Equal(new[] { 2f, 3.6f, 5.2f, 6.8f, 8.4f }, along.Select(z => (float)System.Math.Round(z, 1)));

        // With the target at 0 hp, all markers are gone within two frames.
        target.hp = 0;
        Host.Frames(2);
        Assert.Equal(0, Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "CannonBall(Clone)"));
        Object.DestroyImmediate(preview.gameObject);
        Object.DestroyImmediate(target.gameObject);
    }
}
