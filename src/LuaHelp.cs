/*
 * A static facade that Lua calls into. Most methods forward to game singletons such as
 * Player.mainPlayer, LevelLoader, FightMgr, ChatClient, PlatformUtils and the UI tools, often
 * turning Lua tables or JSON strings into C# types first. Stages start by building a level and
 * handing it to LevelLoader through EnterLevel, fights are set up by parsing warrior cards into
 * FightPlayer lists, and answers go back to Lua through LuaSystem's CacheCall under a fixed
 * function name. Static state here includes the damage and hit tallies, the hidden-word list, Lua
 * coroutines and the TCP connection with its queue, all living until cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using LitJson;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Static helpers shared by the C# code and Lua (through LuaHelpWrap): stage entries, the fight and
/// the team, chat, UI and effects, utilities, network and the platform SDKs.
/// </summary>
public class LuaHelp
{
    /// <summary>
    /// Starts at negative infinity so the first CheckQuickClickTime call is never treated as a
    /// quick click.
    /// </summary>
    private static float lastClickTime = float.NegativeInfinity;

    #region fields

    /// <summary>The control the player used last (an input the emotion symbols go into).</summary>
    public static UnityEngine.Object LastCtrl { get; set; }

    /// <summary>The url of the game server requests go to.</summary>
    public static string serverUrl
    {
        // Null while no server has been chosen.
        get { return GameConfig.Instance.currentServer == null ? null : GameConfig.Instance.currentServer.url; }
        set
        {
            // Setting a url creates a server entry first, so a url can be set before any server is
            // chosen.
            if (GameConfig.Instance.currentServer == null)
            {
                GameConfig.Instance.currentServer = new GameConfig.ServerConfigData();
            }
            GameConfig.Instance.currentServer.url = value;
        }
    }

    public static string ServerID
    {
        // Empty rather than null when no server is chosen, unlike serverUrl.
        get { return GameConfig.Instance.currentServer == null ? string.Empty : GameConfig.Instance.currentServer.id; }
    }

    public static string DeviceModel
    {
        get { return PlatformUtils.GetDeviceModel(); }
    }

    public static string DeviceIDFA
    {
        get { return PlatformUtils.GetDeviceIDFA(); }
    }

    public static string DeviceID
    {
        get { return PlatformUtils.GetDeviceID(); }
    }

    public static string BundleId
    {
        get { return PlatformUtils.GetBundleId(); }
    }

    public static bool IsWorldBossOpen
    {
        // False rather than an error before the main player exists.
        get { return Player.mainPlayer != null && Player.mainPlayer.isWBOpen; }
    }

    public static bool IsWorldBossFighting
    {
        get { return LevelBase.IsWorldBossLevel(); }
    }

    public static bool IsWBMimeOpen
    {
        get { return Player.mainPlayer != null && Player.mainPlayer.isWBAcOpen; }
    }

    /// <summary>Set by Lua once the player is signed in to a game server.</summary>
    public static bool isLogin { get; set; }

    public static int height
    {
        get { return Screen.height; }
    }

    public static int width
    {
        get { return Screen.width; }
    }

    #endregion

    #region stage entry

    /// <summary>
    /// LevelStage.Create returns null for a missing row; such a level is skipped rather than
    /// started.
    /// </summary>
    private static void EnterLevel(LevelBase level)
    {
        if (level == null)
        {
            return;
        }
        LevelLoader.Instance.CreateLevel(level);
        LevelLoader.Instance.StartLevel();
    }

    public static void EnterStage(int stageId, int difficultyType, string source)
    {
        // Only stageId reaches the player, with invite 0 and no rewards.
        Player.mainPlayer.EnterStage(stageId, 0, null);
    }

    /// <summary>singleIdList: the team's warrior entries, comma separated. The stage's item rewards are
    /// those of its row's lootEntry.</summary>
    public static void EnterTreasureStage(int curStageId, string singleIdList, int specialIndex, string source)
    {
        LuaTable stage = TemplateLuaData.GetStageTemplateData(curStageId);
        // Lua numbers arrive as double, hence the cast through double to int; a row with lootEntry
        // 7 gives the rewards of loot 7, and a missing row gives null rewards.
        int[] rewards = stage == null ? null : LootTemplateData.GetLootRewards(new[] { (int)(double)stage["lootEntry"] }).ToArray();
        // ParseIds accepts commas or semicolons and drops pieces that are not integers, e.g. "3,
        // x;5" gives [3, 5].
        Player.mainPlayer.EnterTreasureStage(curStageId, ParseIds(singleIdList), 0, rewards);
    }

    public static void EnterWorldStage(int stageId, int resultType, string source)
    {
        EnterLevel(LevelWorldStage.Create(stageId));
    }

    public static void EnterExpeditionStage(int stage, int resultType, string source)
    {
        EnterLevel(LevelStage.Create(stage, 0, null));
    }

    public static void EnterGveStage(int stageId, int inviteId, string source)
    {
        EnterLevel(LevelStage.Create(stageId, inviteId, null));
    }

    public static void EnterLuaStage(int stageId)
    {
        EnterLevel(LevelStage.Create(stageId, 0, null));
    }

    public static void EnterTournamentStage(int stageId)
    {
        EnterLevel(LevelTournament.Create(stageId, false, null, null));
    }

    public static void EnterWorldBoss()
    {
        // The world boss level always uses the fixed scene Scene.WBOSS_ID.
        EnterLevel(LevelWorldBoss.Create(Scene.WBOSS_ID, false, null, null));
    }

    /// <summary>The stage starts once the game server has told of its boss.</summary>
    public static void EnterClubStage(int id)
    {
        LevelClubStage level = LevelClubStage.Create(id);
        if (level == null)
        {
            return;
        }
        // The level built here travels with the enter message instead of going to EnterLevel; a
        // club stage Create cannot build sends nothing.
        msg.MsgClubStage message = new msg.MsgClubStage();
        message.CreateClubStageEnter(Player.mainPlayer.pid, id, level);
        message.SendMsg();
    }

    public static bool IsInClubStage()
    {
        return LevelClubStage.current != null;
    }

    public static void EnterPKStage(int battleMapId)
    {
        // Both PK calls load the battle map scene directly without building a level object, so
        // LevelLoader is not involved.
        Scene.LoadScene(battleMapId);
    }

    public static void EnterPKBattle(int battleMapId)
    {
        Scene.LoadScene(battleMapId);
    }

    /// <summary>The guide stage; func is called when it ends.</summary>
    public static void EnterGuideStage(LuaFunction func)
    {
        LevelGuideStage level = LevelGuideStage.Create();
        if (func != null)
        {
            level.onEndEvent = delegate { func.Call(); };
        }
        EnterLevel(level);
    }

    /// <summary>h: { stage = entry, team = { warrior entries } }, a stage played by auto fight.</summary>
    public static void StartAutoStage(LuaTable h)
    {
        FightMgr.autoObjectiveWorking = true;
        // Convert.ToInt32 accepts the double that Lua gives for a number.
        EnterLevel(LevelStage.Create(Convert.ToInt32(h["stage"]), 0, null));
    }

    public static void EndCurLevel()
    {
        LevelLoader.Instance.EndLevel();
    }

    public static void QuitGVE()
    {
        // Destroys the level with the Leave type instead of ending it the way EndCurLevel does.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
    }

    public static void LeaveWorldBattle()
    {
        Scene.isInCityWar = false;
        Scene.LoadScene(Scene.CITY_ID);
    }

    /// <summary>The steered hero comes back to life at the point.</summary>
    public static void RelivePkBattle(float x, float y, float z)
    {
        // Nothing happens outside a fight or without a steered hero.
        Warrior warrior = FightMgr.Instance == null ? null : FightMgr.Instance.activeWarrior;
        if (warrior != null)
        {
            warrior.transform.position = new Vector3(x, y, z);
            warrior.gameObject.SetActive(true);
        }
    }

    /// <summary>Loads the scene of the level named by its entry.</summary>
    public static void ChooseLevel(string str)
    {
        int entry;
        // Text that is not an integer is ignored.
        if (int.TryParse(str, out entry))
        {
            Scene.LoadScene(entry);
        }
    }

    /// <summary>
    /// The last score Lua reported; each call replaces it rather than adding to it.
    /// </summary>
    private static int worldStageScore;
    private static Dictionary<int, float> worldStageBuffs = new Dictionary<int, float>();
    private static int wbSendTimes;

    public static void UpdateWorldStageFightScore(int point)
    {
        worldStageScore = point;
    }

    public static void GoNextWorldStage(int nextStageId)
    {
        // The current level is left first, then the next one is entered the same way
        // EnterWorldStage does.
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
        EnterWorldStage(nextStageId, 0, null);
    }

    public static void FinishWorldStage()
    {
        LevelLoader.Instance.EndLevel();
    }

    public static void AddWorldStageBuff(int buffId, float buffValue)
    {
        // A buff id reported again overwrites its earlier value.
        worldStageBuffs[buffId] = buffValue;
    }

    public static void SetWBSendTimes(int myTimes)
    {
        wbSendTimes = myTimes;
    }

    public static void StopWorldBossAI()
    {
        // The world boss and club boss stops both turn off the same global creature AI switch.
        LevelBase.IsNormalCreatureAIOn = false;
    }

    public static void StopClubBossAI()
    {
        LevelBase.IsNormalCreatureAIOn = false;
    }

    public static void DoHideBossAler()
    {
        UIUtility.HidePanel("BossAlertPanel");
    }

    #endregion

    #region fight and team

    private static int[] TeamIds(LuaTable team)
    {
        // Lua tables are 1-based, so item i + 1 fills slot i; a null table gives an empty array.
        // Example: {5, 9} gives [5, 9].
        int[] ids = new int[team == null ? 0 : team.Count];
        for (int i = 0; i < ids.Length; i++)
        {
            ids[i] = Convert.ToInt32(team[i + 1]);
        }
        return ids;
    }

    /// <summary>The main player's team, without telling the observers.</summary>
    public static void SetTeam(LuaTable team)
    {
        // The list is emptied and refilled in place, so holders of the same List object see the
        // new team.
        Player.mainPlayer.teams.Clear();
        Player.mainPlayer.teams.AddRange(TeamIds(team));
    }

    public static void RepositionWarriorTeam(LuaTable team)
    {
        // false leaves the captain's avatar as it is; RefreshWarriorTeam passes true.
        Player.mainPlayer.RepositionWarriorTeamReturn(TeamIds(team), false);
    }

    /// <summary>As RepositionWarriorTeam, and the captain's avatar is rebuilt.</summary>
    public static void RefreshWarriorTeam(LuaTable team)
    {
        Player.mainPlayer.RepositionWarriorTeamReturn(TeamIds(team), true);
    }

    /// <summary>The hero of the entry leaves the fight.</summary>
    public static void LeaveFight(int entry)
    {
        // Every warrior with that entry goes; each is removed from the side's list before its
        // object is destroyed, so the list is left without it.
        foreach (Warrior warrior in Warrior.FindWarriors(entry))
        {
            if (FightMgr.Instance != null)
            {
                FightMgr.Instance.listSelfWarriorTeam.Remove(warrior);
            }
            UnityEngine.Object.Destroy(warrior.gameObject);
        }
    }

    /// <summary>
    /// The fight's players from JSON {"FightPlayers":[{"warriors":[card...]}], "EnemyFightPlayers":[...]}:
    /// a new fight over their teams for the next scene.
    /// </summary>
    public static void SetFightPlayers(string json)
    {
        // A null result leaves the current fight as it is.
        FightPlayerList list = JsonHelper.ToObject<FightPlayerList>(json, false);
        if (list == null)
        {
            return;
        }
        FightMgr.Create(list.FightPlayers, list.EnemyFightPlayers);
    }

    private static FightPlayer ReadFightPlayer(string json)
    {
        WarriorCard[] cards = JsonHelper.ToObject<WarriorCard[]>(json, false);
        FightPlayer player = new FightPlayer();
        // A missing array becomes an empty card list, so callers can loop over warriors without a
        // null check.
        player.warriors = cards ?? new WarriorCard[0];
        return player;
    }

    /// <summary>A new fight whose side is one player with these warrior cards (a JSON array).</summary>
    public static void SetFightWarriors(string warriors)
    {
        // Replaces any fight with one whose side is a single player and whose enemy list is null.
        FightMgr.Create(new List<FightPlayer> { ReadFightPlayer(warriors) }, null);
    }

    /// <summary>These warrior cards join the first player of the fight's side.</summary>
    public static void AddFightWarriors(string warriors)
    {
        // Without a fight or a side player this starts a fresh fight with these cards instead.
        if (FightMgr.Instance == null || FightMgr.Instance.listSelfTeam.Count == 0)
        {
            SetFightWarriors(warriors);
            return;
        }
        FightPlayer first = FightMgr.Instance.listSelfTeam[0];
        // The new cards come after the existing ones; first.warriors is replaced by a new array,
        // not grown in place.
        List<WarriorCard> all = new List<WarriorCard>(first.warriors);
        all.AddRange(ReadFightPlayer(warriors).warriors);
        first.warriors = all.ToArray();
    }

    /// <summary>The heroes lent for a trial fight.</summary>
    public static void SetTryHeroFightWarriors(string warriors)
    {
        SetFightWarriors(warriors);
    }

    /// <summary>The main player's warrior cards from JSON; cards already owned are kept.</summary>
    public static void SetWarriors(string warriors)
    {
        foreach (WarriorCard card in ReadFightPlayer(warriors).warriors)
        {
            Player.mainPlayer.NewWarriorCard(card);
        }
    }

    public static void PauseLevel(bool isWinState)
    {
        LevelLoader.Instance.PauseLevel();
    }

    public static void ResumeLevel()
    {
        // Resume is skipped when no level is loaded.
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.Resume();
        }
    }

    /// <summary>The side's fallen heroes stand again at full health.</summary>
    public static void Revive()
    {
        if (FightMgr.Instance == null)
        {
            return;
        }
        foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
        {
            // Null entries in the list are skipped.
            if (warrior != null)
            {
                warrior.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Both are keyed by attacker pid: damages holds the running total, hits the number of recorded
    /// hits.
    /// </summary>
    private static Dictionary<int, int> damages = new Dictionary<int, int>();
    private static Dictionary<int, int> hits = new Dictionary<int, int>();

    /// <summary>Forgets the damage and the hits recorded so far.</summary>
    public static void ClearAllDamage()
    {
        damages.Clear();
        hits.Clear();
        // maxHitNum is reset with the tallies so GetMaxHitNum starts from zero too.
        maxHitNum = 0;
    }

    /// <summary>A hit that took amount: the attacker's damage and hit count grow by it.</summary>
    public static void RecordDamage(GameUnit attacker, float amount)
    {
        int dealt, count;
        // TryGetValue leaves 0 for a new attacker, so a unit's first hit starts both tallies.
        damages.TryGetValue(attacker.pid, out dealt);
        hits.TryGetValue(attacker.pid, out count);
        // Each hit is rounded before it is added, e.g. two hits of 10.4 add 20, not the 21 their
        // rounded sum would give.
        damages[attacker.pid] = dealt + Mathf.RoundToInt(amount);
        hits[attacker.pid] = ++count;
        // Example: a unit with 2 earlier hits lands a third, so count is 3 and maxHitNum becomes
        // at least 3.
        maxHitNum = Mathf.Max(maxHitNum, count);
    }

    /// <summary>Gives Lua the damage of each unit (OnAllDamage(JSON of pid -> damage)).</summary>
    public static void GetAllDamage()
    {
        // The dictionary is sent as it stands; only ClearAllDamage empties it.
        LuaSystem.Instance().CacheCall("OnAllDamage", JsonMapper.ToJson(damages));
    }

    /// <summary>The most hits one unit has landed since the last ClearAllDamage.</summary>
    public static int GetMaxHitNum()
    {
        return maxHitNum;
    }

    private static int maxHitNum;

    public static void SetGamePause(bool pause)
    {
        FightMgr.pause = pause;
    }

    public static bool IsGamePause()
    {
        return FightMgr.pause;
    }

    public static void SetCanUseBattlePet(bool can)
    {
        FightMgr.canUseBattlePet = can;
    }

    /// <summary>The health of the side's heroes put together.</summary>
    public static int GetFightAllHp()
    {
        int hp = 0;
        if (FightMgr.Instance != null)
        {
            foreach (FightPlayer player in FightMgr.Instance.listSelfTeam)
            {
                foreach (WarriorCard card in player.warriors)
                {
                    if (card != null)
                    {
                        // Properties are rebuilt first so finalProperty reflects the card as it is
                        // now; each maxHP is truncated to int before summing.
                        card.BuildProperty();
                        hp += (int)card.finalProperty.maxHP;
                    }
                }
            }
        }
        return hp;
    }

    public static void SetAutoFight(bool b)
    {
        FightMgr.autoObjectiveWorking = b;
    }

    /// <summary>The steered hero's spell of that index can be cast.</summary>
    public static void OpenSkill(int index)
    {
        Warrior warrior = FightMgr.Instance == null ? null : FightMgr.Instance.activeWarrior;
        // Out-of-range indices are ignored; a cooldown of 0 makes the spell ready at once.
        if (warrior != null && index >= 0 && index < warrior.normalSpells.Count)
        {
            warrior.normalSpells[index].SetCooldown(0f);
        }
    }

    public static float levelRepCamPosX;

    public static void SetLevelRepCamPosX(float posX)
    {
        levelRepCamPosX = posX;
    }

    /// <summary>
    /// Starts true, so wings show until Lua turns them off.
    /// </summary>
    public static bool wingShow = true;

    public static void SetWingShow(bool isShow)
    {
        wingShow = isShow;
    }

    public static bool kofForceHide;

    public static void SetKofForceHideFlag(bool hide)
    {
        kofForceHide = hide;
    }

    public static int GetCreatureMaxHpByCombatPropId(int combatPropId)
    {
        CreatureCombatPropTemplate template = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        // A missing row gives 0; maxHp is truncated, e.g. 99.9 gives 99.
        return template == null ? 0 : (int)template.maxHp;
    }

    /// <summary>The idle ("gua ji") hero casts its spell of that index.</summary>
    public static void CallGuaJiSpell(GameObject cre, int idx)
    {
        // A null object or one without a GameUnit is ignored; the second Cast argument is passed
        // as null.
        GameUnit unit = cre == null ? null : cre.GetComponent<GameUnit>();
        if (unit != null)
        {
            unit.Cast(idx, null);
        }
    }

    public static void CallGuaJiCrossFade(GameObject cre, string anim)
    {
        // A null object or one with no Animator below it is ignored.
        Animator animator = cre == null ? null : cre.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.CrossFade(anim, 0.1f);
        }
    }

    /// <summary>The city hero walks to the object; callArgs (a Lua function) is called on arrival.</summary>
    public static void WalkTo(GameObject obj, object callArgs)
    {
        CityWarriorController controller = CityWarriorController.instance;
        if (controller != null)
        {
            // A callArgs that is not a LuaFunction becomes null, so the walk runs with no arrival
            // call.
            controller.StartCoroutine(controller.WalkTo(obj, callArgs as LuaFunction));
        }
    }

    /// <summary>The city hero walks to the point; onArrive is asked each frame on the way, true stops the walk.</summary>
    public static void WalkToPos(Vector3 pos, Func<bool> onArrive)
    {
        Warrior warrior = CityWarriorController.warrior;
        if (warrior == null)
        {
            return;
        }
        // RunTo starts the move; the coroutine only watches it, hosted by the city controller so
        // it stops along with that behaviour.
        warrior.RunTo(pos);
        CityWarriorController.instance.StartCoroutine(Walking(warrior, pos, onArrive));
    }

    private static IEnumerator Walking(Warrior warrior, Vector3 pos, Func<bool> onArrive)
    {
        // Each frame onArrive returning true ends the watch early; otherwise it runs until the
        // warrior stops or is destroyed, then onArrive is called once more and its result is
        // ignored.
        while (warrior != null && !warrior.IsStop())
        {
            if (onArrive != null && onArrive())
            {
                yield break;
            }
            yield return null;
        }
        if (onArrive != null)
        {
            onArrive();
        }
    }

    public static void WalkToPos(float x, float y, float z)
    {
        // No callback, so the walk is only started and watched.
        WalkToPos(new Vector3(x, y, z), null);
    }

    public static void StopAutoWalk()
    {
        if (CityWarriorController.instance != null)
        {
            CityWarriorController.instance.StopAutoWalk();
        }
    }

    #endregion

    #region chat

    private static void FillChat(LitUIScrollViewItem item, List<ChatClient.Message> lines)
    {
        if (item == null)
        {
            return;
        }
        // The callback returns false once index passes the last line, and otherwise fills the
        // row's label as "name: text".
        item.FillUserItems(delegate(int index, GameObject go)
        {
            if (index >= lines.Count)
            {
                return false;
            }
            UILabel label = go.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = lines[index].name + ": " + lines[index].text;
            }
            return true;
        });
    }

    /// <summary>The whisper lines with the current target into the list item.</summary>
    public static void OnUpdateWhisperMessageData(LitUIScrollViewItem go)
    {
        ChatClient chat = ChatClient.instance;
        // Lines from the target and the player's own lines both match, so the view shows both
        // sides of the talk.
        FillChat(go, chat.GetChannel("whisper").FindAll(m => m.pid == chat.whisperTarget || m.pid == GameClient.pid));
    }

    public static void ShowGVEChatPanel(LitUIScrollViewItem go)
    {
        FillChat(go, ChatClient.instance.GetChannel("gve"));
    }

    public static void SetWhisperTarget(long playerId, string playerName)
    {
        // Choosing a target does not clear its unread count; SetWhisperTargetReaded does that.
        ChatClient.instance.whisperTarget = playerId;
        ChatClient.instance.whisperTargetName = playerName;
    }

    /// <summary>The next player with unread whispers, 0 when none.</summary>
    public static long GetNextWhisperMessagePlayerId()
    {
        // Returns the first match in the dictionary's enumeration order, which is not sorted by
        // player or time.
        foreach (KeyValuePair<long, int> pair in ChatClient.instance.unreadWhispers)
        {
            if (pair.Value > 0)
            {
                return pair.Key;
            }
        }
        return 0;
    }

    public static void SetWhisperTargetReaded()
    {
        // Removing the entry makes the target count as zero in GetCurWhisperNum and
        // GetWhisperWhisperNum.
        ChatClient.instance.unreadWhispers.Remove(ChatClient.instance.whisperTarget);
    }

    /// <summary>A line from the chat server: {"channel", "pid", "name", "text"}.</summary>
    public static void AddServerChat(string str)
    {
        JsonData data = JsonHelper.ToObject(str);
        if (data == null)
        {
            return;
        }
        // pid goes through ToString so it parses whether the JSON number was read as an int or a
        // long.
        ChatClient.instance.Receive((string)data["channel"], Convert.ToInt64(data["pid"].ToString()), (string)data["name"], (string)data["text"]);
    }

    public static void OnWorldSend(string str)
    {
        ChatClient.instance.Send("world", str);
    }

    /// <summary>The selected input gets the emotion symbol.</summary>
    public static void SetEmotionSymbol(string str)
    {
        // Only an UIInput takes the symbol, and it is appended at the end of the text, not at the
        // caret.
        UIInput input = LastCtrl as UIInput;
        if (input != null)
        {
            input.value += str;
        }
    }

    /// <summary>All unread whispers.</summary>
    public static int GetWhisperWhisperNum()
    {
        // Sums every player's unread count, the current target's included.
        int n = 0;
        foreach (int count in ChatClient.instance.unreadWhispers.Values)
        {
            n += count;
        }
        return n;
    }

    /// <summary>The unread whispers of the current target.</summary>
    public static int GetCurWhisperNum()
    {
        int n;
        // A target with no entry reads as 0.
        ChatClient.instance.unreadWhispers.TryGetValue(ChatClient.instance.whisperTarget, out n);
        return n;
    }

    public static void ClearGVEChat()
    {
        ChatClient.instance.GetChannel("gve").Clear();
    }

    public static void ClearGuildChat()
    {
        ChatClient.instance.GetChannel("guild").Clear();
    }

    private static void SendInput(string channel, UIInput input)
    {
        // An empty input sends nothing; after a send the field is emptied for the next line.
        if (input == null || string.IsNullOrEmpty(input.value))
        {
            return;
        }
        ChatClient.instance.Send(channel, ReplaceHideWords(input.value));
        input.value = string.Empty;
    }

    public static void OnWhisperSendText(UIInput go)
    {
        SendInput("whisper", go);
    }

    public static void OnGVESendText(UIInput go)
    {
        SendInput("gve", go);
    }

    /// <summary>Voice lines need the device's recorder, which this platform does not have.</summary>
    public static void OnWhisperSendVoice(LitUITouchLuaEvent go)
    {
        Debug.LogWarning("Voice chat is not available on this platform");
    }

    public static void OnGVESendVoice(LitUITouchLuaEvent go)
    {
        Debug.LogWarning("Voice chat is not available on this platform");
    }

    public static void ShowChatPanel(bool isResetTop)
    {
        ChatPanel.Show();
    }

    /// <summary>Online: the players whose lines came in through the chat.</summary>
    public static bool[] CheckUsersOnline(LuaTable userIDs)
    {
        // TeamIds is reused to read the Lua array of ids as ints. Example: ids {7, 8} where only 7
        // has a line in any channel gives [true, false].
        int[] ids = TeamIds(userIDs);
        bool[] online = new bool[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            foreach (List<ChatClient.Message> lines in ChatClient.instance.channels.Values)
            {
                // |= keeps the flag true once any channel holds a line from that pid.
                online[i] |= lines.Exists(m => m.pid == ids[i]);
            }
        }
        return online;
    }

    /// <summary>The hidden words (ConstantTemplate "HIDE_WORDS") are replaced by stars.</summary>
    public static string ReplaceHideWords(string str)
    {
        return ReplaceHideWords(str, false, false);
    }

    public static string ReplaceHideWords(string str, bool limitTime, bool showTip)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        string result = str;
        // Words are replaced in list order, and DoExport sorts them longest first so a long word
        // is starred before a shorter word inside it breaks it up. Example: with "abc" and "ab",
        // "abcd" becomes "***d"; with "ab" first it would be "**cd".
        foreach (string word in hideWords)
        {
            result = result.Replace(word, new string('*', word.Length));
        }
        // The tip shows only when showTip is set and at least one word was actually replaced.
        if (showTip && result != str)
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("chat_hide_words"));
        }
        return result;
    }

    /// <summary>The words chat hides; Lua's AddExport fills it.</summary>
    private static List<string> hideWords = new List<string>();

    #endregion

    #region UI and effects

    /// <summary>The toggle's group: the toggle plays callbackOne forward, the others callbackTwo.</summary>
    public static void PlayGroupToggleAnimate(UIToggle toggle, object callbackOne, object callbackTwo, object callArgs)
    {
        LuaFunction one = callbackOne as LuaFunction;
        LuaFunction two = callbackTwo as LuaFunction;
        // Searches every active UIToggle in the scene, so toggles with the same group number in
        // other panels are included.
        foreach (UIToggle other in UnityEngine.Object.FindObjectsOfType<UIToggle>())
        {
            if (other.group != toggle.group)
            {
                continue;
            }
            // The chosen toggle gets callbackOne and every other member callbackTwo; a callback
            // that is not a Lua function is skipped.
            LuaFunction func = other == toggle ? one : two;
            if (func != null)
            {
                func.Call(other.gameObject, callArgs);
            }
        }
    }

    /// <summary>Lua redraws its panels (RefreshUI()).</summary>
    public static void RefreshUI()
    {
        LuaSystem.Instance().CacheCall("RefreshUI");
    }

    public static GameObject AddChild(GameObject parent, GameObject child)
    {
        return NGUITools.AddChild(parent, child);
    }

    public static Transform FindChild(GameObject node, string name)
    {
        return NGUITools.FindChild(node, name);
    }

    public static void PlayAllGroupTween(GameObject go)
    {
        foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
        {
            // Reset before PlayForward so each tween restarts from its start value; inactive
            // children are included.
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    public static void PlayGroupTween(GameObject go, int groupId)
    {
        foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
        {
            // Only tweens whose tweenGroup equals groupId restart; the others keep their state.
            if (tween.tweenGroup == groupId)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }

    public static void StopUITween(GameObject go, bool atEnd)
    {
        foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
        {
            // Each tween jumps to its end (1) or start (0) before it is disabled.
            tween.Sample(atEnd ? 1f : 0f, atEnd);
            tween.enabled = false;
        }
    }

    public static Vector2 GetCurrentTouchDelta()
    {
        // Zero when no touch is being handled.
        return UICamera.currentTouch == null ? Vector2.zero : UICamera.currentTouch.delta;
    }

    /// <summary>The collider the tips panel closes on.</summary>
    public static Collider GetTipsTriggerCollider()
    {
        GameObject panel = UIUtility.GetPanelGameObject("TipsItemMiniPanel");
        // Null when the panel is not found; otherwise the first active collider under it.
        return panel == null ? null : panel.GetComponentInChildren<Collider>();
    }

    public static void ShowChangeTeamTip(bool show, bool play)
    {
        if (show)
        {
            UIUtility.ShowPanel("ChangeTeamTipPanel");
        }
        else
        {
            UIUtility.HidePanel("ChangeTeamTipPanel");
        }
    }

    public static void ShowGVEBox(int targetId)
    {
        // The text key is "gve_box_" plus the id, e.g. 3 looks up "gve_box_3".
        MessageBoxPanel.ShowMessage(GameLocalization.GetValue("gve_box_" + targetId));
    }

    public static void ShowLoginFail(string str)
    {
        MessageBoxPanel.Show(str, string.Empty, MessageBoxButtonTypes.OK);
    }

    public static bool IsLoadingShow()
    {
        return LoadingPanel.isLoading;
    }

    /// <summary>The tutorial trigger of that id is the object; str names what it waits for.</summary>
    public static void RegGuideTrigger(int id, GameObject obj, string str)
    {
        // A later registration with the same id replaces the object.
        guideTriggers[id] = obj;
    }

    public static Dictionary<int, GameObject> guideTriggers = new Dictionary<int, GameObject>();

    public static bool scenarioShow;
    public static bool action6Finish;

    public static void SetScenarioShow(bool isShow)
    {
        scenarioShow = isShow;
    }

    public static void SetAction6Finish(bool isFinish)
    {
        action6Finish = isFinish;
    }

    public static void GrayEffectEnable(bool isEnable)
    {
        GrayEffect.SetEnable(isEnable);
    }

    public static AvatarTemplate GetAvatarTemplate(int entry)
    {
        return TemplateDict<int, AvatarTemplate>.GetTemplate(entry);
    }

    /// <summary>The effect at pos, turned to euler; callArgs (a Lua function) gets the effect.</summary>
    public static void CreateEffectAt(int id, Vector3 pos, Vector3 euler, object callArgs)
    {
        LuaFunction func = callArgs as LuaFunction;
        // The Lua function is wrapped in an Action only when one is given, so otherwise no
        // callback is passed.
        EffectCreator.CreateEffectAt(id, pos, euler, func == null ? null : (Action<GameObject>)(go => func.Call(go)));
    }

    /// <summary>The effect under the target's child named str (the target itself when none).</summary>
    public static void CreateEffectAtPos(int id, Transform target, string str, object callArgs)
    {
        // A named child that is not found falls back to the target, so the effect still appears
        // there.
        Transform parent = string.IsNullOrEmpty(str) ? target : (NGUITools.FindChild(target.gameObject, str) ?? target);
        LuaFunction func = callArgs as LuaFunction;
        EffectCreator.CreateEffectAt(id, parent.position, parent.eulerAngles, func == null ? null : (Action<GameObject>)(go => func.Call(go)), parent);
    }

    public static void PlayAni(GameObject go, string aniName)
    {
        // Only the first Animation found under go is played.
        Animation animation = go.GetComponentInChildren<Animation>();
        if (animation != null)
        {
            animation.Play(aniName);
        }
    }

    public static void PlaySkeletonAni(GameObject go, string aniName)
    {
        Animator animator = go.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play(aniName);
        }
    }

    public static void PlayAnimation(GameObject node, string anim)
    {
        PlayAni(node, anim);
    }

    /// <summary>paramStr: JSON {"scale":[x,y,z], "time":t}.</summary>
    public static void Itween(GameObject go, string paramStr)
    {
        JsonData data = JsonHelper.ToObject(paramStr);
        if (data == null || !data.ContainsKey("scale"))
        {
            return;
        }
        JsonData scale = data["scale"];
        // JSON numbers are read as double; time defaults to 0 when absent.
        float time = data.ContainsKey("time") ? (float)(double)data["time"] : 0f;
        iTween.ScaleTo(go, new Vector3(ToFloat(scale[0]), ToFloat(scale[1]), ToFloat(scale[2])), time);
    }

    private static float ToFloat(JsonData d)
    {
        // Parsed in the invariant culture so "1.5" reads the same on every locale; integer JSON
        // values parse too.
        return float.Parse(d.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void SetParticleSystemSpeed(GameObject pObj, float fSpeed)
    {
        foreach (ParticleSystem ps in pObj.GetComponents<ParticleSystem>())
        {
            // Only the systems on pObj itself; SetObjsParticleSystemSpeed also reaches its
            // children, inactive ones included.
            ps.playbackSpeed = fSpeed;
        }
    }

    public static void SetObjsParticleSystemSpeed(GameObject pObj, float fSpeed)
    {
        foreach (ParticleSystem ps in pObj.GetComponentsInChildren<ParticleSystem>(true))
        {
            ps.playbackSpeed = fSpeed;
        }
    }

    public static void ScaleParticleSystem(GameObject pObj, float fScale)
    {
        // Multiplies the current scale, so calling twice with 2 gives four times the original.
        pObj.transform.localScale = pObj.transform.localScale * fScale;
    }

    /// <summary>effect: a PPEffectTarget.EffectTypes; time: its seconds, -1 for ever.</summary>
    public static void AcquirePPEffect(GameObject player, int effect, float time)
    {
        // AddMissingComponent reuses an existing PPEffectTarget, so a second call replaces its
        // effect and lifetime.
        PPEffectTarget target = NGUITools.AddMissingComponent<PPEffectTarget>(player);
        target.effectType = (PPEffectTarget.EffectTypes)effect;
        target.lifetime = time;
    }

    public static void ClearPPEffect(GameObject player)
    {
        PPEffectTarget target = player.GetComponent<PPEffectTarget>();
        if (target != null)
        {
            // Lifetime -1 and effect None turn the effect off, so GetExistAutoEffect no longer
            // counts the object.
            target.lifetime = -1f;
            target.effectType = PPEffectTarget.EffectTypes.None;
        }
    }

    /// <summary>The objects with a post-process effect on.</summary>
    public static int GetExistAutoEffect()
    {
        int n = 0;
        foreach (PPEffectTarget target in UnityEngine.Object.FindObjectsOfType<PPEffectTarget>())
        {
            if (target.effectType != PPEffectTarget.EffectTypes.None)
            {
                n++;
            }
        }
        return n;
    }

    public static void ClearExistAutoEffect()
    {
        foreach (PPEffectTarget target in UnityEngine.Object.FindObjectsOfType<PPEffectTarget>())
        {
            // Each found target goes through ClearPPEffect, which leaves the component in place
            // with effect None.
            ClearPPEffect(target.gameObject);
        }
    }

    /// <summary>node goes under target: at its position when bindPos is 0, else kept where it is.</summary>
    public static void BindGameObject(int bindPos, GameObject node, Transform target)
    {
        node.transform.AttachTo(target, bindPos == 0);
    }

    /// <summary>The state plays times over, the object moving distance forward each time.</summary>
    public static void RepeatPlay(Animator an, string name, int times, float distance)
    {
        // Hosted by GameProcedure rather than by the animated object.
        GameProcedure.Instance().StartCoroutine(Repeating(an, name, times, distance));
    }

    private static IEnumerator Repeating(Animator an, string name, int times, float distance)
    {
        // One play per frame, each restarting at normalized time 0 on layer 0, stopping early if
        // the Animator is destroyed. Example: times 3 and distance 2 move the object 6 units
        // forward.
        for (int i = 0; i < times && an != null; i++)
        {
            an.Play(name, 0, 0f);
            an.transform.position += an.transform.forward * distance;
            yield return null;
        }
    }

    /// <summary>Plays the video under StreamingAssets; end is called after.</summary>
    public static void PlayVedio(string path, int isLoop, LuaFunction end)
    {
        PlatformUtils.PlayVideo(path);
        if (end != null)
        {
            // end is called as soon as PlayVideo returns.
            end.Call();
        }
    }

    public static void PlaySound(int id)
    {
        SoundManager.Play2DSound(id);
    }

    public static void StopSound()
    {
        if (SoundManager.musicPlayer != null)
        {
            SoundManager.musicPlayer.Stop();
        }
    }

    public static void PlayVibrate(string str)
    {
        Handheld.Vibrate();
    }

    #endregion

    #region utilities

    /// <summary>Loads the asset; callArgs (a Lua function) gets it, instantiated when type is 1.</summary>
    public static void Load(string str, int type, bool isAsynLoad, object callArgs)
    {
        LuaFunction func = callArgs as LuaFunction;
        AssetLoader.Load(str, delegate(UnityEngine.Object asset)
        {
            // Instantiates only for type 1 and a loaded asset; a failed load passes null to the
            // callback.
            UnityEngine.Object result = asset != null && type == 1 ? UnityEngine.Object.Instantiate(asset) : asset;
            if (func != null)
            {
                func.Call(result);
            }
        });
    }

    private static List<Coroutine> luaCoroutines = new List<Coroutine>();

    /// <summary>fun: a Lua function called once a frame while it returns true, or a C# IEnumerator.</summary>
    public static void StartCoroutine(object fun)
    {
        StartCoroutine(GameProcedure.Instance(), fun);
    }

    public static void StartCoroutine(MonoBehaviour behaviour, object fun)
    {
        // An IEnumerator runs as it is; anything else is treated as a Lua function, and a
        // non-function gives a routine that ends at once because LuaRoutine's loop needs a
        // function.
        IEnumerator routine = fun as IEnumerator ?? LuaRoutine(fun as LuaFunction);
        // Every started coroutine is kept so StopAllCoroutines can stop it.
        luaCoroutines.Add(behaviour.StartCoroutine(routine));
    }

    private static IEnumerator LuaRoutine(LuaFunction func)
    {
        while (func != null)
        {
            object[] result = func.Call();
            // The function keeps running only while its first return value is the boolean true; no
            // return value, a non-boolean or false ends it.
            if (result.Length == 0 || !(result[0] is bool) || !(bool)result[0])
            {
                yield break;
            }
            yield return null;
        }
    }

    public static void StopAllCoroutines()
    {
        GameProcedure host = GameProcedure.Instance();
        foreach (Coroutine c in luaCoroutines)
        {
            if (host != null)
            {
                host.StopCoroutine(c);
            }
        }
        // The list is cleared even when the host is gone.
        luaCoroutines.Clear();
    }

    public static void GC()
    {
        System.GC.Collect();
        // Collect runs first so managed references it frees no longer keep assets from being
        // unloaded.
        Resources.UnloadUnusedAssets();
    }

    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static int NameToLayer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    public static float Range(float r1, float r2)
    {
        return UnityEngine.Random.Range(r1, r2);
    }

    public static int RangeInt(int r1, int r2)
    {
        // Unity's int Range excludes r2, e.g. RangeInt(1, 4) gives 1, 2 or 3, while the float
        // Range includes both ends.
        return UnityEngine.Random.Range(r1, r2);
    }

    public static string DirName(string fileName)
    {
        return Path.GetDirectoryName(fileName);
    }

    public static string FileName(string fileName)
    {
        return Path.GetFileName(fileName);
    }

    public static string EscapeURL(string src)
    {
        return WWW.EscapeURL(src);
    }

    public static string UnEscapeURL(string src)
    {
        return WWW.UnEscapeURL(src);
    }

    public static string GetMd5String(string str)
    {
        byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
        // Lower-case hex without dashes, 32 characters for the 16-byte hash; null is hashed as the
        // empty string.
        return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
    }

    public static string GetServerConfig(string str)
    {
        return PlatformUtils.GetServerConfig(str);
    }

    public static bool IsSameWith(Color colorOne, Color myColor)
    {
        // Color's == compares within a small tolerance rather than exactly.
        return colorOne == myColor;
    }

    public static string GetClipboardText()
    {
        return PlatformUtils.GetClipboardText();
    }

    public static void SetClipboardText(string text)
    {
        PlatformUtils.SetClipboardText(text);
    }

    public static void SetGameSpeed(float fSpeed)
    {
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, fSpeed);
    }

    /// <summary>
    /// True when a click comes within interval seconds of the last accepted one, so the caller ignores
    /// it; otherwise the click is accepted and the time kept.
    /// </summary>
    public static bool CheckQuickClickTime(float interval = 0.5f)
    {
        // Unscaled time, so pauses and game speed do not change the interval. Example: with an
        // accepted click at 10.0 s, a click at 10.3 s returns true and leaves the mark, and one at
        // 10.6 s is accepted and becomes the new mark.
        float now = Time.unscaledTime;
        if (now - lastClickTime < interval)
            return true;
        lastClickTime = now;
        return false;
    }

    /// <summary>The downloaded bundles are deleted; the next start fetches them again.</summary>
    public static void ClearBundleCache()
    {
        string cache = Path.Combine(Application.persistentDataPath, "fy");
        if (Directory.Exists(cache))
        {
            // The recursive delete removes the folder with all its files.
            Directory.Delete(cache, true);
        }
    }

    /// <summary>A word for chat to hide (see ReplaceHideWords); DoExport does nothing more.</summary>
    public static void AddExport(string str)
    {
        // Empty and duplicate words are dropped.
        if (!string.IsNullOrEmpty(str) && !hideWords.Contains(str))
        {
            hideWords.Add(str);
        }
    }

    public static void DoExport()
    {
        // Longest first, the order ReplaceHideWords relies on; words added after this go to the
        // end until DoExport runs again.
        hideWords.Sort((a, b) => b.Length.CompareTo(a.Length));
    }

    public static string GetAccount()
    {
        return PlatformUtils.GetAccountName();
    }

    public static void OnUserUpdate()
    {
        PlatformUtils.OnUserUpdate();
    }

    #endregion

    #region network

    /// <summary>
    /// Posts to path with the key/values of the JSON object args (showing the wait panel when
    /// isRequest); Lua's OnRequestResult(path, code, data) gets the answer.
    /// </summary>
    public static void Request(string path, string args, bool isRequest)
    {
        List<object> kv = new List<object>();
        // Empty args, or JSON that is not an object, sends no parameters.
        JsonData data = string.IsNullOrEmpty(args) ? null : JsonHelper.ToObject(args);
        if (data != null && data.IsObject)
        {
            foreach (string key in data.Keys)
            {
                JsonData v = data[key];
                kv.Add(key);
                // Each value becomes its nearest C# type, tried as string, bool, int, long,
                // double; arrays and objects go as JSON text. The list alternates key and value,
                // e.g. {"a":1,"b":"x"} gives ["a", 1, "b", "x"].
                kv.Add(v.IsString ? (object)(string)v : v.IsBoolean ? (object)(bool)v : v.IsInt ? (object)(int)v : v.IsLong ? (object)(long)v : v.IsDouble ? (object)(double)v : v.ToJson());
            }
        }
        Action<int, string> onResponse = delegate(int code, string body)
        {
            // Every answer, for either kind of post, reaches Lua through the same function with
            // the path, so Lua can tell the requests apart.
            LuaSystem.Instance().CacheCall("OnRequestResult", path, code, body);
        };
        if (isRequest)
        {
            WebRequest.Post(path, onResponse, kv.ToArray());
        }
        else
        {
            WebRequest.PostTrivial(path, onResponse, kv.ToArray());
        }
    }

    /// <summary>The native (C++) side of the app; this build has none, so the message is logged.</summary>
    public static void SendToCPP(string str)
    {
        Debug.Log("SendToCPP " + str);
    }

    private static TcpClient tcp;
    /// <summary>
    /// Filled by the reader thread and emptied by DeliverTcpMessages, hence the lock on both sides.
    /// </summary>
    private static Queue<string> tcpMessages = new Queue<string>();

    /// <summary>Opens the long connection to the game server; a host named other than this machine is refused.</summary>
    public static void ConnectTcp(string host, int port)
    {
        if (tcp != null)
        {
            // Any earlier connection is closed so only one is kept.
            tcp.Close();
        }
        tcp = new TcpClient();
        try
        {
            // "localhost" is turned into the IPv4 loopback address before connecting.
            tcp.Connect(host == "localhost" ? "127.0.0.1" : host, port);
        }
        catch (Exception e)
        {
            Debug.LogWarning("ConnectTcp " + host + ":" + port + ": " + e.Message);
            // A failed connect leaves tcp null, so the send and listen calls treat it as not
            // connected.
            tcp = null;
        }
    }

    /// <summary>A JSON message, one line, to the connection.</summary>
    public static void SendTcpJsonMsg(string str)
    {
        if (tcp == null || !tcp.Connected)
        {
            Debug.LogWarning("SendTcpJsonMsg: not connected");
            return;
        }
        // Messages are framed by a newline, the same framing the ReadLine loop in AddTcpJsonClient
        // reads.
        byte[] line = Encoding.UTF8.GetBytes(str + "\n");
        tcp.GetStream().Write(line, 0, line.Length);
    }

    /// <summary>The JSON lines the connection brings go to Lua's OnTcpJsonMsg(json), one a frame.</summary>
    public static void AddTcpJsonClient()
    {
        if (tcp == null || !tcp.Connected)
        {
            return;
        }
        StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
        // ReadLine blocks, so reading runs on a pool thread that only queues lines for the
        // coroutine below, which runs on the main thread; an IOException from a closed or broken
        // stream ends the reader quietly.
        System.Threading.Tasks.Task.Run(delegate
        {
            string line;
            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    lock (tcpMessages)
                    {
                        tcpMessages.Enqueue(line);
                    }
                }
            }
            catch (IOException)
            {
            }
        });
        GameProcedure.Instance().StartCoroutine(DeliverTcpMessages());
    }

    private static IEnumerator DeliverTcpMessages()
    {
        // Delivers at most one line a frame and stops once tcp becomes null; a burst of lines
        // waits in the queue.
        while (tcp != null)
        {
            string line = null;
            lock (tcpMessages)
            {
                if (tcpMessages.Count > 0)
                {
                    line = tcpMessages.Dequeue();
                }
            }
            if (line != null)
            {
                LuaSystem.Instance().CacheCall("OnTcpJsonMsg", line);
            }
            yield return null;
        }
    }

    #endregion

    #region SDK and platform

    /// <summary>A top-up of goldNum diamonds through the SDK's payment; it is paid only when the SDK says so.</summary>
    public static void Charge(int goldNum)
    {
        // Diamonds, with an empty channel and source.
        Charge(goldNum, string.Empty, "diamond", string.Empty);
    }

    public static void Charge(int goldNum, string channel, string goldType, string source)
    {
        PlatformUtils.Charge(goldNum, goldType, goldType, source);
    }

    public static void OpenWebCharge(string url)
    {
        PlatformUtils.OpenWebCharge(url);
    }

    public static void OpenUrl(string url)
    {
        PlatformUtils.OpenUrl(url);
    }

    public static void OnClickLogoutSDK()
    {
        PlatformUtils.LogoutSDK();
    }

    /// <summary>A guest: signed in without a platform account.</summary>
    public static bool IsGuestLogin()
    {
        // Any non-empty token counts as an account sign-in.
        return string.IsNullOrEmpty(PlatformUtils.GetToken());
    }

    /// <summary>The QQ and WeChat apps are on phones only.</summary>
    public static bool IsTencentInstalled()
    {
        return Application.isMobilePlatform;
    }

    public static bool IsWeChatInstalled()
    {
        return Application.isMobilePlatform;
    }

    public static void BindWeChat()
    {
        PlatformUtils.LoginWeChatSDK();
    }

    public static void BindQQ()
    {
        PlatformUtils.LoginTencentSDK();
    }

    public static void InitBaiduSDK(string channel)
    {
        // The SDK is started with the app version and the current account name.
        PlatformUtils.InitBaiduSDK(channel, Application.version, PlatformUtils.GetAccountName());
    }

    public static void BaiduSetAccountName(string str)
    {
        PlatformUtils.SetAccountName(str);
    }

    public static void BaiduSetLevel(int level)
    {
        PlatformUtils.SetLevel(level);
    }

    public static void BaiduStartTaskLog(string str)
    {
        PlatformUtils.StartTaskLog(str);
    }

    public static void BaiduEndTaskLog(string str)
    {
        PlatformUtils.EndTaskLog(str);
    }

    public static void BaiduTaskLog(string str)
    {
        // Start and end are logged back to back, marking a task that takes no time.
        PlatformUtils.StartTaskLog(str);
        PlatformUtils.EndTaskLog(str);
    }

    public static void SetXGTag(string str, bool flag)
    {
        PlatformUtils.SetXGTag(str, flag);
    }

    /// <summary>Records a launch or game step with the stats server and TalkingData.</summary>
    public static void AddTalkingLog(string name)
    {
        PlatformUtils.AddTalkingLog(name);
    }

    public static void SetTalkingAdChargeEvent(string orderId, string accountName, int amount, string currencyType, string payType)
    {
        PlatformUtils.SetTalkingAdChargeEvent(accountName, orderId, amount, currencyType, payType);
    }

    public static void SetTalkingAdEvent(int tag, string ex = "")
    {
        PlatformUtils.SetTalkingAdEvent(tag, ex);
    }

    public static void SetOldPlayer()
    {
        PlatformUtils.SetOldPlayer();
    }

    public static void AddLocalNotiByDayTime(int day, int hour, int min, string msg)
    {
        PlatformUtils.AddLocalNotiByDayTime(day, hour, min, msg);
    }

    public static void AddLocalNotiByDelayTime(int delay, string msg)
    {
        PlatformUtils.AddLocalNotiByDelayTime(delay, msg);
    }

    public static void ClearLocalNoti()
    {
        PlatformUtils.ClearLocalNoti();
    }

    #endregion

    private static int[] ParseIds(string list)
    {
        List<int> ids = new List<int>();
        // Splits on commas and semicolons, skipping empty pieces and any that are not integers;
        // null gives an empty array. Example: "3, 5;;x" gives [3, 5].
        foreach (string part in (list ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int id;
            if (int.TryParse(part.Trim(), out id))
            {
                ids.Add(id);
            }
        }
        return ids.ToArray();
    }
}
