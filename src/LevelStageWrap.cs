using System;
using LuaInterface;

/// <summary>
/// Binds the LevelStage members the Lua scripts read: the campaign stage being played and its entry
/// (stage.lua's IsThisStageOpen).
/// </summary>
public class LevelStageWrap
{
	public static void Register(IntPtr L)
	{
		LuaField[] fields =
		{
			new LuaField("current", get_current, null),
			new LuaField("entry", get_entry, null),
		};
		LuaScriptMgr.RegisterLib(L, "LevelStage", typeof(LevelStage), new LuaMethod[0], fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_current(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, LevelStage.current);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_entry(IntPtr L)
	{
		LevelStage obj = (LevelStage)LuaScriptMgr.GetNetObject(L, 1, typeof(LevelStage));
		LuaScriptMgr.Push(L, obj.entry);
		return 1;
	}
}
