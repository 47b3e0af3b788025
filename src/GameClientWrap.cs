using System;
using LuaInterface;

/// <summary>
/// Binds the GameClient member the Lua scripts read: the signed-in account's player id (login.lua's
/// OnLoginBegin).
/// </summary>
public class GameClientWrap
{
	public static void Register(IntPtr L)
	{
		LuaField[] fields =
		{
			new LuaField("pid", get_pid, null),
		};
		LuaScriptMgr.RegisterLib(L, "GameClient", typeof(GameClient), new LuaMethod[0], fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_pid(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameClient.pid);
		return 1;
	}
}
