/*
 * Binds the PropertyEffectQueue component to Lua. Register installs two instance methods, an __eq
 * metamethod and three read/write fields, with MonoBehaviour given as the base type. Field access
 * follows Lua's index and newindex convention: getters read the target from stack slot 1, and
 * setters take the new value from slot 3. Methods check their argument count and resolve the
 * target with GetUnityObjectSelf. Lua cannot create instances because New only raises an error, so
 * objects must be pushed in from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PropertyEffectQueueWrap
{
	public PropertyEffectQueueWrap()
	{
	}

	private static System.Type classType = typeof(PropertyEffectQueue);

	public static void Register(nint L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Reset", new LuaInterface.LuaCSFunction(Reset)),
			new LuaMethod("AddPowerChange", new LuaInterface.LuaCSFunction(AddPowerChange)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreatePropertyEffectQueue)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq))
		};
		// Each entry pairs a getter and a setter, which Lua field reads and assignments dispatch
		// to by name.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("commonBronTransform", new LuaInterface.LuaCSFunction(get_commonBronTransform), new LuaInterface.LuaCSFunction(set_commonBronTransform)),
			new LuaField("powerObject", new LuaInterface.LuaCSFunction(get_powerObject), new LuaInterface.LuaCSFunction(set_powerObject)),
			new LuaField("bornPositions", new LuaInterface.LuaCSFunction(get_bornPositions), new LuaInterface.LuaCSFunction(set_bornPositions))
		};
		LuaScriptMgr.RegisterLib(L, "PropertyEffectQueue", typeof(PropertyEffectQueue), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreatePropertyEffectQueue(nint L)
	{
		// Any PropertyEffectQueue.New call ends here with a Lua error.
		LuaInterface.LuaDLL.luaL_error(L, "PropertyEffectQueue class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(nint L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_commonBronTransform(nint L)
	{
		// Slot 1 holds the object being indexed; a non-null value of another type makes the cast
		// throw InvalidCastException before the null check is reached.
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		// A null target gets a message chosen by its Lua type. A table means the name was looked
		// up on a plain Lua table; anything else is reported as indexing nil. luaL_error raises
		// the Lua error, so control does not reach the member access below.
		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name commonBronTransform");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index commonBronTransform on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.commonBronTransform);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_powerObject(nint L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		// Same null handling as get_commonBronTransform.
		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name powerObject");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index powerObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.powerObject);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_bornPositions(nint L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name bornPositions");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index bornPositions on a nil value");
			}
		}

		// Pushed through PushArray, the counterpart of the GetArrayObject call in
		// set_bornPositions.
		LuaScriptMgr.PushArray(L, obj.bornPositions);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_commonBronTransform(nint L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name commonBronTransform");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index commonBronTransform on a nil value");
			}
		}

		// The value comes from slot 3 because a field assignment passes object, key and value in
		// that order; the key in slot 2 is not read.
		obj.commonBronTransform = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_powerObject(nint L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name powerObject");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index powerObject on a nil value");
			}
		}

		obj.powerObject = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_bornPositions(nint L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);
		PropertyEffectQueue obj = (PropertyEffectQueue)arg0;

		if (obj == null)
		{
			LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name bornPositions");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index bornPositions on a nil value");
			}
		}

		// GetArrayObject<Transform> converts the slot-3 value into a Transform array, and the
		// assignment replaces the whole field.
		obj.bornPositions = LuaScriptMgr.GetArrayObject<UnityEngine.Transform>(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Reset(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Methods are called with colon syntax, so slot 1 is the component itself and slot 2 the
		// first real argument; CheckArgsCount(2) counts both.
		PropertyEffectQueue obj = (PropertyEffectQueue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PropertyEffectQueue");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Reset(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AddPowerChange(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PropertyEffectQueue obj = (PropertyEffectQueue)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PropertyEffectQueue");
		// The Lua double is narrowed to float, so it can lose precision.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.AddPowerChange(arg0);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(nint L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both sides are cast with as, so any operand that is not a UnityEngine.Object becomes
		// null before comparing.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == treats a destroyed object as null, so two destroyed components
		// compare equal.
		bool o = obj1 == obj2;
		// This boolean is the single result of the __eq metamethod.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
