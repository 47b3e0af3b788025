using System;
using LuaInterface;

/// <summary>
/// Binds the CityBuilding members the Lua scripts call: a click, as when the hero has walked up to
/// the building.
/// </summary>
public class CityBuildingWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs =
		{
			new LuaMethod("OnClick", OnClick),
		};
		LuaScriptMgr.RegisterLib(L, "CityBuilding", typeof(CityBuilding), regs, new LuaField[0], typeof(Doodad));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		obj.OnClick();
		return 0;
	}
}
