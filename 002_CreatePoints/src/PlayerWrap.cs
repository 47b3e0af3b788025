using System;
using LuaInterface;

/// <summary>
/// Binds the Player members the Lua scripts call: the main player, and whether he has passed a
/// stage (stage.lua's IsThisStageOpen).
/// </summary>
public class PlayerWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs =
		{
			new LuaMethod("IsStagePassed", IsStagePassed),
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
}
