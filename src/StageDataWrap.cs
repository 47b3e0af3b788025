using System;
using LuaInterface;

/// <summary>
/// Binds the StageData members the Lua scripts read: a stage's score and whether it is passed
/// (city.lua's GetChapterScore).
/// </summary>
public class StageDataWrap
{
	public static void Register(IntPtr L)
	{
		LuaField[] fields =
		{
			new LuaField("score", get_score, null),
			new LuaField("isPassed", get_isPassed, null),
		};
		LuaScriptMgr.RegisterLib(L, "StageData", typeof(StageData), new LuaMethod[0], fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_score(IntPtr L)
	{
		StageData obj = (StageData)LuaScriptMgr.GetNetObject(L, 1, typeof(StageData));
		LuaScriptMgr.Push(L, obj.score);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isPassed(IntPtr L)
	{
		StageData obj = (StageData)LuaScriptMgr.GetNetObject(L, 1, typeof(StageData));
		LuaScriptMgr.Push(L, obj.isPassed);
		return 1;
	}
}
