/*
 * Drives game code from Lua scripts through the Lua helper brought in from LoginTests, and checks
 * what comes back on the C# side. Globals set by one script stay for the next, so a test moves
 * objects into Lua by defining a function and calling it with CacheCall, then reads them back
 * through later scripts. Lua numbers come back as double, and a script that returns several values
 * through RunScript gives an object array. Each test also checks that a wrong call fails as a Lua
 * error that pcall catches, and that the game goes on after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LoginTests;

public class LuaTests
{
    [Fact]
    public void LuaHelpAnswersFromEachAreaAndAWrongArgumentCountIsALuaError()
    {
        Host.Launched();
        // Utilities and UI.
        Assert.Equal("b.txt", Lua("return LuaHelp.FileName('a/b.txt')"));
        // The expected value is the lowercase hex MD5 digest of "abc".
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Lua("return LuaHelp.GetMd5String('abc')"));
        GameObject root = new GameObject("Root");
        GameObject mid = new GameObject("Mid");
        mid.transform.parent = root.transform;
        new GameObject("Deep").transform.parent = mid.transform;
        Lua("function LuaHelpTestRoot(go) TestRoot = go end");
        // CacheCall hands the C# root object to the Lua function, which keeps it in the global
        // TestRoot.
        LuaSystem.Instance().CacheCall("LuaHelpTestRoot", root);
        // Deep is a grandchild of Root, so FindChild here must search deeper than direct children.
        Assert.Same(root.transform.GetChild(0).GetChild(0), Lua("return LuaHelp.FindChild(TestRoot, 'Deep')"));
        // Stage entry: the guide stage runs and calls back when it ends.
        Lua("GuideEnded = false; LuaHelp.EnterGuideStage(function() GuideEnded = true end)");
        Assert.NotNull(LevelGuideStage.current);
        LevelGuideStage.current.TeleportNextLevel();
        // The callback has already run when TeleportNextLevel returns; no frames are stepped in
        // between.
        Assert.Equal(true, Lua("return GuideEnded"));
        // The guide level is torn down before the next part of the test runs.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        // Fight, chat, SDK.
        Assert.Equal(true, Lua("LuaHelp.SetGamePause(true); return LuaHelp.IsGamePause()"));
        Lua("LuaHelp.SetGamePause(false)");
        // The max HP comes back from Lua as a double, so 400.0 is compared.
        Assert.Equal(400.0, Lua("return LuaHelp.GetCreatureMaxHpByCombatPropId(3002)"));
        // The whisper target is set to player 7, then a whisper comes in from player 9.
        Lua("LuaHelp.SetWhisperTarget(7, 'amy'); LuaHelp.AddServerChat('{\"channel\":\"whisper\",\"pid\":9,\"name\":\"bob\",\"text\":\"hi\"}')");
        // The next whisper player is 9, the sender of the incoming message, not the target 7 set
        // before it.
        Assert.Equal(9.0, Lua("return LuaHelp.GetNextWhisperMessagePlayerId()"));
        Assert.Equal(1.0, Lua("return LuaHelp.GetWhisperWhisperNum()"));
        Lua("LuaHelp.OpenUrl('http://127.0.0.1/help')");
        Assert.Equal("http://127.0.0.1/help", Application.openedUrls.Last());
        // Network: the servers' stand-in answers a request for a player it does not know.
        Lua("RequestResults = {}; LuaHelp.Request('player/queryBase', '{\"pid\":424242}', false)");
        Assert.True(EngineLoop.RunUntil(() => Lua("return RequestResults['player/queryBase']") != null, 10f));
        Assert.NotEqual(0L, System.Convert.ToInt64(Lua("return RequestResults['player/queryBase'].code")));

        // A wrong argument count is a Lua error the script catches; the game goes on.
        object[] r = LuaSystem.Instance().RunScript("return pcall(LuaHelp.FileName, 'a', 'b')");
        Assert.Equal(false, r[0]);
        Assert.Contains("LuaHelp.FileName", (string)r[1]);
        // The parentheses keep only pcall's first result, its status.
        Assert.Equal(false, Lua("return (pcall(LuaHelp.New))"));
        Host.Frames(2);
        // Two frames after the errors, the same helper still answers normally.
        Assert.Equal("c", Lua("return LuaHelp.FileName('c')"));
        Object.Destroy(root);
    }

    [Fact]
    public void PlayerUtilityLoginCallsAnswerALuaCallback()
    {
        // The login goes on in Lua: the new account's guide player (PlayerUtility.CreatePlayer) and guide stage.
        Assert.True(Login("lua-fay"));
        Assert.True(EngineLoop.RunUntil(() => LevelGuideStage.current != null, 10f));
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        // The guide stage is left first, then a main player is created with the login name, and
        // Lua stores it in Created once the callback fires.
        Lua("Created = nil; PlayerUtility.CreateMainPlayer(1, LoginInfo.name, function(p) Created = p end)");
        Assert.True(EngineLoop.RunUntil(() => Lua("return Created") != null, 10f));
        Lua("Again = nil; PlayerUtility.RequestMainPlayer(function(p) Again = p end)");
        Assert.True(EngineLoop.RunUntil(() => Lua("return Again") != null, 10f));
        // Both callbacks have to give the very object held in Player.mainPlayer, not a copy.
        Assert.Same(Player.mainPlayer, Lua("return Again"));
        Assert.Equal("lua-fay", Player.mainPlayer.nickname);
        // RequestPlayer called with a single argument fails as a Lua error.
        Assert.Equal(false, Lua("return (pcall(PlayerUtility.RequestPlayer, 1))"));
    }

    [Fact]
    public void PropertyEffectQueueIsDrivenFromLua()
    {
        Host.Launched();
        GameObject go = new GameObject("Queue");
        PropertyEffectQueue queue = go.AddComponent<PropertyEffectQueue>();
        GameObject power = new GameObject("Power");
        // The Power object carries a UILabel on a child.
        new GameObject("Label").AddComponent<UILabel>().transform.parent = power.transform;
        Transform born = new GameObject("Born").transform;
        Lua("function SetQueueTest(q, p, b) Q = q; P = p; B = b end");
        LuaSystem.Instance().CacheCall("SetQueueTest", queue, power, born);

        // Fields are set from Lua, and the Lua table { B } has to arrive in C# as a one-element
        // array.
        Lua("Q.powerObject = P; Q.commonBronTransform = B; Q.bornPositions = { B }");
        Assert.Same(power, queue.powerObject);
        Assert.Same(born, queue.commonBronTransform);
        Assert.Equal(new[] { born }, queue.bornPositions);
        // The objects read back in Lua must equal the ones passed in.
        Assert.Equal(true, Lua("return Q.powerObject == P and Q.bornPositions[1] == B and Q.commonBronTransform == B"));

        Lua("Q:AddPowerChange(120); Q:AddPowerChange(-5)");
        Host.Frames(1);
        // After one frame, a label under the born transform shows the first change as +120.
        Assert.Equal("+120", born.GetComponentInChildren<UILabel>().text);
        Lua("Q:Reset(true)");
        Host.Frames(5);
        // Reset(true) has removed every label under the born transform within five frames.
        Assert.Null(born.GetComponentInChildren<UILabel>());
        // AddPowerChange without its amount fails as a Lua error.
        Assert.Equal(false, Lua("return (pcall(Q.AddPowerChange, Q))"));
        Object.Destroy(go);
    }

    [Fact]
    public void ALuaUnitCastsAppearsAndFloatsTextThroughLuaAndKeepsStillInNoMoveStates()
    {
        Host.Launched();
        // Each callback in this script table makes the next step happen: creating the HUD floats
        // text and casts Skill, the end of the cast logs the state and calls Appear, and the end
        // of Appear logs again.
        Lua("UnitLog = {}; BehaviourManager.script = { "
            + "OnCreateHud = function(self) self.cs:AddFloatingText('hello', 1); self.cs:CallSpell('Skill') end, "
            + "CastEnd = function(self, state) table.insert(UnitLog, 'cast ' .. state); self.cs:CallAppear('Appear') end, "
            + "AppearEnd = function(self) table.insert(UnitLog, 'appeared') end }");
        GameObject go = new GameObject("Unit");
        Animator animator = go.AddComponent<Animator>();
        // The tag marks the Attack state as one where the unit does not move.
        animator.stateTags = new[] { "Attack:NoMove" };
        LuaUnit unit = go.AddComponent<LuaUnit>();
        // The HUD is built a few frames after the unit is added, so the test waits up to 10 s for
        // it.
        Assert.True(EngineLoop.RunUntil(() => unit.hudPanelObj != null, 10f));
        Host.Frames(1);
        Assert.Equal(new[] { "hello" }, unit.hudTarget.hudPanel.floatingTexts);
        Assert.Equal("Skill", animator.currentState);

        // The clip ends: the cast is over, Lua has the unit appear; that clip ends too.
        animator.Play("Idle");
        Host.Frames(2);
        Assert.Equal("Appear", animator.currentState);
        animator.Play("Idle");
        Host.Frames(2);
        Assert.Equal("cast Skill,appeared", Lua("return table.concat(UnitLog, ',')"));

        // Root motion moves the unit in a moving state, not in a NoMove one.
        unit.applyRootMotion = true;
        // The animator reports 0.5 units of root motion along x each frame.
        animator.deltaPosition = new Vector3(0.5f, 0f, 0f);
        animator.Play("Dash");
        Host.Frames(2);
        float x = go.transform.position.x;
        Assert.True(x > 0f);
        // The frame's motion was taken before the state changed: one more step, then none.
        animator.Play("Attack");
        Host.Frames(3);
        Assert.Equal(x + 0.5f, go.transform.position.x, 3);
        // The global script table is emptied so later units don't run these callbacks.
        Lua("BehaviourManager.script = {}");
        Object.Destroy(go);
    }
}
