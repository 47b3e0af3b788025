using System;
using LuaInterface;

/// <summary>
/// Binds the UnityEngine.Component members the Lua scripts read: the object a component is on
/// (city.lua walks the hero to a building's object).
/// </summary>
public class ComponentWrap
{
	public static void Register(IntPtr L)
	{
		LuaField[] fields =
		{
			new LuaField("gameObject", get_gameObject, null),
		};
		LuaScriptMgr.RegisterLib(L, "UnityEngine.Component", typeof(UnityEngine.Component), new LuaMethod[0], fields, typeof(UnityEngine.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_gameObject(IntPtr L)
	{
		UnityEngine.Component obj = (UnityEngine.Component)LuaScriptMgr.GetUnityObjectSelf(L, 1, "gameObject");
		LuaScriptMgr.Push(L, obj.gameObject);
		return 1;
	}
}
