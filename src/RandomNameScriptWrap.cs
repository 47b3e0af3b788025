using System;
using LuaInterface;

/// <summary>
/// Binds the RandomNameScript member the Lua scripts call: a random name from the second-name table
/// (login.lua's EnterGuideStage).
/// </summary>
public class RandomNameScriptWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs =
		{
			new LuaMethod("RandomMaleName", RandomMaleName),
		};
		LuaScriptMgr.RegisterLib(L, "RandomNameScript", typeof(RandomNameScript), regs, new LuaField[0], typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RandomMaleName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaScriptMgr.Push(L, RandomNameScript.RandomMaleName());
		return 1;
	}
}
