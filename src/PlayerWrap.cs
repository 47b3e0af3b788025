using System;
using LuaInterface;

/// <summary>
/// Binds the Player members the Lua scripts call: the main player, whether he has passed a stage
/// (stage.lua's IsThisStageOpen) and his record of a stage (city.lua's GetChapterScore).
/// </summary>
public class PlayerWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs =
		{
			new LuaMethod("IsStagePassed", IsStagePassed),
			new LuaMethod("GetStage", GetStage),
		};
		LuaField[] fields =
		{
			new LuaField("mainPlayer", get_mainPlayer, null),
		};
		LuaScriptMgr.RegisterLib(L, "Player", typeof(Player), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mainPlayer(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, Player.mainPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsStagePassed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Player obj = (Player)LuaScriptMgr.GetNetObject(L, 1, typeof(Player));
		int stageEntry = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaScriptMgr.Push(L, obj.IsStagePassed(stageEntry));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Player obj = (Player)LuaScriptMgr.GetNetObject(L, 1, typeof(Player));
		int stageEntry = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaScriptMgr.PushObject(L, obj.GetStage(stageEntry));
		return 1;
	}
}
