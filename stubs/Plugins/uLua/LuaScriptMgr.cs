// Stand-in for the uLua plug-in's LuaScriptMgr, LuaMethod and LuaField: the Lua manager and the
// static helpers the generated *Wrap classes use to read arguments and push results.
using System;
using System.IO;
using KeraLua;
using LuaInterface;
using LuaFunction = LuaInterface.LuaFunction;
using UnityEngine;

namespace LuaInterface
{
    public class LuaMethod
    {
        public string name;
        public LuaCSFunction func;

        public LuaMethod(string name, LuaCSFunction func)
        {
            this.name = name;
            this.func = func;
        }
    }

    public class LuaField
    {
        public string name;
        public LuaCSFunction getter;
        public LuaCSFunction setter;

        public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter)
        {
            this.name = name;
            this.getter = getter;
            this.setter = setter;
        }
    }
}

// As in uLua, the manager itself is outside the LuaInterface namespace, so the game's files name it
// without a using line.
    public class LuaScriptMgr
    {
        public LuaState lua;
        readonly string luaRoot;

        /// <summary>Opens a Lua state whose scripts (and require) come from the folder luaRoot.</summary>
        public LuaScriptMgr(string luaRoot)
        {
            this.luaRoot = luaRoot;
            lua = new LuaState();
            LuaFunction setPath = (LuaFunction)lua.DoString("return function(p) package.path = p end")[0];
            setPath.Call(Path.Combine(luaRoot, "?.lua"));
            setPath.Dispose();
        }

        /// <summary>Runs the script name (".lua" optional) under the Lua folder.</summary>
        public object[] DoFile(string name)
        {
            if (!name.EndsWith(".lua"))
                name += ".lua";
            return lua.DoFile(Path.Combine(luaRoot, name));
        }

        public object[] DoString(string chunk)
        {
            return lua.DoString(chunk);
        }

        /// <summary>The global function of that name, or null.</summary>
        public LuaFunction GetLuaFunction(string name)
        {
            return lua.GetFunction(name);
        }

        // ---- binding ----

        public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
        {
            LuaState.Get(L).RegisterLib(libName, t, regs, fields, baseType);
        }

        // ---- arguments ----

        static string TypeName(IntPtr L, int index)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            return l.TypeName(l.Type(index));
        }

        static void TypeError(IntPtr L, int index, string expected)
        {
            LuaDLL.luaL_error(L, string.Format("bad argument #{0} to '{1}' ({2} expected, got {3})",
                index, LuaState.currentFunction, expected, TypeName(L, index)));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
                LuaDLL.luaL_error(L, string.Format("no overload for method '{0}' takes '{1}' arguments", LuaState.currentFunction, n));
        }

        public static double GetNumber(IntPtr L, int index)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            if (!l.IsNumber(index))
                TypeError(L, index, "number");
            return l.ToNumber(index);
        }

        public static bool GetBoolean(IntPtr L, int index)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            if (!l.IsBoolean(index))
                TypeError(L, index, "boolean");
            return l.ToBoolean(index);
        }

        /// <summary>A string, a number or boolean as text, an object's ToString(); nil gives null.</summary>
        public static string GetLuaString(IntPtr L, int index)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            switch (l.Type(index))
            {
                case LuaType.String:
                case LuaType.Number:
                    return l.ToString(index, false);
                case LuaType.Boolean:
                    return l.ToBoolean(index).ToString();
                case LuaType.Nil:
                case LuaType.None:
                    return null;
                default:
                    object o = GetLuaObject(L, index);
                    if (o == null)
                        TypeError(L, index, "string");
                    return o.ToString();
            }
        }

        /// <summary>Like GetLuaString, but nil is an error.</summary>
        public static string GetString(IntPtr L, int index)
        {
            string s = GetLuaString(L, index);
            if (s == null)
                TypeError(L, index, "string");
            return s;
        }

        public static LuaFunction GetLuaFunction(IntPtr L, int index)
        {
            LuaTypes type = LuaDLL.lua_type(L, index);
            if (type == LuaTypes.LUA_TNIL || type == LuaTypes.LUA_TNONE)
                return null;
            if (type != LuaTypes.LUA_TFUNCTION)
                TypeError(L, index, "function");
            return (LuaFunction)GetVarObject(L, index);
        }

        public static LuaTable GetLuaTable(IntPtr L, int index)
        {
            LuaTypes type = LuaDLL.lua_type(L, index);
            if (type == LuaTypes.LUA_TNIL || type == LuaTypes.LUA_TNONE)
                return null;
            if (type != LuaTypes.LUA_TTABLE)
                TypeError(L, index, "table");
            return (LuaTable)GetVarObject(L, index);
        }

        /// <summary>The C# object of a userdata argument, else null.</summary>
        public static object GetLuaObject(IntPtr L, int index)
        {
            return LuaState.Get(L).GetObject(LuaDLL.For(L), index);
        }

        /// <summary>Any Lua value as C#: numbers are double, tables LuaTable, functions LuaFunction, nil null.</summary>
        public static object GetVarObject(IntPtr L, int index)
        {
            return LuaState.Get(L).ToVarObject(LuaDLL.For(L), index);
        }

        /// <summary>A C# object of type t (nil gives null).</summary>
        public static object GetNetObject(IntPtr L, int index, Type t)
        {
            LuaTypes type = LuaDLL.lua_type(L, index);
            if (type == LuaTypes.LUA_TNIL || type == LuaTypes.LUA_TNONE)
                return null;
            object o = GetLuaObject(L, index);
            if (o == null || !t.IsInstanceOfType(o))
                TypeError(L, index, t.Name);
            return o;
        }

        /// <summary>A Unity object of type t; nil or a destroyed object gives null.</summary>
        public static object GetUnityObject(IntPtr L, int index, Type t)
        {
            UnityEngine.Object o = (UnityEngine.Object)GetNetObject(L, index, t);
            return o == null ? null : o;
        }

        /// <summary>The object a method is called on; nil or destroyed is an error.</summary>
        public static object GetUnityObjectSelf(IntPtr L, int index, string name)
        {
            UnityEngine.Object o = GetLuaObject(L, index) as UnityEngine.Object;
            if (o == null)
                LuaDLL.luaL_error(L, string.Format("attempt to call {0} on a nil or destroyed object", name));
            return o;
        }

        /// <summary>A table (1..n) or a C# T[] as T[].</summary>
        public static T[] GetArrayObject<T>(IntPtr L, int index)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            if (l.Type(index) == LuaType.Table)
            {
                int n = (int)l.RawLen(index);
                T[] array = new T[n];
                for (int i = 0; i < n; i++)
                {
                    l.RawGetInteger(index, i + 1);
                    object o = GetVarObject(L, -1);
                    l.Pop(1);
                    array[i] = o is double && typeof(T) != typeof(object) ? (T)Convert.ChangeType(o, typeof(T)) : (T)o;
                }
                return array;
            }
            T[] value = GetLuaObject(L, index) as T[];
            if (value == null && !l.IsNil(index))
                TypeError(L, index, typeof(T).Name + "[]");
            return value;
        }

        static float Field(IntPtr L, int index, string name, float missing)
        {
            KeraLua.Lua l = LuaDLL.For(L);
            l.PushString(name);
            l.RawGet(index < 0 ? index - 1 : index);
            float value = l.IsNumber(-1) ? (float)l.ToNumber(-1) : missing;
            l.Pop(1);
            return value;
        }

        /// <summary>A table {x, y, z} or a C# Vector3.</summary>
        public static Vector3 GetVector3(IntPtr L, int index)
        {
            if (LuaDLL.lua_type(L, index) == LuaTypes.LUA_TTABLE)
                return new Vector3(Field(L, index, "x", 0), Field(L, index, "y", 0), Field(L, index, "z", 0));
            object o = GetLuaObject(L, index);
            if (!(o is Vector3))
                TypeError(L, index, "Vector3");
            return (Vector3)o;
        }

        /// <summary>A table {r, g, b, a} (a defaults to 1) or a C# Color.</summary>
        public static Color GetColor(IntPtr L, int index)
        {
            if (LuaDLL.lua_type(L, index) == LuaTypes.LUA_TTABLE)
                return new Color(Field(L, index, "r", 0), Field(L, index, "g", 0), Field(L, index, "b", 0), Field(L, index, "a", 1));
            object o = GetLuaObject(L, index);
            if (!(o is Color))
                TypeError(L, index, "Color");
            return (Color)o;
        }

        // ---- results ----

        /// <summary>Pushes any value: numbers, strings, booleans as Lua values, vectors as tables, others as userdata.</summary>
        public static void Push(IntPtr L, object o)
        {
            LuaState.Get(L).PushVarObject(LuaDLL.For(L), o);
        }

        public static void Push(IntPtr L, string s)
        {
            LuaDLL.For(L).PushString(s);
        }

        public static void Push(IntPtr L, bool b)
        {
            LuaDLL.For(L).PushBoolean(b);
        }

        public static void Push(IntPtr L, int n)
        {
            LuaDLL.For(L).PushInteger(n);
        }

        public static void Push(IntPtr L, long n)
        {
            LuaDLL.For(L).PushInteger(n);
        }

        public static void Push(IntPtr L, float n)
        {
            LuaState.PushNumber(LuaDLL.For(L), n);
        }

        public static void Push(IntPtr L, double n)
        {
            LuaState.PushNumber(LuaDLL.For(L), n);
        }

        public static void Push(IntPtr L, Type t)
        {
            PushObject(L, t);
        }

        /// <summary>A null or destroyed object is pushed as nil.</summary>
        public static void Push(IntPtr L, UnityEngine.Object o)
        {
            Push(L, (object)o);
        }

        public static void Push(IntPtr L, Vector2 v)
        {
            Push(L, (object)v);
        }

        public static void Push(IntPtr L, Vector3 v)
        {
            Push(L, (object)v);
        }

        /// <summary>Pushes the object as userdata (null as nil).</summary>
        public static void PushObject(IntPtr L, object o)
        {
            LuaState.Get(L).PushObject(LuaDLL.For(L), o);
        }

        /// <summary>Pushes the array as a table indexed from 1.</summary>
        public static void PushArray(IntPtr L, Array a)
        {
            LuaState.Get(L).PushArray(LuaDLL.For(L), a);
        }
    }
