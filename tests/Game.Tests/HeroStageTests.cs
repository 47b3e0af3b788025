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
        Host.Launched();
        Creature attacker = Unit<Creature>("attacker", Vector3.zero, 1);
        Warrior hero = null;
        WarriorLoader.LoadWarriorAsync(new WarriorCard { entry = 101 }, new Vector3(1, 0, 0), Quaternion.identity, w => hero = w);
        // The hero of the shipped prefab gets his hp bar.
        Assert.True(EngineLoop.RunUntil(() => hero != null && hero.hudTarget.hudPanel is GameUnitHudPanel, 5f));
        GameUnitHudPanel bar = (GameUnitHudPanel)hero.hudTarget.hudPanel;
        GameUnitCombatData data = GameUnitCombatData.GetDefault();
        data.maxHp = data.hp = 50f;
        hero.BindCombatData(data);
        DeathWatch watch = hero.gameObject.AddComponent<DeathWatch>();
        ImmuneToDamageShieldBuff shield = hero.gameObject.AddComponent<ImmuneToDamageShieldBuff>();
        shield.effected = hero;
        shield.source = hero;
        shield.Init(10f, 2);
        Host.Frames(1);

        attacker.DamageTarget(hero, 20f);
        attacker.DamageTarget(hero, 20f);
        Assert.Equal(50f, hero.hp);
        Assert.Equal(new[] { GameLocalization.GetValue("FloatText_Immune"), GameLocalization.GetValue("FloatText_Immune") }, bar.floatingTexts);
        Host.Frames(2);
        // The second hit used the last charge: the shield is gone and hits land.
        Assert.True(shield == null);
        attacker.DamageTarget(hero, 20f);
        Assert.Equal(30f, hero.hp);
        Host.Frames(1);
        Assert.Equal(0.6f, bar.hpPercSlider.value, 3);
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
    public void GoldStageBossPaysGoldPerHitWalksItsRouteAndEscapingSummarizesTheLevel()
    {
        Host.Launched();
        Player.mainPlayer = new Player();
        LuaSystem.Instance().RunScript("LuaHelp.EnterTreasureStage(3, '', 0, 'city')");
        LevelTreasureStage level = LevelTreasureStage.current;
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        MainCamera();
        // The host puts the gold scene's objects in: its script, the boss's spawner and route.
        GameObject scene = new GameObject("LevelGoldStageScript");
        scene.SetActive(false);
        scene.AddComponent<LevelGoldStageScript>();
        LevelGoldStageBossWaypoint first = new GameObject("wp1").AddComponent<LevelGoldStageBossWaypoint>();
        LevelGoldStageBossWaypoint last = new GameObject("wp2").AddComponent<LevelGoldStageBossWaypoint>();
        first.transform.position = new Vector3(3, 0, 0);
        last.transform.position = new Vector3(30, 0, 0);
        first.nextWaypoint = last;
        first.activateGoOnReach = new GameObject[0];
        last.activateGoOnReach = new GameObject[0];
        GameObject spawnPoint = new GameObject("spawner");
        spawnPoint.transform.parent = scene.transform;
        LevelGoldStageBossSpawner spawner = spawnPoint.AddComponent<LevelGoldStageBossSpawner>();
        spawner.bossEntry = 3001;
        spawner.bossWaypointHead = first;
        scene.SetActive(true);

        Creature boss = null;
        Assert.True(EngineLoop.RunUntil(() => (boss = Object.FindObjectOfType<Creature>()) != null && boss.hudTarget.hudPanel is GameUnitHudPanel, 5f));
        // 70% of the scene's 1000 gold is kept for the boss.
        Assert.Equal(300, level.GetSceneGold());
        Warrior hero = Unit<Warrior>("hero", new Vector3(0, 0, 1), 0);
        float maxHp = boss.maxHp;
        hero.DamageTarget(boss, maxHp / 4f);
        // Each hit pays its share of the stage's 1000 gold, floated over the boss.
        int gold = (int)(1000 * (maxHp - boss.hp) / maxHp);
        Assert.True(gold > 0);
        Assert.Equal("+" + gold, boss.hudTarget.hudPanel.floatingTexts[^1]);
        Assert.Equal(gold, level.KilledGold);
        Assert.Equal(gold, level.collectedGold);

        Assert.True(EngineLoop.RunUntil(() => boss.CheckPosition(first.transform.position), 10f));
        // 7 s in, the stage's tip shows for 3 s.
        Assert.True(EngineLoop.RunUntil(() => UIUtility.IsPanelShowing("VoiceoverLablePanel"), 10f));
        Host.Frames(1);
        Assert.Equal(GameLocalization.GetValue("ui_stageTips_Gold"), Object.FindObjectOfType<VoiceoverLablePanel>().lblText.text);
        Assert.True(EngineLoop.RunUntil(() => !UIUtility.IsPanelShowing("VoiceoverLablePanel"), 10f));
        Assert.True(level.IsStart);
        // At the route's end the boss escapes: hidden, and the level is summarized with the gold taken.
        Assert.True(EngineLoop.RunUntil(() => !level.IsStart, 15f));
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal((double)gold, LuaSystem.Instance().RunScript("return TreasureResult[2]")[0]);
        LevelLoader.Instance.CreateLevel(null);
        Player.mainPlayer = null;
    }

    static Camera MainCamera()
    {
        if (Camera.main != null) return Camera.main;
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    /// <summary>The host's part of a fight scene: a level script object with a spawn point, as the scene holds it.</summary>
    static T SceneScript<T>(Vector3 spawn) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.SetActive(false);
        T script = obj.AddComponent<T>();
        Transform spawner = new GameObject("spawner").transform;
        spawner.position = spawn;
        typeof(T).GetField("spawner")?.SetValue(script, spawner);
        obj.SetActive(true);
        return script;
    }

    [Fact]
    public void ClubStageSpawnsTheTeamThenTheServersBossAndTheHerosDeathPauses()
    {
        Host.Launched();
        LevelClubStage level = LevelClubStage.Create(900001);
        LevelLoader.Instance.CreateLevel(level);
        LevelLoader.Instance.StartLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        MainCamera();
        FightMgr.Create(new List<FightPlayer> { new FightPlayer { warriors = new[] { new WarriorCard { entry = 101 }, new WarriorCard { entry = 101 } } } }, null);
        level.SetTmpBossInfo(7001, new Vector3(4, 0, 0), Quaternion.identity, 77, 7001, 6f);
        level.bossMaxHp = 1000;
        level.bossCurHp = 600;
        SceneScript<LevelClubStageScript>(Vector3.zero);

        Assert.True(EngineLoop.RunUntil(() => LevelClubStageScript.clubBoss != null && FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w != null), 10f));
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.Same(hero, FightMgr.Instance.listSelfWarriorTeam[0]);
        Assert.True(hero.isControlled);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Creature boss = LevelClubStageScript.clubBoss;
        Assert.Equal(77, boss.pid);
        Assert.Equal(1000f, boss.maxHp);
        Assert.Equal(600f, boss.hp);
        Assert.Same(boss, PveFightPanel.bossList[7001].creature);
        Host.Frames(30);
        // The team's auto-fight went for the boss and hit it.
        Assert.True(boss.hp < 600f);

        boss.DamageTarget(hero, hero.hp + 1f);
        Host.Frames(2);
        Assert.True(FightMgr.pause);
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        FightMgr.pause = false;
    }

    [Fact]
    public void FriendBossSlotsRefillFromTheQueueAndFightTheBossUntilAllAreSpent()
    {
        Host.Launched();
        LevelLoader.Instance.CreateLevel(new LevelPvE(1, 0, null));
        MainCamera();
        FriendBossCreature boss = Unit<FriendBossCreature>("boss", new Vector3(0, 0, 5), 1, 10000f);
        GameObject obj = new GameObject("ControllerFriendBoss");
        obj.SetActive(false);
        ControllerFriendBoss controller = obj.AddComponent<ControllerFriendBoss>();
        controller.boss = boss;
        controller.cameraStartPos = obj.transform;
        controller.selfSpawnPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            controller.selfSpawnPoints[i] = new GameObject("spawn" + i).transform;
            controller.selfSpawnPoints[i].position = new Vector3(i - 1, 0, 0);
        }
        for (int i = 0; i < 4; i++) controller.selfWarriorsInQueue.Add(new WarriorCard { entry = 101 });
        obj.SetActive(true);
        Host.Frames(1);

        Assert.True(EngineLoop.RunUntil(() => System.Array.TrueForAll(controller.GetSelfWarriors(), w => w != null), 10f));
        Assert.Single(controller.selfWarriorsInQueue);
        Assert.Equal(10000f, controller.bossOriginHp);
        Host.Frames(40);
        Assert.True(boss.hp < 10000f);
        // The fight's panel is up and counts the damage dealt.
        Assert.True(UIUtility.IsPanelShowing("FriendBossFightPanel"));
        Assert.Equal(10000f - boss.hp, FriendBossFightPanel.damageDealt);
        // A fallen warrior's slot takes the last card of the queue.
        Warrior first = controller.GetSelfWarriors()[0];
        boss.DamageTarget(first, first.hp + 1f);
        Assert.True(EngineLoop.RunUntil(() => controller.GetSelfWarriors()[0] != first && controller.GetSelfWarriors()[0] != null, 10f));
        Assert.Empty(controller.selfWarriorsInQueue);
        foreach (Warrior w in controller.GetSelfWarriors()) boss.DamageTarget(w, w.hp + 1f);
        Host.Frames(1);
        // Every slot is spent: the fight is lost, and the controller stops 3 s later.
        Assert.True(controller.finished);
        Assert.False(boss.isDead);
        Host.Frames(31);
        Assert.False(controller.enabled);
        LevelLoader.Instance.CreateLevel(null);
    }

    [Fact]
    public void TutorialParksTheHeroesGivesHeroZeroControlFindsTheBossAndTeleportsOn()
    {
        Host.Launched();
        GameObject scene = new GameObject("guide");
        scene.SetActive(false);
        scene.AddComponent<GuidePlayerLoader>().guidePlayerJsonText = new TextAsset("{\"nickname\":\"guide\"}");
        scene.AddComponent<GuideFightPlayerLoader>().guidePlayerJsonText = new TextAsset("{\"FightPlayers\":[{\"warriors\":[{\"entry\":101},{\"entry\":101}]}]}");
        scene.SetActive(true);
        Player guide = GuidePlayerLoader.LoadGuidePlayerAsMainPlayer();
        Assert.Same(guide, Player.mainPlayer);
        guide.EnterGuideStage();
        bool ended = false;
        LevelGuideStage.current.onEndEvent = () => ended = true;
        MainCamera();
        Host.Frames(1);

        GameObject obj = new GameObject("ControllerGuideStage");
        obj.SetActive(false);
        ControllerGuideStage controller = obj.AddComponent<ControllerGuideStage>();
        controller.warriorSpawnPoint = new GameObject("spawn").transform;
        controller.warriorNextSpawnPoint = new GameObject("next").transform;
        controller.warriorNextSpawnPoint.position = new Vector3(2, 0, 0);
        controller.teleporter = new GameObject("teleporter").AddComponent<Teleporter>();
        controller.teleporter.transform.position = new Vector3(40, 0, 0);
        CreatureLoader first = new GameObject("first").AddComponent<CreatureLoader>();
        first.transform.position = new Vector3(0, 0, 8);
        GameObject bossPoint = new GameObject("boss");
        bossPoint.SetActive(false);
        bossPoint.transform.position = new Vector3(0, 0, 30);
        controller.bossLoader = bossPoint.AddComponent<CreatureLoader>();
        controller.bossLoader.autoObjectivePri = 5;
        obj.AddComponent<TriggerOnLevelStart>().delayDoAction = 0.5f;
        obj.SetActive(true);

        Assert.True(EngineLoop.RunUntil(() => GameMode.isActionPlay && FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w != null), 10f));
        // During the intro both heroes are parked far away and none is in control.
        Assert.Null(FightMgr.Instance.activeWarrior);
        Assert.True(FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w.transform.position.magnitude > 100f));
        GameMode.isActionPlay = false;
        Assert.True(EngineLoop.RunUntil(() => controller.boss != null && controller.firstCreature != null, 10f));
        List<Warrior> team = FightMgr.Instance.listSelfWarriorTeam;
        Assert.Same(team[0], FightMgr.Instance.activeWarrior);
        Assert.True(team[0].isControlled);
        Assert.Equal(Vector3.zero, team[0].transform.position);
        // The other hero stays parked far away.
        Assert.True(team[1].transform.position.magnitude > 100f);
        Assert.Equal(5000f, controller.boss.GetComponent<NormalCreatureAI>().agroRadius);
        Assert.True(EngineLoop.RunUntil(() => UIUtility.IsPanelShowing("GuideStageFightPanel"), 5f));

        controller.OnTrigger1Finished();
        Assert.Same(team[1], FightMgr.Instance.activeWarrior);
        Assert.True(team[1].isControlled && !team[0].isControlled);
        Assert.Equal(new Vector3(2, 0, 0), team[1].transform.position);
        Assert.True(PveFightBottomPanel.instance.DodgeBtn.isLocked);

        team[1].transform.position = controller.teleporter.transform.position;
        Host.Frames(2);
        Assert.True(ended);
        LevelLoader.Instance.CreateLevel(null);
        Player.mainPlayer = null;
    }

    [Fact]
    public void ArenaTeamsSpawnTargetTheNearestEnemyAndTheTimeLimitEndsInALossReportedToLuaAndTheLevel()
    {
        Host.Launched();
        bool? won = null;
        LevelTournament level = LevelTournament.Create(410004, false, null, (win, time, l) => won = win);
        LevelLoader.Instance.CreateLevel(level);
        LevelLoader.Instance.StartLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        MainCamera();
        FightMgr.Create(new List<FightPlayer> { new FightPlayer { warriors = new[] { new WarriorCard { entry = 101 } } } },
            new List<FightPlayer> { new FightPlayer { warriors = new[] { new WarriorCard { entry = 101 } } } });
        GameObject obj = new GameObject("ControllerPvP4");
        obj.SetActive(false);
        ControllerPvP4 controller = obj.AddComponent<ControllerPvP4>();
        controller.cameraStartPoint = obj.transform;
        controller.selfSpawnPoints = new[] { new GameObject("self").transform };
        // The enemy's point stands under a side turned round: its warrior faces back at the self side.
        Transform enemySide = new GameObject("enemySide").transform;
        enemySide.position = new Vector3(0, 0, 100);
        enemySide.rotation = Quaternion.Euler(0, 180, 0);
        controller.enemySpawnPoints = new[] { new GameObject("enemy").transform };
        controller.enemySpawnPoints[0].parent = enemySide;
        controller.enemySpawnPoints[0].localPosition = Vector3.zero;
        controller.enemySpawnPoints[0].localRotation = Quaternion.identity;
        controller.leftSecs = 2f;
        obj.SetActive(true);

        Assert.True(EngineLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && FightMgr.Instance.listEnemyWarriorTeam.Count == 1, 10f));
        Warrior self = FightMgr.Instance.activeWarrior, enemy = FightMgr.Instance.listEnemyWarriorTeam[0];
        Assert.Equal(11, self.team);
        Assert.Equal(21, enemy.team);
        Assert.True(Vector3.Angle(enemy.transform.forward, Vector3.back) < 1f);
        Host.Frames(20);
        Assert.Same(enemy, self.GetComponent<WarriorAutoPvpHandler>().target);
        Assert.Same(self, enemy.GetComponent<WarriorAutoPvpHandler>().target);
        Host.Frames(25);
        // 2 s gone with both alive: the time-out is a loss.
        Assert.False(won.Value);
        Assert.False(level.IsStart);
        Assert.Equal(false, LuaSystem.Instance().RunScript("return PvPResult.win")[0]);
        Assert.Equal(true, LuaSystem.Instance().RunScript("return PvPResult.timeout")[0]);
        FightMgr.pause = false;
        LevelLoader.Instance.CreateLevel(null);
    }

    [Fact]
    public void TreasureLevelEndsOnItsTimeLimitWithStarsAndGoldToLuaThenGoesToTheCity()
    {
        Host.Launched();
        Player.mainPlayer = new Player();
        // Lua enters treasure stage 2 (800 gold, 120 s) as the game does.
        LuaSystem.Instance().RunScript("LuaHelp.EnterTreasureStage(2, '', 0, 'city')");
        LevelTreasureStage level = LevelTreasureStage.current;
        Assert.Equal(800, level.goldLeft);
        Assert.Equal(800, level.sceneGoldLeft);
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        new GameObject("script").AddComponent<LevelTreasureStageScript>();
        Warrior hero = Unit<Warrior>("hero", Vector3.zero, 0);
        FightMgr.Instance.AddSelfWarrior(hero);
        // The scene's gold goes to the player as it is taken, never more than is left.
        level.KilledGold += level.StealSceneGold(200);
        level.KilledGold += level.StealSceneGold(700);
        Assert.Equal(800, level.KilledGold);
        Assert.Equal(0, level.GetSceneGold());

        Assert.True(level.IsStart);
        Assert.InRange(level.missionLeftTime, 1, 120);
        // Time is up: the level is summarized; of the four star rules, "under 60 s" fails.
        Assert.True(EngineLoop.RunUntil(() => !level.IsStart, 30f, 0.5f));
        Assert.Equal(0, level.missionLeftTime);
        Assert.Equal(new object[] { 120.0, 800.0, 3.0, 0.0 }, LuaSystem.Instance().RunScript("return TreasureResult[1], TreasureResult[2], TreasureResult[3], TreasureResult[4]"));
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        Player.mainPlayer = null;
    }

    [Fact]
    public void ExpStageWavesSpawnAtTheNumberedPointsEachWithItsLootShareThenTheMissionCompletes()
    {
        Host.Launched();
        Player.mainPlayer = new Player();
        Player.mainPlayer.EnterTreasureStage(1001, new int[0], 0, new[] { 1 });
        LevelExpStage level = (LevelExpStage)LevelTreasureStage.current;
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        Warrior hero = Unit<Warrior>("hero", new Vector3(50, 0, 0), 0);
        GameObject obj = new GameObject("LevelExpStageScript");
        obj.SetActive(false);
        LevelExpStageScript script = obj.AddComponent<LevelExpStageScript>();
        script.spawnPointRoot = obj.transform;
        for (int i = 0; i < 2; i++)
        {
            Transform point = new GameObject("monsterSpawnPoint" + i).transform;
            point.parent = obj.transform;
            point.position = new Vector3(i * 3, 0, 0);
        }
        // Spawn entry 2 of stage 1001 drops reward 0 of its wave always; 500 items split 1 : 3.
        script.waveInfos.Add(new LevelExpStageWaveInfo { weight = 1f, spawnIds = new List<int> { 2 } });
        script.waveInfos.Add(new LevelExpStageWaveInfo { weight = 3f, spawnIds = new List<int> { 2 } });
        // Seed 1 swaps the two waves.
        Random.seed = 1;
        obj.SetActive(true);

        int total = 0;
        for (int wave = 0; wave < 2; wave++)
        {
            Creature creature = null;
            Assert.True(EngineLoop.RunUntil(() => (creature = Object.FindObjectOfType<Creature>()) != null && !creature.isDead, 15f));
            Assert.Equal(3002, creature.creatureEntry);
            List<RewardTemplate> loot = script.RequestItemLoot(creature);
            Assert.Equal(script.waveInfos[wave].weight == 3f ? 375 : 125, loot[0].itemCount);
            total += loot[0].itemCount;
            Assert.False(level.missionComplete);
            if (wave == 1)
            {
                // Row 3002's creature: its model with its spell, and the stats of its combat prop row.
                Host.Frames(1);
                Assert.Equal("monster_3002", creature.name);
                Assert.Equal(400f, creature.maxHp);
                Assert.Single(creature.normalSpells);
                // Alive at the wave's end, it plays Escape and goes.
                Assert.True(EngineLoop.RunUntil(() => creature.animator.currentState == "Escape", 15f));
                Assert.True(EngineLoop.RunUntil(() => creature == null, 5f));
                break;
            }
            hero.DamageTarget(creature, creature.hp + 1f);
            Object.DestroyImmediate(creature.gameObject);
        }
        Assert.Equal(500, total);
        Assert.True(EngineLoop.RunUntil(() => level.missionComplete, 5f));
        Assert.True(EngineLoop.RunUntil(() => !level.IsStart, 10f));
        Assert.Equal(1.0, LuaSystem.Instance().RunScript("return TreasureResult[4]")[0]);
        LevelLoader.Instance.CreateLevel(null);
        Player.mainPlayer = null;
    }

    [Fact]
    public void WorldBossLevelLoadsItsSceneCountsDownFromThePlayersTimesReportsTheFinishAndReEntersOrGoesToTheCity()
    {
        Host.Launched();
        Player.mainPlayer = new Player { level = 5, WBtimeLeft = 60, WBrepaireTimeLeft = -1 };
        int finished = 0;
        Assert.Null(LevelWorldBoss.Create(0, false, null, null));
        LevelWorldBoss level = LevelWorldBoss.Create(Scene.WBOSS_ID, true, () => finished++, null);
        LevelLoader.Instance.CreateLevel(level);
        LevelLoader.Instance.StartLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.WBOSS_ID && !Scene.isLoading, 10f));
        Assert.Same(level, LevelWorldBoss.current);
        Assert.InRange(level.missionLeftTime, 59, 60);
        Assert.Equal(-1, level.realFightLeftTime);
        // The host puts the scene's script and the steered hero in.
        new GameObject("LevelWorldBossScript").AddComponent<LevelWorldBossScript>();
        Warrior hero = Unit<Warrior>("hero", new Vector3(3, 0, 0), 0);
        WorldBossWarriorController wbc = hero.gameObject.AddComponent<WorldBossWarriorController>();
        wbc.gameCamera = MainCamera();
        Host.Frames(2);
        Assert.Same(hero, WorldBossWarriorController.warrior);
        Assert.Equal(hero.transform.position, WorldBossWarriorController.warriorPosition);

        level.isFighting = true;
        level.OnFinishCombat(true, 12f);
        Assert.Equal(1, finished);
        Assert.Equal(true, LuaSystem.Instance().RunScript("return WBResult")[0]);
        // Leaving the fight for the boss scene re-enters it in place; a plain leave goes to the city.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.RetWBScene);
        Assert.False(level.isFighting);
        Assert.Same(level, LevelWorldBoss.current);
        Assert.False(Scene.isLoading);
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        Player.mainPlayer = null;
    }

    static T Fighter<T>(string name, Vector3 pos, int team) where T : GameUnit
    {
        T unit = Unit<T>(name, pos, team);
        NormalSpellBase hit = unit.gameObject.AddComponent<NormalSpellBase>();
        hit.spellRantrge = 1.5f;
        hit.castTime = 0.2f;
        return unit;
    }

    [Fact]
    public void OnAutoTheHeroAndACompanionPickTheEnemyMoveIntoRangeAndHitItAndTheLeashBringsTheCompanionBack()
    {
        EngineLoop.Reset();
        Host.LoadDataSets();
        FightMgr.pause = false;
        FightMgr mgr = new FightMgr();
        Warrior hero = Fighter<Warrior>("hero", Vector3.zero, 0);
        hero.gameObject.AddComponent<WarriorController>();
        mgr.AddSelfWarrior(hero);
        mgr.activeWarrior = hero;
        Warrior companion = Fighter<Warrior>("companion", new Vector3(0, 0, 1), 0);
        companion.gameObject.AddComponent<LevelPveWarriorAI>();
        companion.GetComponent<NormalSpellBase>().dmgRatio = 0.1f;
        mgr.AddSelfWarrior(companion);
        Creature enemy = Unit<Creature>("enemy", new Vector3(5, 0, 0), 1, 1000f);
        new AutoObjectiveManager().UpdateWarriorAutoObjective(hero, true);
        WarriorAutoObjectiveHandler handler = hero.GetComponent<WarriorAutoObjectiveHandler>();
        Assert.NotNull(handler);

        // Off auto, the hero stands.
        FightMgr.autoObjectiveWorking = false;
        Host.Frames(20);
        Assert.Equal(Vector3.zero, hero.transform.position);
        FightMgr.autoObjectiveWorking = true;
        Host.Frames(60);
        Assert.True(hero.IsTargetInSpellRange(0, enemy));
        Assert.True(companion.IsTargetInSpellRange(0, enemy));
        // The hero's hits take 30, the companion's 3: both landed.
        float lost = 1000f - enemy.hp;
        Assert.True(lost >= 30f && lost % 30f > 0f);

        // Beyond the 15 leash from the leader, the companion drops the fight and comes back.
        hero.transform.position = new Vector3(-30, 0, 0);
        handler.OnStopAI();
        hero.Stop();
        Host.Frames(90);
        Assert.True((companion.transform.position - hero.transform.position).magnitude <= 4f);
        FightMgr.autoObjectiveWorking = false;
    }
}
