/*
 * Exposes three LuaUnit methods to Lua scripts. Register builds a name-to-callback table and
 * registers it as the "LuaUnit" library, with MonoBehaviour as the base type. Each callback first
 * checks the exact argument count. It then takes the unit from slot 1 (the Lua self) and passes
 * the remaining Lua arguments to the matching LuaUnit method.
 */
using System;
using LuaInterface;

/// <summary>
/// Binds the LuaUnit members its Lua scripts call: casts, appearances and floating text.
/// </summary>
public class LuaUnitWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs =
		{
			new LuaMethod("CallSpell", CallSpell),
			new LuaMethod("CallAppear", CallAppear),
			new LuaMethod("AddFloatingText", AddFloatingText),
		};
		LuaScriptMgr.RegisterLib(L, "LuaUnit", typeof(LuaUnit), regs, new LuaField[0], typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallSpell(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		obj.CallSpell(LuaScriptMgr.GetLuaString(L, 2));
		// Returning 0 tells Lua that no values were pushed, so the call yields nothing to the
		// script.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CallAppear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		obj.CallAppear(LuaScriptMgr.GetLuaString(L, 2));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddFloatingText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		// The Lua number is cast to int, which drops any fraction, so 2.9 arrives as 2.
		obj.AddFloatingText(LuaScriptMgr.GetLuaString(L, 2), (int)LuaScriptMgr.GetNumber(L, 3));
		return 0;
	}
}
