using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using FastBuf;
using LitJson;
using UnityEngine;

/// <summary>
/// JSON text over LitJson. ToObject&lt;T&gt; fills a T by its public fields and settable properties:
/// a member is read from the key its RetrieveData attribute names, else from its own name, through
/// the attribute's converter when it has one; a member of a derived class hides a base member
/// with the same key; keys with no member are skipped, in the order the text gives them. Lists,
/// arrays and dictionaries (keyed by the object's key text) are read element by element.
/// </summary>
public static class JsonHelper
{
    private class Member
    {
        public FieldInfo field;
        public PropertyInfo property;
        public Type type;
        public RetrieveDataConverter converter;
    }

    private static readonly Dictionary<Type, Dictionary<string, Member>> memberCache = new Dictionary<Type, Dictionary<string, Member>>();

    /// <summary>
    /// The importer GameLaunch gives LitJson so an int in the text fills a long.
    /// </summary>
    public static long Int32toInt64(int value)
    {
        return value;
    }

    public static string ToJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    /// <summary>
    /// The text as a JsonData tree. Bad text gives null and an error in the log, or throws when
    /// throwOnError is set.
    /// </summary>
    public static JsonData ToObject(string json, bool throwOnError = false)
    {
        try
        {
            return JsonMapper.ToObject(json);
        }
        catch (Exception e)
        {
            if (throwOnError)
                throw;
            Debug.LogError("JsonHelper: can't read json: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// The text as a T. Bad text, or a value that does not fit its member, gives default(T) and an
    /// error in the log, or throws when throwOnError is set.
    /// </summary>
    public static T ToObject<T>(string json, bool throwOnError = false)
    {
        try
        {
            return (T)Read(JsonMapper.ToObject(json), typeof(T));
        }
        catch (Exception e)
        {
            if (throwOnError)
                throw;
            Debug.LogError("JsonHelper: can't read " + typeof(T).Name + ": " + e.Message);
            return default(T);
        }
    }

    /// <summary>
    /// One JSON value as the given type; a JSON null gives null or the type's default.
    /// </summary>
    public static object Read(JsonData data, Type type)
    {
        if (type == typeof(JsonData))
            return data;
        if (data == null)
            return type.IsValueType ? Activator.CreateInstance(type) : null;

        Type underlying = Nullable.GetUnderlyingType(type);
        if (underlying != null)
            return Read(data, underlying);

        if (type == typeof(object))
            return ScalarValue(data) ?? data;

        if (type == typeof(string))
        {
            if (data.IsString)
                return (string)data;
            throw new JsonException("expected a string, not " + data.ToJson());
        }

        if (type == typeof(bool))
        {
            if (data.IsBoolean)
                return (bool)data;
            object number = ScalarValue(data);
            if (number != null && !(number is string))
                return Convert.ToDouble(number, CultureInfo.InvariantCulture) != 0;
            throw new JsonException("expected a bool, not " + data.ToJson());
        }

        if (type.IsEnum)
        {
            if (data.IsString)
                return Enum.Parse(type, (string)data, true);
            return Enum.ToObject(type, Convert.ToInt64(ScalarValue(data), CultureInfo.InvariantCulture));
        }

        if (type.IsPrimitive || type == typeof(decimal))
        {
            object value = ScalarValue(data);
            if (value == null)
                throw new JsonException("expected a number, not " + data.ToJson());
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        if (type.IsArray)
        {
            RequireArray(data, type);
            Type elementType = type.GetElementType();
            Array array = Array.CreateInstance(elementType, data.Count);
            for (int i = 0; i < data.Count; i++)
                array.SetValue(Read(data[i], elementType), i);
            return array;
        }

        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            RequireArray(data, type);
            Type elementType = type.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(type);
            for (int i = 0; i < data.Count; i++)
                list.Add(Read(data[i], elementType));
            return list;
        }

        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            RequireObject(data, type);
            Type[] args = type.GetGenericArguments();
            IDictionary dict = (IDictionary)Activator.CreateInstance(type);
            foreach (string key in data.Keys)
                dict[ReadKey(key, args[0])] = Read(data[key], args[1]);
            return dict;
        }

        RequireObject(data, type);
        object instance = Activator.CreateInstance(type, true);
        Dictionary<string, Member> members = GetMembers(type);
        foreach (string key in data.Keys)
        {
            Member member;
            if (!members.TryGetValue(key, out member))
                continue;
            object value;
            try
            {
                value = member.converter != null ? member.converter.Convert(data[key], member.type) : Read(data[key], member.type);
            }
            catch (Exception e)
            {
                throw new JsonException(type.Name + "." + key + ": " + e.Message, e);
            }
            if (member.field != null)
                member.field.SetValue(instance, value);
            else
                member.property.SetValue(instance, value, null);
        }
        return instance;
    }

    /// <summary>
    /// A scalar's value: string, int, long, double or bool; null for an object or an array.
    /// </summary>
    private static object ScalarValue(JsonData data)
    {
        if (data.IsString)
            return (string)data;
        if (data.IsInt)
            return (int)data;
        if (data.IsLong)
            return (long)data;
        if (data.IsDouble)
            return (double)data;
        if (data.IsBoolean)
            return (bool)data;
        return null;
    }

    private static object ReadKey(string key, Type type)
    {
        if (type == typeof(string))
            return key;
        if (type.IsEnum)
            return Enum.Parse(type, key, true);
        return Convert.ChangeType(key, type, CultureInfo.InvariantCulture);
    }

    private static void RequireArray(JsonData data, Type type)
    {
        if (!data.IsArray)
            throw new JsonException("expected an array for " + type.Name + ", not " + data.ToJson());
    }

    private static void RequireObject(JsonData data, Type type)
    {
        if (!data.IsObject)
            throw new JsonException("expected an object for " + type.Name + ", not " + data.ToJson());
    }

    private static Dictionary<string, Member> GetMembers(Type type)
    {
        Dictionary<string, Member> members;
        if (memberCache.TryGetValue(type, out members))
            return members;

        members = new Dictionary<string, Member>();
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(flags))
            {
                if (!field.IsInitOnly && !field.IsLiteral)
                    AddMember(members, field, new Member { field = field, type = field.FieldType });
            }
            foreach (PropertyInfo property in t.GetProperties(flags))
            {
                if (property.GetIndexParameters().Length == 0 && property.GetSetMethod() != null)
                    AddMember(members, property, new Member { property = property, type = property.PropertyType });
            }
        }
        memberCache[type] = members;
        return members;
    }

    private static void AddMember(Dictionary<string, Member> members, MemberInfo info, Member member)
    {
        RetrieveDataAttribute attr = (RetrieveDataAttribute)Attribute.GetCustomAttribute(info, typeof(RetrieveDataAttribute));
        string key = attr != null && !string.IsNullOrEmpty(attr.key) ? attr.key : info.Name;
        if (attr != null && attr.converter != null)
            member.converter = (RetrieveDataConverter)Activator.CreateInstance(attr.converter);
        if (!members.ContainsKey(key))
            members.Add(key, member);
    }
}
