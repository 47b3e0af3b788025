/*
 * Exposes the static PlayerUtility API to Lua as a library named PlayerUtility. Register builds a
 * table of names and callbacks, and LuaScriptMgr.RegisterLib installs it. Each callback reads its
 * arguments from the Lua stack, calls the matching PlayerUtility method and returns how many
 * values it pushed. A callback parameter can be a Lua function, which gets wrapped in an
 * Action<Player> that calls back into the same Lua state. It can also be a .NET delegate object
 * that LuaScriptMgr already holds.
 */
using System;
using LuaInterface;
using UnityEngine;
public class PlayerUtilityWrap
{
	public PlayerUtilityWrap()
	{
	}

	/// <summary>
	/// Cached once and pushed as-is by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(PlayerUtility);

	public static void Register(nint L)
	{
		// Each name becomes a key in the Lua table; New and GetClassType map to the helpers below,
		// every other name to the same-named static method.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("LogoutMainPlayer", new LuaInterface.LuaCSFunction(LogoutMainPlayer)),
			new LuaMethod("SetGuidePlayer", new LuaInterface.LuaCSFunction(SetGuidePlayer)),
			new LuaMethod("CreatePlayer", new LuaInterface.LuaCSFunction(CreatePlayer)),
			new LuaMethod("CreateMainPlayer", new LuaInterface.LuaCSFunction(CreateMainPlayer)),
			new LuaMethod("RequestMainPlayer", new LuaInterface.LuaCSFunction(RequestMainPlayer)),
			new LuaMethod("RequestPlayer", new LuaInterface.LuaCSFunction(RequestPlayer)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreatePlayerUtility)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType))
		};
		// Empty because nothing on PlayerUtility is exposed to Lua as a field or property.
		LuaField[] fields = new LuaField[]
		{
		};
		LuaScriptMgr.RegisterLib(L, "PlayerUtility", typeof(PlayerUtility), regs, fields, typeof(object));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreatePlayerUtility(nint L)
	{
		int count = LuaInterface.LuaDLL.lua_gettop(L);
		// Only a call with no arguments builds an instance; PlayerUtility.New(x) raises a Lua
		// error instead.
		if (count == 0)
		{
			PlayerUtility obj = new PlayerUtility();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		LuaInterface.LuaDLL.luaL_error(L, "invalid arguments to method: PlayerUtility.New");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(nint L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LogoutMainPlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PlayerUtility.LogoutMainPlayer();
		// Returns 0 because nothing is pushed back to Lua.
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetGuidePlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Player arg0 = (Player)LuaScriptMgr.GetNetObject(L, 1, typeof(Player));
		PlayerUtility.SetGuidePlayer(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreatePlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		PlayerUtility.CreatePlayer(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateMainPlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Lua numbers arrive as doubles and the int cast truncates, so 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		System.Action<Player> arg2 = null;
		LuaTypes funcType3 = LuaInterface.LuaDLL.lua_type(L, 3);

		// Anything other than a Lua function, such as a delegate passed in from C#, is fetched as
		// an existing Action<Player>.
		if (funcType3 != LuaTypes.LUA_TFUNCTION)
		{
			 arg2 = (System.Action<Player>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<Player>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			// The wrapper captures this call's L and func. When PlayerUtility invokes it later,
			// BeginPCall records the stack top and the Player is pushed as the single argument,
			// matching the 1 passed to PCall. EndPCall then restores the stack.
			arg2 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.PushObject(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}
		PlayerUtility.CreateMainPlayer(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RequestMainPlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Action<Player> arg0 = null;
		LuaTypes funcType1 = LuaInterface.LuaDLL.lua_type(L, 1);

		if (funcType1 != LuaTypes.LUA_TFUNCTION)
		{
			 arg0 = (System.Action<Player>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Action<Player>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 1);
			arg0 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.PushObject(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}
		PlayerUtility.RequestMainPlayer(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RequestPlayer(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Truncated the same way as in CreateMainPlayer, so 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		System.Action<Player> arg1 = null;
		LuaTypes funcType2 = LuaInterface.LuaDLL.lua_type(L, 2);

		// Same function-or-delegate handling as CreateMainPlayer, with the callback in slot 2.
		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 arg1 = (System.Action<Player>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<Player>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
			arg1 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.PushObject(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}
		PlayerUtility.RequestPlayer(arg0, arg1);
		return 0;
	}
}
