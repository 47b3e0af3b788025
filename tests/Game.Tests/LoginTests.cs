using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
    internal static LoginPanel Panel => Object.FindObjectOfType<LoginPanel>();
    internal static object Lua(string code) => LuaSystem.Instance().RunScript(code)?.FirstOrDefault();
    internal static bool Shows(string text) => Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text);

    /// <summary>A click on the panel's button as NGUI sends it, after the quick-click guard's half second.</summary>
    internal static void Click(string name)
    {
        Host.Frames(6);
        Panel.transform.FindRecursively(name).gameObject.SendMessage("OnClick");
        Host.Frames(1);
    }

    /// <summary>The launched game's login panel, with the server list read and S1 chosen, past the 3 s a login waits for the one before.</summary>
    internal static LoginPanel Open()
    {
        EngineLoop.RunUntil(() => !Scene.isLoading, 10f);
        Host.Launched();
        Host.Frames(31);
        // With a last server remembered the panel does not read the list: the list's refresh does.
        if (!EngineLoop.RunUntil(() => GameConfig.Instance.serverListConfigData.serverList.ContainsKey("1"), 2f))
        {
            Click("BtnServer");
            Click("BtnRefresh");
            Assert.True(EngineLoop.RunUntil(() => GameConfig.Instance.serverListConfigData.serverList.ContainsKey("1"), 10f));
            Click("BtnClose");
        }
        Panel.ShowCurServerData(GameConfig.Instance.serverListConfigData.serverList["1"]);
        MessageBoxPanel.Hide();
        // Signed out as the SDK's logout does: the panel forgets the last login's token, Lua the account.
        Scene.OnSDKLogOut();
        return Panel;
    }

    /// <summary>The opened panel, the account and password typed and Login pressed; true once Lua has the login.</summary>
    internal static bool Login(string name)
    {
        Open();
        return TypeAndLogin(name);
    }

    /// <summary>Types the account and password into the panel as it stands and presses Login; true once Lua has the login.</summary>
    static bool TypeAndLogin(string name)
    {
        Panel.AccountInput.value = name;
        Panel.PasswordInput.value = "secret";
        Click("BtnLogin");
        return EngineLoop.RunUntil(() => (Lua("return LoginInfo and LoginInfo.name") as string) == name, 10f);
    }

    [Fact]
    public void AccountLoginGetsATokenSavesTheAccountAndTellsLua()
    {
        Assert.True(Login("alice"));
        Assert.Equal("S1", Panel.lblServerName.text);
        Assert.Equal("alice", PlayerPrefs.GetString("AccountName_1"));
        Assert.Equal("secret", PlayerPrefs.GetString("AccountPassword_1"));
        Assert.Equal("alice", GameClient.account.name);
        Assert.Equal(32, ((string)Lua("return LoginInfo.serverToken")).Length);
        Assert.Equal("", Lua("return LoginInfo.sdkToken"));
        Assert.Contains("\"id\":\"1\"", PlayerPrefs.GetString("LastGameServer"));
    }

    [Fact]
    public void EmptyFieldsAndClosedServersAreRefused()
    {
        LoginPanel panel = Open();
        panel.AccountInput.value = "carol";
        panel.PasswordInput.value = "";
        Click("BtnLogin");
        Assert.True(Shows("Enter your password"));
        MessageBoxPanel.Hide();

        // The full list, then the server that is not open yet, then the one in maintenance.
        panel.PasswordInput.value = "pw";
        Click("BtnServer");
        Click("TabList");
        foreach (var (server, message) in new[] { ("S3", "The server opens at 2027-01-01 10:00"), ("S2", "The server is in maintenance") })
        {
            ServerListItem row = Object.FindObjectsOfType<ServerListItem>().Single(i => i.lblServerName.text == server);
            Host.Frames(6);
            row.SendMessage("OnClick");
            Assert.Equal(server, panel.lblServerName.text);
            panel.AccountInput.value = "carol";
            panel.PasswordInput.value = "pw";
            Click("BtnLogin");
            Assert.True(EngineLoop.RunUntil(() => Shows(message), 10f));
            MessageBoxPanel.Hide();
            Click("BtnServer");
        }
        Assert.Null(Lua("return LoginInfo"));
    }

    [Fact]
    public void ThirdPartyLoginNeedsTheAgreementAndGetsNobodyFromTheSdk()
    {
        Open();
        UIUtility.HidePanel("LoginPanel");
        LoginPanel.ShowWithStyle(LoginPanel.PanelStyle.ThirdParty);
        try
        {
            Host.Frames(2);
            Click("ToggleAgree");
            Click("LoginButton");
            Assert.True(Shows("请先阅读并同意用户协议"));
            MessageBoxPanel.Hide();
            Click("ToggleAgree");
            Click("LoginButton");
            Host.Frames(20);
            // The SDK stand-in signs nobody in: no token, so the login service is never asked.
            Assert.Equal("", PlatformUtils.GetToken());
            Assert.Null(Lua("return LoginInfo"));
            Assert.True(Launcher.IsLoginPanelOpen());
        }
        finally
        {
            UIUtility.HidePanel("LoginPanel");
            LoginPanel.ShowWithStyle(LoginPanel.PanelStyle.Normal);
            Host.Frames(2);
        }
    }

    [Fact]
    public void TheCloudTestStyleSignsInByTheDeviceId()
    {
        Open();
        UIUtility.HidePanel("LoginPanel");
        LoginPanel.ShowWithStyle(LoginPanel.PanelStyle.Cloud_Test);
        try
        {
            Assert.True(EngineLoop.RunUntil(() => (Lua("return LoginInfo and LoginInfo.name") as string) == LuaHelp.DeviceID, 10f));
            Assert.Equal(32, ((string)Lua("return LoginInfo.serverToken")).Length);
        }
        finally
        {
            LoginPanel.style = LoginPanel.PanelStyle.Normal;
        }
    }

    [Fact]
    public void ALogoutWhileTheLoginServiceIsAskedLeavesTheNextLoginWorking()
    {
        LoginPanel panel = Open();
        panel.AccountInput.value = "dora";
        panel.PasswordInput.value = "pw";
        Click("BtnLogin");
        var asking = typeof(LoginPanel).GetField("bWait", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(EngineLoop.RunUntil(() => (bool)asking.GetValue(panel), 5f));
        Scene.OnSDKLogOut();
        Host.Frames(10);
        Assert.True(TypeAndLogin("dora"));
    }

    internal static bool InCity() => EngineLoop.RunUntil(() => Scene.IsInCity() && !Scene.isLoading && CityWarriorController.warrior != null, 20f);

    [Fact]
    public void ANewAccountPlaysTheGuideMakesItsRoleAndEntersTheCityAsTheChosenHero()
    {
        Assert.True(Login("rookie"));
        Assert.Equal(0, GameClient.pid);
        // The guide player with a random second name plays the guide stage in the training ground.
        Assert.True(EngineLoop.RunUntil(() => LevelGuideStage.current != null && Scene.entry == Scene.TEST_ID && !Scene.isLoading, 10f));
        string name = Player.mainPlayer.nickname;
        Assert.Contains(name, SecondNameTemplateData.GetAll().Select(t => t.secondName));

        // The tutorial's teleporter ends the guide stage: the role scene, its box showing the facing hero.
        LevelGuideStage.current.TeleportNextLevel();
        Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.REGIST_ID && !Scene.isLoading && Object.FindObjectOfType<UISceneBox>()?.transform.childCount == 1, 10f));
        Transform model = Object.FindObjectOfType<UISceneBox>().transform.GetChild(0);
        Assert.Equal("hero_1001(Clone)", model.name);
        Assert.Equal("Create", model.GetComponent<Animator>().currentState);
        Assert.Equal(2.2f, model.localScale.x, 3);
        Host.Frames(30);
        Assert.True(model.localPosition.x < -0.4f);

        // A drag of 200 pixels to the left turns the carousel by +120 degrees to the third hero; the create button makes him.
        Input.mousePosition = new Vector3(500, 300, 0);
        Input.SetMouseButton(0, true);
        Host.Frames(1);
        Input.mousePosition = new Vector3(300, 300, 0);
        Host.Frames(1);
        Input.SetMouseButton(0, false);
        Host.Frames(12);
        Assert.Equal(3.0, Lua("return CreateHeroIndex"));
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 120, 0), Object.FindObjectOfType<RoleCreate>().transform.localRotation) < 0.1f);
        Lua("CreateRole()");
        Assert.True(InCity());
        Assert.Equal(103, CityWarriorController.warrior.warriorCard.entry);
        Assert.Equal(name, Player.mainPlayer.nickname);
        LitJson.JsonData held = Host.Server.Game.Players[GameClient.pid];
        Assert.Equal(name, (string)held["name"]);
        Assert.Equal(103, (int)held["teams"][0]);
    }

    /// <summary>An account whose player was made on another device: its login and player/create, sent to the servers' stand-in.</summary>
    internal static int PlayerMadeElsewhere(string account, int job)
    {
        using var http = new System.Net.Http.HttpClient();
        string token = (string)LitJson.JsonMapper.ToObject(http.GetStringAsync(Host.Server.BaseUrl + "/login?uid=" + account).Result)["token"];
        var body = new System.Net.Http.StringContent("{\"token\":\"" + token + "\",\"job\":" + job + "}");
        return (int)LitJson.JsonMapper.ToObject(http.PostAsync(Host.Server.BaseUrl + "/game/player/create", body).Result.Content.ReadAsStringAsync().Result)["data"]["pid"];
    }

    /// <summary>An account whose player was made elsewhere, signed in on the login panel and in its city.</summary>
    internal static void InCityAs(string account)
    {
        PlayerMadeElsewhere(account, 1);
        Assert.True(Login(account) && InCity());
    }

    [Fact]
    public void AccountsWithAPlayerEnterTheCityEachWithItsOwnTokenAndPlayerAndALogoutForgetsTheAccount()
    {
        int kay = PlayerMadeElsewhere("kay", 1), lee = PlayerMadeElsewhere("lee", 2);
        Assert.True(Login("kay"));
        Assert.Equal(kay, GameClient.pid);
        string kayToken = GameClient.token;
        Assert.True(InCity());
        Assert.Equal(kay, Player.mainPlayer.pid);
        Assert.Equal(101, CityWarriorController.warrior.warriorCard.entry);

        // A logout: the login panel, the account forgotten; the next account typed gets its own token and player.
        Scene.OnSDKLogOut();
        Assert.True(EngineLoop.RunUntil(() => Launcher.IsLoginPanelOpen() && Scene.entry == Scene.LOGIN_ID, 20f));
        Assert.Null(Player.mainPlayer);
        Assert.Null(Lua("return LoginInfo"));
        Assert.True(TypeAndLogin("lee"));
        Assert.NotEqual(kayToken, GameClient.token);
        Assert.Equal(GameClient.token, Lua("return LoginInfo.serverToken"));
        Assert.True(InCity());
        Assert.Equal(lee, Player.mainPlayer.pid);
        Assert.Equal(102, CityWarriorController.warrior.warriorCard.entry);

        // An account with a pid whose player is gone from the server asks for its player, refused, and keeps its pid: no guide stage.
        int gone = PlayerMadeElsewhere("gone", 1);
        Host.Server.Game.Players.Remove(gone);
        Scene.OnSDKLogOut();
        Assert.True(EngineLoop.RunUntil(() => Launcher.IsLoginPanelOpen() && Scene.entry == Scene.LOGIN_ID, 20f));
        int logged = Host.Log.Count;
        Assert.True(TypeAndLogin("gone"));
        Assert.True(EngineLoop.RunUntil(() => Host.Log.Skip(logged).Contains("process player error."), 10f));
        Assert.Null(LevelGuideStage.current);
        Assert.Equal(gone, GameClient.pid);

        // The next account typed on the same panel gets its own token and pid, not the refused one's.
        Host.Frames(31);
        Assert.True(TypeAndLogin("kay"));
        Assert.Equal(kay, GameClient.pid);
    }
}
