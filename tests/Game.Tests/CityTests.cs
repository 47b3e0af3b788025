/*
 * Drives the launched game from sign-in into the city and checks, through its assertions, the
 * city's panels, the captain's rebuild, HUD nameplates and markers tracking on screen, scripted
 * walks with their Lua callbacks, the joystick, a passer and the error box shown without a main
 * player. Every test starts from EnterCity, which signs in a fresh account on each call through a
 * counter shared by the class. Time moves only when a test asks: Host.Frames runs a set count of
 * frames, and EngineLoop.RunUntil runs them until a condition holds or its limit in seconds
 * passes. Lua state is set and read through LuaSystem.Instance().RunScript.
 */
using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

public class CityTests
{
    /// <summary>
    /// Prepends "return " so the script's first result is the expression's value; the tests treat a
    /// null result as a Lua nil, which lets a wait notice when a global gets set.
    /// </summary>
    static object Lua(string expr) => LuaSystem.Instance().RunScript("return " + expr)[0];

    /// <summary>
    /// Pre-incremented in EnterCity, so the first name is "citizen1" and each call signs in under a
    /// name not used before in the run.
    /// </summary>
    static int accounts;

    /// <summary>
    /// The launched game signed in with a new account: the guide stage, the role made in the role
    /// scene, then the city; back once the camera looks at the captain.
    /// </summary>
    internal static Player EnterCity()
    {
        Assert.True(LoginTests.Login("citizen" + ++accounts));
        // The guide stage must exist and its scene be done loading before it can be skipped.
        Assert.True(EngineLoop.RunUntil(() => LevelGuideStage.current != null && !Scene.isLoading, 10f));
        // Skips the guide stage on to the role scene.
        LevelGuideStage.current.TeleportNextLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.REGIST_ID && !Scene.isLoading, 10f));
        // LoadedScene is cleared before the role is made, so the wait below sees it set by the
        // city's load and not by an earlier scene.
        LuaSystem.Instance().RunScript("LoadedScene = nil; CreateRole()");
        // All five must hold together: in the city, loading done, the controller made, its camera
        // already turned on the captain, and Lua has set LoadedScene again.
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading && CityWarriorController.instance != null
            && CityWarriorController.instance.firstCameraLookAt && Lua("LoadedScene") != null, 20f));
        // The server's game must know the signed-in player by the same positive pid.
        Assert.True(Player.mainPlayer.pid > 0 && Host.Server.Game.Players.ContainsKey(Player.mainPlayer.pid));
        return Player.mainPlayer;
    }

    [Fact]
    public void CityShowsItsUIPlacesTheCaptainAndRebuildsHimWhenTheCaptainChanges()
    {
        Player player = EnterCity();
        Assert.True(UIUtility.IsPanelShowing((int)MainUIRoot.UILayer.Main, "MainPanel"));
        Assert.True(UIUtility.IsPanelShowing("ToolbarPanel") && UIUtility.IsPanelShowing("ChatPanel"));
        Assert.True(CityScript.IsCityReady());
        // The hero from the city script, the controller's static warrior and the captain's card
        // must all be one object.
        Warrior hero = CityScript.Instance.GetMainWarrior();
        Assert.Same(hero, CityWarriorController.warrior);
        Assert.Same(player.captainWarriorCard, hero.warriorCard);
        Assert.NotNull(hero.GetComponent<CityWarriorController>());
        // Converted to double because the value comes back through the Lua bridge; 400001 is what
        // Lua stored as the loaded scene.
        Assert.Equal(400001.0, System.Convert.ToDouble(Lua("LoadedScene")));

        // The nameplate: name, level, VIP.
        Assert.True(EngineLoop.RunUntil(() => hero.hudTarget.hudPanel is PlayerInfoHudPanel, 5f));
        var plate = (PlayerInfoHudPanel)hero.hudTarget.hudPanel;
        // One frame lets the plate fill its labels from the player before they are read.
        Host.Frames(1);
        Assert.Equal(player.nickname, plate.playerNameLabel.text);
        Assert.Equal("1", plate.playerLevelLabel.text);
        // A new account has no VIP level: a dash, with its background turned off.
        Assert.Equal("-", plate.playerVipLevel.text);
        Assert.False(plate.playerVipBg.isEnabled);

        // A captain change in the city rebuilds the hero, from the new captain's own prefab.
        var second = new WarriorCard { entry = 102, level = 5, player = player };
        // The new card must be in the inventory before the team is set to it by entry 102.
        player.warriorInventory[102] = second;
        player.RepositionWarriorTeamReturn(new[] { 102 }, true);
        // Waits for a different warrior object that both the controller and the city script name
        // as the main one.
        Assert.True(EngineLoop.RunUntil(() => CityWarriorController.warrior != null && CityWarriorController.warrior != hero
            && CityScript.Instance.GetMainWarrior() == CityWarriorController.warrior, 10f));
        Assert.Same(second, CityWarriorController.warrior.warriorCard);
        Assert.Equal("w102(Clone)", CityWarriorController.warrior.name);
        // The old hero's C# reference stays, but the engine's overloaded equality reports it null
        // once the object is destroyed.
        Assert.True(hero == null);
    }

    [Fact]
    public void NameplatesAndMarkersStayOverWhatTheyMarkOnScreenAsTheHeroWalks()
    {
        EnterCity();
        Warrior hero = CityWarriorController.warrior;
        CityBuilding npc = CityBuilding.FindWithBuildingName("Npc");
        // Both panels are made after the city loads, so the test waits for them before reading.
        Assert.True(EngineLoop.RunUntil(() => hero.hudTarget.hudPanel is PlayerInfoHudPanel && npc.hudTarget.hudPanel != null, 5f));
        HudPanelLogic plate = hero.hudTarget.hudPanel, marker = npc.hudTarget.hudPanel;
        // The UI root's own camera draws the HUD.
        Camera ui = plate.uiCamera;
        Assert.Same(Object.FindObjectOfType<UIUtility>().GetComponentInChildren<UICamera>().GetComponent<Camera>(), ui);
        Assert.Same(ui, marker.uiCamera);
        // Pixel offset between where the UI camera draws a panel and where the main camera
        // projects its target's HUD point; the cast to Vector2 drops the depth, so only the
        // on-screen gap counts.
        System.Func<HudPanelLogic, Vector2> error = p => (Vector2)(ui.WorldToScreenPoint(p.transform.position) - Camera.main.WorldToScreenPoint(p.hudTarget.GetHudWorldPosition()));
        // Thirty frames let the panels settle on their targets before the first check.
        Host.Frames(30);
        // Both plate and marker sit within one pixel of their targets.
        Assert.True(error(plate).magnitude < 1f && error(marker).magnitude < 1f);
        Vector3 markerBefore = ui.WorldToScreenPoint(marker.transform.position);

        // The hero walks off and the camera follows him: the marker moves on screen with its building.
        hero.RunTo(hero.transform.position + new Vector3(6f, 0f, 4f));
        Assert.True(EngineLoop.RunUntil(() => hero.IsStop(), 10f));
        Host.Frames(30);
        Assert.True(error(plate).magnitude < 1f && error(marker).magnitude < 1f);
        // The marker's screen position moved more than 50 pixels, which only happens if the camera
        // moved with the hero.
        Assert.True((ui.WorldToScreenPoint(marker.transform.position) - markerBefore).magnitude > 50f);
    }

    [Fact]
    public void MainTownShowsTheToolbarAndFollowsTheMainCamera()
    {
        EnterCity();
        // The script is added at run time, after the city has loaded.
        var town = new GameObject("Town").AddComponent<MainTownScript>();
        // Two frames give the new script's start code time to find the camera and show its panel.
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
        // A Lua function that sets the global Arrived; it is the callback WalkTo calls on arrival.
        var arrived = (LuaFunction)LuaSystem.Instance().RunScript("return function(o) Arrived = true end")[0];
        // WalkTo is a coroutine, so it runs only when started through a behaviour.
        controller.StartCoroutine(controller.WalkTo(target, arrived));
        Host.Frames(1);
        Assert.True(CityWarriorController.isAutoWalking);
        // The Lua side of the main panel sees the same auto-walk state as the C# flag.
        Assert.Equal(true, Lua("GetUIClass('MainPanel').autoWalking"));
        Assert.True(EngineLoop.RunUntil(() => Lua("Arrived") != null, 10f));
        Assert.True((hero.transform.position - target.transform.position).magnitude <= 2.5f);
        // Arrival clears the Lua flag too.
        Assert.Equal(false, Lua("GetUIClass('MainPanel').autoWalking"));

        // Arrived is cleared so the second walk's outcome is not masked by the first.
        LuaSystem.Instance().RunScript("Arrived = nil");
        target.transform.position = hero.transform.position + new Vector3(-6f, 0f, 0f);
        controller.StartCoroutine(controller.WalkTo(target, (LuaFunction)LuaSystem.Instance().RunScript("return function(o) Arrived = true end")[0]));
        // Two frames put the walk under way before it is stopped.
        Host.Frames(2);
        LuaSystem.Instance().RunScript("LuaHelp.StopAutoWalk()");
        // Forty frames would be time enough for a held callback to fire, so a nil Arrived after
        // them shows it was dropped.
        Host.Frames(40);
        // Stopping clears both the walk flag and the buildings' hold on their inside checks.
        Assert.False(CityWarriorController.isAutoWalking || CityBuilding.stopCheckInside);
        Assert.Null(Lua("Arrived"));
        // The hero stopped with the walk, short of the target.
        Assert.True((hero.transform.position - target.transform.position).magnitude > 2.5f);
        Object.Destroy(target);
    }

    [Fact]
    public void WorldBossControllerWalksTheHeroToATappedPoint()
    {
        // A player past the first level, whose camera is put on the hero at once.
        EnterCity().level = 5;
        var cam = new GameObject("BossCam").AddComponent<Camera>();
        // The camera looks 45 degrees down, so a screen point maps to a distinct ground point.
        cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        var go = new GameObject("BossHero");
        go.transform.position = new Vector3(5f, 0f, 5f);
        go.AddComponent<NavMeshAgent>();
        Warrior hero = go.AddComponent<Warrior>();
        var controller = go.AddComponent<WorldBossWarriorController>();
        controller.gameCamera = cam;
        Host.Frames(1);
        // One frame is enough for the static position to mirror the hero's start.
        Assert.Equal(new Vector3(5f, 0f, 5f), WorldBossWarriorController.warriorPosition);
        // A tap where the ground's origin shows on screen (the camera now looks at the hero).
        Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
        Input.SetMouseButton(0, true);
        Host.Frames(1);
        // While the button is held the hero does not move yet.
        Assert.True(hero.IsStop());
        Input.SetMouseButton(0, false);
        Host.Frames(1);
        // The tap is turned into a run to the ground point, and the hero gets there.
        Assert.False(hero.IsStop());
        Assert.True(EngineLoop.RunUntil(() => hero.IsStop(), 5f));
        // Within 0.8 of the origin counts as arrived.
        Assert.True(hero.transform.position.magnitude <= 0.8f);
        Assert.Equal(hero.transform.position, WorldBossWarriorController.warriorPosition);
        // A walk stopped on the way stops the hero, and the buildings check him again.
        controller.StartCoroutine(controller.WalkTo(cam.gameObject, null));
        Host.Frames(2);
        controller.StopAutoWalk();
        Host.Frames(1);
        // Stopping stops the hero and lets the buildings check him again.
        Assert.True(hero.IsStop() && !CityBuilding.stopCheckInside);
        Object.Destroy(go);
        Object.Destroy(cam.gameObject);
    }

    [Fact]
    public void AFarTapWalksTheHeroToTheNpcForTheTalkAndAfterAStoppedWalkTheNpcStillTalksWhenReached()
    {
        Player player = EnterCity();
        Warrior hero = CityWarriorController.warrior;
        CityBuilding npc = CityBuilding.FindWithBuildingName("Npc");
        // Cleared so the wait below sees a talk started by this click.
        LuaSystem.Instance().RunScript("TalkingNpc = nil");

        // The hero starts more than 4 away: Lua walks him there, the server hears where he walks,
        // and on arrival the talk starts.
        Assert.True((hero.transform.position - npc.transform.position).magnitude > 4f);
        npc.OnClick();
        Host.Frames(1);
        Assert.True(CityWarriorController.isAutoWalking);
        Assert.True(EngineLoop.RunUntil(() => Lua("TalkingNpc") != null, 15f));
        Assert.True((hero.transform.position - npc.transform.position).magnitude <= 2.5f);
        // The server keeps the latest walk under the player's pid; the test checks its x value of
        // 58.
        Assert.True(EngineLoop.RunUntil(() => Host.Server.Game.Walks.ContainsKey(player.pid), 5f));
        Assert.Equal(58.0, (double)Host.Server.Game.Walks[player.pid]["x"]);

        // A walk to the mailbox stopped on the way, a tap on it from close by; then the hero walks back up to the Npc.
        LuaSystem.Instance().RunScript("TalkingNpc = nil");
        CityBuilding mailbox = CityBuilding.FindWithBuildingName("Mailbox");
        mailbox.OnClick();
        // Two frames start the walk to the mailbox before it is stopped.
        Host.Frames(2);
        LuaSystem.Instance().RunScript("LuaHelp.StopAutoWalk()");
        // A stopped walk never reaches the mailbox, so its panel stays closed.
        Assert.False(UIUtility.IsPanelShowing("MailboxPanel"));
        // From 2.5 away the tap opens the mailbox's panel, and its view loads.
        hero.transform.position = mailbox.transform.position + new Vector3(2.5f, 0f, 0f);
        // One frame so the moved position is seen before the tap.
        Host.Frames(1);
        mailbox.OnClick();
        Assert.True(EngineLoop.RunUntil(() => UIUtility.GetPanelGameObject("MailboxPanel") != null, 5f));
        // Hidden so the panel does not stay over the rest of the test.
        UIUtility.HidePanel("MailboxPanel");
        hero.RunTo(npc.transform.position, 0.5f);
        Assert.True(EngineLoop.RunUntil(() => hero.IsStop(), 10f));
        // A disabled building ignores the hero coming in; enabled, it clicks itself within 1.2.
        npc.enabled = false;
        // SendMessage calls OnTriggerEnter by name, as the engine would when the hero's collider
        // comes in.
        npc.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        Host.Frames(3);
        // The disabled building started no talk.
        Assert.Null(Lua("TalkingNpc"));
        npc.enabled = true;
        npc.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        Host.Frames(3);
        // Compared in Lua, so the check holds whatever value TalkingNpc has.
        Assert.Equal(true, Lua("TalkingNpc ~= nil"));
    }

    [Fact]
    public void UnlockFlyOverMovesTheCameraOutAndBackThenCallsBack()
    {
        EnterCity();
        Camera cam = Camera.main;
        LookTargetCamera look = cam.GetComponent<LookTargetCamera>();
        CityBuilding mailbox = CityBuilding.FindWithBuildingName("Mailbox");
        // A fresh transform gives the effect a place to fly the camera to.
        mailbox.cameraPosOnFunctionOpen = new GameObject("CamPos").transform;
        mailbox.cameraPosOnFunctionOpen.position = new Vector3(100f, 30f, 100f);
        // The states checked pass during the effect, so they are caught as they happen inside the
        // wait.
        bool finished = false, reached = false, lookOff = false;
        Vector3 start = cam.transform.position;
        mailbox.PlayFunctionOpenEffect(cam, () => finished = true);
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // The or-assignment keeps a true once seen, even after the camera moves away again.
            reached |= cam.transform.position == new Vector3(100f, 30f, 100f);
            lookOff |= !look.enabled;
            return finished;
        }, 10f));
        // The camera got to the point, the look script was off on the way, and it is on again at
        // the end.
        Assert.True(reached && lookOff && look.enabled);
        // The camera is back within 0.01 of where it started.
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
        // The icon's texture is checked by its asset path.
        Assert.Equal("UI/npc", npcHud.texIcon.MainTexture.assetPath);
        Assert.Equal("UI/BuildingIcon/mail", mailHud.texIcon.MainTexture.assetPath);

        // The hero runs off from the building: its arrow shows once it is off screen, not before.
        Warrior hero = CityWarriorController.warrior;
        // Two units from the Npc keeps it in view at the start.
        hero.transform.position = npc.transform.position + new Vector3(2f, 0f, 0f);
        // Twenty frames let the camera and marker settle near the building.
        Host.Frames(20);
        // Viewport coordinates outside 0 to 1 on either axis mean the HUD point is out of view.
        System.Func<bool> offScreen = () =>
        {
            Vector3 v = Camera.main.WorldToViewportPoint(npc.hudTarget.GetHudWorldPosition());
            return v.x < 0f || v.x > 1f || v.y < 0f || v.y > 1f;
        };
        Assert.False(offScreen() || npcHud.goArrow.activeSelf);
        // Offset (40, 0, 40) is about 56.6 units, enough to take the building out of view.
        hero.RunTo(npc.transform.position + new Vector3(40f, 0f, 40f));
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // Checked on every frame of the wait: the arrow never shows while the building is
            // still on screen.
            Assert.False(npcHud.goArrow.activeSelf && !offScreen());
            return npcHud.goArrow.activeSelf;
        }, 15f));
        // Stops the run left going once the arrow has shown.
        hero.GetWarriorController().StopRun();
    }

    [Fact]
    public void WorldMapMarkerShowsChapterProgressAndPortMarkerClicksToLua()
    {
        int pid = EnterCity().pid;
        // The server's record: the first chapter's three stages won with 3 stars each, stage 2001 of chapter 1 with 2.
        Host.Server.Game.Players[pid]["stages"] = LitJson.JsonMapper.ToObject("{\"1001\": {\"entry\": 1001, \"score\": 3, \"isPassed\": true}, "
            + "\"1002\": {\"entry\": 1002, \"score\": 3, \"isPassed\": true}, \"1003\": {\"entry\": 1003, \"score\": 3, \"isPassed\": true}, "
            + "\"2001\": {\"entry\": 2001, \"score\": 2, \"isPassed\": true}}");
        // The marker is made while the main player is asked for again, and fills once he is back.
        PlayerUtility.LogoutMainPlayer();
        // Only log lines after this count are checked for exceptions.
        int logged = Host.Log.Count;
        var go = new GameObject("Chapter1");
        HudTarget target = go.AddComponent<HudTarget>();
        WorldMapBuilding building = go.AddComponent<WorldMapBuilding>();
        building.hudTarget = target;
        building.idWorldMap = 1;
        building.buildingName = "Harbour";
        // Awake is called by hand because the fields above are set after the component was added.
        building.Awake();
        // Building the marker itself, the building turns off its target's own panel making.
        Assert.False(target.autoCreateHudPanel);
        Assert.Same(building, WorldMapBuilding.FindWithBuildingID(1));
        Assert.True(EngineLoop.RunUntil(() => target.hudPanel is WorldMapBuildingHudPanel, 5f));
        Host.Frames(3);
        // Fetching the main player again should fill the marker already made.
        PlayerUtility.RequestMainPlayer();
        Assert.True(EngineLoop.RunUntil(() => Player.mainPlayer != null && Player.mainPlayer.IsStagePassed(2001), 10f));
        Host.Frames(3);
        // Starting without a player and filling later must log no exception.
        Assert.DoesNotContain(Host.Log.Skip(logged), line => line.Contains("Exception"));
        var hud = (WorldMapBuildingHudPanel)target.hudPanel;
        Assert.Equal("Harbour", hud.nameLabel.text);
        // 2 of chapter 1's 3 stars.
        Assert.Equal(2f / 3f, hud.slider.value);
        // Two thirds is shown as 66, so the percent is cut, not rounded up to 67.
        Assert.Equal("66%", hud.lblprogress.text);
        Assert.False(hud.objlock.activeSelf);
        // Chapter 1 is the newest with stars, so chapter 2 is the newly opened one: no arrow on 1.
        Assert.False(hud.goArrow.activeSelf);
        // Its tap box is the building's box as seen on screen, put in the UI through the UI root's camera.
        go.AddComponent<BoxCollider>();
        // The tap box comes from the building's collider, so one is added first and its size must
        // not be zero.
        Assert.NotEqual(Vector3.zero, hud.AddTestCollider().size);
        Object.Destroy(go);

        var port = new GameObject("Port1");
        HudTarget portTarget = port.AddComponent<HudTarget>();
        // The panel name is set after the target is added and the panel is still the port's.
        portTarget.defaultHudPanelName = "portbuilding_hud";
        Assert.True(EngineLoop.RunUntil(() => portTarget.hudPanel is PortBuildingHudPanel, 5f));
        Host.Frames(1);
        var portHud = (PortBuildingHudPanel)portTarget.hudPanel;
        Assert.Equal("Port1", portHud.lblName.text);
        // Tapping the port hands its name to Lua.
        portHud.OnClickButton();
        Assert.Equal("Port1", Lua("ClickedPort"));
        Object.Destroy(port);
    }

    [Fact]
    public void WorldBattleNameplateAndMineShowCampCrystalAndHp()
    {
        EnterCity();
        // The watching side is camp 1; the foe below is camp 2.
        var pk = new GameObject("PK").AddComponent<ControllerPKBattle>();
        pk.camp = 1;
        Warrior me = CityWarriorController.warrior;
        new FightMgr().activeWarrior = me;
        var other = new Player { pid = 900, level = 7, nickname = "Foe" };
        other.worldBattleCard = new WorldBattleCard { camp = 2, crystal = 4 };
        var go = new GameObject("Foe");
        Warrior foe = go.AddComponent<Warrior>();
        foe.warriorCard = new WarriorCard { entry = 101, player = other };
        // 30 of 120 hp gives the slider's 0.25.
        foe.hp = 30f; foe.maxHp = 120f;
        HudTarget target = go.AddComponent<HudTarget>();
        target.CreateHudPanel("worldbattle_hud", (int)MainUIRoot.UILayer.Toolbar);
        Assert.True(EngineLoop.RunUntil(() => target.hudPanel is WorldBattleHudPanel, 5f));
        Host.Frames(1);
        var plate = (WorldBattleHudPanel)target.hudPanel;
        // The foe's name carries a red color code ahead of it.
        Assert.Equal("[FF0000]Foe", plate.playerNameLabel.text);
        Assert.Equal("7", plate.playerLevelLabel.text);
        Assert.Equal(0.25f, plate.hpPercSlider.value);
        Assert.Equal("UI/WorldBattle/camp2", plate.iconCamp.MainTexture.assetPath);
        Assert.Equal("UI/WorldBattle/crystal4", plate.iconCrystal.MainTexture.assetPath);
        other.worldBattleCard.crystal = 0;
        // Checked with no frame between: the icon follows the card's crystal count at once.
        Assert.False(plate.iconCrystal.gameObject.activeSelf);

        // A mine registers itself; a camp set before its marker exists shows once set again.
        var mineGo = new GameObject("Mine");
        HudTarget mineTarget = mineGo.AddComponent<HudTarget>();
        // The mine's marker is not made by the target itself.
        mineTarget.autoCreateHudPanel = false;
        mineTarget.defaultHudPanelName = "worldbattlemime_hud";
        WorldBattleMime mine = mineGo.AddComponent<WorldBattleMime>();
        mine.hudTarget = mineTarget;
        mine.mimeId = 3;
        mine.camp = 2;
        Assert.True(EngineLoop.RunUntil(() => mineTarget.hudPanel is WorldBattleMimeHudPanel, 5f));
        // The camp was set before the marker existed; setting it again shows it.
        mine.camp = 2;
        Assert.True(((WorldBattleMimeHudPanel)mineTarget.hudPanel).objCamp2.gameObject.activeSelf);
        // The hero stands one unit off, close enough for the tap to open the mine.
        me.transform.position = mine.transform.position + new Vector3(1f, 0f, 0f);
        mine.OnClick();
        Assert.Equal(3.0, System.Convert.ToDouble(Lua("CWorldBattleMgr.openedMime")));
        // An unregistered mine id opens nothing.
        LuaSystem.Instance().RunScript("CWorldBattleMgr.openedMime = nil");
        // Mine 8 was never registered, so the click opens nothing.
        pk.OnClickMime(8);
        Assert.Null(Lua("CWorldBattleMgr.openedMime"));
        // The active warrior is cleared so the destroyed hero objects are not left referenced.
        FightMgr.Instance.activeWarrior = null;
        foreach (var o in new Object[] { mineGo, go, pk.gameObject }) Object.Destroy(o);
        Host.Frames(1);
    }

    [Fact]
    public void TheStickTheUIHoldsShowsByItsRulesAndMovesTheHeroInTheCityAndInAClubStage()
    {
        EnterCity();
        Warrior hero = CityWarriorController.warrior;
        // IsShow is passed as the wait's condition.
        Assert.True(EngineLoop.RunUntil(KofJoystickEvent.IsShow, 5f));
        Assert.Same(hero, KofJoystickEvent.Instance.activeWarrior);
        EasyJoystick joy = KofJoystickEvent.Instance.GetComponentInChildren<EasyJoystick>();
        Assert.Equal(EasyJoystick.DynamicArea.UserDefined, joy.area);
        // A camera turned 90 degrees; the stick's directions are turned with it.
        KofJoystickEvent.Instance.yAngle = 90f;
        Vector3 start = hero.transform.position;
        // Stick up, camera turned 90 degrees: the hero runs along +x.
        joy.Drag(new Vector2(0f, 1f));
        Host.Frames(5);
        Assert.True(KofJoystickEvent.IsWorking());
        Vector3 moved = hero.transform.position - start;
        // Up on the stick moves along +x only.
        Assert.True(moved.x > 0.5f && Mathf.Abs(moved.z) < 0.01f);
        joy.Release();
        Host.Frames(1);
        // Releasing the stick stops the hero at once.
        Assert.True(hero.IsStop());
        // In the city one panel on the stack keeps the stick, a second hides it.
        UpMaxRankPanel.OpenUpMaxRankPanel(2, 1, 10);
        FightPreparePanel.OpenFightPreparePanel();
        // With two panels on the stack the stick hides.
        Assert.True(EngineLoop.RunUntil(() => !KofJoystickEvent.IsShow(), 5f));
        UIUtility.HidePanel("FightPreparePanel");
        Host.Frames(1);
        // Back to one panel, the stick shows again after a frame.
        Assert.True(KofJoystickEvent.IsShow());
        UIUtility.HidePanel("UpMaxRankPanel");

        // A club stage entered from Lua; its scene's script spawns the team, and the stick steers the first hero.
        LuaSystem.Instance().RunScript("LuaHelp.EnterClubStage(900001)");
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 410004 && !Scene.isLoading, 10f));
        // In the stage the stick stays hidden until the stage's hero is spawned.
        Assert.False(KofJoystickEvent.IsShow());
        var cam = new GameObject("Main Camera");
        // Tagged so Camera.main finds it.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var logic = new GameObject("LevelClubStageScript");
        // Made inactive so the spawner is set before the script's engine calls run on activation.
        logic.SetActive(false);
        logic.AddComponent<LevelClubStageScript>().spawner = new GameObject("spawner").transform;
        logic.SetActive(true);
        Assert.True(EngineLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && KofJoystickEvent.IsShow(), 10f));
        Warrior fighter = FightMgr.Instance.activeWarrior;
        // In a fight the stick switches to the battle area.
        Assert.Equal(EasyJoystick.DynamicArea.Battle, joy.area);
        start = fighter.transform.position;
        // Stick right, camera turned 90 degrees: the hero runs along -z.
        joy.Drag(new Vector2(1f, 0f));
        Host.Frames(5);
        moved = fighter.transform.position - start;
        Assert.True(moved.z < -0.5f && Mathf.Abs(moved.x) < 0.01f);
        joy.Release();
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        // Leaving the stage returns to the city.
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
    }

    [Fact]
    public void AnotherPlayerOfTheServerWalksThroughTheCitysRoutePointsAsAPasserAndGoes()
    {
        // The first account's player becomes another player once the second account signs in.
        Player other = EnterCity();
        EnterCity();
        CityPasserManager manager = CityPasserManager.Instance;
        Assert.Same(Object.FindObjectOfType<CityPasserManager>(), manager);
        // The server names its other players, newest first; the passer is loaded from the player's own data.
        Warrior passer = null;
        // The passer is found among the passer controllers by the first player's pid.
        Assert.True(EngineLoop.RunUntil(() => (passer = Object.FindObjectsOfType<CityPasserController>().Select(c => c.GetComponent<Warrior>())
            .FirstOrDefault(w => w.warriorCard.player.pid == other.pid)) != null, 20f));
        Assert.Equal(other.nickname, passer.warriorCard.player.nickname);
        // It walks to each route point and is gone from the last one.
        var reached = new System.Collections.Generic.HashSet<Transform>();
        Vector3 last = passer.transform.position;
        Assert.True(EngineLoop.RunUntil(() =>
        {
            // The passer destroyed, the engine reports it null and the wait ends.
            if (passer == null) return true;
            last = passer.transform.position;
            foreach (Transform t in manager.transRandomMoveTo)
                if ((last - t.position).magnitude < 1f) reached.Add(t);
            return false;
        }, 60f, 0.1f));
        Assert.Equal(manager.transRandomMoveTo.Length, reached.Count);
        // Its last position is at a route point, so it went from there.
        Assert.Contains(manager.transRandomMoveTo, t => (last - t.position).magnitude < 1f);
    }

    [Fact]
    public void TheCityWithoutAMainPlayerShowsTheErrorBoxAfterThirtySecondsAndGoesNoFurther()
    {
        // The main player is gone (logged out) when the city is entered again.
        EnterCity();
        // Logged out, then the city is entered again from Lua.
        LuaSystem.Instance().RunScript("PlayerUtility.LogoutMainPlayer(); LuaHelp.ChooseLevel(CitySceneId)");
        Assert.True(EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading, 10f));
        // Only log lines after this count are checked for exceptions.
        int logged = Host.Log.Count;
        // The box must be absent after 290 frames and present after 20 more, bracketing the thirty
        // seconds.
        Host.Frames(290);
        Assert.False(MessageBoxPanel.IsShowing());
        Host.Frames(20);
        Assert.True(LoginTests.Shows(GameLocalization.GetErrorString(1)));
        Host.Frames(20);
        Assert.DoesNotContain(Host.Log.Skip(logged), line => line.Contains("Exception"));
        // With no main player the city never shows its main panel.
        Assert.False(UIUtility.IsPanelShowing((int)MainUIRoot.UILayer.Main, "MainPanel"));
        // Hides the box so it does not stay up.
        MessageBoxPanel.Hide();
    }
}
