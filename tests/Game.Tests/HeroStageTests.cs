using LitJson;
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
    public void ClubStageFromLuaSpawnsTheTeamThenTheServersBossWhichFightsBackUntilTheHerosDeathPauses()
    {
        LoginTests.InCityAs("clubber");
        // The server's boss of stage 900001: creature 3002 (25 a hit) at (4,0,0), id 77, which the club has brought to 600 of 1000 hp.
        Host.Server.Game.ClubBosses[900001]["curHp"] = 600;
        LuaSystem.Instance().RunScript("LuaHelp.SetFightWarriors('[{\"entry\":101,\"quality\":1},{\"entry\":101,\"quality\":1}]'); LuaHelp.EnterClubStage(900001)");
        Assert.Null(LevelClubStage.current);
        Assert.True(EngineLoop.RunUntil(() => LevelClubStage.current != null && Scene.entry == 410004 && !Scene.isLoading, 10f));
        MainCamera();
        // The companion stands a random half turn round the hero; seed 1 puts him nearer the boss.
        Random.seed = 1;
        SceneScript<LevelClubStageScript>(Vector3.zero);

        Assert.True(EngineLoop.RunUntil(() => LevelClubStageScript.clubBoss != null && FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w != null), 10f));
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.Same(hero, FightMgr.Instance.listSelfWarriorTeam[0]);
        Assert.True(hero.isControlled);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Creature boss = LevelClubStageScript.clubBoss;
        Assert.Equal(77, boss.pid);
        Assert.Equal(new Vector3(4, 0, 0), boss.transform.position);
        Assert.Same(boss, PveFightPanel.instance.bossInfo.creature);
        // Past its Start the boss keeps the server's hp over its row's 400, and hits for its row's 25.
        Host.Frames(1);
        Assert.Equal(1000f, boss.maxHp);
        Assert.Equal(600f, boss.hp);
        Assert.Equal(25f, boss.combatData.damage);
        Assert.Single(boss.normalSpells);

        // The companion's AI goes for the boss and hits it for 10 until the boss's four hits fell him;
        // then the boss goes for the hero, who stands off auto, and his death pauses the fight.
        Warrior companion = FightMgr.Instance.listSelfWarriorTeam[1];
        Assert.True(EngineLoop.RunUntil(() => FightMgr.pause, 20f));
        Assert.True(hero.isDead && companion.isDead);
        Assert.Equal(550f, boss.hp);
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        FightMgr.pause = false;
    }

    /// <summary>A main player whose team is the cards of these heroes (level, quality and stars 1).</summary>
    static WarriorCard[] PlayerWithTeam(params int[] entries)
    {
        Player player = Player.mainPlayer = new Player();
        foreach (int entry in entries)
        {
            player.NewWarriorCard(new WarriorCard { entry = entry, level = 1, quality = 1, stars = 1 });
            player.teams.Add(entry);
        }
        player.BuildFullTeam();
        return player.GetFightTeamCard();
    }

    [Fact]
    public void FriendBossSlotsTakeThePlayersTeamAndTheirHitsKillTheBoss()
    {
        Host.Launched();
        WarriorCard[] cards = PlayerWithTeam(101, 102, 103);
        LevelLoader.Instance.CreateLevel(new LevelPvE(1, 0, null));
        MainCamera();
        FriendBossCreature boss = Unit<FriendBossCreature>("boss", new Vector3(0, 0, 5), 1, 300f);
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
        obj.SetActive(true);
        Host.Frames(1);

        // The player's three cards take the three slots in team order.
        Assert.True(EngineLoop.RunUntil(() => System.Array.TrueForAll(controller.GetSelfWarriors(), w => w != null), 10f));
        Warrior[] heroes = controller.GetSelfWarriors();
        Assert.Equal(cards, System.Array.ConvertAll(heroes, w => w.warriorCard));
        Assert.Equal(cards, controller.selfWarriorsAll);
        Assert.Empty(controller.selfWarriorsInQueue);
        Assert.Equal(300f, controller.bossOriginHp);
        Assert.False(controller.finished);
        Assert.True(UIUtility.IsPanelShowing("FriendBossFightPanel"));
        // The heroes' own hits bring the boss down: the fight is won, the controller stops 3 s later.
        Assert.True(EngineLoop.RunUntil(() => controller.finished, 20f));
        Assert.True(boss.isDead);
        Assert.True(System.Array.TrueForAll(heroes, w => !w.isDead));
        Assert.Equal(300f, FriendBossFightPanel.damageDealt);
        Host.Frames(31);
        Assert.False(controller.enabled);
        LevelLoader.Instance.CreateLevel(null);
        Player.mainPlayer = null;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TutorialLoadsTheTrainingGroundParksTheHeroesGivesHeroZeroControlAfterTheIntroFindsTheBossAndTeleportsOn(bool intro)
    {
        Host.Launched();
        // The login scene's guide player: a new account (pid 0) enters the tutorial with it.
        new GameObject("guide").AddComponent<GuidePlayerLoader>().guidePlayerJsonText = new TextAsset("{\"nickname\":\"guide\"}");
        Player guide = GuidePlayerLoader.LoadGuidePlayerAsMainPlayer();
        Assert.Same(guide, Player.mainPlayer);
        guide.EnterGuideStage();
        bool ended = false;
        LevelGuideStage.current.onEndEvent = () => ended = true;
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.TEST_ID && !Scene.isLoading, 10f));
        MainCamera();

        // The host puts the tutorial scene's objects in: its fight players, its controller and start trigger.
        GameObject obj = new GameObject("ControllerGuideStage");
        obj.SetActive(false);
        obj.AddComponent<GuideFightPlayerLoader>().guidePlayerJsonText = new TextAsset("{\"FightPlayers\":[{\"warriors\":[{\"entry\":101},{\"entry\":101}]}]}");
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
        // Without an intro, hero 0 takes control once his load has called back.
        if (intro)
            obj.AddComponent<TriggerOnLevelStart>().delayDoAction = 0.5f;
        obj.SetActive(true);

        if (intro)
        {
            Assert.True(EngineLoop.RunUntil(() => GameMode.isActionPlay && FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w != null), 10f));
            // During the intro both heroes are parked far away and none is in control.
            Assert.Null(FightMgr.Instance.activeWarrior);
            Assert.True(FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w.transform.position.magnitude > 100f));
            // The intro's trigger ends after its 0.5 s, and with it the action play: hero 0 takes control.
            Assert.True(EngineLoop.RunUntil(() => !GameMode.isActionPlay, 2f));
        }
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

    /// <summary>The arena from its level, with the scene's ControllerPvP4: the first selves of heroes 101, 102 against 103.</summary>
    static ControllerPvP4 Arena(int selves, float leftSecs, System.Action<bool> onFinish)
    {
        Host.Launched();
        LevelTournament level = LevelTournament.Create(410004, false, null, (win, time, l) => onFinish(win));
        LevelLoader.Instance.CreateLevel(level);
        LevelLoader.Instance.StartLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        MainCamera();
        // Lua hands the fight its players, as the arena's server answer gives them.
        string Card(int entry) => "{\"entry\":" + entry + ",\"level\":1,\"quality\":1,\"stars\":1}";
        string team = selves == 1 ? Card(101) : Card(101) + "," + Card(102);
        LuaSystem.Instance().RunScript("LuaHelp.SetFightPlayers('{\"FightPlayers\":[{\"warriors\":[" + team + "]}],\"EnemyFightPlayers\":[{\"warriors\":[" + Card(103) + "]}]}')");
        GameObject obj = new GameObject("ControllerPvP4");
        obj.SetActive(false);
        ControllerPvP4 controller = obj.AddComponent<ControllerPvP4>();
        controller.cameraStartPoint = obj.transform;
        controller.selfSpawnPoints = new Transform[selves];
        for (int i = 0; i < selves; i++)
        {
            controller.selfSpawnPoints[i] = new GameObject("self" + i).transform;
            controller.selfSpawnPoints[i].position = new Vector3(3 * i, 0, 0);
        }
        // The enemy's point stands under a side turned round: its warrior faces back at the self side.
        Transform enemySide = new GameObject("enemySide").transform;
        enemySide.position = new Vector3(0, 0, 100);
        enemySide.rotation = Quaternion.Euler(0, 180, 0);
        controller.enemySpawnPoints = new[] { new GameObject("enemy").transform };
        controller.enemySpawnPoints[0].parent = enemySide;
        controller.enemySpawnPoints[0].localPosition = Vector3.zero;
        controller.enemySpawnPoints[0].localRotation = Quaternion.identity;
        controller.leftSecs = leftSecs;
        obj.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && FightMgr.Instance.listEnemyWarriorTeam.Count == 1, 10f));
        return controller;
    }

    [Fact]
    public void ArenaTeamsSpawnTargetTheNearestEnemyAndTheTimeLimitEndsInALossReportedToLuaAndTheLevel()
    {
        bool? won = null;
        Arena(1, 2f, win => won = win);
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
        Assert.False(LevelTournament.current.IsStart);
        Assert.Equal(false, LuaSystem.Instance().RunScript("return PvPResult.win")[0]);
        Assert.Equal(true, LuaSystem.Instance().RunScript("return PvPResult.timeout")[0]);
        FightMgr.pause = false;
        LevelLoader.Instance.CreateLevel(null);
    }

    [Fact]
    public void ArenaTwoAgainstOneTheTeammatesSpareEachOtherAndBeatTheEnemyByTheirHits()
    {
        bool? won = null;
        Arena(2, 120f, win => won = win);
        Assert.True(EngineLoop.RunUntil(() => FightMgr.Instance.listSelfWarriorTeam.TrueForAll(w => w != null), 10f));
        List<Warrior> team = FightMgr.Instance.listSelfWarriorTeam;
        Warrior enemy = FightMgr.Instance.listEnemyWarriorTeam[0];
        Assert.Equal(new[] { 11, 12 }, team.ConvertAll(w => w.team));
        Assert.True(EngineLoop.RunUntil(() => won != null, 60f));
        Assert.True(won.Value);
        Assert.True(enemy.isDead);
        Assert.True(team.TrueForAll(w => !w.isDead));
        // The enemy went for the nearer self (slot 0); slot 1 took no hit, from it or its teammate.
        Assert.True(team[0].hp < team[0].maxHp);
        Assert.Equal(team[1].maxHp, team[1].hp);
        Assert.Equal(true, LuaSystem.Instance().RunScript("return PvPResult.win")[0]);
        Assert.Equal(false, LuaSystem.Instance().RunScript("return PvPResult.timeout")[0]);
        FightMgr.pause = false;
        LevelLoader.Instance.CreateLevel(null);
    }

    [Fact]
    public void TreasureLevelSpawnsTheChosenHeroAndEndsOnItsTimeLimitWithStarsAndGoldToLuaThenGoesToTheCity()
    {
        Host.Launched();
        WarriorCard card = PlayerWithTeam(101)[0];
        // Lua enters treasure stage 2 (800 gold, 120 s) with hero 101, as the game does.
        LuaSystem.Instance().RunScript("LuaHelp.EnterTreasureStage(2, '101', 0, 'city')");
        LevelTreasureStage level = LevelTreasureStage.current;
        Assert.Equal(800, level.goldLeft);
        Assert.Equal(800, level.sceneGoldLeft);
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        // The host puts the scene's script in where the heroes start.
        GameObject script = new GameObject("script");
        script.transform.position = new Vector3(2, 0, 0);
        script.AddComponent<LevelTreasureStageScript>();
        Assert.True(EngineLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null, 5f));
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.Same(card, hero.warriorCard);
        Assert.True(hero.isControlled && hero.GetComponent<LevelPveWarriorAI>() != null);
        Assert.Equal(new Vector3(2, 0, 0), hero.transform.position);
        Assert.Equal(card.finalProperty.maxHP, hero.maxHp);
        // The scene's gold goes to the player as it is taken, never more than is left.
        level.KilledGold += level.StealSceneGold(200);
        level.KilledGold += level.StealSceneGold(700);
        Assert.Equal(800, level.KilledGold);
        Assert.Equal(0, level.GetSceneGold());
        // A hit takes the hero down to 40% of his hp.
        Unit<Creature>("foe", new Vector3(4, 0, 0), 1).DamageTarget(hero, hero.maxHp * 0.6f);

        Assert.True(level.IsStart);
        Assert.InRange(level.missionLeftTime, 1, 120);
        // Time is up: the level is summarized; of the four star rules, "under 60 s" and "hero keeps 50%" fail.
        Assert.True(EngineLoop.RunUntil(() => !level.IsStart, 30f, 0.5f));
        Assert.Equal(0, level.missionLeftTime);
        Assert.Equal(new object[] { 120.0, 800.0, 2.0, 0.0 }, LuaSystem.Instance().RunScript("return TreasureResult[1], TreasureResult[2], TreasureResult[3], TreasureResult[4]"));
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        Player.mainPlayer = null;
    }

    [Fact]
    public void ExpStageFromLuaTakesItsLootThenPlaysEachWaveToItsTimeLimitWithItsLootShareAndEnds()
    {
        Host.Launched();
        Player.mainPlayer = new Player();
        LuaSystem.Instance().RunScript("LuaHelp.EnterTreasureStage(1001, '', 0, '')");
        LevelExpStage level = (LevelExpStage)LevelTreasureStage.current;
        // Stage 1001's loot 10 gives reward groups 100 and 200: six item rewards, the first 500 of item 1.
        Assert.Equal(6, level.leftItemRewards.Count);
        Assert.Equal(500, level.leftItemRewards[0].itemCount);
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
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
        // Spawn entry 2 of stage 1001 drops reward 0 of its wave always; its 500 items split 1 : 3.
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
            Host.Frames(1);
            Assert.Equal(3002, creature.creatureEntry);
            Assert.Equal(400f, creature.maxHp);
            Assert.Single(creature.normalSpells);
            List<RewardTemplate> loot = script.RequestItemLoot(creature);
            Assert.Equal(script.waveInfos[wave].weight == 3f ? 375 : 125, loot[0].itemCount);
            total += loot[0].itemCount;
            // Nobody fells it: at the wave's 10 s limit it plays Escape and goes, and the next wave follows.
            Host.Frames(94);
            Assert.False(level.missionComplete);
            Assert.True(EngineLoop.RunUntil(() => creature.animator.currentState == "Escape", 1f));
            Assert.True(EngineLoop.RunUntil(() => creature == null, 2f));
        }
        Assert.Equal(500, total);
        Assert.True(EngineLoop.RunUntil(() => level.missionComplete, 1f));
        Assert.True(EngineLoop.RunUntil(() => !level.IsStart, 10f));
        Assert.Equal(new object[] { 1.0, 0.0 }, LuaSystem.Instance().RunScript("return TreasureResult[4], TreasureResult[2]"));
        LevelLoader.Instance.CreateLevel(null);
        Player.mainPlayer = null;
    }

    /// <summary>A player of level 5 whose team is hero 101 of the quality given, with the world boss times given.</summary>
    static Player WorldBossPlayer(int quality, int timeLeft, int waitLeft)
    {
        Player player = new Player { pid = 777, level = 5, WBtimeLeft = timeLeft, WBrepaireTimeLeft = waitLeft };
        player.warriorInventory[101] = new WarriorCard { entry = 101, level = 5, quality = quality, player = player };
        player.teams.Add(101);
        player.BuildFullTeam();
        return Player.mainPlayer = player;
    }

    /// <summary>The world boss scene's objects: the script with the team's spawner, and the spawn point of boss 3002 (400 hp, 25 a hit).</summary>
    static LevelWorldBossScript WorldBossScene()
    {
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.WBOSS_ID && !Scene.isLoading, 10f));
        MainCamera();
        GameObject obj = new GameObject("LevelWorldBossScript");
        obj.SetActive(false);
        LevelWorldBossScript script = obj.AddComponent<LevelWorldBossScript>();
        script.spawner = new GameObject("spawner").transform;
        script.bossLoader = new GameObject("boss").AddComponent<CreatureLoader>();
        script.bossLoader.transform.position = new Vector3(0, 0, 5);
        script.bossLoader.creatureEntry = 3002;
        script.bossLoader.createDelay = -1f;
        obj.SetActive(true);
        return script;
    }

    [Fact]
    public void WorldBossFromLuaPlacesTheTeamFightsTheBossToItsFallAndReportsTheWinTheDamageAndTheHitsThenReEntersOrGoesToTheCity()
    {
        Host.Launched();
        Player player = WorldBossPlayer(6, 60, -1);
        LuaSystem.Instance().RunScript("LuaHelp.ClearAllDamage(); LuaHelp.SetAutoFight(true); LuaHelp.EnterWorldBoss()");
        LevelWorldBoss level = LevelWorldBoss.current;
        LevelWorldBossScript script = WorldBossScene();
        Assert.InRange(level.missionLeftTime, 59, 60);

        // Without a wait the fight begins once the team and the boss stand.
        Assert.True(EngineLoop.RunUntil(() => level.isFighting, 10f));
        Warrior hero = script.ActiveWarrior;
        Creature boss = script.boss;
        Assert.Same(hero, FightMgr.Instance.activeWarrior);
        Assert.Same(hero, WorldBossWarriorController.warrior);
        Assert.Same(player.warriorInventory[101], hero.warriorCard);
        Assert.Equal(254f, hero.maxHp);
        Assert.Equal(29f, hero.combatData.damage);
        Assert.True(EngineLoop.RunUntil(() => LuaSystem.Instance().RunScript("return WBResult")[0] != null, 60f));
        // The hero on auto felled the boss with 14 hits of 29; the boss's hits of 25 took 225 of his 254.
        Assert.True(boss.isDead && !hero.isDead);
        Assert.Equal(true, LuaSystem.Instance().RunScript("return WBResult")[0]);
        Assert.Equal(29f, hero.hp);
        object[] got = LuaSystem.Instance().RunScript("LuaHelp.GetAllDamage(); return AllDamage, LuaHelp.GetMaxHitNum()");
        JsonData damage = JsonMapper.ToObject((string)got[0]);
        Assert.Equal(406, (int)damage[hero.pid.ToString()]);
        Assert.Equal(225, (int)damage[boss.pid.ToString()]);
        Assert.Equal(14.0, got[1]);
        Assert.Equal(new object[] { "{}", 0.0 }, LuaSystem.Instance().RunScript("LuaHelp.ClearAllDamage(); LuaHelp.GetAllDamage(); return AllDamage, LuaHelp.GetMaxHitNum()"));

        // Leaving the fight for the boss scene re-enters it in place; a plain leave goes to the city.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.RetWBScene);
        Assert.False(level.isFighting);
        Assert.Same(level, LevelWorldBoss.current);
        Assert.False(Scene.isLoading);
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        FightMgr.autoObjectiveWorking = false;
        FightMgr.pause = false;
        Player.mainPlayer = null;
    }

    [Fact]
    public void WorldBossFightBeginsAfterItsWaitAndEndsInALossWhenTheTeamFallsOrTheTimeRunsOut()
    {
        foreach (int timeLeft in new[] { 60, 5 })
        {
            Host.Launched();
            WorldBossPlayer(1, timeLeft, 3);
            List<string> heard = new List<string>();
            LevelWorldBoss level = LevelWorldBoss.Create(Scene.WBOSS_ID, false, () => heard.Add("finish"), (win, time, l) => heard.Add(win + " " + Mathf.RoundToInt(time)));
            LevelLoader.Instance.CreateLevel(level);
            LevelLoader.Instance.StartLevel();
            LevelWorldBossScript script = WorldBossScene();
            Assert.True(EngineLoop.RunUntil(() => script.boss != null && script.ActiveWarrior != null, 10f));
            Warrior hero = script.ActiveWarrior;
            // During the wait nobody acts.
            Host.Frames(5);
            Assert.False(level.isFighting);
            Assert.Equal(new Vector3(0, 0, 5), script.boss.transform.position);
            Assert.True(EngineLoop.RunUntil(() => level.isFighting, 5f));

            // Off auto the hero stands; the boss comes and hits him for 25 until he falls after 7 s,
            // unless the 5 s of the level run out 2 s into the fight, after one hit.
            Assert.True(EngineLoop.RunUntil(() => heard.Count == 1, 30f));
            Assert.Equal("finish", heard[0]);
            Assert.Equal(timeLeft == 60 ? 0f : 79f, hero.hp);
            Assert.Equal(400f, script.boss.hp);
            Assert.Equal(false, LuaSystem.Instance().RunScript("return WBResult")[0]);
            // The delayed report follows 2 s later.
            Host.Frames(19);
            Assert.Single(heard);
            Host.Frames(2);
            Assert.Equal(new[] { "finish", timeLeft == 60 ? "False 7" : "False 2" }, heard);
            LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
            Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        }
        FightMgr.pause = false;
        Player.mainPlayer = null;
    }

    [Fact]
    public void AfterLuaStopsTheWorldBossAITheBossStandsStillAndTheNextFightStartsWithItOn()
    {
        Host.Launched();
        WorldBossPlayer(1, 60, -1);
        foreach (bool stopped in new[] { true, false })
        {
            LuaSystem.Instance().RunScript("LuaHelp.EnterWorldBoss()");
            LevelWorldBoss level = LevelWorldBoss.current;
            LevelWorldBossScript script = WorldBossScene();
            Assert.True(EngineLoop.RunUntil(() => level.isFighting, 10f));
            if (stopped) LuaSystem.Instance().RunScript("LuaHelp.StopWorldBossAI()");
            Host.Frames(1);
            Vector3 at = script.boss.transform.position;
            // Off auto the hero stands; the boss comes and hits him unless Lua has stopped it.
            Host.Frames(50);
            Assert.Equal(stopped, script.boss.transform.position == at);
            Assert.Equal(stopped, script.ActiveWarrior.hp == script.ActiveWarrior.maxHp);
            LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
            Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        }
        FightMgr.pause = false;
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
        Host.Frames(5);
        // The leader is gone for a moment on the way: the companion follows him on once he is back.
        mgr.activeWarrior = null;
        Host.Frames(2);
        mgr.activeWarrior = hero;
        hero.transform.position = new Vector3(-20, 0, 0);
        Host.Frames(90);
        Assert.True((companion.transform.position - hero.transform.position).magnitude <= 4f);
        FightMgr.autoObjectiveWorking = false;
    }
}
