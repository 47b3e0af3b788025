/*
 * Drives the login screen. On open it loads a logo, wires the repair button, fetches the server
 * list if no server is chosen yet, and then builds the layout picked by the static style. Normal
 * style fills the account and password boxes from PlayerPrefs entries keyed by server id.
 * Third-party style runs a platform SDK login, and LoginProcessEx trades the SDK token for a game
 * server token over HTTP. StartWebAuthWithPass checks the server's status, gets that server token
 * if needed, and hands off to LoginProcess, which notifies Lua and starts CheckEnterServer. The
 * fields serverToken, tokenThirdParty and bWait carry state between these coroutines, and
 * ClearToken resets all of them.
 */
using LuaInterface;
using Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginPanel : PanelLogic
{

    /// <summary>
    /// Set in OnOpen to the panel that opened last; ClearToken finds the panel with
    /// FindObjectOfType instead of reading this field.
    /// </summary>
    public static LoginPanel Instance;
	/// <summary>
	/// Picks the flow OnOpen runs. Normal shows the account and password boxes. ThirdParty shows
	/// the SDK login buttons. Cloud_Test skips input and authenticates with the device id as both
	/// name and password.
	/// </summary>
	public enum PanelStyle : int
    { 
       Normal = 0,  
       ThirdParty = 1,
	   Cloud_Test = 2,
    };
    
    /// <summary>
    /// Format strings for PlayerPrefs keys, with the server id filling {0}. Server id 7 stores its
    /// account under "AccountName_7", so each server keeps its own saved credentials.
    /// </summary>
    public static string accountSetName = "AccountName_{0}";
	public static string passSetName = "AccountPassword_{0}";
    /// <summary>
    /// Static so ShowWithStyle can set it before the panel is shown; it keeps that value for later
    /// opens until set again.
    /// </summary>
    public static LoginPanel.PanelStyle style;

    public GameObject normalStyleObj;
    public GameObject thirdPartyStyleObj;
    public ServerListPanel serverListPanel;
    public UIInput AccountInput;
    public UIInput PasswordInput;
    public UIButton btnQuickLogin;

    public UILabel lblServerName;

    public UILabel lblVersion;
    UIButton btnRepair;
    /// <summary>
    /// Shape of the login endpoint's JSON reply, filled by JsonHelper by field name. token starts
    /// empty, and LoginProcessEx treats an empty token as a failed attempt.
    /// </summary>
    private class WebRespond
    {
        public int code;
        public Account account;
        public string token = string.Empty;
        public string unionid = string.Empty;
        public string access_token = string.Empty;
    };


    /// <summary>
    /// Three-second lock started by LoginProcess; calls made while it runs return early.
    /// </summary>
    CTimer wait = new CTimer();
    /// <summary>
    /// True while LoginProcessEx has a request in flight, which blocks a second run. LoginProcessEx
    /// resets it at its end, and ClearToken also resets it.
    /// </summary>
    bool bWait;
    /// <summary>
    /// Static so only one CheckEnterServer watcher runs at a time, even across panel instances;
    /// OnOpen sets it back to false.
    /// </summary>
    static bool isCheckingEnterServer = false;

    /// <summary>
    /// Stores the style before showing the panel, so OnOpen reads the requested layout.
    /// </summary>
    public static void ShowWithStyle(LoginPanel.PanelStyle style)
    {
        LoginPanel.style = style;
        UIUtility.ShowPanel("LoginPanel");
    }

    protected override void OnOpen()
    {
        Transform transLogo = null;
        transLogo = NGUITools.FindChild(gameObject, "LogoPoint");
        if (transLogo)//加载游戏Logo
        {
            // The Lua function receives the channel type as a string, and its first return value
            // is the logo asset path; an empty path skips loading.
            string logopath = (string)LuaSystem.Instance().CacheCall("GetLogoPath", GameConfig.Instance.channelType.ToString())[0];
            if(!string.IsNullOrEmpty(logopath))
            {
                AssetLoader.Load(logopath, (UnityEngine.Object obj) =>
                {
                    // The load completes later, so the logo point may be gone by then; Unity's
                    // null check on transLogo covers that case.
                    if (obj == null || transLogo == null)
                        return;

                    GameObject logoGO = Instantiate(obj) as GameObject;
                    // The new logo takes its anchor's layer so it renders with the rest of that
                    // UI.
                    TypeExtention.SetLayerRecursively(logoGO, transLogo.gameObject.layer);
                    logoGO.transform.AttachTo(transLogo, true);

                });
            }
        }

        Transform transRepair = NGUITools.FindChild(gameObject, "btnRepair");
        if (transRepair)
        {
            btnRepair = transRepair.GetComponent<UIButton>();
            if(btnRepair)
            {
                btnRepair.onClick.Add(new EventDelegate(() =>
                {
                    PlatformUtils.ShowRepairApplication();
                }));

                btnRepair.gameObject.SetActive(true);
            }
        }


        // The server list is fetched only when no server is chosen; otherwise the current server
        // is kept as it is.
        if (GameConfig.Instance.currentServer == null)
        {
            GameConfig.Instance.InitServerList((bool isOk) =>
            {
                if (isOk)
                {
                    // Uses the first recommended server key, and falls back to the first listed
                    // server only when there are no recommendations. A recommended key missing
                    // from serverList leaves curServerData null, so nothing is shown.
                    GameConfig.ServerConfigData curServerData = null;
                    if (GameConfig.Instance.serverListConfigData.recommond.Count > 0)
                    {
                        string strMaxLogin = GameConfig.Instance.serverListConfigData.recommond[0];
                        GameConfig.Instance.serverListConfigData.serverList.TryGetValue(strMaxLogin, out curServerData);
                    }
                    else if (GameConfig.Instance.serverListConfigData.list.Count > 0)
                    {
                        curServerData = GameConfig.Instance.serverListConfigData.list[0];
                    }
                    if (curServerData != null)
                    {
                        ShowCurServerData(curServerData);
                    }

                    //登录流程
                    if (style == PanelStyle.Cloud_Test && GameConfig.Instance.currentServer != null)
                    {
                        // ShowCurServerData above has just set currentServer, so Cloud_Test
                        // authenticates as soon as a server was found. The later branch in OnOpen
                        // covers a server that was already chosen before the panel opened.
                        StartCoroutine(StartWebAuthWithPass(LuaHelp.DeviceID, LuaHelp.DeviceID));
                    }
                }
            });
        }
	
        // Cloud_Test with no server yet does nothing here and relies on the server list callback
        // above.
        if (style == PanelStyle.Normal)
        {
            InitNormalStyle();
        }
        else if (style == PanelStyle.ThirdParty)
        {
            InitThirdPartyStyle();
        }
        else if (style == PanelStyle.Cloud_Test && GameConfig.Instance.currentServer != null)
        {
            StartCoroutine(StartWebAuthWithPass(LuaHelp.DeviceID, LuaHelp.DeviceID));
        }

        lblVersion.text = GameConfig.Instance.sAppVersion.ToString();
        // Reset on every open so a new CheckEnterServer watcher may start.
        isCheckingEnterServer = false;
        LoginPanel.Instance = this;
        GameConfig.StartReCheckConfigVersion();
    }

    protected override void OnClose()
    {
        
    }

    /// <summary>
    /// Builds the Normal layout: shows the account and password boxes and fills them with the
    /// credentials last saved for the current server.
    /// </summary>
    void InitNormalStyle()
    {
        thirdPartyStyleObj.SetActive(false);
        normalStyleObj.SetActive(true);
        string accountName = string.Empty;
        if (GameConfig.Instance.currentServer != null)
        {
            accountName = PlayerPrefs.GetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), AccountInput.value);
        }
        
        if (string.IsNullOrEmpty(accountName))
        {
            AccountInput.value = string.Empty;
        }
        else
        {
            AccountInput.value = accountName;
        }

        string passWord = string.Empty;
        if (GameConfig.Instance.currentServer != null)
        {
            passWord = PlayerPrefs.GetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), AccountInput.value);
        }
        // With nothing saved, the password box shows "pass" rather than staying empty, so
        // OnClickLogin's empty-password check passes.
        PasswordInput.value = string.IsNullOrEmpty(passWord) ? "pass" : passWord;

        if (GameConfig.Instance.currentServer != null)
        {
            ShowCurServerData(GameConfig.Instance.currentServer);
        }

    }

    /// <summary>
    /// Coroutine that checks the chosen server is up, gets a server token when none is held, and
    /// then enters the game through LoginProcess(string). An empty password marks a platform login,
    /// in which the SDK account names replace name for both the token request and the game login.
    /// </summary>
    IEnumerator StartWebAuthWithPass(string name, string password)
    {
        //check server state
        int checkServerStatus = -1;
        // checkServerStatus stays -1 unless the status callback reports success, and -1 leads to
        // the error branch below.
        yield return StartCoroutine(GameConfig.Instance.CheckServerStatus((bool isOk) =>
            {
                if (isOk)
                {
                    checkServerStatus = 0;
                }
            }));

        // The message on failure depends on currentServer.status. Not-open shows the opening time,
        // maintenance shows the maintenance text, and any other status shows a generic error.
        if (checkServerStatus == -1)
        {
            //服务器状态不可用
            if (GameConfig.Instance.currentServer.status == (int)GameConfig.ServerStatus.NotOpen)
            {
                // 服务器暂未开放
                MessageBoxPanel.Show(string.Format(GameLocalization.GetValue("ui_server_status_open_time"), GameConfig.Instance.currentServer.openAt), string.Empty, MessageBoxButtonTypes.OK);
            }
            else if (GameConfig.Instance.currentServer.status == (int)GameConfig.ServerStatus.Maintain)
            {
                //正在维护中
                MessageBoxPanel.Show(GameLocalization.GetValue("ui_server_status_maintenance_time"), string.Empty, MessageBoxButtonTypes.OK);
            }
            else
            {
                //服务器错误
                MessageBoxPanel.Show(GameLocalization.GetErrorString("4"), string.Empty, MessageBoxButtonTypes.OK);
            }
        }

        else
        {
            // The token request is skipped while another LoginProcessEx is running or when a token
            // is already held. Either way, LoginProcess runs only if a token exists afterwards.
            if (!bWait)
            {
                if (string.IsNullOrEmpty(this.serverToken))
                {
                    yield return StartCoroutine(LoginProcessEx(string.IsNullOrEmpty(password) ? PlatformUtils.GetAccountName() : name));
                }
            }
            if (!string.IsNullOrEmpty(this.serverToken))
            {
                LoginProcess(string.IsNullOrEmpty(password) ? PlatformUtils.GetFullPlatformAccountName() : name);
            }
        }
    }

    /// <summary>
    /// Starts the game login with the server token from LoginProcessEx. In Normal style it saves
    /// the typed credentials, then records the server as last used and current, and passes name,
    /// the server token and the platform token to the Lua OnLoginBegin. It returns early when there
    /// is no token or when called again within three seconds.
    /// </summary>
    void LoginProcess(string name)
    {
        // && binds tighter than ||, so this reads as (timer running and not expired) or no token.
        if (wait.IsActive() && !wait.IsTimeOut() || string.IsNullOrEmpty(this.serverToken))
        {
            return;
        }

        wait.StartUp(3.0f);

        if (style == PanelStyle.Normal)
        {
            PlayerPrefs.SetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), AccountInput.value.Trim());
            PlayerPrefs.SetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), PasswordInput.value.Trim());
        }

        GameClient.account.name = name;
        GameSetting.SetLastServer(JsonHelper.ToJson(GameConfig.Instance.currentServer));
        GameConfig.SetCurrentServer(GameConfig.Instance.currentServer);
        LuaSystem.Instance().CacheCall("OnLoginBegin", name, this.serverToken, PlatformUtils.GetToken());
        if (!isCheckingEnterServer)
        {
            isCheckingEnterServer = true;
            // Started on GameProcedure's instance rather than this panel, so closing the panel or
            // ClearToken's StopAllCoroutines does not stop it.
            GameProcedure.Instance().StartCoroutine(CheckEnterServer());
        }
    }

    /// <summary>
    /// Waits for the game to leave the login and register scenes, finish loading and have a main
    /// player, then tells the platform the user entered a server. Polling begins after two seconds
    /// and then repeats every 0.1 seconds with no time limit.
    /// </summary>
    public IEnumerator CheckEnterServer()
    {
        yield return new WaitForSeconds(2.0f);
        while (Scene.entry == Scene.LOGIN_ID || Scene.entry == Scene.REGIST_ID || Scene.isLoading || LoadingPanel.isLoading || Player.mainPlayer == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        PlatformUtils.OnUserEnterServer();
    }

    /// <summary>
    /// Entry that works from a full web reply. With no account it shows an error and stops.
    /// Otherwise it stores the account and pid, shows the authenticated message for 0.5 seconds,
    /// waits one second and saves the server as last used. A pid of 0 loads a guide player with a
    /// random male name into the guide stage. Any other pid requests the main player and loads the
    /// city scene, queuing the check-in panel.
    /// </summary>
    IEnumerator LoginProcess(WebRespond respond)
    {
        if (respond.account == null)
        {
            MessageBoxPanel.Show(GameLocalization.GetErrorString(10003), string.Empty, MessageBoxButtonTypes.OK);
            yield break;
        }

        if(style == PanelStyle.Normal)
        {
            PlayerPrefs.SetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), AccountInput.value.Trim());
            PlayerPrefs.SetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), PasswordInput.value.Trim());
        }
        
        GameClient.account = respond.account;
        GameClient.pid = respond.account.pid;

        // 认证成功 显示 0.5s ，
        MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_login_prompt_authenticated"), 0.5f);
        yield return new WaitForSeconds(1.0f);
        GameSetting.SetLastServer(JsonHelper.ToJson(GameConfig.Instance.currentServer));

        if (respond.account.pid == 0)
        {
            if (GuidePlayerLoader.LoadGuidePlayerAsMainPlayer() == null)
            {
                Debug.LogError("Can not load guide Player ...");
                yield break;
            }
            Player.mainPlayer.nickname = RandomNameScript.RandomMaleName();
            Player.mainPlayer.EnterGuideStage();
        }
        else 
        { 
            PlayerUtility.RequestMainPlayer(null);

           Scene.LoadScene(Scene.CITY_ID, delegate()
            {
                Scene.PushAutoPopupPanel("CheckInPanel", 3);
            });

        }

    }

    /// <summary>
    /// Moves focus to the password box once the account has been entered.
    /// </summary>
    public void OnInputAccount()
    {
        PasswordInput.isSelected = true;
    }

    /// <summary>
    /// Checks, in order, that a server is chosen, that the trimmed account is non-empty, that the
    /// trimmed password is non-empty, and then the quick-click guard. The first check that fails
    /// shows its message and stops the login.
    /// </summary>
    public void OnClickLogin()
    {
        if(GameConfig.Instance.currentServer == null)
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_server"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        string name = AccountInput.value.Trim();
        if (string.IsNullOrEmpty(name))
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_account"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        string password = PasswordInput.value.Trim();
        if (string.IsNullOrEmpty(password))
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_pwd"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        if (LuaHelp.CheckQuickClickTime())
            return;

        // The typed account gets a token of its own.
        this.serverToken = string.Empty;
        StartCoroutine(StartWebAuthWithPass(name, password));

    }

    public void OnClickQuickLogin()
    {
    }

    public void OnClicSeverList()
    {
        serverListPanel.Show();
    }

    /// <summary>
    /// Makes curServerData the current server and refreshes the screen for it. Null clears the
    /// server label and, in Normal style, both credential boxes. Otherwise Normal style loads that
    /// server's saved account and password, using "pass" when none is saved, and both styles show
    /// the server name.
    /// </summary>
    public void ShowCurServerData(GameConfig.ServerConfigData curServerData)
    {
        GameConfig.Instance.currentServer = curServerData;
        if (GameConfig.Instance.currentServer == null)
        {
            if (style == PanelStyle.Normal)
            {
                lblServerName.text = string.Empty;
                AccountInput.value = string.Empty;
                PasswordInput.value = string.Empty;
                
            }
            else
            {
                lblThirdPartyServerName.text = string.Empty;
            }
        }
        else
        {
            
            if (style == PanelStyle.Normal)
            {
                lblServerName.text = GameConfig.Instance.currentServer.name;

                string accountName = string.Empty;
                if (GameConfig.Instance.currentServer != null)
                {
                    accountName = PlayerPrefs.GetString(string.Format(accountSetName, GameConfig.Instance.currentServer.id), string.Empty);
                }
                if (string.IsNullOrEmpty(accountName))
                {
                    AccountInput.value = string.Empty;
                }
                else
                {
                    AccountInput.value = accountName;
                }

                string passWord = string.Empty;
                if (GameConfig.Instance.currentServer != null)
                {
                    passWord = PlayerPrefs.GetString(string.Format(passSetName, GameConfig.Instance.currentServer.id), string.Empty);
                }
                PasswordInput.value = string.IsNullOrEmpty(passWord) ? "pass" : passWord;
            }
            else
            {
                lblThirdPartyServerName.text = GameConfig.Instance.currentServer.name;
            }


			// The status image comes from the Lua texture template "login_state" plus the server's
			// status number, so status 2 looks up "login_state2". A missing node, texture or
			// template leaves the image unchanged.
			Transform transNotice = NGUITools.FindChild (gameObject, "LoginChoose");
            
            if(transNotice!=null)
            {
                transNotice = NGUITools.FindChild(transNotice.gameObject, "State");
                if (transNotice != null)
                {
                    UITexture bg = transNotice.GetComponent<UITexture>();
                    LuaInterface.LuaTable uiData = TemplateLuaData.GetUITextureTemplateData("login_state" + curServerData.status);
                    if (bg != null && uiData != null)
                    {
                        bg.MainTexture = new TextureEx((string)uiData["assetPath"]);
                    }

                    
                }
            }

        }

	}

    /// <summary>
    /// UI nodes of the third-party layout, looked up by name in InitThirdPartyStyle and cached. Any
    /// of them stays null if its node is absent, so every use checks it first.
    /// </summary>
    GameObject loginBtn,loginChoose, loginBtnBack, loginItunes,loginTencentBtn, loginWeChatBtn, loginGuestBtn,loginEVVATRABtn, loginAgreeBtn,loginAgreePanel;
    UIToggle loginAgreeCheck;
    GameObject objChangeLogin;
    GameObject objQQWXGroup;
    public UILabel lblThirdPartyServerName;
    /// <summary>
    /// Platform SDK token, stored only after a game server token was also obtained. While it is
    /// empty, OnClickThirdPartyEnterGame runs the SDK login first.
    /// </summary>
    private string tokenThirdParty = string.Empty;
    /// <summary>
    /// Builds the third-party layout: shows the SDK layout, hides the loginItunes and back groups,
    /// and shows the login controls. For the matching channel with no login parameter set, it
    /// instead hides the login controls and shows the account-type group so the user picks one. In
    /// every other case it starts the SDK login at once.
    /// </summary>
    public void InitThirdPartyStyle()
    {
        thirdPartyStyleObj.SetActive(true);
        normalStyleObj.SetActive(false);
        Transform trans = null;

        // Each lookup runs only while its field is still null, so later opens reuse the cached
        // objects.
        if (loginBtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "LoginButton");
            if (trans)
            {
                loginBtn = trans.gameObject;
            }
        }
        if (objChangeLogin == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "ChangeLogin");
            if (trans)
            {
                objChangeLogin = trans.gameObject;
                objChangeLogin.SetActive(false);
            }
        }
        if (loginChoose == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "LoginChoose");
            if (trans)
            {
                loginChoose = trans.gameObject;
            }
        }

        if (loginBtnBack == null)
        {
          trans = NGUITools.FindChild(thirdPartyStyleObj, "BackItunes");
          if (trans)
          {
              loginBtnBack = trans.gameObject;
          }  
        }

        if (loginItunes == null)
        {
          trans = NGUITools.FindChild(thirdPartyStyleObj, "ItunesLogin");
          if (trans)
          {
              loginItunes = trans.gameObject;
          }  
        }

        if (loginTencentBtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "QQButton");
            if (trans)
            {
                loginTencentBtn = trans.gameObject;
            }
        }

        if (loginWeChatBtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "WeiXinButton");
            if (trans)
            {
                loginWeChatBtn = trans.gameObject;
            }
        }

        if (loginGuestBtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "GuestButton");
            if (trans)
            {
                loginGuestBtn=trans.gameObject;
            }
        }

        if (loginEVVATRABtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "OfficialButton");
            if (trans)
            {
                loginEVVATRABtn = trans.gameObject;
            }
        }

        if (loginAgreeBtn == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "BtnAgreement");
            if (trans)
            {
                loginAgreeBtn = trans.gameObject;
            }
        }

        if (loginAgreePanel == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "AgreementPanel");
            if (trans)
            {
                loginAgreePanel = trans.gameObject;
             
            }
        }

        //协议勾选
        if (loginAgreeCheck == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "ToggleAgree");
            if (trans)
            {
                loginAgreeCheck = trans.gameObject.GetComponent<UIToggle>();
            }
        }
        if (objQQWXGroup == null)
        {
            trans = NGUITools.FindChild(thirdPartyStyleObj, "QQWeiXinLogin");
            if (trans)
            {
                objQQWXGroup = trans.gameObject;
            }
        }

        if (loginItunes)
        {
            loginItunes.SetActive(false);
        }
        if (loginBtnBack)
        {
            loginBtnBack.SetActive(false);
        }
        if (loginChoose)
        {
            loginChoose.SetActive(true);
        }
        if (loginBtn)
        {
            loginBtn.SetActive(true);
        }
        if (YiJieAHelper.GetYJChannelName() == "TENCENT")
        {
            // The account-type button handlers set yjLoginParam before logging in, so a non-empty
            // value sends this path straight to the SDK login.
            if (!string.IsNullOrEmpty(YiJieAHelper.yjLoginParam))
            {
                ShowThirdPartyLogin();
            }
            else
            {
                if (loginChoose)
                {
                    loginChoose.SetActive(false);
                }
                if (loginBtn)
                {
                    loginBtn.SetActive(false);
                }
                if (objQQWXGroup)
                {
                    objQQWXGroup.SetActive(true);
                }
            }
            
        }
        else
        {
            ShowThirdPartyLogin();
        }

        if (GameConfig.Instance.currentServer != null)
        {
            ShowCurServerData(GameConfig.Instance.currentServer);
        }

    }

    /// <summary>
    /// Moves and tints the third-party layout using channelId % 20. For channel 23 the remainder is
    /// 3, giving the portrait position (-535, -120). In landscape, C# evaluates -23 % 20 as -3,
    /// giving (-30, 6). The login button's alpha becomes 1 - 3/100 = 0.97.
    /// </summary>
    public void ShowCheckBgStyle()
    {
        
        int channelId = (int)GameConfig.Instance.channelType;
        if (GameConfig.IsPortraitScreen)
        {
            thirdPartyStyleObj.transform.localPosition = new Vector3(channelId % 20 * 5 - 550, channelId % 20 * 10 - 150, 0);
        }
        else
        {
            thirdPartyStyleObj.transform.localPosition = new Vector3(-channelId % 20 * 10, channelId % 20 * 2, 0);
        }
        
        if (loginBtn)
        {
            UIButton btnLogin = loginBtn.GetComponent<UIButton>();
            if (btnLogin)
            {
                btnLogin.defaultColor = new Color(1, 1, 1, 1 - channelId % 20 / 100.0f);
            }
        }


        // Hides the scene box, the repair button and the notice button, and shows the check logo
        // using LoadingPanel's iosLoadingBg texture.
        Transform transNotice = NGUITools.FindChild(gameObject, "SceneBox");
        if (transNotice)
        {
            transNotice.gameObject.SetActive(false);
        }

        transNotice = NGUITools.FindChild(gameObject, "Logo_IOSCheck");
        if (transNotice)
        {
            UITexture bg = transNotice.gameObject.GetComponent<UITexture>();
            if (bg)
            {
                bg.mainTexture = LoadingPanel.iosLoadingBg;
            }
            transNotice.gameObject.SetActive(true);
        }

        if (btnRepair != null)
        {
            btnRepair.gameObject.SetActive(false);
        }
        transNotice = NGUITools.FindChild(gameObject, "BtnNotice");
        if(transNotice)
        {
            transNotice.gameObject.SetActive(false);
        }

    }
    
    public void ShowThirdPartyLogin()
    {
        StartCoroutine(StartLogin());
    }

    /// <summary>
    /// Static reset of an open panel's login state. StopAllCoroutines ends StartLogin,
    /// LoginProcessEx and StartWebAuthWithPass, so bWait is cleared here too; otherwise a stopped
    /// LoginProcessEx would never reach the line that resets it.
    /// </summary>
    public static void ClearToken()
    {
        LoginPanel login = GameObject.FindObjectOfType<LoginPanel>();
        if (login != null)
        {
            login.StopAllCoroutines();
            login.bWait = false;
            login.tokenThirdParty = string.Empty;
            login.serverToken = string.Empty;
        }
    }

    /// <summary>
    /// Stores the platform token; once it is set, the enter-game button goes straight to the game
    /// server login.
    /// </summary>
    private void OnLoginFinishWithToken(string token)
    {
        this.tokenThirdParty = token;
        if (string.IsNullOrEmpty(token))
            return;
    }

    /// <summary>
    /// Gets a server token for the platform account, then stores the platform token whether or not
    /// that request succeeded.
    /// </summary>
    IEnumerator PreCheckLogin()
    {
        yield return StartCoroutine(LoginProcessEx(PlatformUtils.GetAccountName()));
        OnLoginFinishWithToken(PlatformUtils.GetToken());
    }

    /// <summary>
    /// Runs the SDK login: initializes the platform plugin if needed, opens the SDK login when no
    /// account is known, then checks every frame, with no time limit, until all plugins are ready
    /// and a platform token exists. It then trades that token for a server token. On failure it
    /// logs out of the SDK; on success it stores the platform token for OnClickThirdPartyEnterGame.
    /// </summary>
    IEnumerator StartLogin()
    {

        if (!PlatformUtils.isLoginPluginReadied)
            yield return StartCoroutine(GameConfig.Instance.InitPlatform());


        if (PlatformUtils.GetAccountName() == string.Empty)
        {
            PlatformUtils.StartLogin();
        }
        
        while (!PlatformUtils.isAllPluginReadied || string.IsNullOrEmpty(PlatformUtils.GetToken()))
        {
            yield return null;
        }
        
        //挪动SDK再点击按钮不跳出登录界面
        if (bWait)
        {
          yield break;  
        }
        //同步
        yield return StartCoroutine(LoginProcessEx(PlatformUtils.GetAccountName()));
        if (string.IsNullOrEmpty(this.serverToken))
        {
            PlatformUtils.LogoutSDK();
            yield break;
        }
        OnLoginFinishWithToken(PlatformUtils.GetToken());
    }
    private string serverToken = string.Empty;
    /// <summary>
    /// Requests a server token from the configured login URL, passing the escaped uid, the escaped
    /// platform token and the shared URL parameters. It makes up to three attempts. The first reply
    /// with a non-empty token sets serverToken and GameClient's account, pid and token, then stops.
    /// An HTTP error or an empty token moves on to the next attempt, so three failures leave
    /// serverToken empty.
    /// </summary>
    IEnumerator LoginProcessEx(string name)
    {
        if (bWait)
        {
            yield break;
        }
        bWait = true;
        // Cleared first so callers can detect failure by an empty serverToken afterwards.
        this.serverToken = string.Empty;
        if (!string.IsNullOrEmpty(GameConfig.Instance.gameConfigData.login))
        {
            for (int times = 0; times < 3; ++times)
            {
                WWW www = new WWW(GameConfig.Instance.gameConfigData.login + "?uid=" + WWW.EscapeURL(name) + "&token=" + WWW.EscapeURL(PlatformUtils.GetToken()) + "&" + GameConfig.Instance.urlConfigParam);
                // Yields one frame at a time until the request finishes.
                while (!www.isDone)
                {
                    yield return null;
                }

                if (string.IsNullOrEmpty(www.error))
                {
                    LoginPanel.WebRespond respond = JsonHelper.ToObject<LoginPanel.WebRespond>(www.text);
                    if (respond != null && respond.token.Length > 0)
                    {
                        this.serverToken = respond.token;
                        GameClient.account = respond.account;
                        GameClient.pid = GameClient.account.pid;
                        GameClient.token = respond.token;
                        break;
                    }
                    else
                    {
                        MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_login_check_token_error"), 2f);
                        Debug.LogError("Login Fail Token Empty!");
                    }
                }
                else
                {
                    Debug.LogError("Login Fail: " + www.error);
                }
            }

        }
        else
        {
            Debug.LogError("Login url is empty!");
        }
        bWait = false;
    }

    /// <summary>
    /// Proceeds only with a platform token. It passes an empty password, so StartWebAuthWithPass
    /// uses the platform account names.
    /// </summary>
    IEnumerator LoginGameServerByTorlaZoToken()
    {
        if (string.IsNullOrEmpty(tokenThirdParty))
        {
            yield break;
        }
        string name = PlatformUtils.GetFullPlatformAccountName();
        StartCoroutine(StartWebAuthWithPass(name, string.Empty));
    }

    /// <summary>
    /// Enter-game button. It requires the agreement toggle to be checked when it exists, a chosen
    /// server, and the quick-click guard. Without a platform token it starts the SDK login; with
    /// one it logs into the game server.
    /// </summary>
    public void OnClickThirdPartyEnterGame()
    {
        if (loginAgreeCheck != null 
            && !loginAgreeCheck.value)
        {
            MessageBoxPanel.Show(TemplateLuaData.GetMessageFromLua("errorAgreeCheck"),
                           string.Empty, MessageBoxButtonTypes.OK);
            return;
        }
        if (GameConfig.Instance.currentServer == null)
        {
            MessageBoxPanel.Show(GameLocalization.GetValue("ui_login_err_need_server"), string.Empty, MessageBoxButtonTypes.OK);
            return;
        }

        if (LuaHelp.CheckQuickClickTime())
            return;

        if (string.IsNullOrEmpty(tokenThirdParty))//登录SDK
        {
            ShowThirdPartyLogin();
        }
        else//登录游戏服
        {
            StartCoroutine(LoginGameServerByTorlaZoToken());
        }
    }

    /// <summary>
    /// Debounce shared by the account-type buttons. Each press starts it for two seconds (one
    /// second for the back button), and presses while it runs are ignored.
    /// </summary>
    CTimer clickWait = new CTimer();
    /// <summary>
    /// Clears all tokens first. For the matching channel it restores the login controls, hides the
    /// account-type group and runs DoYJLogin with the "Login" mode. Otherwise it wipes the saved
    /// third-party account and token and starts the platform SDK login directly. Both paths then
    /// wait for the token in StartLogin.
    /// </summary>
    public void OnClickTencentEnterGame()
    {
        if (clickWait.IsActive() && !clickWait.IsTimeOut())
        {
            return;
        }

        clickWait.StartUp(2f);

       
        ClearToken();
        if (YiJieAHelper.GetYJChannelName() == "TENCENT")
        {
            if (loginChoose)
            {
                loginChoose.SetActive(true);
            }
            if (loginBtn)
            {
                loginBtn.SetActive(true);
            }
            if (objQQWXGroup)
            {
                objQQWXGroup.SetActive(false);
            }
            YiJieAHelper.yjLoginParam = "Login";
            YiJieAHelper.DoYJLogin();
            StartCoroutine(StartLogin());
           
        }
        else
        {
            PlatformUtils.ClearAcountName();
            PlayerPrefs.SetString("accountThirdParty", string.Empty);
            PlayerPrefs.SetString("tokenThirdParty", string.Empty);

            IOSUtils.bGuestLogin = false;

            PlatformUtils.LoginTencentSDK();
            StartCoroutine(StartLogin());
        }
    }

    /// <summary>
    /// Same flow as the handler above, but with the "Loginwx" mode and its own SDK login call.
    /// </summary>
    public void OnClickWeChatEnterGame()
    {
        if (clickWait.IsActive() && !clickWait.IsTimeOut())
        {
            return;
        }
        clickWait.StartUp(2f);


        ClearToken();
        if (YiJieAHelper.GetYJChannelName() == "TENCENT")
        {
            if (loginChoose)
            {
                loginChoose.SetActive(true);
            }
            if (loginBtn)
            {
                loginBtn.SetActive(true);
            }
            if (objQQWXGroup)
            {
                objQQWXGroup.SetActive(false);
            }
            YiJieAHelper.yjLoginParam = "Loginwx";
            YiJieAHelper.DoYJLogin();
            StartCoroutine(StartLogin());

        }
        else
        {
            PlatformUtils.ClearAcountName();
            PlayerPrefs.SetString("accountThirdParty", string.Empty);
            PlayerPrefs.SetString("tokenThirdParty", string.Empty);

            IOSUtils.bGuestLogin = false;

            PlatformUtils.LoginWeChatSDK();
            StartCoroutine(StartLogin());
        }
    }

    public void OnClickEVVATRAEnterGame()
    {
        if (clickWait.IsActive() && !clickWait.IsTimeOut())
        {
            return;
        }

        clickWait.StartUp(2f);
        DoEVVATRAEnterGame();
    }

    /// <summary>
    /// Clears the tokens, the account name and the saved third-party values before the SDK login
    /// starts; signOut is passed straight to LoginZJHYSDK.
    /// </summary>
    public void DoEVVATRAEnterGame(bool signOut = true)
    {
        ClearToken();
        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);

        IOSUtils.bGuestLogin = false;

        PlatformUtils.LoginZJHYSDK(signOut);
        StartCoroutine(StartLogin());
    }

    /// <summary>
    /// Guest login: clears state, starts the guest SDK login, and shows the back button and login
    /// controls while hiding the loginItunes group.
    /// </summary>
    public void OnClickGuestEnterGame()
    {
        if (clickWait.IsActive() && !clickWait.IsTimeOut())
        {
            return;
        }
        clickWait.StartUp(2f);


        ClearToken();
        PlatformUtils.ClearAcountName();
        PlayerPrefs.SetString("accountThirdParty", string.Empty);
        PlayerPrefs.SetString("tokenThirdParty", string.Empty);
        PlatformUtils.LoginGuestSDK();
        StartCoroutine(StartLogin());
        if (loginItunes)
        {
            loginItunes.SetActive(false);
        }
        if (loginBtnBack)
        {
            loginBtnBack.SetActive(true);
        }
        if (loginChoose)
        {
            loginChoose.SetActive(true);
        }
        if (loginBtn)
        {
            loginBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Reverses the guest layout: clears the tokens and account name, shows loginItunes, and hides
    /// the back button and login controls.
    /// </summary>
    public void OnClickBackItunesGame()
    {
        if (clickWait.IsActive() && !clickWait.IsTimeOut())
        {
            return;
        }
        clickWait.StartUp(1f);


        ClearToken();
        PlatformUtils.ClearAcountName();
        if(loginItunes)
        {
            loginItunes.SetActive(true);
        }
        if (loginBtnBack)
        {
            loginBtnBack.SetActive(false);
        }
        if (loginChoose)
        {
            loginChoose.SetActive(false);
        }
        if (loginBtn)
        {
            loginBtn.SetActive(false);
        }
    }

}
