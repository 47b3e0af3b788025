/*
 * Holds the local player's state and game actions on top of PlayerBase: point currencies, stage
 * progress, tournament entry, warrior cards, the wing mount and action points. Most actions follow
 * one pattern. First a local check (diamond cost, rank cap, cooldown) shows a localized message
 * box and stops. Otherwise a Request call goes to the server, and its callback copies the server's
 * values into local fields and then notifies observers. MonoMessageObserver instances let UI
 * scripts subscribe by method name to stage, team, captain and property changes. The static
 * mainPlayer is the shared instance that many of these methods read and update, even when they are
 * called on another Player.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Galaxy;
using UnityEngine;


/// <summary>
/// 当前角色
/// </summary>
public class Player : PlayerBase
{
    /// <summary>
    /// Stage entry passed to LevelTournament.Create each time a tournament fight starts.
    /// </summary>
    private static readonly int tournamentStageEntry = 700001;
    /// <summary>
    /// Sets the length of vecWBRank when the array is created. Changing it later does not resize
    /// existing arrays.
    /// </summary>
    public static int MAX_WBRANK = 6; // 魔王峡谷最大排名

    public bool shit = false;

    /* 魔王峡谷 */
    public bool isWBOpen;
    public bool isWBAcOpen;
    public int WBtimeLeft;
    public int WBrepaireTimeLeft;
    public long WBHP;
    public long WBMaxHP;
    public int WBReviveCD;
    public float WBAddDmgPercent;
    public short WBRank;
    public float WBDmg;
    public int WBBOSSLV;
    public WBOSS_RANK_NODE[] vecWBRank = new WBOSS_RANK_NODE[MAX_WBRANK];

    /* 剧情 */
    private List<int> _points = new List<int>();
    public Dictionary<string, StageData> stages = new Dictionary<string, StageData>();

    /* 第三关当前VIP 额外奖励index */
    public int stageProgressRewardEntry = 0;

    public IncrField stageRaidCount = new IncrField();
    private MonoMessageObserver stageObserver = new MonoMessageObserver();
    
    /* 当前钻石, 最后一次的结果钻石 */
    public int lastRewardDiamond = 0;    

    /* 竞技场 */
    private int enemyPid = 0;
    /// <summary>
    /// Both tournament sides are stored when a tournament request succeeds. The self side is always
    /// mainPlayer, and the enemy side is a Player parsed from the server's rival JSON.
    /// </summary>
    public Player tournamentSelfPlayer = null;  // the player self
    public PlayerBase tournamentEnemyPlayer = null; // the player enemy

    /* 头衔 */
    public TitleInfo title = new TitleInfo();

    /* 战旗 */
    private MonoMessageObserver warriorTeamObserver = new MonoMessageObserver();
    private MonoMessageObserver warriorCaptainObserver = new MonoMessageObserver();
    private MonoMessageObserver warriorCaptainAvatarObserver = new MonoMessageObserver();
    private MonoMessageObserver warriorPropertiesObserver = new MonoMessageObserver();

    /* 翅膀融合状态 */
    public bool hasGotWingFuseState = false; // 是否已经获取了翅膀融合状态数据
    /// <summary>
    /// Set to null by RequestWingCardInfo and refilled by the fuse state or start-fuse responses,
    /// so a null value can mean "not fetched yet".
    /// </summary>
    public CooldownField wingFuseCoolDown = null; // CD时间
    public bool wingCreateNotify = false;
    public long wingFuseTotalSeconds = 0;

    //! 主角属性
    private MonoMessageObserver propertiesObserver = new MonoMessageObserver();

    /// <summary>
    /// 进入引导关卡
    /// </summary>
    public void EnterGuideStage()
    {
        // The level must be created before StartLevel is called, and the same order is used for
        // every stage type below.
        LevelLoader.Instance.CreateLevel(LevelGuideStage.Create());
        LevelLoader.Instance.StartLevel();
    }

    /// <summary>
    /// get or set the diamond this player has.
    /// </summary>
    public int diamond
    {
        // Diamond, gold, fame and crusade coin are views onto the same _points list, indexed by
        // the PointTypes value.
        get { return GetPoint(PointTypes.Diamond); }
        set { SetPoint(PointTypes.Diamond, value); }
    }

    /// <summary>
    /// get or set the gold this player has.
    /// </summary>
    public int gold
    {
        get { return GetPoint(PointTypes.Gold); }
        set { SetPoint(PointTypes.Gold, value); }
    }

    /// <summary>
    /// get or set the fame exp this player has.
    /// </summary>
    public int fameExp
    {
        get { return GetPoint(PointTypes.FameExp); }
        set { SetPoint(PointTypes.FameExp, value); }
    }

    /// <summary>
    /// get or set the crusadeCoin this player has.
    /// </summary>
    public int crusadeCoin
    {
        get { return GetPoint(PointTypes.CrusadeCoin); }
        set { SetPoint(PointTypes.CrusadeCoin, value); }
    }

    /// <summary>
    /// set all point data. call by HeroData rawget.
    /// </summary>
    public Dictionary<string, int> points
    {
        set
        {
            // Sixteen zero slots are appended so that each PointTypes value below 16 has an index.
            // Any type the server omits then reads as 0.
            for (int i = 0; i < 16; ++i)
            {
                _points.Add(0);
            }

            Array types = Enum.GetValues(typeof(PointTypes));

            foreach (var typeObj in types)
            {
                int type = (int)typeObj;
                int count = 0;
                // Server keys are the decimal form of the enum's integer value. For example, a
                // type whose value is 3 is looked up under the key "3".
                if (value.TryGetValue(type.ToString(), out count))
                {
                    _points[type] = count;
                }
            }
        }
    }

    /// <summary>
    /// get the count of a specific point that this player has.
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public int GetPoint(PointTypes point)
    {
        // Any type whose index falls outside the list, for example before the points setter has
        // run, logs a warning and reads as 0 instead of throwing.
        int idx = (int)point;
        if (idx >= 0 && idx < _points.Count)
        {
            return _points[idx];
        }
        else
        {
            Debug.LogWarning("can't find point type: " + point);
            return 0;
        }
    }
    
    /// <summary>
    /// if this player has enough specific point.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="value"></param>
    public bool HasEnoughPoint(PointTypes point, int value)
    {
        // Because unknown types read as 0, this returns true for an unknown type only when the
        // required value is 0 or less.
        return GetPoint(point) >= value;
    }

    /// <summary>
    /// increase player's point.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="value"></param>
    public void IncrPoint(PointTypes point, int value)
    {
        // A plain read-add-write with no server call and no clamping. If the type is out of range
        // the write is dropped with a warning.
        int newValue = GetPoint(point) + value;
        SetPoint(point, newValue);
    }

    /// <summary>
    /// decrease player's point.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="value"></param>
    public void DecrPoint(PointTypes point, int value)
    {
        // The result is not clamped, so subtracting more than the balance stores a negative count.
        int newValue = GetPoint(point) - value;
        SetPoint(point, newValue);
    }

    /// <summary>
    /// set the player's specific point.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="count"></param>
    private void SetPoint(PointTypes point, int count)
    {
        // Writes outside the list are logged and ignored, so a point type is never added here.
        // Only the points setter creates slots.
        int idx = (int)point;
        if (idx >= 0 && idx < _points.Count)
        {
            _points[(int)point] = count;
        }
        else
        {
            Debug.LogWarning("can't find point type: " + point);
        }
    }

    /// <summary>
    /// Send a new request to server.
    /// </summary>
    public void Request<T>(string req, Action<int, T> onResponse, params object[] args)
    {
        // On a nonzero code the localized error is shown before the callback, and the callback
        // receives default(T), so callers must not use the result. On code 0 the JSON text is
        // deserialized into T.
        WebRequest.Post(req, (int code, string result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
                if (onResponse != null)
                {
                    onResponse(code, default(T));
                }
            }
            else
            {
                T resultT = JsonHelper.ToObject<T>(result);
                if (onResponse != null)
                {
                    onResponse(code, resultT);
                }
            }
        }, args);
    }

    /// <summary>
    /// 发送请求, 不显示加载画面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="req"></param>
    /// <param name="onResponse"></param>
    /// <param name="args"></param>
    public void RequestTrivial<T>(string req, Action<int, T> onResponse, params object[] args)
    {
        // Handles results exactly like Request<T>, but sends through PostTrivial.
        WebRequest.PostTrivial(req, (int code, string result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
                if (onResponse != null)
                {
                    onResponse(code, default(T));
                }
            }
            else
            {
                T resultT = JsonHelper.ToObject<T>(result);
                if (onResponse != null)
                {
                    onResponse(code, resultT);
                }
            }
        }, args);
    }

    /// <summary>
    /// 调用普通请求
    /// </summary>
    public void Request(string req, Action<int, string> onResponse, params object[] args)
    {
        // Unlike Request<T>, no error box is shown here. The raw code and response text go
        // straight to the callback, which must handle failures itself.
        WebRequest.Post(req, (int code, string result) =>
        {
            if (onResponse != null)
            {
                onResponse(code, result);
            }
        }, args);
    }

    /// <summary>
    /// 发送请求, 不显示加载画面
    /// </summary>
    [System.ObsoleteAttribute("Use RequestTrivial<T> instead")]
    public void RequestTrivial(string req, Action<int, string> onResponse, params object[] args)
    {
        // Forwards the raw code and text like the non-generic Request, but sends through
        // PostTrivial.
        WebRequest.PostTrivial(req, (int code, string result) =>
        {
            if (onResponse != null)
            {
                onResponse(code, result);
            }
        }, args);
    }

    #region stage

    /// <summary>
    /// 注册剧情通关信息变化观察者
    /// </summary>
    /// <param name="script"></param>
    /// <param name="method"></param>
    public void BindStageChange(MonoBehaviour script, string method = "OnStageChanged")
    {
        stageObserver.Regist(script, method);
    }

    /// <summary>
    /// 根据关卡入口获取关卡数据
    /// </summary>
    /// <param name="stageEntry"></param>
    /// <returns></returns>
    public StageData GetStage(int stageEntry)
    {
        StageData stage = null;
        // Stages are keyed by the entry's decimal string. A missing entry leaves stage null, and
        // null is returned.
        stages.TryGetValue(stageEntry.ToString(), out stage);

        return stage;
    }

    /// <summary>
    /// 获取当前剧情总得分
    /// </summary>
    /// <returns></returns>
    public int GetStageTotalScore()
    {
        int ret = 0;

        // Only passed stages add their score, so a failed or unplayed stage adds nothing to the
        // total.
        foreach (var item in stages.Values)
        {
            if (item.isPassed)
            {
                ret += item.score;
            }
        }

        return ret;
    }

    /// <summary>
    /// 该关卡是否通关
    /// </summary>
    /// <param name="stageEntry"></param>
    /// <returns></returns>
    public bool IsStagePassed(int stageEntry)
    {
        // An unknown entry counts as not passed.
        StageData data = GetStage(stageEntry);

        if (data == null)
            return false;

        return data.isPassed;
    }

    /// <summary>
    /// update stage data
    /// </summary>
    /// <param name="stageEntry"></param>
    /// <param name="d"></param>
    public void UpdateStage(int stageEntry, StageData d)
    {
        // Adds or replaces the entry and then notifies every registered stage observer with this
        // player.
        stages[stageEntry.ToString()] = d;
        stageObserver.Emit(this);
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    public void EnterStage(int stageEntry, int invitePlayerId, int[] rewardEntries, Action<int> OnResult = null)
    {
        // The invite id and reward entries go to the level object, and OnResult is not called
        // here.
        LevelLoader.Instance.CreateLevel(LevelStage.Create(stageEntry, invitePlayerId, rewardEntries));
        LevelLoader.Instance.StartLevel();
    }

    /// <summary>
    /// 结束关卡
    /// </summary>
    public void FinishStage(Action<int> OnResult = null)
    {
    }

    /// <summary>
    /// 清除关卡挑战次数
    /// </summary>
    public void ClearStageChallengeCount(int stageEntry, Action<int> OnResult = null)
    {
    }

    /// <summary>
    /// 清除关卡挂起
    /// </summary>
    public void ClearFightInviteCD(int playerId, Action<int> OnResult = null)
    {
        // The cost is compared with mainPlayer's diamonds, not this instance's. When diamonds are
        // short, the message shows the missing amount, cost minus current diamonds.
        int cost = (int)ConstantTemplateData.GetValue("INVITE_CLEARCD_COST");
        if (mainPlayer.diamond < cost)
        {
            string content = string.Format(GameLocalization.GetValue("ui_stage_message_16005"), cost - mainPlayer.diamond);
            string title = "";
            MessageBoxButtonTypes buttonType = MessageBoxButtonTypes.OK;
            // The handler returns whichever button was pressed, so closing the box takes no
            // further action.
            MessageBoxPanel.MessageBoxHandle resultHandler = (result) =>
            {
                if (result == MessageBoxResultTypes.OK)
                {
                    return;
                }
            };
            MessageBoxPanel.Show(content, title, buttonType, resultHandler);
            return;
        }
    }

    /// <summary>
    /// 处理vip额外奖励
    /// </summary>
    public void GetStageExtraVipReward(Action<int> OnResult = null)
    {
    }

    #endregion

    #region title

    /// <summary>
    /// get the player's title.
    /// </summary>
    /// <returns></returns>
    public TitleInfo GetTitle()
    {
        // The title template is resolved lazily on first access and kept afterwards. For the main
        // player this reads the title level from HeroData.
        if (title.titleTemplate == null)
        {
            title.UpdateTitle(this);
        }

        return title;
    }

    #endregion

    #region tournament

    /// <summary>
    /// Checks run in a fixed priority. A cooldown blocks entry first, then a free entry is used,
    /// then a paid entry with confirmation; if none apply, error 17001 is shown.
    /// </summary>
    public void EnterPVPCombat(int enemyID, bool canFree, bool canPayed, bool cding)
    {
        if (cding)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(17009), 1);
        }
        else if (canFree)
        {
            EnterTournamentStage(enemyID, "tournament/enter");
        }
        else if (canPayed)
        {
            // The paid-entry diamond cost comes from the constant table and is checked against
            // this player's diamonds before the confirmation box is shown.
            var cost = (int)ConstantTemplateData.GetValue("TOURNAMENT_STAMINA_COST_DIAMOND");

            if (cost > GetPoint(PointTypes.Diamond))
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(11001), 1);
            }
            else
            {
                MessageBoxPanel.Show(string.Format(GameLocalization.GetValue("ui_tournament_can_buy"), cost), string.Empty, MessageBoxButtonTypes.YesNo, selType =>
                {
                    if (selType == MessageBoxResultTypes.Yes)
                    {
                        // The local diamond deduction runs right after the enter request is sent,
                        // before its response arrives.
                        EnterTournamentStage(enemyID, "tournament/payedEnter");
                        mainPlayer.DecrPoint(PointTypes.Diamond, cost);
                    }
                });
            }
        }
        else
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(17001), 1);
        }
    }

    /// <summary>
    /// 解析竞技者相关对象
    /// </summary>
    /// <param name="playerJson"></param>
    /// <returns></returns>
    private Player ParseTournamentPlayer(string playerJson)
    {
        // Deserialization leaves each card's player reference empty, so cards are bound to this
        // enemy before the team and properties are built from them.
        Player enemy = JsonHelper.ToObject<Player>(playerJson);
        if (enemy != null)
        {
            enemy.InitWarriorCards();
            enemy.BuildFullTeam();
            enemy.BuildAllProperty();
        }

        return enemy;
    }

    /// <summary>
    /// 进入比武关卡
    /// </summary>
    /// <param name="enemyID"></param>
    public void EnterTournamentStage(int enemyID, string enterURL)
    {
        // Uses the raw Request overload, so the error box is shown here and the JSON is parsed by
        // hand.
        Request(enterURL, (code, result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
            }
            else
            {
                JsonData json = JsonHelper.ToObject(result);
                tournamentSelfPlayer = mainPlayer;
                tournamentEnemyPlayer = ParseTournamentPlayer(json["rival"].ToJson());

                // A non-negative diamond value from the server replaces the local count, and a
                // negative value leaves the count unchanged.
                int diamond = (int)json["diamond"];
                if (diamond >= 0)
                {
                    this.diamond = diamond; // 根据请求返回的钻石数更新钻石
                }

                // The level's end callback turns the float combat time into whole seconds and
                // passes the win flag to FinishTournamentStage.
                Action<bool, float, LevelTournament> OnCombatEnd = (isWinner, combatTime, unused) =>
                {
                    FinishTournamentStage(isWinner, (int)combatTime);
                };
                LevelLoader.Instance.CreateLevel(LevelTournament.Create(tournamentStageEntry, false, null, OnCombatEnd, null));
                LevelLoader.Instance.StartLevel();

                // Stored so that FinishTournamentStage can send the same rival id when the fight
                // is reported.
                enemyPid = enemyID;
            }
        }, "rival", enemyID);
    }

    /// <summary>
    /// 通过战斗信息完成比武关卡
    /// </summary>
    /// <param name="victoryOrDefeat"></param>
    /// <param name="useTime"></param>
    public void FinishTournamentStage(bool victoryOrDefeat, int useTime)
    {
        // Finishing is refused unless a tournament level is currently loaded, so a second or stray
        // call does nothing beyond a warning.
        if (LevelLoader.Instance.CurLevel == null
            || LevelLoader.Instance.CurLevel.LevelType != LevelTypes.Tournament)
        {
            Debug.LogWarning("Finish Tournament stage failed. Stage is not exist.");
            return;
        }

        // The level ends locally before the server request, so it is closed even if the finish
        // request then fails.
        LevelLoader.Instance.EndLevel();

        Request("tournament/finish", (code, result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
            }
            else
            {
                JsonData data = JsonHelper.ToObject(result);
                // lastRewardDiamond is always overwritten, including with 0 or negative values,
                // but only positive awards are added to the balance.
                var lastDiamond = (int)data["awardDiamond"];
                lastRewardDiamond = lastDiamond;
                if (lastDiamond > 0)
                {
                    IncrPoint(PointTypes.Diamond, lastDiamond);
                }

                var lastFame = (int)data["awardFame"];
                if (lastFame > 0)
                {
                    IncrPoint(PointTypes.FameExp, lastFame);
                }
            }
        }, "rival", enemyPid, "isWin", victoryOrDefeat ? 1 : 0);
    }
    #endregion

    #region treasure

    public void EnterTreasureStage(int entry, int[] team, int invitePlayerId, int[] rewardEntries, Action<int> onResult = null)
    {
        var levelTreasure = LevelTreasureStage.Create(entry, team, invitePlayerId, rewardEntries);
        LevelLoader.Instance.CreateLevel(levelTreasure);
        LevelLoader.Instance.StartLevel();
    }

    public void FinishTreasureStage(Action<int> onResult = null)
    {
    }

    #endregion

    #region warrior

    /// <summary>
    /// 主角升级英雄条件, 系统倾向于不弹错误提示框, 只显示错误图标
    /// </summary>
    private int UplevelWarriorCondition( WarriorCard card )
    {
        // Returns an error code, or 0 when allowed. Checks run in order: missing card, level cap,
        // then diamond cost, so only the first failing check is reported.
        if (card == null)
            return 12010;

        if (card.level >= ConstantTemplateData.GetValue("WARRIOR_MAX_UPLEVEL"))
            return 12009; // 无法继续升级, 此英雄已达本次进阶最高等级

        if (diamond < ConstantTemplateData.GetValue("WARRIOR_COST_UPLEVEL_DIAMOND"))
            return 11001; // 钻石不足, 英雄升级失败

        return 0;
    }

    public void AddWarriorCard( WarriorCard card )
    {
        // Unlike NewWarriorCard, there is no null or duplicate check, and the card is stored
        // before its player is set.
        warriorInventory.Add(card.entry, card);
        card.player = this;
    }

    /// <summary>
    /// 新增战士卡牌
    /// </summary>
    public bool NewWarriorCard(WarriorCard card)
    {
        if (card == null)
        { // 错误
            return false;
        }

        // A card whose entry is already owned is rejected with false and is not bound to this
        // player.
        if (GetWarriorCard(card.entry) != null)
        {// 战士已拥有
            return false;
        }

        card.player = this;
        warriorInventory.Add(card.entry, card);
        return true;
    }

    /// <summary>
    /// 初始化战士卡组
    /// 战士对象的反序列化过程中是不初始化player域的, 而这些域直接依赖player对象
    /// </summary>
    internal void InitWarriorCards()
    {
        // Must run after deserialization and before BuildFullTeam or BuildAllProperty, because
        // card properties depend on the player reference.
        foreach (var card in GetWarriorCards())
        {
            card.player = this;
        }
    }

    /// <summary>
    /// initialize ship cards: each is bound to this player and gets its stats.
    /// </summary>
    public void InitShipCards()
    {
        // A player without ship data is skipped. Otherwise each ship is bound before its
        // properties are built, in that order.
        if (ships == null)
            return;

        for (int i = 0; i < ships.Count; i++)
        {
            ships[i].player = this;
            ships[i].BuildProperty();
        }
    }

    /// <summary>
    /// 计算总战力
    /// </summary>
    /// <returns></returns>
    public int calculateFightPowerTotal()
    {
        int totalPower = 0;
        for (int i = 0; i < teams.Count; i++)
        {
            int warriorEntry = teams[i];
            // Invalid ids, such as empty team slots, add nothing. Each valid id adds that card's
            // current fightPower.
            if (WarriorCard.IsValidId(warriorEntry))
            {
                totalPower += GetWarriorCard(warriorEntry).fightPower;
            }
        }

        return totalPower;
    }

    /// <summary>
    /// 更新战旗队长
    /// </summary>
    /// <param name="script"></param>
    public void BindWarriorCaptainChanged(MonoBehaviour script)
    {
        warriorCaptainObserver.Regist(script, "OnWarriorCaptainChanged");
    }

    /// <summary>
    /// 绑定队长形象变化
    /// </summary>
    /// <param name="script"></param>
    public void BindWarriorCaptainAvatarChanged(MonoBehaviour script)
    {
        warriorCaptainAvatarObserver.Regist(script, "OnWarriorCaptainAvatarChanged");
    }

    /// <summary>
    /// 更新战旗位置
    /// </summary>
    /// <param name="script"></param>
    public void BindWarriorTeamReposition(MonoBehaviour script)
    {
        warriorTeamObserver.Regist(script, "OnWarriorTeamReposition");
    }

    /// <summary>
    /// 绑定战士卡牌属性改变的观察者.
    /// </summary>
    /// <param name="script">必须是一个MonoBehaviour组建.</param>
    /// <param name="method"></param>
    public void BindWarriorPropertiesChanged(MonoBehaviour script, string method = "OnWarriorPropertiesChanged")
    {
        warriorPropertiesObserver.Regist(script, method);
    }

    /// <summary>
    /// 站位确认的服务器返回处理
    /// </summary>
    /// <param name="teams">新的站位id数组.</param>
    public void RepositionWarriorTeamReturn(int[] teams, bool forceCaptainRefresh)
    {
        // The captain is read before the team is replaced, so the check below can detect a captain
        // change.
        int oldCaptainID = warriorCaptain;
        // The team list is cleared and refilled in place instead of being replaced, so any code
        // holding this list sees the new order.
        this.teams.Clear();
        this.teams.AddRange(teams);

        // 站位发生变化, 须重新计算受影响英雄的属性加成
        BuildFullTeam();
        // The team is rebuilt before properties are built, so position-based bonuses use the new
        // line-up, and both happen before observers are notified.
        BuildAllProperty();

        warriorPropertiesObserver.Emit(this);
        warriorTeamObserver.Emit(this);

        // 队长是否发生变更
        if (oldCaptainID != warriorCaptain || forceCaptainRefresh)
        {
            // Before a new captain is shown, the existing city warrior leaves its mount, dismisses
            // it, removes its weapon soul and is destroyed.
            if (CityWarriorController.warrior != null)
            {
                // 攻击状态强制结束(马上变身)
                CityWarriorController.warrior.Unmount();
                CityWarriorController.warrior.DismissMount();
                CityWarriorController.warrior.UnequipWeaponSoul();
                GameObject.Destroy(CityWarriorController.warrior.gameObject);
            }

            // In the city the city script handles the captain change directly. Elsewhere only the
            // captain observers are notified.
            if (Scene.IsInCity())
            {
                if (CityScript.Instance != null)
                {
                    CityScript.Instance.OnWarriorCaptainChanged(this);
                }
            }
            else
            {
                // 队长发生变化
                warriorCaptainObserver.Emit(this);
            }
        }
    }

    #endregion

    #region wing

    /// <summary>
    /// 获取翅膀座驾信息
    /// </summary>
    /// <param name="OnResult"></param>
    public void RequestWingCardInfo(Action<bool> OnResult)
    {
        // The fuse cooldown is cleared before the request, so it stays null until fuse state is
        // fetched again.
        wingFuseCoolDown = null;
        Request("wing/getInfo", (code, result) =>
         {
             if (code != 0)
             {
                 MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
                 OnResult(false);
             }
             else
             {
                 // The whole wing card is replaced by the server's copy, and then the callback and
                 // property observers run.
                 this.wingCard = JsonHelper.ToObject<WingCard>(result);
                 OnResult(true);
                 EmitPropertiesRefresh();
             }
         });
    }
    
    /// <summary>
    /// 模拟提升翅膀座驾阶的结果
    /// </summary>
    /// <param name="itemEntry">药水入口 | 喂食的项目入口</param>
    /// <returns></returns>
    public SimulateUpgradeWingCardRankResponse SimulateUpgradeWingCardRank(int itemEntry, int count)
    {
        SimulateUpgradeWingCardRankResponse response = new SimulateUpgradeWingCardRankResponse();
        // Only the main player with a wing card can simulate. Every early exit returns the default
        // response, which the caller sees as no rank-up.
        if (mainPlayer == null || this != mainPlayer || wingCard == null) return response;

        if (itemEntry == -1)
            return response; // 没有指定喂食物体
	
	    if (wingCard.rank >= WingCardRankTemplateData.maxRank)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15004), 1);
            return response;
        }

        if (!wingCard.isNextRankReady)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15005), 1); // 喂食物件未达到要求!
            return response;
        }

        ItemTemplate item = TemplateDict<int, ItemTemplate>.GetTemplate(itemEntry);
        
        // Only items whose mainType is 6 are accepted for feeding.
        if (item == null || item.mainType != 6)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15006), 1); // 喂食物品不合法!
            return response;
        }

        // The clamped bless point is only simulated; the wing card keeps its own until the upgrade.
        var blessPoint = Mathf.Min(wingCard.maxBlessPoint, wingCard.blessPoint.value + item.effect);
        // 计算进阶概率
        var blessPointPercent = (float)(blessPoint - wingCard.minBlessPoint) / wingCard.maxBlessPoint; // 本次提升百分比
        // Example: max 100, min 20, current 50 and effect 30 give a clamped value of 80. The
        // chance is (80-20)/100 = 0.6, so a random value up to 0.6 counts as a rank-up.
        var isRankUp = UnityEngine.Random.value <= blessPointPercent;

        // The result is only reported and wingCard is not changed. The caller passes isRankUp to
        // UpgradeWingCardRank as isSimRankUp.
        response.count = count;
        response.incrBlessPoint = item.effect;
        response.isRankUp = isRankUp;
        return response;
    }

    /// <summary>
    /// 角色升阶翅膀座驾
    /// </summary>
    /// <param name="OnResult"></param>
    /// <param name="count"></param>
    /// <param name="isSimRankUp"></param>
    public void UpgradeWingCardRank(Action<bool, bool, int> OnResult, int itemEntry, int count = 1, bool isSimRankUp = false)
    {
        /* 检查阶级是否已达到最高级 */
        if (mainPlayer == null || this != mainPlayer || wingCard == null)
        {
            OnResult(false, false, 0);
            return; // 功能未开放
        }

        // The same rank-cap and readiness checks as the simulation are repeated, so this method
        // can be called without simulating first.
        if (wingCard.rank >= WingCardRankTemplateData.maxRank)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15004), 1);
            OnResult(false, false, 0);
            return;
        }

        if (!wingCard.isNextRankReady)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15005), 1); // 喂食物件未达到要求!
            OnResult(false, false, 0);
            return;
        }

        // The server's response decides the outcome: it returns the new bless point and whether
        // the rank rose.
        Request("wing/upgradeRank", (code, result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1);
                OnResult(false, false, 0);
                return;
            }
            
            UpgradeWingCardRankResp response = JsonHelper.ToObject<UpgradeWingCardRankResp>(result);
            int incrValue = response.blessPoint.value;

            // On rank-up the rank goes up by one locally, wings are attached to the captain's
            // warriors, and the main player's properties are rebuilt.
            if (response.isRankUp)
            {
                ++wingCard.rank;
                Warrior.FindWarriors(warriorCaptain).ForEach(w => w.AttachWing()); // 使战旗都背上翅膀
                mainPlayer.BuildAllProperty();
            }

            // The gain is measured before the bless point is replaced. For example, a server value
            // 70 over a local 50 with max 100 reports 20; a value above max is clamped first.
            var nIncrValue = Mathf.Abs(Mathf.Min(incrValue, wingCard.maxBlessPoint) - wingCard.blessPoint.value);
            wingCard.blessPoint = response.blessPoint;
            OnResult(true, response.isRankUp, nIncrValue);
            EmitPropertiesRefresh();
        }, "item", itemEntry, "count", count, "isRankUp", isSimRankUp);
    }

    /// <summary>
    /// 角色升级翅膀座驾
    /// </summary>
    /// <param name="OnResult"></param>
    /// <param name="isContinue">是否直接升级到下一级</param>
    public void UpgradeWingCardLevel(Action<bool, int> OnResult, bool isContinue)
    {
        if (mainPlayer == null || this != mainPlayer || wingCard == null)
        {
            OnResult(false, 0);
            return; // 功能未开放
        }

        /* 检查等级是否已达到最高级 */
        if (WingCardLevelTemplateData.maxLevel <= wingCard.level)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(15003), 1);
            OnResult(false, 0);
            return;
        }

        var consume = wingCard.upgradeConsumeList[0];
        int item = consume.Key;
        int count = wingCard.upgradeConsumeList[0].Value;

        // Failures here use a message box with an OK button instead of ShowMessage.
        Request("wing/upgradeLevel", (code, result) =>
        {
            if (code != 0)
            {
                MessageBoxPanel.Show(GameLocalization.GetErrorString(code), string.Empty, MessageBoxButtonTypes.OK);
                OnResult(false, 0);
            }
            else
            {
                var data = JsonHelper.ToObject(result);
                int level = (int)data["level"];
                // The server may raise several levels when isContinue is set. For example, server
                // level 5 over local level 3 reports an increase of 2.
                int levelIncr = level - wingCard.level;
                wingCard.level = level;
                OnResult(true, levelIncr);
                EmitPropertiesRefresh();
                mainPlayer.BuildAllProperty();
            }
        }, "isContinue", isContinue);
    }

    /// <summary>
    /// 获取翅膀融合状态
    /// </summary>
    public void getWingFuseState(Action<int> OnResult)
    {
        Request("wing/fuseState", (code, result) =>
        {
            // Set before the code is checked, so a failed request still counts as having fetched
            // the fuse state.
            hasGotWingFuseState = true;
            if (code != 0)
            {
                OnResult(code);
            }
            else
            {
                // 成功获取翅膀信息
                // 总CD, 属性加成
                WingFuseStateResponse response = JsonHelper.ToObject<WingFuseStateResponse>(result);
                // Start and state responses share WingFuseStateResponse and overwrite the same
                // cooldown and total-time fields.
                wingFuseCoolDown = response.cooldown;
                wingFuseTotalSeconds = response.totalSeconds;
                OnResult(0);
            }
        });
    }

    /// <summary>
    /// 开始翅膀融合
    /// </summary>
    /// <param name="OnResult"></param>
    public void startWingFuse(Action<int> OnResult)
    {
        Request("wing/startFuse", (code, result) =>
        {
            if (code != 0)
            {
                OnResult(code);
            }
            else
            {
                WingFuseStateResponse response = JsonHelper.ToObject<WingFuseStateResponse>(result);
                wingFuseCoolDown = response.cooldown;
                wingFuseTotalSeconds = response.totalSeconds;
                OnResult(0);
            }
        });
    }


    #endregion

    #region interactive

    /// <summary>
    /// 行动力完全恢复的时间
    /// </summary>
    private int _interactiveRecoverLeftTime = 0;
    /// <summary>
    /// The stored value is an absolute time on the realtimeSinceStartup clock, not a countdown, so
    /// this getter returns that time and not the seconds left.
    /// </summary>
    public int interactiveRecoverLeftTime
    {
        get { return _interactiveRecoverLeftTime; }
        // Example: assigning 600 at 100 seconds since startup stores 700, the moment action points
        // are fully restored.
        set { _interactiveRecoverLeftTime = (int)Time.realtimeSinceStartup + value; /* 当前时间 + 剩余的CD时间 */ }
    }

    /// <summary>
    /// 行动力个数
    /// </summary>
    public int interactive
    {
        get
        {
            var maxInteractive = ConstantTemplateData.GetValue("MAX_INTERACTIVE_VALUE");
            var intervalRecover = ConstantTemplateData.GetValue("RATE_INTERACTIVE_RECOVER");
            // Seconds until full recovery, never below 0, divided by the recovery interval and
            // rounded up, give the number of points still missing.
            var interval = Mathf.CeilToInt(Mathf.Max(_interactiveRecoverLeftTime - Time.realtimeSinceStartup, 0) / intervalRecover);
            // Example: max 10, interval 300 and 650 seconds left give ceil(650/300) = 3 missing,
            // so 7 are available. Once full recovery is reached, the result equals the maximum.
            return (int)maxInteractive - interval;
        }
    }
    
    #endregion

    #region properties

    /// <summary>
    /// 注册属性变更观察.
    /// </summary>
    /// <param name="script"></param>
    /// <param name="methodName"></param>
    public void BindPropertiesRefresh(MonoBehaviour script, string methodName = "OnPlayerPropertiesRefresh")
    {
        // Observers are called by method name on the given MonoBehaviour, by default
        // OnPlayerPropertiesRefresh.
        propertiesObserver.Regist(script, methodName);
    }

    protected void EmitPropertiesRefresh()
    {
        propertiesObserver.Emit(this);
    }

    /// <summary>
    /// 角色加成属性增减后, 重新计算加成值, 并传递给战士卡牌对象
    /// </summary>
    public void BuildAllProperty(List<WarriorCard> team = null)
    {
        // Every card in the inventory is rebuilt, not only the team. Each card computes its own
        // team bonus from the optional team list.
        foreach (var entr in warriorInventory)
        {
            var card = entr.Value;
            card.BuildProperty( card.GetTeamAddition(team) );
        }
    }

    /// <summary>
    /// 是否是策划
    /// </summary>
    /// <returns></returns>
    public bool IsBattleGM()
    {
        if (HeroData == null)
            return false;

        object isGM = HeroData.rawget("isBattleGM");
        // Only a value equal to boolean true counts. Any other stored value, or a missing one,
        // yields false.
        return isGM != null && isGM.Equals(true);
    }

    #endregion

    /// <summary>
    /// 获取主角对象
    /// </summary>
    public static Player mainPlayer { get; set; }
}
