/*
 * Covers the Player model against the in-process game server held by Host.Server. Each account
 * signs in through the login flow, its guide stage is torn down, and the main player is then made
 * with CreateMainPlayer from Lua. Wait turns a callback-style request into a blocking call by
 * polling the engine loop until the callback gives a non-null value, so results that are plain
 * values are passed boxed as object. Observer records, in order, the messages a Player sends to
 * the components bound to it. Tests edit server records directly and then request the player again
 * to see the change.
 */
using System.Linq;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;
using static LoginTests;

public class PlayerTests
{
    /// <summary>
    /// Signs in a new account through the login panel; once its guide stage has started (with the
    /// guide player from the login's hero data), the player is made with CreateMainPlayer.
    /// </summary>
    static Player NewMainPlayer(string name, int job = 1)
    {
        // Login comes from LoginTests, imported statically. The guide stage is destroyed before
        // the player is made, and the Lua global CreatedPlayer is reset first so the wait sees
        // only this call's result.
        Assert.True(Login(name));
        Assert.True(EngineLoop.RunUntil(() => LevelGuideStage.current != null, 10f));
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        Lua("CreatedPlayer = nil; PlayerUtility.CreateMainPlayer(" + job + ", LoginInfo.name, function(p) CreatedPlayer = p end)");
        Assert.True(EngineLoop.RunUntil(() => Lua("return CreatedPlayer") != null, 10f));
        return Player.mainPlayer;
    }

    /// <summary>
    /// Fails after 10 seconds if no non-null value arrives; a callback that gives null counts as
    /// not yet answered.
    /// </summary>
    static T Wait<T>(System.Action<System.Action<T>> request) where T : class
    {
        T got = null;
        request(v => got = v);
        Assert.True(EngineLoop.RunUntil(() => got != null, 10f));
        return got;
    }

    public class Observer : MonoBehaviour
    {
        public List<string> got = new List<string>();
        void OnWarriorTeamReposition(Player p) { got.Add("team"); }
        void OnWarriorCaptainChanged(Player p) { got.Add("captain"); }
        void OnStageChanged(Player p) { got.Add("stage"); }
    }

    [Fact]
    public void TheMainPlayerIsCreatedAndQueriedFromLuaAndCSharp()
    {
        GameServer.Server server = Host.Server;
        // Making dave and then erin leaves erin as the main player. Dave, made with job 2 and led
        // by 102, stays on the server for the lookup below.
        Player other = NewMainPlayer("dave", 2);
        Player main = NewMainPlayer("erin");
        Assert.Same(main, Player.mainPlayer);
        Assert.Equal(main.pid, GameClient.pid);
        Assert.True(main.isMainPlayer);
        Assert.Equal("erin", main.nickname);
        Assert.Equal(new[] { 101 }, main.teams);
        Assert.Equal(101, main.captainWarriorCard.entry);
        // A lone level-1 hero gets no team bonus: quality and star rows only (hp 100 + 10, damage 10 + 1,
        // armor 5 + 1, crit 1, dodge 1, crit damage 1.5), weighed by the power factors 1, 5, 2, 10, 10, 10.
        Assert.Equal(110f, main.captainWarriorCard.finalProperty.maxHP);
        // These products are 110, 55, 12, 10, 10 and 15, for a total of 212.
        Assert.Equal(110 + 55 + 12 + 10 + 10 + 15, main.captainWarriorCard.fightPower);

        // From C#: the player again, then another one as others see it.
        server.Game.Players[main.pid]["level"] = 7;
        Assert.Equal(7, Wait<Player>(cb => PlayerUtility.RequestMainPlayer(cb)).level);
        Player seen = Wait<Player>(cb => PlayerUtility.RequestPlayer(other.pid, cb));
        Assert.Equal("dave", seen.nickname);
        Assert.Equal(102, seen.captainWarriorCard.entry);
        Assert.NotSame(seen, Player.mainPlayer);

        // A server error: the error box, and the callback gets the code.
        int code = 0;
        // Pid 1 names no player, so the server answers NoSuchPlayer. The callback gets that code,
        // and two frames later the error box shows its key.
        Player.mainPlayer.Request<JsonData>("player/queryBase", (c, d) => code = c, "targetPid", 1);
        Assert.True(EngineLoop.RunUntil(() => code != 0, 10f));
        Assert.Equal(GameServer.GameRoutes.NoSuchPlayer, code);
        Host.Frames(2);
        Assert.True(Shows("error_10005"));
        MessageBoxPanel.Hide();
    }

    [Fact]
    public void ProfilePointsAndEnergyComeFromTheServersPlayer()
    {
        Player p = NewMainPlayer("fay");
        // The exp is set on the server and read back; p is replaced by the player that
        // RequestMainPlayer returns.
        Host.Server.Game.Players[p.pid]["exp"] = 120;
        p = Wait<Player>(cb => PlayerUtility.RequestMainPlayer(cb));
        Assert.Equal(120, p.exp);
        Assert.Equal("icon/player_1", p.GetIcon().assetPath);
        Assert.False(p.IsBattleGM());
        // The player starts with 100 diamonds, and, as the 1005 below shows, with 1000 gold.
        Assert.Equal(100, p.GetPoint(PointTypes.Diamond));
        Assert.True(p.HasEnoughPoint(PointTypes.Diamond, 100));
        Assert.False(p.HasEnoughPoint(PointTypes.Diamond, 101));
        p.IncrPoint(PointTypes.Gold, 5);
        p.DecrPoint(PointTypes.Diamond, 30);
        Assert.Equal(1005, p.gold);
        Assert.Equal(70, p.diamond);
        // interactive is derived from interactiveRecoverLeftTime; 150 seconds left gives 7.
        p.interactiveRecoverLeftTime = 150;
        Assert.Equal(7, p.interactive);
    }

    [Fact]
    public void TeamsCaptainAndBonusesFollowTheReposition()
    {
        Player p = NewMainPlayer("gus");
        var observer = new GameObject("Observer").AddComponent<Observer>();
        // Each reposition that changes the team and the captain sends team then captain to the
        // observer.
        p.BindWarriorTeamReposition(observer);
        p.BindWarriorCaptainChanged(observer);
        foreach (int entry in new[] { 102, 103, 104 })
            Assert.True(p.NewWarriorCard(new WarriorCard { entry = entry, level = 1, quality = 1, stars = 1 }));
        // The first three entries form the first team, and 101 goes to the second. All four cards
        // are one-star and quality 1, so the star tally reads 4, 0, 0 and the first quality count
        // is 4.
        p.RepositionWarriorTeamReturn(new[] { 102, 103, 104, 101 }, false);
        Assert.Equal(new[] { 102, 103, 104 }, System.Array.ConvertAll(p.GetFirstTeamCard(), c => c.entry));
        Assert.Equal(101, p.GetSecondTeamCard()[0].entry);
        Assert.Equal(new[] { 4, 0, 0 }, p.GetTeamStarNumber());
        Assert.Equal(4, p.GetTeamQualityNumber()[0]);
        Assert.Equal(new[] { "team", "captain" }, observer.got);

        // 101 leaves the second team and loses its team bonus (3 one-star cards: +50% hp); 103 leads.
        float bonusHp = p.GetWarriorCard(101).finalProperty.maxHP;
        // 103 becomes captain because it comes first in the new order. The total fight power now
        // counts only the three team cards.
        p.RepositionWarriorTeamReturn(new[] { 103, 102, 104 }, false);
        Assert.Equal(103, p.warriorCaptain);
        Assert.Equal(new[] { "team", "captain", "team", "captain" }, observer.got);
        Assert.True(bonusHp > 110f);
        Assert.Equal(110f, p.GetWarriorCard(101).finalProperty.maxHP);
        Assert.Equal(p.GetWarriorCard(102).fightPower + p.GetWarriorCard(103).fightPower + p.GetWarriorCard(104).fightPower, p.calculateFightPowerTotal());
        Assert.Equal(1, p.GetTeamSlotCountLimit());

        // Lua puts 101 back in the lead: every card holds the stats a full rebuild gives it.
        foreach (string team in new[] { "{ 102, 103, 104, 101 }", "{ 101, 102, 103 }" })
        {
            Lua("LuaHelp.RepositionWarriorTeam(" + team + ")");
            // The hit points are read before BuildAllProperty; equal values after it show that the
            // Lua reposition already left every card with fully rebuilt stats.
            float[] hps = p.GetWarriorCards().Select(c => c.finalProperty.maxHP).ToArray();
            p.BuildAllProperty();
            Assert.Equal(p.GetWarriorCards().Select(c => c.finalProperty.maxHP), hps);
        }
        Assert.Equal(101, p.warriorCaptain);
        Object.Destroy(observer.gameObject);
    }

    [Fact]
    public void StageEntriesCreateAndStartTheirLevels()
    {
        Player p = NewMainPlayer("hal");
        var observer = new GameObject("Observer").AddComponent<Observer>();
        p.BindStageChange(observer);
        // Only the passed stage counts toward the total score, so 1002's 2 points are left out.
        // Each UpdateStage sends one stage message.
        p.UpdateStage(1001, new StageData { entry = 1001, score = 3, isPassed = true });
        p.UpdateStage(1002, new StageData { entry = 1002, score = 2 });
        Assert.True(p.IsStagePassed(1001));
        Assert.False(p.IsStagePassed(1002));
        Assert.Equal(3, p.GetStageTotalScore());
        Assert.Equal(new[] { "stage", "stage" }, observer.got);
        Object.Destroy(observer.gameObject);

        // Each entry replaces the current level with its own level type. Scene loading is waited
        // out before the next entry.
        p.EnterStage(1001, 0, null);
        Assert.IsType<LevelStage>(LevelLoader.Instance.CurLevel);
        Assert.True(LevelLoader.Instance.CurLevel.IsStart);
        EngineLoop.RunUntil(() => !Scene.isLoading, 10f);
        p.EnterTreasureStage(1, new[] { 101 }, 0, null);
        Assert.IsType<LevelTreasureStage>(LevelLoader.Instance.CurLevel);
        p.EnterGuideStage();
        Assert.IsType<LevelGuideStage>(LevelLoader.Instance.CurLevel);
        Assert.True(LevelLoader.Instance.CurLevel.IsStart);
        EngineLoop.RunUntil(() => !Scene.isLoading, 10f);
    }

    [Fact]
    public void ArenaFightsAreEnteredFinishedAndRewarded()
    {
        Player rival = NewMainPlayer("ivy");
        Player p = NewMainPlayer("jon");
        // Once the server answers, EnterPVPCombat sets ivy as the enemy, makes a tournament level
        // and loads scene 700001.
        p.EnterPVPCombat(rival.pid, true, false, false);
        Assert.True(EngineLoop.RunUntil(() => p.tournamentEnemyPlayer != null, 10f));
        Assert.Equal("ivy", p.tournamentEnemyPlayer.nickname);
        Assert.Equal(LevelTypes.Tournament, LevelLoader.Instance.CurLevel.LevelType);
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == 700001 && !Scene.isLoading, 10f));

        // A win after 30 seconds rewards 10 diamonds, taking 100 to 110, and 20 fame exp.
        LevelTournament.current.OnFinishCombat(true, 30f);
        Assert.True(EngineLoop.RunUntil(() => p.lastRewardDiamond != 0, 10f));
        Assert.Equal(10, p.lastRewardDiamond);
        Assert.Equal(110, p.diamond);
        Assert.Equal(20, p.fameExp);

        // On cooldown: refused with its message. Paid: asked first, then the server's count.
        p.EnterPVPCombat(rival.pid, true, true, true);
        Host.Frames(2);
        Assert.True(Shows("error_17009"));
        MessageBoxPanel.Hide();
        EngineLoop.RunUntil(() => !Scene.isLoading, 10f);
        // Cleared so the wait below sees only the paid fight's answer.
        p.tournamentEnemyPlayer = null;
        p.EnterPVPCombat(rival.pid, false, true, false);
        Host.Frames(2);
        Object.FindObjectOfType<MessageBoxPanel>().transform.FindRecursively("ButtonYes").gameObject.SendMessage("OnClick");
        Assert.True(EngineLoop.RunUntil(() => p.tournamentEnemyPlayer != null, 10f));
        Assert.Equal(90, (int)Host.Server.Game.Players[p.pid]["points"]["0"]);
        Assert.Equal(90, p.diamond);
        EngineLoop.RunUntil(() => !Scene.isLoading, 10f);
    }

    [Fact]
    public void TheWingIsReadUpgradedFedAndFused()
    {
        Player p = NewMainPlayer("kim");
        // Wait needs a reference type, so each result is boxed as object, and `is true` tests the
        // boxed bool.
        Assert.True(Wait<object>(cb => p.RequestWingCardInfo(ok => cb(ok))) is true);
        Assert.Equal(1, p.wingCard.rank);
        Assert.False(p.wingCard.isNextRankReady);
        // The two upgrades report increments of 1 and 2, and the level ends at 4, which makes the
        // next rank ready.
        Assert.Equal(1, Wait<object>(cb => p.UpgradeWingCardLevel((ok, incr) => cb(incr), false)));
        Assert.Equal(2, Wait<object>(cb => p.UpgradeWingCardLevel((ok, incr) => cb(incr), true)));
        Assert.Equal(4, p.wingCard.level);
        Assert.True(p.wingCard.isNextRankReady);

        // The feather's 30 bless points against the rank's 0..100: rank up on a roll of 0.3 or less.
        Random.seed = 7;
        SimulateUpgradeWingCardRankResponse sim = p.SimulateUpgradeWingCardRank(7, 1);
        Assert.Equal(30, sim.incrBlessPoint);
        Assert.Equal(0, p.wingCard.blessPoint.value);
        object[] rank = Wait<object[]>(cb => p.UpgradeWingCardRank((ok, up, incr) => cb(new object[] { ok, up, incr }), 7, 1, sim.isRankUp));
        Assert.Equal(new object[] { true, sim.isRankUp }, new[] { rank[0], rank[1] });
        Assert.Equal(sim.isRankUp ? 2 : 1, p.wingCard.rank);

        // Before any fuse the state code is 0 and there is no cooldown. A start sets a 3600-second
        // total with the cooldown just begun, and a second start is refused with WingFusing.
        Assert.Equal(0, Wait<object>(cb => p.getWingFuseState(c => cb(c))));
        Assert.Equal(0, p.wingFuseCoolDown.seconds);
        Assert.Equal(0, Wait<object>(cb => p.startWingFuse(c => cb(c))));
        Assert.Equal(3600, p.wingFuseTotalSeconds);
        Assert.InRange(p.wingFuseCoolDown.seconds, 3590, 3600);
        Assert.Equal(GameServer.GameRoutes.WingFusing, Wait<object>(cb => p.startWingFuse(c => cb(c))));
    }

    [Fact]
    public void TitleAndStatMaths()
    {
        Host.LoadDataSets();
        // Parsed from JSON with no server: a title at level 2 gives damage 1, and its next
        // template is level 3.
        Player p = JsonHelper.ToObject<Player>("{\"uid\":5,\"name\":\"x\",\"title\":{\"level\":2,\"exp\":150}}", true);
        TitleInfo title = p.GetTitle();
        Assert.Equal(2, title.level);
        Assert.Equal(1f, title.GetProperty().damage);
        Assert.Equal(3, title.GetNextTemplate().level);

        var push = new WarPushProp { maxHP = 100, damage = 10, armor = 4, crit = 1, dodge = 2, critDmgRatio = 1.5f };
        Property prop = push.GetProperty();
        Property copy = new Property(prop);
        // Adding to the copy leaves prop unchanged, 200 against 100.
        copy += prop;
        Assert.Equal(200f, copy.maxHP);
        Assert.Equal(100f, prop.maxHP);
        var factor = new Property { maxHP = 50, damage = 10 };
        // Multiplying scales each stat by its factor as a percentage: 200 × (1 + 50/100) = 300 hp,
        // and 20 × 1.1 = 22 damage.
        copy *= factor;
        Assert.Equal(300f, copy.maxHP);
        Assert.Equal(22f, copy.damage, 3);

        var mount = new MountCard { rank = 2 };
        Assert.Equal(200, mount.maxHp);
        Assert.Equal("mount/m2", mount.avatarPath);
        Assert.Equal(4, mount.consumeMap[5]);
        Assert.False(mount.isNextRankReady);
        Assert.Equal("ship_2", new ShipCard { entry = 2 }.template.Name);

        // The battle registry keeps one unit a pid: a second one with the same pid replaces it.
        int start = Host.Log.Count;
        // Both units carry pid 4242, so the second AddUnit logs the duplicate message, and a
        // single DelUnit clears the pid.
        ShipWarrior first = new GameObject("a").AddComponent<ShipWarrior>(), second = new GameObject("b").AddComponent<ShipWarrior>();
        first.pid = second.pid = 4242;
        BattleMgr.Instance.AddUnit(first);
        BattleMgr.Instance.AddUnit(second);
        Assert.Contains(Host.Log.Skip(start), l => l.Contains("4242Already In mapGameUnits"));
        BattleMgr.Instance.DelUnit(4242);
    }
}
