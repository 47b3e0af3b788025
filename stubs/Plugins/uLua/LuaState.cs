// Stand-in for the uLua plug-in's LuaState and ObjectTranslator, over KeraLua's Lua 5.4: the state,
// C# objects as userdata, and C# functions behind a Lua trampoline that raises their errors in Lua.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        /// <summary>
        /// Helpers written in Lua. A C# function is pushed as wrap(f): on an exception it returns
        /// (marker, message) and the wrapper raises the error, so no longjmp crosses C# frames.
        /// Class metatables find methods and {getter, setter} fields up the base-class chain.
        /// </summary>
        const string Bootstrap = @"
local error, select, type, rawget, rawset, rawequal, getmetatable, tostring = error, select, type, rawget, rawset, rawequal, getmetatable, tostring
local H = { marker = {}, traceback = debug.traceback, cache = setmetatable({}, { __mode = 'v' }) }
local marker = H.marker
local function check(...)
    if rawequal((...), marker) then error((select(2, ...)), 2) end
    return ...
end
function H.wrap(f)
    return function(...) return check(f(...)) end
end
local function member(self, key)
    local mt = getmetatable(self)
    while mt do
        local v = rawget(mt, key)
        if v ~= nil then return v end
        mt = getmetatable(mt)
    end
end
function H.index(self, key)
    local v = member(self, key)
    if type(v) == 'table' then
        if v[1] == nil then error('field ' .. tostring(key) .. ' cannot be read', 2) end
        return v[1](self, key)
    end
    return v
end
function H.newindex(self, key, value)
    local v = member(self, key)
    if type(v) == 'table' and v[2] ~= nil then
        v[2](self, key, value)
    elseif v == nil and type(self) == 'table' then
        rawset(self, key, value)
    else
        error('field ' .. tostring(key) .. ' cannot be written', 2)
    end
end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
function H.print(log)
    return function(...)
        local n, parts = select('#', ...), {}
        for i = 1, n do parts[i] = tostring((select(i, ...))) end
        log(table.concat(parts, '\t'))
    end
end
return H";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        internal static LuaState main;
        /// <summary>Name of the C# function running now, for error messages.</summary>
        internal static string currentFunction;

        internal readonly KeraLua.Lua lua;
        public readonly IntPtr L;

        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Type, string> metaNames = new Dictionary<Type, string>();
        readonly List<KeraLua.LuaFunction> keepAlive = new List<KeraLua.LuaFunction>();
        readonly ConcurrentQueue<int> finalized = new ConcurrentQueue<int>();
        readonly KeraLua.LuaFunction collect;
        int nextId;
        bool closed;
        internal int markerRef, wrapRef, indexRef, newindexRef, getRef, setRef, tracebackRef, cacheRef;

        public LuaState()
        {
            lua = new KeraLua.Lua(true);
            lua.Encoding = Encoding.UTF8;
            L = lua.Handle;
            states[L] = this;
            main = this;
            collect = CollectObject;
            keepAlive.Add(collect);

            if (lua.LoadString(Bootstrap, "=uLua") != LuaStatus.OK || lua.PCall(0, 1, 0) != LuaStatus.OK)
                throw new LuaScriptException(lua.ToString(-1, false));
            markerRef = FieldRef("marker");
            wrapRef = FieldRef("wrap");
            indexRef = FieldRef("index");
            newindexRef = FieldRef("newindex");
            getRef = FieldRef("get");
            setRef = FieldRef("set");
            tracebackRef = FieldRef("traceback");
            cacheRef = FieldRef("cache");

            // print goes to the log.
            lua.GetField(-1, "print");
            PushCSFunction(Print, "print");
            lua.Call(1, 1);
            lua.SetGlobal("print");
            lua.Pop(1);
            PushMeta(typeof(object));
            lua.Pop(1);
        }

        int FieldRef(string name)
        {
            lua.GetField(-1, name);
            return lua.Ref(LuaRegistry.Index);
        }

        internal static LuaState Get(IntPtr L)
        {
            LuaState state;
            if (main != null && main.L == L)
                return main;
            if (states.TryGetValue(L, out state))
                return state;
            KeraLua.Lua thread = KeraLua.Lua.FromIntPtr(L);
            if (thread != null && states.TryGetValue(thread.MainThread.Handle, out state))
                return state;
            throw new LuaException("unknown Lua state");
        }

        KeraLua.Lua Of(IntPtr ptr)
        {
            return ptr == L ? lua : LuaDLL.For(ptr);
        }

        public void Dispose()
        {
            if (closed)
                return;
            closed = true;
            lua.Close();
            states.Remove(L);
            if (main == this)
                main = null;
        }

        // ---- running code ----

        /// <summary>Runs a chunk; a load or run error is thrown as LuaScriptException.</summary>
        public object[] DoBuffer(byte[] buffer, string chunkName)
        {
            if (buffer.Length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
                buffer = buffer.AsSpan(3).ToArray();
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            if (lua.LoadBuffer(buffer, chunkName) != LuaStatus.OK)
            {
                string error = lua.ToString(-1, false);
                lua.SetTop(top);
                throw new LuaScriptException(error);
            }
            string message;
            if (!PCall(top + 1, 0, out message))
            {
                lua.SetTop(top);
                throw new LuaScriptException(message);
            }
            object[] results = PopValues(top + 1);
            lua.SetTop(top);
            return results;
        }

        public object[] DoString(string chunk)
        {
            return DoBuffer(Encoding.UTF8.GetBytes(chunk), chunk);
        }

        public object[] DoFile(string path)
        {
            return DoBuffer(File.ReadAllBytes(path), "@" + Path.GetFileName(path));
        }

        /// <summary>The global function of that name (dots walk tables), or null.</summary>
        public LuaFunction GetFunction(string name)
        {
            int top = lua.GetTop();
            lua.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (lua.Type(-1) != LuaType.Table)
                    break;
                lua.PushString(part);
                lua.RawGet(-2);
                lua.Remove(-2);
            }
            LuaFunction func = lua.Type(-1) == LuaType.Function ? new LuaFunction(this, NewRef(lua, -1)) : null;
            lua.SetTop(top);
            return func;
        }

        /// <summary>Calls the function standing below nargs arguments; the message handler is at handlerIndex.</summary>
        internal bool PCall(int handlerIndex, int nargs, out string error)
        {
            if (lua.PCall(nargs, -1, handlerIndex) == LuaStatus.OK)
            {
                error = null;
                return true;
            }
            error = lua.ToString(-1, false) ?? "(error object is not a string)";
            lua.SetTop(handlerIndex);
            return false;
        }

        internal object[] PopValues(int handlerIndex)
        {
            int top = lua.GetTop();
            object[] results = new object[top - handlerIndex];
            for (int i = handlerIndex + 1; i <= top; i++)
                results[i - handlerIndex - 1] = ToVarObject(lua, i);
            lua.SetTop(handlerIndex);
            return results;
        }

        /// <summary>Calls the registry function funcRef (or the referenced function when funcRef is 0) in protected mode.</summary>
        internal object[] Call(int funcRef, object[] args)
        {
            int top = lua.GetTop();
            int count = args == null ? 0 : args.Length;
            lua.CheckStack(count + 2);
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            lua.RawGetInteger(LuaRegistry.Index, funcRef);
            for (int i = 0; i < count; i++)
                PushVarObject(lua, args[i]);
            string error;
            if (!PCall(top + 1, count, out error))
            {
                lua.SetTop(top);
                throw new LuaScriptException(error);
            }
            object[] results = PopValues(top + 1);
            lua.SetTop(top);
            return results;
        }

        // ---- references ----

        internal int NewRef(KeraLua.Lua l, int index)
        {
            int old;
            while (finalized.TryDequeue(out old))
                l.Unref(LuaRegistry.Index, old);
            l.PushCopy(index);
            return l.Ref(LuaRegistry.Index);
        }

        internal void Unref(int reference, bool fromFinalizer)
        {
            if (closed)
                return;
            if (fromFinalizer)
                finalized.Enqueue(reference);
            else
                lua.Unref(LuaRegistry.Index, reference);
        }

        // ---- C# functions ----

        internal void PushCSFunction(LuaCSFunction fn, string name)
        {
            KeraLua.LuaFunction native = ptr => Invoke(fn, name, ptr);
            keepAlive.Add(native);
            lua.RawGetInteger(LuaRegistry.Index, wrapRef);
            lua.PushCFunction(native);
            lua.Call(1, 1);
        }

        int Invoke(LuaCSFunction fn, string name, IntPtr ptr)
        {
            string outer = currentFunction;
            currentFunction = name;
            try
            {
                return fn(ptr);
            }
            catch (Exception e)
            {
                KeraLua.Lua l = Of(ptr);
                l.SetTop(0);
                l.RawGetInteger(LuaRegistry.Index, markerRef);
                l.PushString(e is LuaException ? e.Message : e.ToString());
                return 2;
            }
            finally
            {
                currentFunction = outer;
            }
        }

        int Print(IntPtr ptr)
        {
            Debug.Log(Of(ptr).ToString(1, false));
            return 0;
        }

        int ObjectToString(IntPtr ptr)
        {
            object o = GetObject(Of(ptr), 1);
            Of(ptr).PushString(o == null ? "null" : o.ToString());
            return 1;
        }

        int CollectObject(IntPtr ptr)
        {
            KeraLua.Lua l = Of(ptr);
            if (l.Type(1) == LuaType.UserData)
            {
                int id = Marshal.ReadInt32(l.ToUserData(1));
                object o;
                int current;
                if (objects.Remove(id, out o) && ids.TryGetValue(o, out current) && current == id)
                    ids.Remove(o);
            }
            return 0;
        }

        // ---- classes ----

        /// <summary>
        /// Pushes the class metatable of the type, creating it when missing; a new one chains to its
        /// base class's, as when every class between has its generated binding.
        /// </summary>
        internal void PushMeta(Type type)
        {
            if (!lua.NewMetaTable(type.FullName))
                return;
            if (type.BaseType != null)
            {
                PushMeta(type.BaseType);
                lua.SetMetaTable(-2);
            }
            lua.PushString("__cs");
            lua.PushBoolean(true);
            lua.RawSet(-3);
            RawSetRef("__index", indexRef);
            RawSetRef("__newindex", newindexRef);
            lua.PushString("__gc");
            lua.PushCFunction(collect);
            lua.RawSet(-3);
            lua.PushString("__tostring");
            PushCSFunction(ObjectToString, "tostring");
            lua.RawSet(-3);
        }

        void RawSetRef(string key, int reference)
        {
            lua.PushString(key);
            lua.RawGetInteger(LuaRegistry.Index, reference);
            lua.RawSet(-3);
        }

        internal void RegisterLib(string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
        {
            int top = lua.GetTop();
            lua.PushGlobalTable();
            foreach (string part in libName.Split('.'))
            {
                lua.PushString(part);
                lua.RawGet(-2);
                if (lua.Type(-1) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushString(part);
                    lua.PushCopy(-2);
                    lua.RawSet(-4);
                }
                lua.Remove(-2);
            }

            PushMeta(t);
            if (baseType != null)
            {
                PushMeta(baseType);
                lua.SetMetaTable(-2);
            }
            foreach (LuaMethod m in regs)
            {
                lua.PushString(m.name);
                PushCSFunction(m.func, libName + "." + m.name);
                lua.RawSet(-3);
            }
            foreach (LuaField f in fields)
            {
                lua.PushString(f.name);
                lua.CreateTable(2, 0);
                if (f.getter != null)
                {
                    PushCSFunction(f.getter, libName + "." + f.name);
                    lua.RawSetInteger(-2, 1);
                }
                if (f.setter != null)
                {
                    PushCSFunction(f.setter, libName + "." + f.name);
                    lua.RawSetInteger(-2, 2);
                }
                lua.RawSet(-3);
            }
            lua.SetMetaTable(-2);
            lua.SetTop(top);
            metaNames.Clear();
        }

        /// <summary>The metatable of the nearest registered class of the type, else System.Object's.</summary>
        void PushMetaFor(KeraLua.Lua l, Type type)
        {
            string name;
            if (!metaNames.TryGetValue(type, out name))
            {
                name = typeof(object).FullName;
                for (Type t = type; t != null; t = t.BaseType)
                {
                    if (t.FullName == null)
                        continue;
                    bool found = l.GetMetaTable(t.FullName) == LuaType.Table;
                    l.Pop(1);
                    if (found)
                    {
                        name = t.FullName;
                        break;
                    }
                }
                metaNames[type] = name;
            }
            l.GetMetaTable(name);
        }

        // ---- values ----

        /// <summary>Pushes a C# object as userdata; the same object gives the same userdata while Lua holds it.</summary>
        internal void PushObject(KeraLua.Lua l, object o)
        {
            if (o == null)
            {
                l.PushNil();
                return;
            }
            int id;
            if (ids.TryGetValue(o, out id))
            {
                l.RawGetInteger(LuaRegistry.Index, cacheRef);
                if (l.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(2);
            }
            id = ++nextId;
            objects[id] = o;
            ids[o] = id;
            Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
            PushMetaFor(l, o.GetType());
            l.SetMetaTable(-2);
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            l.PushCopy(-2);
            l.RawSetInteger(-2, id);
            l.Pop(1);
        }

        /// <summary>The C# object of a userdata made by PushObject, else null.</summary>
        internal object GetObject(KeraLua.Lua l, int index)
        {
            if (l.Type(index) != LuaType.UserData || !l.GetMetaTable(index))
                return null;
            l.PushString("__cs");
            l.RawGet(-2);
            bool ours = l.ToBoolean(-1);
            l.Pop(2);
            object o = null;
            if (ours)
                objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(index)), out o);
            return o;
        }

        internal static void PushNumber(KeraLua.Lua l, double d)
        {
            // Whole numbers go as Lua integers, so scripts written for Lua 5.1 print 3, not 3.0.
            if (Math.Floor(d) == d && Math.Abs(d) < 9.0e15)
                l.PushInteger((long)d);
            else
                l.PushNumber(d);
        }

        internal void PushVarObject(KeraLua.Lua l, object o)
        {
            switch (o)
            {
                case null:
                    l.PushNil();
                    break;
                case string s:
                    l.PushString(s);
                    break;
                case bool b:
                    l.PushBoolean(b);
                    break;
                case Enum e:
                    l.PushInteger(Convert.ToInt64(e));
                    break;
                case float or double or decimal:
                    PushNumber(l, Convert.ToDouble(o));
                    break;
                case sbyte or byte or short or ushort or int or uint or long or ulong:
                    // Integral values become Lua 5.4 integers, which wrap on overflow and print
                    // without a decimal point; Lua 5.1, which uLua runs on, has only double
                    // numbers.
                    l.PushInteger(Convert.ToInt64(o));
                    break;
                case LuaBase lb:
                    lb.Push(l);
                    break;
                case UnityEngine.Object uo when uo == null:
                    l.PushNil();
                    break;
                case Vector2 v2:
                    PushFields(l, "x", v2.x, "y", v2.y);
                    break;
                case Vector3 v3:
                    PushFields(l, "x", v3.x, "y", v3.y, "z", v3.z);
                    break;
                case Color c:
                    PushFields(l, "r", c.r, "g", c.g, "b", c.b, "a", c.a);
                    break;
                case LuaCSFunction f:
                    PushCSFunction(f, "function");
                    break;
                case Array a:
                    PushArray(l, a);
                    break;
                default:
                    PushObject(l, o);
                    break;
            }
        }

        static void PushFields(KeraLua.Lua l, params object[] pairs)
        {
            l.CreateTable(0, pairs.Length / 2);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                l.PushString((string)pairs[i]);
                l.PushNumber((float)pairs[i + 1]);
                l.RawSet(-3);
            }
        }

        /// <summary>An array goes to Lua as a table indexed from 1.</summary>
        internal void PushArray(KeraLua.Lua l, Array a)
        {
            if (a == null)
            {
                l.PushNil();
                return;
            }
            l.CreateTable(a.Length, 0);
            for (int i = 0; i < a.Length; i++)
            {
                PushVarObject(l, a.GetValue(i));
                l.RawSetInteger(-2, i + 1);
            }
        }

        /// <summary>Any Lua value as C#: numbers are double, tables LuaTable, functions LuaFunction.</summary>
        internal object ToVarObject(KeraLua.Lua l, int index)
        {
            switch (l.Type(index))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(index);
                case LuaType.Number:
                    return l.ToNumber(index);
                case LuaType.String:
                    return l.ToString(index, false);
                case LuaType.Table:
                    return new LuaTable(this, NewRef(l, index));
                case LuaType.Function:
                    return new LuaFunction(this, NewRef(l, index));
                case LuaType.UserData:
                    return GetObject(l, index);
                default:
                    return null;
            }
        }
    }
}
