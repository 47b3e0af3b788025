/*
 * Exposes the static members of LuaHelp to Lua scripts as a library table named "LuaHelp", made of
 * static callbacks that read their arguments from the Lua stack and forward them to LuaHelp.
 * Register must run once against a Lua state before any script uses the library. It pairs each
 * Lua-visible name with a callback, and each property name with a getter and an optional setter.
 * Every callback follows the Lua C function convention: arguments sit in stack slots starting at
 * 1, and the returned int is the number of values pushed back as results. The class keeps no state
 * of its own apart from the cached Type that GetClassType pushes.
 */
using System;
using LuaInterface;

public class LuaHelpWrap
{
	/// <summary>
	/// Cached once when the class is first used, so GetClassType pushes the same Type object on
	/// every call instead of evaluating typeof each time.
	/// </summary>
	private static Type classType = typeof(LuaHelp);
	
	/// <summary>
	/// Builds the method and field tables and hands them to LuaScriptMgr.RegisterLib in one call,
	/// so the Lua library only exists once this has run on the given state. L is the native Lua
	/// state pointer that every callback below also receives.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua code calls, and the delegate is the callback
		// run for it. Renaming a string changes the script-facing API even if the C# method keeps
		// its name. "New" is bound to _CreateLuaHelp and not to a real constructor.
		LuaMethod[] regs =
		{
			new LuaMethod("GetAvatarTemplate", GetAvatarTemplate),
			new LuaMethod("RegGuideTrigger", RegGuideTrigger),
			new LuaMethod("CreateEffectAt", CreateEffectAt),
			new LuaMethod("CreateEffectAtPos", CreateEffectAtPos),
			new LuaMethod("OpenSkill", OpenSkill),
			new LuaMethod("Load", Load),
			new LuaMethod("WalkTo", WalkTo),
			new LuaMethod("WalkToPos", WalkToPos),
			new LuaMethod("StopAutoWalk", StopAutoWalk),
			new LuaMethod("StartCoroutine", StartCoroutine),
			new LuaMethod("PlayGroupToggleAnimate", PlayGroupToggleAnimate),
			new LuaMethod("IsSameWith", IsSameWith),
			new LuaMethod("GetAccount", GetAccount),
			new LuaMethod("GC", GC),
			new LuaMethod("Request", Request),
			new LuaMethod("SendToCPP", SendToCPP),
			new LuaMethod("RefreshUI", RefreshUI),
			new LuaMethod("AddChild", AddChild),
			new LuaMethod("FindChild", FindChild),
			new LuaMethod("PlayAllGroupTween", PlayAllGroupTween),
			new LuaMethod("PlayGroupTween", PlayGroupTween),
			new LuaMethod("StopUITween", StopUITween),
			new LuaMethod("Log", Log),
			new LuaMethod("LogError", LogError),
			new LuaMethod("LogWarning", LogWarning),
			new LuaMethod("NameToLayer", NameToLayer),
			new LuaMethod("GetCurrentTouchDelta", GetCurrentTouchDelta),
			new LuaMethod("GetTipsTriggerCollider", GetTipsTriggerCollider),
			new LuaMethod("Itween", Itween),
			new LuaMethod("GrayEffectEnable", GrayEffectEnable),
			new LuaMethod("SetScenarioShow", SetScenarioShow),
			new LuaMethod("SetAction6Finish", SetAction6Finish),
			new LuaMethod("PlayAni", PlayAni),
			new LuaMethod("PlaySkeletonAni", PlaySkeletonAni),
			new LuaMethod("AddExport", AddExport),
			new LuaMethod("DoExport", DoExport),
			new LuaMethod("ReplaceHideWords", ReplaceHideWords),
			new LuaMethod("ChooseLevel", ChooseLevel),
			new LuaMethod("PlayVibrate", PlayVibrate),
			new LuaMethod("OnUpdateWhisperMessageData", OnUpdateWhisperMessageData),
			new LuaMethod("SetWhisperTarget", SetWhisperTarget),
			new LuaMethod("GetNextWhisperMessagePlayerId", GetNextWhisperMessagePlayerId),
			new LuaMethod("SetWhisperTargetReaded", SetWhisperTargetReaded),
			new LuaMethod("AddServerChat", AddServerChat),
			new LuaMethod("GetWhisperWhisperNum", GetWhisperWhisperNum),
			new LuaMethod("ClearGVEChat", ClearGVEChat),
			new LuaMethod("ClearGuildChat", ClearGuildChat),
			new LuaMethod("OnWhisperSendText", OnWhisperSendText),
			new LuaMethod("OnWorldSend", OnWorldSend),
			new LuaMethod("OnWhisperSendVoice", OnWhisperSendVoice),
			new LuaMethod("GetCurWhisperNum", GetCurWhisperNum),
			new LuaMethod("ShowChatPanel", ShowChatPanel),
			new LuaMethod("ShowGVEChatPanel", ShowGVEChatPanel),
			new LuaMethod("OnGVESendText", OnGVESendText),
			new LuaMethod("OnGVESendVoice", OnGVESendVoice),
			new LuaMethod("PlaySound", PlaySound),
			new LuaMethod("Range", Range),
			new LuaMethod("RangeInt", RangeInt),
			new LuaMethod("DirName", DirName),
			new LuaMethod("FileName", FileName),
			new LuaMethod("SetParticleSystemSpeed", SetParticleSystemSpeed),
			new LuaMethod("ScaleParticleSystem", ScaleParticleSystem),
			new LuaMethod("SetAutoFight", SetAutoFight),
			new LuaMethod("ShowChangeTeamTip", ShowChangeTeamTip),
			new LuaMethod("EnterStage", EnterStage),
			new LuaMethod("EnterTreasureStage", EnterTreasureStage),
			new LuaMethod("EnterWorldStage", EnterWorldStage),
			new LuaMethod("EnterExpeditionStage", EnterExpeditionStage),
			new LuaMethod("EscapeURL", EscapeURL),
			new LuaMethod("UnEscapeURL", UnEscapeURL),
			new LuaMethod("UpdateWorldStageFightScore", UpdateWorldStageFightScore),
			new LuaMethod("GoNextWorldStage", GoNextWorldStage),
			new LuaMethod("PauseLevel", PauseLevel),
			new LuaMethod("FinishWorldStage", FinishWorldStage),
			new LuaMethod("AddWorldStageBuff", AddWorldStageBuff),
			new LuaMethod("EnterTournamentStage", EnterTournamentStage),
			new LuaMethod("EnterWorldBoss", EnterWorldBoss),
			new LuaMethod("EnterGveStage", EnterGveStage),
			new LuaMethod("EnterPKStage", EnterPKStage),
			new LuaMethod("EnterPKBattle", EnterPKBattle),
			new LuaMethod("ShowGVEBox", ShowGVEBox),
			new LuaMethod("EnterGuideStage", EnterGuideStage),
			new LuaMethod("SetTeam", SetTeam),
			new LuaMethod("RepositionWarriorTeam", RepositionWarriorTeam),
			new LuaMethod("RefreshWarriorTeam", RefreshWarriorTeam),
			new LuaMethod("LeaveFight", LeaveFight),
			new LuaMethod("SetFightPlayers", SetFightPlayers),
			new LuaMethod("SetFightWarriors", SetFightWarriors),
			new LuaMethod("AddFightWarriors", AddFightWarriors),
			new LuaMethod("SetTryHeroFightWarriors", SetTryHeroFightWarriors),
			new LuaMethod("SetWarriors", SetWarriors),
			new LuaMethod("ResumeLevel", ResumeLevel),
			new LuaMethod("Revive", Revive),
			new LuaMethod("ClearAllDamage", ClearAllDamage),
			new LuaMethod("GetAllDamage", GetAllDamage),
			new LuaMethod("GetMaxHitNum", GetMaxHitNum),
			new LuaMethod("SetGamePause", SetGamePause),
			new LuaMethod("IsGamePause", IsGamePause),
			new LuaMethod("SetWingShow", SetWingShow),
			new LuaMethod("SetCanUseBattlePet", SetCanUseBattlePet),
			new LuaMethod("Charge", Charge),
			new LuaMethod("GetFightAllHp", GetFightAllHp),
			new LuaMethod("ConnectTcp", ConnectTcp),
			new LuaMethod("ShowLoginFail", ShowLoginFail),
			new LuaMethod("SetKofForceHideFlag", SetKofForceHideFlag),
			new LuaMethod("SetLevelRepCamPosX", SetLevelRepCamPosX),
			new LuaMethod("GetServerConfig", GetServerConfig),
			new LuaMethod("OpenWebCharge", OpenWebCharge),
			new LuaMethod("OpenUrl", OpenUrl),
			new LuaMethod("OnClickLogoutSDK", OnClickLogoutSDK),
			new LuaMethod("IsGuestLogin", IsGuestLogin),
			new LuaMethod("IsTencentInstalled", IsTencentInstalled),
			new LuaMethod("IsWeChatInstalled", IsWeChatInstalled),
			new LuaMethod("BindWeChat", BindWeChat),
			new LuaMethod("BindQQ", BindQQ),
			new LuaMethod("InitBaiduSDK", InitBaiduSDK),
			new LuaMethod("BaiduSetAccountName", BaiduSetAccountName),
			new LuaMethod("BaiduSetLevel", BaiduSetLevel),
			new LuaMethod("BaiduStartTaskLog", BaiduStartTaskLog),
			new LuaMethod("BaiduEndTaskLog", BaiduEndTaskLog),
			new LuaMethod("BaiduTaskLog", BaiduTaskLog),
			new LuaMethod("SetXGTag", SetXGTag),
			new LuaMethod("AddTalkingLog", AddTalkingLog),
			new LuaMethod("SetTalkingAdChargeEvent", SetTalkingAdChargeEvent),
			new LuaMethod("SetTalkingAdEvent", SetTalkingAdEvent),
			new LuaMethod("SetOldPlayer", SetOldPlayer),
			new LuaMethod("AddLocalNotiByDayTime", AddLocalNotiByDayTime),
			new LuaMethod("AddLocalNotiByDelayTime", AddLocalNotiByDelayTime),
			new LuaMethod("ClearLocalNoti", ClearLocalNoti),
			new LuaMethod("GetClipboardText", GetClipboardText),
			new LuaMethod("SetClipboardText", SetClipboardText),
			new LuaMethod("GetMd5String", GetMd5String),
			new LuaMethod("OnUserUpdate", OnUserUpdate),
			new LuaMethod("SetGameSpeed", SetGameSpeed),
			new LuaMethod("StopSound", StopSound),
			new LuaMethod("StopAllCoroutines", StopAllCoroutines),
			new LuaMethod("CheckUsersOnline", CheckUsersOnline),
			new LuaMethod("DoHideBossAler", DoHideBossAler),
			new LuaMethod("SetObjsParticleSystemSpeed", SetObjsParticleSystemSpeed),
			new LuaMethod("QuitGVE", QuitGVE),
			new LuaMethod("SetEmotionSymbol", SetEmotionSymbol),
			new LuaMethod("RelivePkBattle", RelivePkBattle),
			new LuaMethod("LeaveWorldBattle", LeaveWorldBattle),
			new LuaMethod("CheckQuickClickTime", CheckQuickClickTime),
			new LuaMethod("GetCreatureMaxHpByCombatPropId", GetCreatureMaxHpByCombatPropId),
			new LuaMethod("EnterClubStage", EnterClubStage),
			new LuaMethod("IsInClubStage", IsInClubStage),
			new LuaMethod("EndCurLevel", EndCurLevel),
			new LuaMethod("IsLoadingShow", IsLoadingShow),
			new LuaMethod("StartAutoStage", StartAutoStage),
			new LuaMethod("SendTcpJsonMsg", SendTcpJsonMsg),
			new LuaMethod("AddTcpJsonClient", AddTcpJsonClient),
			new LuaMethod("SetWBSendTimes", SetWBSendTimes),
			new LuaMethod("StopWorldBossAI", StopWorldBossAI),
			new LuaMethod("StopClubBossAI", StopClubBossAI),
			new LuaMethod("CallGuaJiSpell", CallGuaJiSpell),
			new LuaMethod("CallGuaJiCrossFade", CallGuaJiCrossFade),
			new LuaMethod("BindGameObject", BindGameObject),
			new LuaMethod("PlayAnimation", PlayAnimation),
			new LuaMethod("AcquirePPEffect", AcquirePPEffect),
			new LuaMethod("ClearPPEffect", ClearPPEffect),
			new LuaMethod("GetExistAutoEffect", GetExistAutoEffect),
			new LuaMethod("ClearExistAutoEffect", ClearExistAutoEffect),
			new LuaMethod("EnterLuaStage", EnterLuaStage),
			new LuaMethod("PlayVedio", PlayVedio),
			new LuaMethod("RepeatPlay", RepeatPlay),
			new LuaMethod("ClearBundleCache", ClearBundleCache),
			new LuaMethod("New", _CreateLuaHelp),
			new LuaMethod("GetClassType", GetClassType),		
		};

		// Each LuaField pairs a property name with a getter and a setter. A null setter makes the
		// property read-only from Lua, so only LastCtrl, serverUrl and isLogin can be assigned
		// from scripts; the other ten can only be read.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("LastCtrl", get_LastCtrl, set_LastCtrl),
			new LuaField("serverUrl", get_serverUrl, set_serverUrl),
			new LuaField("DeviceModel", get_DeviceModel, null),
			new LuaField("DeviceIDFA", get_DeviceIDFA, null),
			new LuaField("DeviceID", get_DeviceID, null),
			new LuaField("BundleId", get_BundleId, null),
			new LuaField("ServerID", get_ServerID, null),
			new LuaField("IsWorldBossOpen", get_IsWorldBossOpen, null),
			new LuaField("IsWorldBossFighting", get_IsWorldBossFighting, null),
			new LuaField("IsWBMimeOpen", get_IsWBMimeOpen, null),
			new LuaField("isLogin", get_isLogin, set_isLogin),
			new LuaField("height", get_height, null),
			new LuaField("width", get_width, null),
		};

		// Registers the library under the global name "LuaHelp" with the LuaHelp type, the two
		// tables above and null for the last argument, so Lua sees calls such as LuaHelp.Log(x)
		// and reads such as LuaHelp.width.
		LuaScriptMgr.RegisterLib(L, "LuaHelp", typeof(LuaHelp), regs, fields, null);
	}
	
	
	/// <summary>
	/// MonoPInvokeCallback marks the method as a callback that native code may call through a
	/// function pointer, which ahead-of-time compiled Mono builds require for static methods passed
	/// to Lua. Every callback below carries the same attribute for this reason. Lua calls to
	/// LuaHelp.New end here and only raise an error, because LuaHelp is reached through static
	/// members alone.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLuaHelp(IntPtr L)
	{	
		// Raises a Lua error with this message instead of returning an object, so a script that
		// calls LuaHelp.New gets an error it can catch with pcall.
		LuaDLL.luaL_error(L, "LuaHelp class does not have a constructor function");
		// Only reached if luaL_error returns; zero means no results are pushed.
		return 0;
	}
	
	/// <summary>
	/// Lets Lua code get the System.Type of LuaHelp, for example to compare it or to pass it to
	/// other bridged methods that expect a Type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the cached classType and returns 1, the single result Lua receives.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	/// <summary>
	/// Each get_ callback ignores its stack arguments, pushes the current static value of the
	/// matching LuaHelp member and returns 1. The value is read at the time of the access, so Lua
	/// always sees the current value and never a copy taken at registration.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LastCtrl(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.LastCtrl);
		return 1;
	}
	
	/// <summary>
	/// Pairs with set_serverUrl, so a value assigned from Lua comes back unchanged through this
	/// getter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_serverUrl(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.serverUrl);
		return 1;
	}
	
	/// <summary>
	/// Read-only from Lua because its LuaField entry has a null setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DeviceModel(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.DeviceModel);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DeviceIDFA(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.DeviceIDFA);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DeviceID(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.DeviceID);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BundleId(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.BundleId);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ServerID(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.ServerID);
		return 1;
	}
	
	/// <summary>
	/// The world boss flags below follow the getter pattern, and each access from Lua reads the
	/// static member again.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsWorldBossOpen(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.IsWorldBossOpen);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsWorldBossFighting(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.IsWorldBossFighting);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsWBMimeOpen(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.IsWBMimeOpen);
		return 1;
	}
	
	/// <summary>
	/// Read-write: set_isLogin writes the same static member, so a script assignment is visible to
	/// both C# and later Lua reads.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isLogin(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.isLogin);
		return 1;
	}
	
	/// <summary>
	/// height and width are read-only here; Lua cannot assign them because their setters are null
	/// in Register.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_height(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.height);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_width(IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelp.width);
		return 1;
	}
	
	/// <summary>
	/// Setters return 0 because an assignment gives no result. The value being assigned is read
	/// from stack slot 3; slots 1 and 2 are not read by any setter here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LastCtrl(IntPtr L)
	{
		// The value is fetched as a UnityEngine.Object and cast to the same type, so any Unity
		// object can be stored in LastCtrl, not only a particular component type.
		LuaHelp.LastCtrl = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 3,typeof(UnityEngine.Object));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_serverUrl(IntPtr L)
	{
		// Reads slot 3 with GetString, unlike the method callbacks, which read their strings with
		// GetLuaString.
		LuaHelp.serverUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isLogin(IntPtr L)
	{
		// Converts slot 3 to a bool before storing it in the static flag.
		LuaHelp.isLogin = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
	/// <summary>
	/// This is the common shape of a method callback: check the argument count, read each argument
	/// by its 1-based slot, call the LuaHelp method of the same name and, if it returns something,
	/// push it and return 1. Argument order in Lua must match the slot numbers exactly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAvatarTemplate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as a floating value and the int cast truncates toward zero, so 3.7
		// becomes 3 and -3.7 becomes -3. The same holds for every (int) cast in this class.
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		AvatarTemplate o = LuaHelp.GetAvatarTemplate(_Num);
		// Uses PushObject for the AvatarTemplate result, where most callbacks use Push.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	/// <summary>
	/// Expects three arguments in this order: an integer, a GameObject and a string. The slot 2
	/// value is fetched with the GameObject type and cast to it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RegGuideTrigger(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		UnityEngine.GameObject _Obj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		string str = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.RegGuideTrigger(_Num, _Obj, str);
		return 0;
	}
	
	/// <summary>
	/// Takes four arguments: an integer, two Vector3 values read from slots 2 and 3, and a fourth
	/// value of any type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateEffectAt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		UnityEngine.Vector3 pos = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Vector3 posEnd = LuaScriptMgr.GetVector3(L, 3);
		// GetVarObject reads slot 4 as a plain object without checking its type, so whatever Lua
		// passes there (table, function, number or nil) goes to LuaHelp unchanged, and LuaHelp
		// decides how to interpret it.
		object callArgs = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.CreateEffectAt(_Num, pos, posEnd, callArgs);
		return 0;
	}
	
	/// <summary>
	/// Same integer and trailing untyped argument as CreateEffectAt, but slot 2 is a Transform and
	/// slot 3 a string instead of two vectors.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateEffectAtPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		UnityEngine.Transform target = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		string str = LuaScriptMgr.GetLuaString(L, 3);
		object callArgs = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.CreateEffectAtPos(_Num, target, str, callArgs);
		return 0;
	}
	
	/// <summary>
	/// Forwards one truncated integer and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenSkill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.OpenSkill(_Num);
		return 0;
	}
	
	/// <summary>
	/// Lua must pass four values: a string, an integer, a boolean flag and an untyped value. The
	/// flag reaches LuaHelp.Load as isAsynLoad, and the last value is forwarded as callArgs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 2);
		bool isAsynLoad = LuaScriptMgr.GetBoolean(L, 3);
		object callArgs = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.Load(str, _Num, isAsynLoad, callArgs);
		return 0;
	}
	
	/// <summary>
	/// Slot 1 must hold a GameObject; slot 2 is forwarded untyped like the other callArgs
	/// parameters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WalkTo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject _Obj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		object callArgs = LuaScriptMgr.GetVarObject(L, 2);
		LuaHelp.WalkTo(_Obj, callArgs);
		return 0;
	}
	
	/// <summary>
	/// One Lua name serves two LuaHelp.WalkToPos overloads, chosen only by how many arguments the
	/// script passed: two selects the Vector3 and callback form, three selects the x, y, z form.
	/// Any other count ends in a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WalkToPos(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which at entry is the number of
		// arguments passed. It replaces CheckArgsCount here because more than one count is valid.
		int count = LuaDLL.lua_gettop(L);
		
		// Two-argument form, for example LuaHelp.WalkToPos(pos, fn): slot 1 is read as a Vector3
		// and slot 2 becomes the arrival callback.
		if (count == 2)
		{
			UnityEngine.Vector3 pos = LuaScriptMgr.GetVector3(L, 1);
			System.Func<bool> onArrive;
			// The type of slot 2 decides how the Func<bool> is obtained, so a script can pass
			// either a plain Lua function or a .NET delegate object it already holds.
			LuaTypes funcType = LuaDLL.lua_type(L, 2);
			
			// Any non-function value is treated as a .NET object and fetched with the Func<bool>
			// type, then cast to that delegate type.
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				 onArrive = (System.Func<bool>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Func<bool>));
			}
			else
			{
				// A Lua function is captured as a LuaFunction reference, and the lambda below
				// keeps it alive for as long as LuaHelp holds onArrive.
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				// Wraps the Lua function in a C# delegate so LuaHelp.WalkToPos sees one signature
				// whichever kind of callback the script passed.
				onArrive = () =>{
					object[] objs = func.Call();
					// Only the first result of the Lua function is used, and it is unboxed to
					// bool, so the function must return a boolean first. Returning nothing or a
					// non-boolean makes this line throw when the callback runs, not when WalkToPos
					// is called.
					return (System.Boolean)objs[0];
				};
			}

			
			
			// Returns 0 because WalkToPos gives Lua no result in either form.
			LuaHelp.WalkToPos(pos, onArrive);
			return 0;
		}
		else if (count == 3)
		{
			// Three-argument form: each coordinate is read as a number and narrowed to float, so
			// LuaHelp.WalkToPos(1, 0, 2.5) passes 1f, 0f and 2.5f.
			float x = (float)LuaScriptMgr.GetNumber(L, 1);
			float y = (float)LuaScriptMgr.GetNumber(L, 2);
			float z = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaHelp.WalkToPos(x, y, z);
			return 0;
		}
		
		// Reached for zero, one, or four or more arguments. Dispatch looks only at the count, so
		// two arguments of the wrong types still take the first branch.
		LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.WalkToPos");
		return 0;
	}
	
	/// <summary>
	/// Takes no arguments; CheckArgsCount is given 0 so only an empty call fits.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopAutoWalk(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopAutoWalk();
		return 0;
	}
	
	/// <summary>
	/// Picks between two LuaHelp.StartCoroutine overloads by argument count, in the same way as
	/// WalkToPos.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartCoroutine(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		
		// One argument: the coroutine value is passed untyped and LuaHelp decides which object
		// runs it.
		if (count == 1)
		{
			object fun = LuaScriptMgr.GetVarObject(L, 1);
			LuaHelp.StartCoroutine(fun);
			return 0;
		}
		else if (count == 2)
		{
			// Two arguments: slot 1 must be a MonoBehaviour that hosts the coroutine and slot 2 is
			// the untyped coroutine value.
			UnityEngine.MonoBehaviour behaviour = (UnityEngine.MonoBehaviour)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.MonoBehaviour));
			object fun = LuaScriptMgr.GetVarObject(L, 2);
			LuaHelp.StartCoroutine(behaviour, fun);
			return 0;
		}
		
		// Any count other than 1 or 2 raises this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.StartCoroutine");
		return 0;
	}
	
	/// <summary>
	/// Needs exactly four arguments: a UIToggle and three untyped values, two of them named as
	/// callbacks, all forwarded in slot order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayGroupToggleAnimate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIToggle Toggle = (UIToggle)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIToggle));
		object callbackOne = LuaScriptMgr.GetVarObject(L, 2);
		object callbackTwo = LuaScriptMgr.GetVarObject(L, 3);
		object callArgs = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.PlayGroupToggleAnimate(Toggle, callbackOne, callbackTwo, callArgs);
		return 0;
	}
	
	/// <summary>
	/// Both colours are read with GetColor. The bool result from LuaHelp.IsSameWith is pushed as
	/// the single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsSameWith(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Color colorOne = LuaScriptMgr.GetColor(L, 1);
		UnityEngine.Color myColor = LuaScriptMgr.GetColor(L, 2);
		bool o = LuaHelp.IsSameWith(colorOne, myColor);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Pushes the string from LuaHelp.GetAccount as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelp.GetAccount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Lua sees this as LuaHelp.GC(); it takes no arguments and returns none, so what it collects
	/// is decided entirely by LuaHelp.GC.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GC(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.GC();
		return 0;
	}
	
	/// <summary>
	/// Two strings followed by a boolean, in that slot order; the boolean reaches LuaHelp.Request
	/// as isRequest.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Request(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		string str1 = LuaScriptMgr.GetLuaString(L, 2);
		bool isRequest = LuaScriptMgr.GetBoolean(L, 3);
		LuaHelp.Request(str, str1, isRequest);
		return 0;
	}
	
	/// <summary>
	/// Forwards one string to LuaHelp.SendToCPP and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendToCPP(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SendToCPP(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RefreshUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.RefreshUI();
		return 0;
	}
	
	/// <summary>
	/// Both arguments are GameObjects, parent first and child second. The GameObject returned by
	/// LuaHelp.AddChild is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddChild(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject parent = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject child = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject o = LuaHelp.AddChild(parent, child);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Pushes the Transform returned by LuaHelp.FindChild for the given name under the node in slot
	/// 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindChild(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject node = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string name = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Transform o = LuaHelp.FindChild(node, name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// One GameObject argument, forwarded to LuaHelp.PlayAllGroupTween.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAllGroupTween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelp.PlayAllGroupTween(go);
		return 0;
	}
	
	/// <summary>
	/// The group id is truncated to an int before being passed with the GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayGroupTween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		int groupId = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.PlayGroupTween(go, groupId);
		return 0;
	}
	
	/// <summary>
	/// The boolean in slot 2 is passed to LuaHelp.StopUITween as atEnd.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopUITween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool atEnd = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.StopUITween(go, atEnd);
		return 0;
	}
	
	/// <summary>
	/// Log, LogError and LogWarning each take one untyped value, so a script can pass numbers,
	/// tables or nil as well as strings; turning the value into text is left to LuaHelp.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Log(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object message = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.Log(message);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LogError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object message = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.LogError(message);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LogWarning(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object message = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.LogWarning(message);
		return 0;
	}
	
	/// <summary>
	/// Returns the integer LuaHelp.NameToLayer gives for the layer name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int NameToLayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string name = LuaScriptMgr.GetLuaString(L, 1);
		int o = LuaHelp.NameToLayer(name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Pushes the Vector2 from LuaHelp.GetCurrentTouchDelta as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurrentTouchDelta(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Vector2 o = LuaHelp.GetCurrentTouchDelta();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Pushes the Collider from LuaHelp.GetTipsTriggerCollider as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTipsTriggerCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Collider o = LuaHelp.GetTipsTriggerCollider();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Parameters arrive as one string in slot 2, read as paramStr, and not as a Lua table; parsing
	/// it is up to LuaHelp.Itween.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Itween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string paramStr = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.Itween(go, paramStr);
		return 0;
	}
	
	/// <summary>
	/// GrayEffectEnable, SetScenarioShow and SetAction6Finish each take one boolean and return
	/// nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GrayEffectEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isEnable = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.GrayEffectEnable(isEnable);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetScenarioShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isShow = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetScenarioShow(isShow);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAction6Finish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isFinish = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetAction6Finish(isFinish);
		return 0;
	}
	
	/// <summary>
	/// Slot 2 is the animation name string; PlaySkeletonAni below takes the same two arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string aniName = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlayAni(go, aniName);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlaySkeletonAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject go = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string aniName = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlaySkeletonAni(go, aniName);
		return 0;
	}
	
	/// <summary>
	/// Adds one string through LuaHelp.AddExport. DoExport takes no arguments and works only with
	/// state held inside LuaHelp.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddExport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddExport(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoExport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.DoExport();
		return 0;
	}
	
	/// <summary>
	/// One Lua name covers two LuaHelp.ReplaceHideWords overloads, chosen by argument count: one
	/// string, or a string and two booleans. Both forms push the resulting string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReplaceHideWords(IntPtr L)
	{
		// The argument count selects the overload, so a call with exactly two arguments matches
		// neither branch.
		int count = LuaDLL.lua_gettop(L);
		
		if (count == 1)
		{
			string str1 = LuaScriptMgr.GetLuaString(L, 1);
			string o = LuaHelp.ReplaceHideWords(str1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			// Three-argument form: slot 2 goes to limitTime and slot 3 to showTip, so swapping
			// them in Lua swaps their meaning.
			string str1 = LuaScriptMgr.GetLuaString(L, 1);
			bool limitTime = LuaScriptMgr.GetBoolean(L, 2);
			bool showTip = LuaScriptMgr.GetBoolean(L, 3);
			string o = LuaHelp.ReplaceHideWords(str1, limitTime, showTip);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		
		// Reached for any count other than 1 or 3; no result is pushed.
		LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.ReplaceHideWords");
		return 0;
	}
	
	/// <summary>
	/// ChooseLevel and PlayVibrate each forward one string and return nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChooseLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.ChooseLevel(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayVibrate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.PlayVibrate(str);
		return 0;
	}
	
	/// <summary>
	/// Slot 1 must be a LitUIScrollViewItem; ShowGVEChatPanel below reads the same component type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnUpdateWhisperMessageData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollViewItem go = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUIScrollViewItem));
		LuaHelp.OnUpdateWhisperMessageData(go);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWhisperTarget(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The player id is cast to long, not int, so ids above the int range are not cut down, as
		// long as the Lua number still holds the exact integer.
		long playerId = (long)LuaScriptMgr.GetNumber(L, 1);
		string playerName = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.SetWhisperTarget(playerId, playerName);
		return 0;
	}
	
	/// <summary>
	/// Pushes the long from LuaHelp.GetNextWhisperMessagePlayerId as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNextWhisperMessagePlayerId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = LuaHelp.GetNextWhisperMessagePlayerId();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWhisperTargetReaded(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.SetWhisperTargetReaded();
		return 0;
	}
	
	/// <summary>
	/// Forwards one string to LuaHelp.AddServerChat.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddServerChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddServerChat(str);
		return 0;
	}
	
	/// <summary>
	/// GetWhisperWhisperNum and GetCurWhisperNum below are separate LuaHelp calls, each pushing its
	/// own int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetWhisperWhisperNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelp.GetWhisperWhisperNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearGVEChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearGVEChat();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearGuildChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearGuildChat();
		return 0;
	}
	
	/// <summary>
	/// OnWhisperSendText and OnGVESendText receive the UIInput component itself rather than its
	/// text, so LuaHelp reads the input field directly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnWhisperSendText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIInput go = (UIInput)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIInput));
		LuaHelp.OnWhisperSendText(go);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnWorldSend(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.OnWorldSend(str);
		return 0;
	}
	
	/// <summary>
	/// The voice send callbacks take a LitUITouchLuaEvent component instead of a string or id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnWhisperSendVoice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUITouchLuaEvent go = (LitUITouchLuaEvent)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUITouchLuaEvent));
		LuaHelp.OnWhisperSendVoice(go);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCurWhisperNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelp.GetCurWhisperNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// The boolean reaches LuaHelp.ShowChatPanel as isResetTop.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowChatPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isResetTop = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.ShowChatPanel(isResetTop);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowGVEChatPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollViewItem go = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUIScrollViewItem));
		LuaHelp.ShowGVEChatPanel(go);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnGVESendText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIInput go = (UIInput)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIInput));
		LuaHelp.OnGVESendText(go);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnGVESendVoice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUITouchLuaEvent go = (LitUITouchLuaEvent)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUITouchLuaEvent));
		LuaHelp.OnGVESendVoice(go);
		return 0;
	}
	
	/// <summary>
	/// The sound id is truncated to an int before LuaHelp.PlaySound is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlaySound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.PlaySound(_Num);
		return 0;
	}
	
	/// <summary>
	/// Both bounds are narrowed to float and the float result is pushed, so Range(0.5, 2) passes
	/// 0.5f and 2f.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Range(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		float r1 = (float)LuaScriptMgr.GetNumber(L, 1);
		float r2 = (float)LuaScriptMgr.GetNumber(L, 2);
		float o = LuaHelp.Range(r1, r2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Both bounds are truncated before LuaHelp.RangeInt is called, so RangeInt(1.9, 5.9) is called
	/// as RangeInt(1, 5).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RangeInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int r1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int r2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = LuaHelp.RangeInt(r1, r2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Pushes the string LuaHelp.DirName returns for the path; FileName below has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DirName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string fileName = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.DirName(fileName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FileName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string fileName = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.FileName(fileName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// The speed is narrowed to float; SetObjsParticleSystemSpeed near the end of the class takes
	/// the same GameObject and float pair.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetParticleSystemSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject pObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float fSpeed = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.SetParticleSystemSpeed(pObj, fSpeed);
		return 0;
	}
	
	/// <summary>
	/// The scale factor is narrowed to float before LuaHelp.ScaleParticleSystem is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ScaleParticleSystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject pObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float fScale = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.ScaleParticleSystem(pObj, fScale);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAutoFight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool b = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetAutoFight(b);
		return 0;
	}
	
	/// <summary>
	/// Two booleans in order: show in slot 1, play in slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowChangeTeamTip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		bool show = LuaScriptMgr.GetBoolean(L, 1);
		bool play = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.ShowChangeTeamTip(show, play);
		return 0;
	}
	
	/// <summary>
	/// Three arguments: stage id, difficulty type, then a source string. The two numbers are
	/// truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int stageId = (int)LuaScriptMgr.GetNumber(L, 1);
		int difficultyType = (int)LuaScriptMgr.GetNumber(L, 2);
		string source = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterStage(stageId, difficultyType, source);
		return 0;
	}
	
	/// <summary>
	/// Four arguments: current stage id, a string passed as singleIdList, a truncated special index
	/// and a source string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterTreasureStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		int curStageId = (int)LuaScriptMgr.GetNumber(L, 1);
		string singleIdList = LuaScriptMgr.GetLuaString(L, 2);
		int specialIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		string source = LuaScriptMgr.GetLuaString(L, 4);
		LuaHelp.EnterTreasureStage(curStageId, singleIdList, specialIndex, source);
		return 0;
	}
	
	/// <summary>
	/// Same argument layout as EnterExpeditionStage below: stage number, resultType and source
	/// string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterWorldStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int stageId = (int)LuaScriptMgr.GetNumber(L, 1);
		int resultType = (int)LuaScriptMgr.GetNumber(L, 2);
		string source = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterWorldStage(stageId, resultType, source);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterExpeditionStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int stage = (int)LuaScriptMgr.GetNumber(L, 1);
		int resultType = (int)LuaScriptMgr.GetNumber(L, 2);
		string source = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterExpeditionStage(stage, resultType, source);
		return 0;
	}
	
	/// <summary>
	/// Returns the string from LuaHelp.EscapeURL; UnEscapeURL below has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EscapeURL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string src = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.EscapeURL(src);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnEscapeURL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string src = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.UnEscapeURL(src);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// The score is truncated to int, so a Lua value of 99.9 reaches
	/// LuaHelp.UpdateWorldStageFightScore as 99.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateWorldStageFightScore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int point = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.UpdateWorldStageFightScore(point);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoNextWorldStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int nextStageId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.GoNextWorldStage(nextStageId);
		return 0;
	}
	
	/// <summary>
	/// The boolean reaches LuaHelp.PauseLevel as isWinState; ResumeLevel takes no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PauseLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isWinState = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.PauseLevel(isWinState);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FinishWorldStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.FinishWorldStage();
		return 0;
	}
	
	/// <summary>
	/// buffId is truncated to int while buffValue keeps its fraction as a float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddWorldStageBuff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int buffId = (int)LuaScriptMgr.GetNumber(L, 1);
		float buffValue = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.AddWorldStageBuff(buffId, buffValue);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterTournamentStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int stageId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterTournamentStage(stageId);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterWorldBoss(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.EnterWorldBoss();
		return 0;
	}
	
	/// <summary>
	/// Two truncated integers and a string, passed in slot order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterGveStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		int _Num1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string str = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterGveStage(_Num, _Num1, str);
		return 0;
	}
	
	/// <summary>
	/// EnterPKStage and EnterPKBattle each take one battle map id truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterPKStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int battleMapId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterPKStage(battleMapId);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterPKBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int battleMapId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterPKBattle(battleMapId);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowGVEBox(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int targetId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.ShowGVEBox(targetId);
		return 0;
	}
	
	/// <summary>
	/// Slot 1 is read as a LuaFunction reference and handed to LuaHelp, which can hold it and call
	/// it later.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterGuideStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 1);
		LuaHelp.EnterGuideStage(func);
		return 0;
	}
	
	/// <summary>
	/// SetTeam, RepositionWarriorTeam and RefreshWarriorTeam pass the Lua table itself as a
	/// LuaTable, so LuaHelp reads its entries instead of receiving a converted copy.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable team = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.SetTeam(team);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RepositionWarriorTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable team = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.RepositionWarriorTeam(team);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RefreshWarriorTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable team = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.RefreshWarriorTeam(team);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LeaveFight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.LeaveFight(_Num);
		return 0;
	}
	
	/// <summary>
	/// The fight setup calls below take their players or warriors as one string each rather than a
	/// table.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetFightPlayers(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string players = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetFightPlayers(players);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string warriors = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetFightWarriors(warriors);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string warriors = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddFightWarriors(warriors);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTryHeroFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string warriors = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetTryHeroFightWarriors(warriors);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string warriors = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetWarriors(warriors);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResumeLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ResumeLevel();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Revive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.Revive();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearAllDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearAllDamage();
		return 0;
	}
	
	/// <summary>
	/// Calls LuaHelp.GetAllDamage after checking for zero arguments and returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAllDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.GetAllDamage();
		return 0;
	}
	
	/// <summary>
	/// Pushes the int from LuaHelp.GetMaxHitNum.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMaxHitNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelp.GetMaxHitNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// SetGamePause writes the state and IsGamePause below pushes it back as a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGamePause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool _bool = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetGamePause(_bool);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsGamePause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsGamePause();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWingShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool isShow = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetWingShow(isShow);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCanUseBattlePet(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool _bool = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetCanUseBattlePet(_bool);
		return 0;
	}
	
	/// <summary>
	/// Selects between two LuaHelp.Charge overloads by argument count: one amount, or an amount
	/// plus three strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Charge(IntPtr L)
	{
		// The count decides the overload, so calls with 2 or 3 arguments match neither branch.
		int count = LuaDLL.lua_gettop(L);
		
		if (count == 1)
		{
			// Short form: only the amount, truncated to int, so Charge(60.5) charges with 60.
			int goldNum = (int)LuaScriptMgr.GetNumber(L, 1);
			LuaHelp.Charge(goldNum);
			return 0;
		}
		else if (count == 4)
		{
			// Long form: the amount, then channel, goldType and source strings in that slot order.
			int goldNum = (int)LuaScriptMgr.GetNumber(L, 1);
			string channel = LuaScriptMgr.GetLuaString(L, 2);
			string goldType = LuaScriptMgr.GetLuaString(L, 3);
			string source = LuaScriptMgr.GetLuaString(L, 4);
			LuaHelp.Charge(goldNum, channel, goldType, source);
			return 0;
		}
		
		// Reached for any count other than 1 or 4, with nothing pushed.
		LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.Charge");
		return 0;
	}
	
	/// <summary>
	/// Pushes the int from LuaHelp.GetFightAllHp.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFightAllHp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelp.GetFightAllHp();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Host is a string and the port is truncated to int; no range check on the port happens here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ConnectTcp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string host = LuaScriptMgr.GetLuaString(L, 1);
		int port = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.ConnectTcp(host, port);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowLoginFail(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.ShowLoginFail(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetKofForceHideFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool _bool = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetKofForceHideFlag(_bool);
		return 0;
	}
	
	/// <summary>
	/// The x position is narrowed to float before LuaHelp.SetLevelRepCamPosX is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLevelRepCamPosX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		float posX = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetLevelRepCamPosX(posX);
		return 0;
	}
	
	/// <summary>
	/// Looks up a server configuration value by its string key and pushes the string LuaHelp
	/// returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetServerConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.GetServerConfig(str);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenWebCharge(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.OpenWebCharge(url);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.OpenUrl(url);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnClickLogoutSDK(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.OnClickLogoutSDK();
		return 0;
	}
	
	/// <summary>
	/// IsGuestLogin and the two install checks below each push one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsGuestLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsGuestLogin();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsTencentInstalled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsTencentInstalled();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsWeChatInstalled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsWeChatInstalled();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindWeChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.BindWeChat();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindQQ(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.BindQQ();
		return 0;
	}
	
	/// <summary>
	/// The SDK calls below forward one string or one truncated int each and return nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitBaiduSDK(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.InitBaiduSDK(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BaiduSetAccountName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduSetAccountName(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BaiduSetLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int _Num = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.BaiduSetLevel(_Num);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BaiduStartTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduStartTaskLog(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BaiduEndTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduEndTaskLog(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BaiduTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduTaskLog(str);
		return 0;
	}
	
	/// <summary>
	/// A string followed by a boolean, forwarded in that order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetXGTag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		bool _bool = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.SetXGTag(str, _bool);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddTalkingLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string name = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddTalkingLog(name);
		return 0;
	}
	
	/// <summary>
	/// Five arguments: order id, account name, an amount truncated to int, currency type and pay
	/// type. Lua must pass them in exactly this order because they are read by slot only.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTalkingAdChargeEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		string orderId = LuaScriptMgr.GetLuaString(L, 1);
		string accountName = LuaScriptMgr.GetLuaString(L, 2);
		int amount = (int)LuaScriptMgr.GetNumber(L, 3);
		string currencyType = LuaScriptMgr.GetLuaString(L, 4);
		string payType = LuaScriptMgr.GetLuaString(L, 5);
		LuaHelp.SetTalkingAdChargeEvent(orderId, accountName, amount, currencyType, payType);
		return 0;
	}
	
	/// <summary>
	/// The coin count is truncated to int; the second argument is passed on as one string named
	/// json.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTalkingAdEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int coin = (int)LuaScriptMgr.GetNumber(L, 1);
		string json = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.SetTalkingAdEvent(coin, json);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOldPlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.SetOldPlayer();
		return 0;
	}
	
	/// <summary>
	/// Day, hour and minute are truncated to ints, followed by the message string; for example (1,
	/// 20, 30.9, "msg") passes minute 30.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddLocalNotiByDayTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		int day = (int)LuaScriptMgr.GetNumber(L, 1);
		int hour = (int)LuaScriptMgr.GetNumber(L, 2);
		int min = (int)LuaScriptMgr.GetNumber(L, 3);
		string msg = LuaScriptMgr.GetLuaString(L, 4);
		LuaHelp.AddLocalNotiByDayTime(day, hour, min, msg);
		return 0;
	}
	
	/// <summary>
	/// The delay is truncated to int before the message string is forwarded.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddLocalNotiByDelayTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int delay = (int)LuaScriptMgr.GetNumber(L, 1);
		string msg = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.AddLocalNotiByDelayTime(delay, msg);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearLocalNoti(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearLocalNoti();
		return 0;
	}
	
	/// <summary>
	/// Pushes the clipboard string from LuaHelp.GetClipboardText; SetClipboardText below writes one
	/// string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClipboardText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelp.GetClipboardText();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetClipboardText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string text = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetClipboardText(text);
		return 0;
	}
	
	/// <summary>
	/// Pushes the string LuaHelp.GetMd5String returns for the input string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMd5String(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaHelp.GetMd5String(str);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnUserUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.OnUserUpdate();
		return 0;
	}
	
	/// <summary>
	/// The speed is narrowed to float before LuaHelp.SetGameSpeed is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGameSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		float fSpeed = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetGameSpeed(fSpeed);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopSound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopSound();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopAllCoroutines(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopAllCoroutines();
		return 0;
	}
	
	/// <summary>
	/// Takes a Lua table of user ids and pushes the bool[] returned by LuaHelp.CheckUsersOnline
	/// through PushArray, as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckUsersOnline(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable userIDs = LuaScriptMgr.GetLuaTable(L, 1);
		bool[] o = LuaHelp.CheckUsersOnline(userIDs);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoHideBossAler(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.DoHideBossAler();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetObjsParticleSystemSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject pObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float fSpeed = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.SetObjsParticleSystemSpeed(pObj, fSpeed);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int QuitGVE(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.QuitGVE();
		return 0;
	}
	
	/// <summary>
	/// Forwards one string to LuaHelp.SetEmotionSymbol.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetEmotionSymbol(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetEmotionSymbol(str);
		return 0;
	}
	
	/// <summary>
	/// Three numbers, each narrowed to float, passed to LuaHelp.RelivePkBattle as separate x, y and
	/// z values rather than as a Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RelivePkBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		float x = (float)LuaScriptMgr.GetNumber(L, 1);
		float y = (float)LuaScriptMgr.GetNumber(L, 2);
		float z = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaHelp.RelivePkBattle(x, y, z);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LeaveWorldBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.LeaveWorldBattle();
		return 0;
	}
	
	/// <summary>
	/// The number is narrowed to float before the call, and the boolean from
	/// LuaHelp.CheckQuickClickTime is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckQuickClickTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		float _Num = (float)LuaScriptMgr.GetNumber(L, 1);
		bool o = LuaHelp.CheckQuickClickTime(_Num);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// The prop id is truncated to int and the int max HP returned by LuaHelp is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCreatureMaxHpByCombatPropId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int combatPropId = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = LuaHelp.GetCreatureMaxHpByCombatPropId(combatPropId);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// EnterClubStage takes an id; IsInClubStage below pushes a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterClubStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int _id = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterClubStage(_id);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsInClubStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsInClubStage();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EndCurLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.EndCurLevel();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsLoadingShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LuaHelp.IsLoadingShow();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// The single argument is handed over as a LuaTable reference, not converted.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartAutoStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable h = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.StartAutoStage(h);
		return 0;
	}
	
	/// <summary>
	/// Sends one string through LuaHelp.SendTcpJsonMsg; AddTcpJsonClient below takes no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendTcpJsonMsg(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SendTcpJsonMsg(str);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddTcpJsonClient(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.AddTcpJsonClient();
		return 0;
	}
	
	/// <summary>
	/// The count is truncated to int before LuaHelp.SetWBSendTimes is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWBSendTimes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int myTimes = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetWBSendTimes(myTimes);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopWorldBossAI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopWorldBossAI();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopClubBossAI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopClubBossAI();
		return 0;
	}
	
	/// <summary>
	/// Slot 1 is a GameObject and slot 2 an index truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallGuaJiSpell(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject Cre = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		int idx = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.CallGuaJiSpell(Cre, idx);
		return 0;
	}
	
	/// <summary>
	/// Same GameObject first argument as CallGuaJiSpell, but slot 2 is an animation name string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallGuaJiCrossFade(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject Cre = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string anim = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.CallGuaJiCrossFade(Cre, anim);
		return 0;
	}
	
	/// <summary>
	/// Order is a position number truncated to int, then the GameObject in slot 2, then the target
	/// Transform in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int bindPos = (int)LuaScriptMgr.GetNumber(L, 1);
		UnityEngine.GameObject node = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.Transform target = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		LuaHelp.BindGameObject(bindPos, node, target);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAnimation(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject node = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string anim = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlayAnimation(node, anim);
		return 0;
	}
	
	/// <summary>
	/// Three arguments: the player GameObject, an id truncated to int and a time narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AcquirePPEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject player = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		int _ID = (int)LuaScriptMgr.GetNumber(L, 2);
		float time = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaHelp.AcquirePPEffect(player, _ID, time);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearPPEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject player = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelp.ClearPPEffect(player);
		return 0;
	}
	
	/// <summary>
	/// Pushes the int from LuaHelp.GetExistAutoEffect; ClearExistAutoEffect below takes no
	/// arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetExistAutoEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelp.GetExistAutoEffect();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearExistAutoEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearExistAutoEffect();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnterLuaStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int stageId = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterLuaStage(stageId);
		return 0;
	}
	
	/// <summary>
	/// The loop setting is read as a number and truncated to int, not a boolean, so Lua passes 0 or
	/// 1. Slot 3 is kept as a LuaFunction reference for LuaHelp to call later.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayVedio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string path = LuaScriptMgr.GetLuaString(L, 1);
		int isLoop = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaFunction end = LuaScriptMgr.GetLuaFunction(L, 3);
		LuaHelp.PlayVedio(path, isLoop, end);
		return 0;
	}
	
	/// <summary>
	/// Four arguments: an Animator, a name string, a count truncated to int and a distance narrowed
	/// to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RepeatPlay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Animator an = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string name = LuaScriptMgr.GetLuaString(L, 2);
		int times = (int)LuaScriptMgr.GetNumber(L, 3);
		float distance = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelp.RepeatPlay(an, name, times, distance);
		return 0;
	}
	
	/// <summary>
	/// Takes no arguments and returns none; the last entry in the method table.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearBundleCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.ClearBundleCache();
		return 0;
	}
}
