/*
 * Drives the game's panels and widgets end to end through the test host. Each test either opens a
 * panel through the game's own entry point and waits for its GameObject, or builds a widget from
 * bare GameObjects, wiring its fields by hand before calling it. Panel waits for a panel to
 * appear, Child reaches a component by transform path, and Click sends OnClick to a path as a UI
 * button would receive it. The tests share the engine loop, the host's log, the panel stack and
 * static game state, so some end by clearing the warrior, controller or panel they set up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelAndWidgetTests
{
    /// <summary>
    /// Fails the test if the named panel does not appear within 10 seconds; otherwise it runs one
    /// more frame, so the panel has had a frame of its own before the test reads its children.
    /// </summary>
    static GameObject Panel(string name)
    {
        Assert.True(EngineLoop.RunUntil(() => UIUtility.GetPanelGameObject(name) != null, 10f));
        Host.Frames(1);
        return UIUtility.GetPanelGameObject(name);
    }

    /// <summary>
    /// The path is slash-separated under root. A wrong path makes Find return null, and the next
    /// call then throws and fails the test. Click uses SendMessage, so every component on the
    /// target with an OnClick method receives it.
    /// </summary>
    static T Child<T>(GameObject root, string path) where T : Component => root.transform.Find(path).GetComponent<T>();
    static void Click(GameObject root, string path) => root.transform.Find(path).gameObject.SendMessage("OnClick");

    /// <summary>
    /// Makes a new GameObject holding just T, parented under parent when one is given, so a
    /// widget's fields can be filled with standalone children; a null parent leaves it at the scene
    /// root.
    /// </summary>
    static T Widget<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Presses the first active ButtonYes anywhere in the scene, which answers whichever
    /// confirmation box is up. First throws if none is active yet, so callers run a couple of
    /// frames after the click that opens the box.
    /// </summary>
    static void Yes() => Object.FindObjectsOfType<Transform>().First(t => t.name == "ButtonYes" && t.gameObject.activeInHierarchy).gameObject.SendMessage("OnClick");

    /// <summary>A stage entered from Lua, once its first scene is in.</summary>
    static LevelBase EnterStage(string lua, int scene)
    {
        // Runs the Lua entry, waits up to 10 seconds until the scene entry equals scene and
        // loading has ended, then returns whatever level the loader holds as current.
        LuaSystem.Instance().RunScript(lua);
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == scene && !Scene.isLoading, 10f));
        return LevelLoader.Instance.CurLevel;
    }

    /// <summary>The stage is left for the city, its fight and clock running again.</summary>
    static void LeftForTheCity(LevelBase stage)
    {
        // Waits until no level is current and the city has loaded, then checks that the old
        // stage's pause flag, the fight manager's static pause and the panel are all cleared, so a
        // quit has to undo the pause it started under.
        Assert.True(EngineLoop.RunUntil(() => LevelLoader.Instance.CurLevel == null && Scene.IsInCity() && !Scene.isLoading, 10f));
        Assert.False(stage.IsPaused || FightMgr.pause || UIUtility.IsPanelShowing("LevelPausedPanel"));
    }

    /// <summary>The paused panel, opened as the fight's pause button opens it, past the quick-click guard.</summary>
    static GameObject Pause()
    {
        // Six frames pass after the panel appears before it is returned, so every click a test
        // makes on it comes after the guard.
        UIUtility.ShowPanel("LevelPausedPanel");
        GameObject panel = Panel("LevelPausedPanel");
        Host.Frames(6);
        return panel;
    }

    [Fact]
    public void ThePausedPanelPausesResumesRetriesAndEachQuitLeavesItsStage()
    {
        CityTests.EnterCity();
        // Marks where this run's log lines begin, so the Exception check below reads only what
        // these stage runs wrote.
        int logged = Host.Log.Count;
        // A campaign stage plays in its own scene, without the role scene's carousel.
        LevelBase stage = EnterStage("StartStage(1002)", 300001);
        Assert.Null(Object.FindObjectOfType<RoleCreate>());
        GameObject panel = Pause();
        // Opening the panel pauses the stage and shows the Normal page; Continue hides the panel
        // and lifts the pause.
        Assert.True(stage.IsPaused);
        Assert.True(panel.transform.Find("Normal").gameObject.activeSelf);
        Click(panel, "Normal/Continue");
        Assert.False(UIUtility.IsPanelShowing("LevelPausedPanel"));
        Assert.False(stage.IsPaused);

        // Restart opens a confirmation box. Two frames let it appear before Yes is pressed, and
        // the restart also ends in the city.
        Click(Pause(), "Normal/Restart");
        Host.Frames(2);
        Yes();
        LeftForTheCity(stage);

        // Each quit, from a stage entered from Lua: the normal one and the world map's ask first.
        foreach (string enter in new[] { "StartStage(1003)", "LuaHelp.EnterWorldStage(1003, 0, '')" })
        {
            stage = EnterStage(enter, 300001);
            panel = Pause();
            // The static fight pause is set by hand before Abort, so LeftForTheCity proves the
            // quit clears it as well as the stage's own pause.
            FightMgr.pause = true;
            Click(panel, "Normal/Abort");
            Host.Frames(2);
            Yes();
            LeftForTheCity(stage);
        }
        // Covers only the Restart run and the two quits; the GvE and club runs below write lines
        // after this check.
        Assert.DoesNotContain(Host.Log.Skip(logged), line => line.Contains("Exception"));

        // A GvE fight, whose scene holds its script and controller, is not paused; its quit is posted.
        stage = EnterStage("LuaHelp.EnterGveStage(1003, 0, '')", 300001);
        // The script and controller are added after the stage has loaded and before the panel
        // opens, so the panel finds them when it opens and leaves the stage running.
        var gve = new GameObject("GvE");
        gve.AddComponent<LevelScript>();
        gve.AddComponent<ControllerGvE>();
        panel = Pause();
        Assert.False(stage.IsPaused);
        Click(panel, "Normal/Abort");
        Host.Frames(2);
        Yes();
        LeftForTheCity(stage);

        // A club stage quits at once, without a prompt, once the server lets the player go.
        stage = EnterStage("LuaHelp.EnterClubStage(900001)", 410004);
        panel = Pause();
        Assert.True(stage.IsPaused);
        Click(panel, "Normal/Abort");
        Assert.False(UIUtility.IsPanelShowing("LevelPausedPanel"));
        Assert.Same(stage, LevelLoader.Instance.CurLevel);
        LeftForTheCity(stage);
    }

    [Fact]
    public void InTheWorldBattleThePausedPanelShowsTheExpLeftAndGoWalksTheHeroToTheNearestBattlePoint()
    {
        // An account with a player enters the city, where the world battle is fought, with no level.
        LoginTests.InCityAs("fighter");
        // A PK controller in the scene, with the city hero as the fight's active warrior, makes
        // the paused panel show its PkBattle page instead of Normal.
        var pk = new GameObject("PK").AddComponent<ControllerPKBattle>();
        Warrior hero = CityWarriorController.warrior;
        new FightMgr().activeWarrior = hero;
        // From (70, 0, 55), the point at (80, 0, 50) is about 11.2 units away. The test expects Go
        // to pick it over the other battle points.
        hero.transform.position = new Vector3(70f, 0f, 55f);
        int logged = Host.Log.Count;
        GameObject panel = Pause();
        Assert.False(panel.transform.Find("Normal").gameObject.activeSelf);
        Assert.True(panel.transform.Find("PkBattle/HideInMime").gameObject.activeInHierarchy);
        // The remaining exp shown for this account is 0.
        Assert.Equal("今日剩余经验：0", Child<UILabel>(panel, "PkBattle/ExpRemain").text);

        // Go closes the panel and the hero walks to the nearer battle point, (80, 0, 50).
        Click(panel, "PkBattle/HideInMime/Go");
        Assert.False(UIUtility.IsPanelShowing("LevelPausedPanel"));
        // The walk counts as done once the hero has stopped within 1 unit of the point; it must
        // get there within 10 seconds.
        Assert.True(EngineLoop.RunUntil(() => hero.IsStop() && (hero.transform.position - new Vector3(80f, 0f, 50f)).magnitude < 1f, 10f));
        Assert.DoesNotContain(Host.Log.Skip(logged), line => line.Contains("Exception"));
        // The active warrior and the PK controller are cleared so later tests do not run inside a
        // world battle; one frame lets the deferred Destroy take effect.
        FightMgr.Instance.activeWarrior = null;
        Object.Destroy(pk.gameObject);
        Host.Frames(1);
    }

    [Fact]
    public void TheRewardPanelShowsTheRewardsGivenAndCallsBackOnClose()
    {
        Host.Launched();
        Host.LoadDataSets();
        // Shorthand for the template lookup by entry.
        var item = TemplateDict<int, ItemTemplate>.GetTemplate;
        int closed = 0;
        // The first call loads the view and is closed at once, with no callback, so the second
        // call finds the view already loaded.
        RewardPanel.ShowRewardPanel("First", new[] { item(1) }, new[] { 5 });
        GameObject panel = Panel("RewardPanel");
        Click(panel, "Content/Close");

        // The view is loaded now, so this opens at once: it must show this call's rewards.
        RewardPanel.ShowRewardPanel("Won", new[] { item(5), item(6) }, new[] { 3, 1 }, () => closed++);
        Assert.Equal("Won", Child<UILabel>(panel, "Content/Title").text);
        Transform grid = panel.transform.Find("Content/Grid");
        // Entry 5 fills slot 0 as an item with its count of 3. Entry 6 fills slot 1 as a card with
        // a star label. Slot 2 stays hidden because only two rewards were given.
        Assert.True(grid.Find("Item0/Item").gameObject.activeSelf);
        Assert.Equal("3", Child<UILabel>(panel, "Content/Grid/Item0/Item/Number").text);
        Assert.True(grid.Find("Item1/Card").gameObject.activeSelf);
        Assert.Equal("2", Child<UILabel>(panel, "Content/Grid/Item1/Card/Star").text);
        Assert.False(grid.Find("Item2").gameObject.activeSelf);
        // The second slot sits at x 120 in the grid.
        Assert.Equal(new Vector3(120, 0, 0), grid.Find("Item1").localPosition);

        Click(panel, "Content/Close");
        // Close runs the callback given to the second call exactly once and hides the panel.
        Assert.Equal(1, closed);
        Assert.False(UIUtility.IsPanelShowing("RewardPanel"));
    }

    [Fact]
    public void UpMaxRankFightPrepareAndPostPanelsShowTheirData()
    {
        Host.Launched();
        // Depth of the panel stack before this test, so each close can be checked to pop what its
        // open pushed.
        int stacked = PanelStack.Count;
        UpMaxRankPanel.OpenUpMaxRankPanel(12, 30, 500);
        GameObject rank = Panel("UpMaxRankPanel");
        Assert.Equal("Highest rank: 12", Child<UILabel>(rank, "Rank").text);
        Assert.Equal("30", Child<UILabel>(rank, "Up").text);
        Assert.Equal("500", Child<UILabel>(rank, "Reward").text);
        Assert.Equal(stacked + 1, PanelStack.Count);
        Click(rank, "Close");
        Assert.Equal(stacked, PanelStack.Count);

        FightPreparePanel.OpenFightPreparePanel();
        GameObject prepare = Panel("FightPreparePanel");
        // Ready and Request leave the prepare panel open; only Close removes it, which returns the
        // stack to its starting depth.
        Click(prepare, "Ready");
        Click(prepare, "Request");
        Assert.True(UIUtility.IsPanelShowing("FightPreparePanel"));
        Click(prepare, "Close");
        Assert.Equal(stacked, PanelStack.Count);

        var notices = Host.Server.Notices;
        // The list is refilled under its own lock, so any other reader holding the same lock never
        // sees it half-filled.
        lock (notices.List)
        {
            notices.List.Clear();
            notices.List.Add(new GameServer.NoticeBoard.Notice { title = "Update", text = "New heroes", bNew = 1 });
            notices.List.Add(new GameServer.NoticeBoard.Notice { title = "Event", text = "Double gold", bHot = 1, texId = 1, texName = "notice/gold" });
        }
        // Clears PostPanel's static data, so the wait below sees this download rather than data
        // left by an earlier test.
        PostPanel.Clear();
        UIUtility.ShowPanel("PostPanel");
        GameObject post = Panel("PostPanel");
        Assert.True(EngineLoop.RunUntil(() => PostPanel.data != null, 10f));
        Host.Frames(3);
        // Row 0 holds the first notice with its New mark and row 1 the second with Hot. Row 2 is
        // hidden since there are only two notices, and the text shown is the first notice's.
        Assert.Equal("Update", Child<UILabel>(post, "List/Page/Row0/Name").text);
        Assert.True(post.transform.Find("List/Page/Row0/New").gameObject.activeSelf);
        Assert.True(post.transform.Find("List/Page/Row1/Hot").gameObject.activeSelf);
        Assert.False(post.transform.Find("List/Page/Row2").gameObject.activeSelf);
        Assert.Equal("New heroes", Child<UILabel>(post, "Text/Label").text);

        // Selecting row 1 shows the second notice's picture, whose texId is 1, with its text and
        // texture path.
        Click(post, "List/Page/Row1");
        Assert.True(post.transform.Find("Pictures/Picture1").gameObject.activeSelf);
        Assert.Equal("Double gold", Child<UILabel>(post, "Pictures/Picture1/texLabel").text);
        Assert.Equal("notice/gold", Child<UITexture>(post, "Pictures/Picture1/texSprite").MainTexture.assetPath);
        Click(post, "Close");
        Assert.True(PostPanel.isFinish);
    }

    [Fact]
    public void ItemCardsShowCardItemAndRideLayoutsAndCounts()
    {
        Host.LoadDataSets();
        // The card, item and ride layouts are plain GameObjects wired by hand, so SetData's choice
        // of layout is read from their active flags and labels.
        ItemCardItem card = Widget<ItemCardItem>(null, "ItemCard");
        card.goCard = new GameObject("Card");
        card.lblStarCard = Widget<UILabel>(card.goCard.transform, "Star");
        card.lblNameCard = Widget<UILabel>(card.goCard.transform, "Name");
        card.goItem = new GameObject("Item");
        card.lblCountItem = Widget<UILabel>(card.goItem.transform, "Count");
        card.sprQualityBorderItem = Widget<UISprite>(card.goItem.transform, "Border");
        card.goSoulItem = new GameObject("Ride");
        card.lblCountSoulItem = Widget<UILabel>(card.goSoulItem.transform, "Count");

        // SetData takes an entry and a count. Entry 6 shows the card layout with a hero name and
        // stars. Entry 5 with count 0 shows the item layout with its count hidden. Entry 8 with 4
        // shows the count and a fragment border.
        card.SetData(6, 1);
        Assert.True(card.goCard.activeSelf && !card.goItem.activeSelf);
        Assert.Equal("hero_101", card.lblNameCard.text);
        Assert.Equal("2", card.lblStarCard.text);

        card.SetData(5, 0);
        Assert.True(card.goItem.activeSelf && !card.goCard.activeSelf);
        Assert.False(card.lblCountItem.gameObject.activeSelf);
        card.SetData(8, 4);
        Assert.True(card.lblCountItem.gameObject.activeSelf);
        Assert.Equal("4", card.lblCountItem.text);
        Assert.Equal("quality_fragment_3", card.sprQualityBorderItem.spriteName);

        // Entry 9 takes the ride layout. The call with 2 comes right after one with 0, and the
        // count label must be active afterwards.
        card.SetData(9, 0);
        card.SetData(9, 2);
        Assert.True(card.goSoulItem.activeSelf && !card.goItem.activeSelf);
        Assert.True(card.lblCountSoulItem.gameObject.activeSelf);
        Assert.Equal("2", card.lblCountSoulItem.text);
    }

    [Fact]
    public void ExpAndMaterialItemsReportTapsAndLongPresses()
    {
        Host.LoadDataSets();
        ItemTemplate potion = TemplateDict<int, ItemTemplate>.GetTemplate(5);
        ExpInfoItem exp = Widget<ExpInfoItem>(null, "Exp");
        exp.itemIcon = Widget<UITexture>(exp.transform, "Icon");
        exp.numberLabel = Widget<UILabel>(exp.transform, "Number");
        exp.borderBox = Widget<UISprite>(exp.transform, "Border");
        exp.itemNameLabel = Widget<UILabel>(exp.transform, "Name");
        exp.itemEffectLabel = Widget<UILabel>(exp.transform, "Effect");
        exp.longPressEvent = Widget<UIPressContinueEvent>(exp.transform, "Press");
        var reports = new List<int>();
        // The handler gets each report's entry and icon, and it also calls DecNumber, so each
        // report uses up one of the two potions.
        exp.OnDummy = (entry, icon) => { reports.Add(entry); exp.DecNumber(); };
        exp.UpdateItemInfo(potion, 2);
        Assert.Equal("potion", exp.itemNameLabel.text);

        // Holding the press makes the widget report again and again. The wait polls every 0.05
        // seconds, for up to 5 seconds, until two reports have come in, and then the press is
        // released.
        exp.longPressEvent.SendMessage("OnPress", true);
        Assert.True(EngineLoop.RunUntil(() => reports.Count >= 2, 5f, 0.05f));
        exp.longPressEvent.SendMessage("OnPress", false);
        // The report carries the template's entry, 5. After two decrements the count reads 0, and
        // a third DecNumber returns false.
        Assert.Equal(5, reports.Last());
        Assert.Equal("0", exp.numberLabel.text);
        Assert.False(exp.DecNumber());

        UIUpmaterialItem mat = Widget<UIUpmaterialItem>(null, "Mat");
        mat.icon = Widget<UITexture>(mat.transform, "Icon");
        mat.numberLabel = Widget<UILabel>(mat.transform, "Number");
        mat.havSelMatObject = new GameObject("Selected");
        mat.enablePressEvent = Widget<UIPressContinueEvent>(mat.transform, "Enable");
        var picked = new List<UpmaterialItem>();
        // OnPick receives the UpmaterialItem itself. A press with no hold reports once, and the
        // handler's decrement takes the count from 3 to 2.
        var info = new UpmaterialItem { matTemplate = potion, number = 3, OnPick = m => { picked.Add(m); m.DecNumber(); } };
        mat.Show(info);
        mat.enablePressEvent.SendMessage("OnPress", true);
        mat.enablePressEvent.SendMessage("OnPress", false);
        Assert.Equal(new[] { info }, picked);
        Assert.Equal("2", mat.numberLabel.text);
    }

    [Fact]
    public void PvpWidgetsShowHeadsStatesAndFrames()
    {
        Host.LoadDataSets();
        PVPEnemyWarriorInfo enemy = Widget<PVPEnemyWarriorInfo>(null, "Enemy");
        enemy.headIcon = Widget<UITexture>(enemy.transform, "Head");
        enemy.levelLabel = Widget<UILabel>(enemy.transform, "Level");
        enemy.starLabel = Widget<UILabel>(enemy.transform, "Star");
        enemy.sprQualityBgCard = Widget<UISprite>(enemy.transform, "Bg");
        enemy.sprQualityBorderCard = Widget<UISprite>(enemy.transform, "Border");
        // The level, 9, goes to its label and the last argument, 2, picks the border sprite;
        // passing null hides the whole widget.
        enemy.ShowInfo(new TextureEx("icon/hero_1001"), 9, 3, 2);
        Assert.Equal("9", enemy.levelLabel.text);
        Assert.Equal("quality_border_2", enemy.sprQualityBorderCard.spriteName);
        enemy.ShowInfo(null);
        Assert.False(enemy.gameObject.activeSelf);

        PVPResultHeadItem head = Widget<PVPResultHeadItem>(null, "Head");
        head.headeIcon = Widget<UIMaskedTexture>(head.transform, "Icon");
        head.levelLabel = Widget<UILabel>(head.transform, "Level");
        head.starLabel = Widget<UILabel>(head.transform, "Star");
        head.bgBox = Widget<UISprite>(head.transform, "Bg");
        head.borderBox = Widget<UISprite>(head.transform, "Border");
        head.nameLabel = Widget<UILabel>(head.transform, "Name");
        // The name and head icon path both come from entry 101's data; the icon path is not built
        // from the entry number.
        head.FlushHeadInfo(new WarriorCard { entry = 101, level = 7, stars = 2, quality = 1 });
        Assert.Equal("hero_101", head.nameLabel.text);
        Assert.Equal("icon/hero_1002", head.headeIcon.MainTexture.assetPath);

        PVPResultPlayer player = Widget<PVPResultPlayer>(null, "Player");
        player.headIcon = Widget<UITexture>(player.transform, "Icon");
        player.nameLabel = Widget<UILabel>(player.transform, "Name");
        player.levelLabel = Widget<UILabel>(player.transform, "Level");
        player.powerLabel = Widget<UILabel>(player.transform, "Power");
        player.FlushResultPlayer(new Player { nickname = "Ann", level = 14 });
        Assert.Equal("Ann", player.nameLabel.text);
        // This player has no power set, so 0 is shown.
        Assert.Equal("0", player.powerLabel.text);

        PVPRewardBtnState btn = Widget<PVPRewardBtnState>(null, "Btn");
        btn.showDisabel = new GameObject("Disabled");
        btn.showEnable = new GameObject("Enabled");
        // After SetToFinish, none of the three state checks reports true.
        btn.SetToEnable();
        Assert.True(btn.IsEnable() && !btn.IsDisable() && !btn.IsFinish());
        btn.SetToFinish();
        Assert.False(btn.IsEnable() || btn.IsDisable() || btn.IsFinish());

        PvpInfoItem info = Widget<PvpInfoItem>(null, "Info");
        info.headImg = Widget<UITexture>(info.transform, "Head");
        info.levelLabel = Widget<UILabel>(info.transform, "Level");
        info.starLabel = Widget<UILabel>(info.transform, "Star");
        info.qualityLabel = Widget<UILabel>(info.transform, "Quality");
        info.qualityBox = Enumerable.Range(0, 3).Select(i => new GameObject("Box" + i)).ToArray();
        // Turns on one of the three quality boxes, the second, and formats the level and plus
        // value as LV20 and +3.
        info.Show(null, 20, 4, 3, 1);
        Assert.Equal(new[] { false, true, false }, info.qualityBox.Select(b => b.activeSelf));
        Assert.Equal("+3", info.qualityLabel.text);
        Assert.Equal("LV20", info.levelLabel.text);

        PVPLostShowInfoGroup groups = Widget<PVPLostShowInfoGroup>(null, "Lost");
        // With one second between switches, every one of the 40 ten-frame steps must show exactly
        // one group, and more than one group must appear over the run.
        groups.switchGroupTimeGap = 1f;
        groups.showGroupObject = Enumerable.Range(0, 4).Select(i => new GameObject("Group" + i)).ToArray();
        var shown = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            Host.Frames(10);
            Assert.Single(groups.showGroupObject, g => g.activeSelf);
            shown.Add(groups.showGroupObject.First(g => g.activeSelf).name);
        }
        Assert.True(shown.Count > 1);
    }

    /// <summary>
    /// Records each OnTooltip argument and counts Ping messages, so widgets that work through
    /// SendMessage can be observed.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public List<bool> tips = new List<bool>();
        public int pings;
        void OnTooltip(bool show) { tips.Add(show); }
        void Ping() { pings++; }
    }

    [Fact]
    public void TipsTriggerFontStylePoolAndRepeatedMessages()
    {
        Host.Launched();
        // The UI root's camera finds what is pressed; the target stands in its middle.
        Camera cam = Object.FindObjectOfType<UITipsTrigger>().GetComponent<Camera>();
        Receiver target = Widget<Receiver>(cam.transform, "Target");
        // One unit in front of the camera, with a collider, the target is what a press at the
        // screen's centre hits.
        target.transform.localPosition = new Vector3(0, 0, 1);
        target.gameObject.AddComponent<BoxCollider>();
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Input.mousePosition = centre;
        Input.SetMouseButton(0, true);
        Host.Frames(1);
        // After one pressed frame the trigger reports the target's collider. Five more frames hold
        // the press, and the release must give the tooltip calls true then false.
        Assert.Equal(UITipsTrigger.GetTriggerCollider(), target.GetComponent<Collider>());
        Host.Frames(5);
        Input.SetMouseButton(0, false);
        EngineLoop.RunUntil(() => target.tips.Count == 2, 2f);
        Assert.Equal(new[] { true, false }, target.tips);
        // A press and release at the screen corner hits nothing and adds no tooltip call.
        Input.mousePosition = Vector3.zero;
        Input.SetMouseButton(0, true);
        Host.Frames(1);
        Input.SetMouseButton(0, false);
        Host.Frames(1);
        Assert.Equal(2, target.tips.Count);

        // ambigiousFont stores a UIFont as the bitmap font. A Font becomes the true-type font and
        // clears the bitmap one. Assigning a Texture leaves a true-type font in place.
        var style = new FloatingTextStyle();
        var bitmap = Widget<UIFont>(null, "Bitmap");
        style.ambigiousFont = bitmap;
        Assert.Same(bitmap, style.ambigiousFont);
        style.ambigiousFont = new Font();
        Assert.Null(style.bitmapFont);
        Assert.Same(style.trueTypeFont, style.ambigiousFont);
        style.ambigiousFont = new Texture();
        Assert.NotNull(style.trueTypeFont);

        // One shared instance per type and name; once it is destroyed, the next request makes a
        // new one.
        Receiver shared = MonoInstancePool.GetInstance<Receiver>();
        Assert.Same(shared, MonoInstancePool.GetInstance<Receiver>());
        Assert.NotSame(shared, MonoInstancePool.GetInstance<Receiver>("Other"));
        Object.DestroyImmediate(shared);
        Assert.NotNull(MonoInstancePool.GetInstance<Receiver>());

        // Each Ping reaches the target's Receiver through the objects listed in objs; the test
        // expects three within ten frames at a 0.25-second interval.
        RepeatSendMessage repeat = Widget<RepeatSendMessage>(null, "Repeat");
        repeat.interval = 0.25f;
        repeat.message = "Ping";
        repeat.objs = new[] { target.gameObject };
        Host.Frames(10);
        Assert.Equal(3, target.pings);
    }
}
