using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

public class CityTests
{
    static object Lua(string expr) => LuaSystem.Instance().RunScript("return " + expr)[0];

    /// <summary>The launched game with a main player (captain card 101), in the city with its captain placed.</summary>
    static Player EnterCity()
    {
        Host.Launched();
        if (Scene.IsInCity() && CityWarriorController.warrior != null && Player.mainPlayer != null)
            return Player.mainPlayer;
        var player = new Player { pid = 777, level = 5, nickname = "Hero" };
        var card = new WarriorCard { entry = 101, level = 5 };
        card.player = player;
        player.warriorInventory[101] = card;
        player.teams.Add(101);
        GameClient.pid = 777;
        Player.mainPlayer = player;
        Scene.LoadScene(Scene.CITY_ID);
        Assert.True(EngineLoop.RunUntil(() => !Scene.isLoading && CityWarriorController.instance != null
            && CityWarriorController.instance.firstCameraLookAt && Lua("LoadedScene") != null, 20f));
        return player;
    }

    [Fact]
    public void CityShowsItsUIPlacesTheCaptainAndRebuildsHimWhenTheCaptainChanges()
    {
        Player player = EnterCity();
        Assert.True(UIUtility.IsPanelShowing((int)MainUIRoot.UILayer.Main, "MainPanel"));
        Assert.True(UIUtility.IsPanelShowing("ToolbarPanel") && UIUtility.IsPanelShowing("ChatPanel"));
        Assert.True(CityScript.IsCityReady());
        Warrior hero = CityScript.Instance.GetMainWarroir();
        Assert.Same(hero, CityWarriorController.warrior);
        Assert.Same(player.captainWarriorCard, hero.warriorCard);
        Assert.NotNull(hero.GetComponent<CityWarriorController>());
        Assert.Equal(400001.0, System.Convert.ToDouble(Lua("LoadedScene")));

        // The nameplate: name, level, VIP.
        Assert.True(EngineLoop.RunUntil(() => hero.hudTarget.hudPanel is PlayerInfoHudPanel, 5f));
        var plate = (PlayerInfoHudPanel)hero.hudTarget.hudPanel;
        Host.Frames(1);
        Assert.Equal("Hero", plate.playerNameLabel.text);
        Assert.Equal("5", plate.playerLevelLabel.text);
        Assert.Equal("-", plate.playerVipLevel.text);
        Assert.False(plate.playerVipBg.isEnabled);

        // A captain change in the city rebuilds the hero, from the new captain's own prefab.
        var second = new WarriorCard { entry = 102, level = 5, player = player };
        player.warriorInventory[102] = second;
        player.RepositionWarriorTeamReturn(new[] { 102 }, true);
        Assert.True(EngineLoop.RunUntil(() => CityWarriorController.warrior != null && CityWarriorController.warrior != hero
            && CityScript.Instance.GetMainWarroir() == CityWarriorController.warrior, 10f));
        Assert.Same(second, CityWarriorController.warrior.warriorCard);
        Assert.Equal("w102(Clone)", CityWarriorController.warrior.name);
        Assert.True(hero == null);
    }

    [Fact]
    public void MainTownShowsTheToolbarAndFollowsTheMainCamera()
    {
        EnterCity();
        var town = new GameObject("Town").AddComponent<MainTownScript>();
        Host.Frames(2);
        Assert.Same(Camera.main.gameObject, town.moveCamera);
        Assert.True(UIUtility.IsPanelShowing((int)MainUIRoot.UILayer.Main, "ToolbarPanel"));
        Object.Destroy(town.gameObject);
    }

    [Fact]
    public void WalkToReachesTheObjectThenCallsLuaAndStopAutoWalkDropsTheCallback()
    {
        EnterCity();
        Warrior hero = CityWarriorController.warrior;
        CityWarriorController controller = CityWarriorController.instance;
        var target = new GameObject("Target");
        target.transform.position = hero.transform.position + new Vector3(6f, 0f, 0f);
        var arrived = (LuaFunction)LuaSystem.Instance().RunScript("return function(o) Arrived = true end")[0];
        controller.StartCoroutine(controller.WalkTo(target, arrived));
        Host.Frames(1);
        Assert.True(CityWarriorController.isAutoWalking);
        Assert.Equal(true, Lua("GetUIClass('MainPanel').autoWalking"));
        Assert.True(EngineLoop.RunUntil(() => Lua("Arrived") != null, 10f));
        Assert.True((hero.transform.position - target.transform.position).magnitude <= 2.5f);
        Assert.Equal(false, Lua("GetUIClass('MainPanel').autoWalking"));

        LuaSystem.Instance().RunScript("Arrived = nil");
        target.transform.position = hero.transform.position + new Vector3(-6f, 0f, 0f);
        controller.StartCoroutine(controller.WalkTo(target, (LuaFunction)LuaSystem.Instance().RunScript("return function(o) Arrived = true end")[0]));
        Host.Frames(2);
        controller.StopAutoWalk();
        Host.Frames(40);
        Assert.False(CityWarriorController.isAutoWalking);
        Assert.Null(Lua("Arrived"));
        CityBuilding.stopCheckInside = false;
        Object.Destroy(target);
    }

    [Fact]
    public void WorldBossControllerWalksTheHeroToATappedPoint()
    {
        EnterCity();
        var cam = new GameObject("BossCam").AddComponent<Camera>();
        cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        var go = new GameObject("BossHero");
        go.transform.position = new Vector3(5f, 0f, 5f);
        go.AddComponent<NavMeshAgent>();
        Warrior hero = go.AddComponent<Warrior>();
        var controller = go.AddComponent<WorldBossWarriorController>();
        controller.gameCamera = cam;
        Host.Frames(1);
        Assert.Equal(new Vector3(5f, 0f, 5f), WorldBossWarriorController.warriorPosition);
        // A tap where the ground's origin shows on screen (the camera now looks at the hero).
        Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
        Input.SetMouseButton(0, true);
        Host.Frames(1);
        Assert.True(hero.IsStop());
        Input.SetMouseButton(0, false);
        Host.Frames(1);
        // The tap is turned into a run to the ground point, and the hero gets there.
        Assert.False(hero.IsStop());
        Assert.True(EngineLoop.RunUntil(() => hero.IsStop(), 5f));
        Assert.True(hero.transform.position.magnitude <= 0.8f);
        Assert.Equal(hero.transform.position, WorldBossWarriorController.warriorPosition);
        Object.Destroy(go);
        Object.Destroy(cam.gameObject);
    }

    [Fact]
    public void BuildingsClickNearbyAskLuaToWalkWhenFarAndIgnoreTouchesWhileDisabled()
    {
        EnterCity();
        Warrior hero = CityWarriorController.warrior;
        CityBuilding npc = CityBuilding.FindWithBuildingName("Npc");
        CityBuilding.stopCheckInside = false;
        LuaSystem.Instance().RunScript("WalkTarget = nil; TalkingNpc = nil");

        // Far away: Lua is asked to walk there.
        hero.transform.position = npc.transform.position + new Vector3(8f, 0f, 0f);
        Host.Frames(1);
        npc.OnClick();
        Assert.Equal(true, Lua("WalkTarget ~= nil"));
        Assert.Null(Lua("TalkingNpc"));

        // A disabled building ignores the hero walking in.
        hero.transform.position = npc.transform.position + new Vector3(0.5f, 0f, 0f);
        hero.GetWarriorController().StopRun();
        Host.Frames(1);
        npc.enabled = false;
        npc.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        Host.Frames(3);
        Assert.Null(Lua("TalkingNpc"));

        // Within 1.2 the building clicks itself: the talk goes to Lua.
        npc.enabled = true;
        npc.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        Host.Frames(3);
        Assert.Equal(true, Lua("TalkingNpc ~= nil"));
    }

    [Fact]
    public void UnlockFlyOverMovesTheCameraOutAndBackThenCallsBack()
    {
        EnterCity();
        Camera cam = Camera.main;
        LookTargetCamera look = cam.GetComponent<LookTargetCamera>();
        CityBuilding mailbox = CityBuilding.FindWithBuildingName("Mailbox");
        mailbox.cameraPosOnFunctionOpen = new GameObject("CamPos").transform;
        mailbox.cameraPosOnFunctionOpen.position = new Vector3(100f, 30f, 100f);
        bool finished = false, reached = false, lookOff = false;
        Vector3 start = cam.transform.position;
        mailbox.PlayFunctionOpenEffect(cam, () => finished = true);
        Assert.True(EngineLoop.RunUntil(() =>
        {
            reached |= cam.transform.position == new Vector3(100f, 30f, 100f);
            lookOff |= !look.enabled;
            return finished;
        }, 10f));
        Assert.True(reached && lookOff && look.enabled);
        Assert.True((cam.transform.position - start).magnitude < 0.01f);
    }

    [Fact]
    public void BuildingMarkersShowIconNameAndAnArrowWhenOffScreen()
    {
        EnterCity();
        CityBuilding npc = CityBuilding.FindWithBuildingName("Npc");
        CityBuilding mailbox = CityBuilding.FindWithBuildingName("Mailbox");
        Assert.True(EngineLoop.RunUntil(() => npc.hudTarget.hudPanel is CityBuildingHudPanel && mailbox.hudTarget.hudPanel != null, 5f));
        Host.Frames(2);
        var npcHud = (CityBuildingHudPanel)npc.hudTarget.hudPanel;
        var mailHud = (CityBuildingHudPanel)mailbox.hudTarget.hudPanel;
        Assert.Equal("Old Man", npcHud.nameLabel.text);
        Assert.Equal("UI/npc", npcHud.texIcon.MainTexture.assetPath);
        Assert.Equal("UI/BuildingIcon/mail", mailHud.texIcon.MainTexture.assetPath);

        // The hero runs off from the building: its arrow shows once it is off screen, not before.
        Warrior hero = CityWarriorController.warrior;
        hero.transform.position = npc.transform.position + new Vector3(2f, 0f, 0f);
        Host.Frames(20);
        System.Func<bool> offScreen = () =>
        {
            Vector3 v = Camera.main.WorldToViewportPoint(npc.hudTarget.GetHudWorldPosition());
            return v.x < 0f || v.x > 1f || v.y < 0f || v.y > 1f;
        };
        Assert.False(offScreen() || npcHud.goArrow.activeSelf);
        hero.RunTo(npc.transform.position + new Vector3(40f, 0f, 40f));
        Assert.True(EngineLoop.RunUntil(() =>
        {
            Assert.False(npcHud.goArrow.activeSelf && !offScreen());
            return npcHud.goArrow.activeSelf;
        }, 15f));
        hero.GetWarriorController().StopRun();
    }

    [Fact]
    public void WorldMapMarkerShowsChapterProgressAndPortMarkerClicksToLua()
    {
        EnterCity();
        LuaSystem.Instance().RunScript("ChapterScores = { [0] = 9, [1] = 6 }");
        var go = new GameObject("Chapter1");
        HudTarget target = go.AddComponent<HudTarget>();
        WorldMapBuilding building = go.AddComponent<WorldMapBuilding>();
        building.hudTarget = target;
        building.idWorldMap = 1;
        building.buildingName = "Harbour";
        building.Awake();
        Assert.False(target.autoCreateHudPanel);
        Assert.Same(building, WorldMapBuilding.FindWithBuildingID(1));
        Assert.True(EngineLoop.RunUntil(() => target.hudPanel is WorldMapBuildingHudPanel, 5f));
        Host.Frames(3);
        var hud = (WorldMapBuildingHudPanel)target.hudPanel;
        Assert.Equal("Harbour", hud.nameLabel.text);
        // 6 of chapter 1's 9 stars.
        Assert.Equal(6f / 9f, hud.slider.value);
        Assert.Equal("66%", hud.lblprogress.text);
        Assert.False(hud.objlock.activeSelf);
        // Chapter 1 is the newest with stars, so chapter 2 is the newly opened one: no arrow on 1.
        Assert.False(hud.goArrow.activeSelf);
        Object.Destroy(go);

        var port = new GameObject("Port1");
        HudTarget portTarget = port.AddComponent<HudTarget>();
        portTarget.defaultHudPanelName = "portbuilding_hud";
        Assert.True(EngineLoop.RunUntil(() => portTarget.hudPanel is PortBuildingHudPanel, 5f));
        Host.Frames(1);
        var portHud = (PortBuildingHudPanel)portTarget.hudPanel;
        Assert.Equal("Port1", portHud.lblName.text);
        portHud.OnClickButton();
        Assert.Equal("Port1", Lua("ClickedPort"));
        Object.Destroy(port);
    }

    [Fact]
    public void WorldBattleNameplateAndMineShowCampCrystalAndHp()
    {
        EnterCity();
        var pk = new GameObject("PK").AddComponent<ControllerPKBattle>();
        pk.camp = 1;
        Warrior me = CityWarriorController.warrior;
        new FightMgr().activeWarrior = me;
        var other = new Player { pid = 900, level = 7, nickname = "Foe" };
        other.worldBattleCard = new WorldBattleCard { camp = 2, crystal = 4 };
        var go = new GameObject("Foe");
        Warrior foe = go.AddComponent<Warrior>();
        foe.warriorCard = new WarriorCard { entry = 101, player = other };
        foe.hp = 30f; foe.maxHp = 120f;
        HudTarget target = go.AddComponent<HudTarget>();
        target.CreateHudPanel("worldbattle_hud", (int)MainUIRoot.UILayer.Toolbar);
        Assert.True(EngineLoop.RunUntil(() => target.hudPanel is WorldBattleHudPanel, 5f));
        Host.Frames(1);
        var plate = (WorldBattleHudPanel)target.hudPanel;
        Assert.Equal("[FF0000]Foe", plate.playerNameLabel.text);
        Assert.Equal("7", plate.playerLevelLabel.text);
        Assert.Equal(0.25f, plate.hpPercSlider.value);
        Assert.Equal("UI/WorldBattle/camp2", plate.iconCamp.MainTexture.assetPath);
        Assert.Equal("UI/WorldBattle/crystal4", plate.iconCrystal.MainTexture.assetPath);
        other.worldBattleCard.crystal = 0;
        Assert.False(plate.iconCrystal.gameObject.activeSelf);

        // A mine registers itself; a camp set before its marker exists shows once set again.
        var mineGo = new GameObject("Mine");
        HudTarget mineTarget = mineGo.AddComponent<HudTarget>();
        mineTarget.autoCreateHudPanel = false;
        mineTarget.defaultHudPanelName = "worldbattlemime_hud";
        WorldBattleMime mine = mineGo.AddComponent<WorldBattleMime>();
        mine.hudTarget = mineTarget;
        mine.mimeId = 3;
        mine.camp = 2;
        Assert.True(EngineLoop.RunUntil(() => mineTarget.hudPanel is WorldBattleMimeHudPanel, 5f));
        mine.camp = 2;
        Assert.True(((WorldBattleMimeHudPanel)mineTarget.hudPanel).objCamp2.gameObject.activeSelf);
        me.transform.position = mine.transform.position + new Vector3(1f, 0f, 0f);
        mine.OnClick();
        Assert.Equal(3.0, System.Convert.ToDouble(Lua("CWorldBattleMgr.openedMime")));
        // An unregistered mine id opens nothing.
        LuaSystem.Instance().RunScript("CWorldBattleMgr.openedMime = nil");
        pk.OnClickMime(8);
        Assert.Null(Lua("CWorldBattleMgr.openedMime"));
        FightMgr.Instance.activeWarrior = null;
        foreach (var o in new Object[] { mineGo, go, pk.gameObject }) Object.Destroy(o);
        Host.Frames(1);
    }

    [Fact]
    public void JoystickTurnedByCameraYawRunsTheHeroAndHides()
    {
        EnterCity();
        Warrior hero = CityWarriorController.warrior;
        if (KofJoystickEvent.Instance == null)
        {
            var root = new GameObject("Joystick");
            var stick = new GameObject("Stick").AddComponent<EasyJoystick>();
            stick.JoystickName = "Move_Turn_Joystick";
            stick.transform.parent = root.transform;
            root.AddComponent<KofJoystickEvent>();
        }
        KofJoystickEvent.OnWarriorLoaded(hero);
        KofJoystickEvent.Instance.yAngle = 90f;
        Assert.True(KofJoystickEvent.IsCanShow());
        KofJoystickEvent.SetVisible(true);
        Assert.True(KofJoystickEvent.IsShow());
        EasyJoystick joy = KofJoystickEvent.Instance.GetComponentInChildren<EasyJoystick>();
        Vector3 start = hero.transform.position;
        // Stick up, camera turned 90 degrees: the hero runs along +x.
        joy.Drag(new Vector2(0f, 1f));
        Host.Frames(5);
        Assert.True(KofJoystickEvent.IsWorking());
        Vector3 moved = hero.transform.position - start;
        Assert.True(moved.x > 0.5f && Mathf.Abs(moved.z) < 0.01f);
        joy.Release();
        Host.Frames(1);
        Assert.True(hero.IsStop());
        KofJoystickEvent.SetVisible(false);
        Assert.False(KofJoystickEvent.IsShow());
    }

    [Fact]
    public void PasserWalksTheManagersPointsOnTheGroundThenFinishes()
    {
        EnterCity();
        CityPasserManager manager = Object.FindObjectOfType<CityPasserManager>();
        Assert.Same(manager, CityPasserManager.Instance);
        var other = new Player { pid = 901, level = 3, nickname = "Passer" };
        var go = new GameObject("Passer");
        go.transform.position = manager.transRandomMoveTo[0].position;
        go.AddComponent<NavMeshAgent>();
        Warrior passer = go.AddComponent<Warrior>();
        passer.warriorCard = new WarriorCard { entry = 101, player = other };
        PlayerBase finished = null;
        go.AddComponent<CityPasserController>().OnPasserRunFinished = p => finished = p;
        float nearest = float.MaxValue;
        Assert.True(EngineLoop.RunUntil(() =>
        {
            EngineLoop.Step(0.5f);
            foreach (Transform t in manager.transRandomMoveTo)
                if (t != manager.transRandomMoveTo[0]) nearest = Mathf.Min(nearest, (go.transform.position - t.position).magnitude);
            return finished != null;
        }, 20f));
        Assert.Same(other, finished);
        // It walked off towards the other points on the x/z ground.
        Assert.True(nearest < 10f);
        Object.Destroy(go);
    }
}
