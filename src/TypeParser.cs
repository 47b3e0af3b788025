using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Parses the list cells of the config tables.
/// </summary>
public static class TypeParser
{
    /// <summary>
    /// "3;1;2" with ';' gives {3,1,2}; an empty or missing cell gives an empty array.
    /// </summary>
    public static T[] ParseArray<T>(string text, char separator)
    {
        if (string.IsNullOrEmpty(text))
            return new T[0];
        List<T> ret = new List<T>();
        foreach (string part in text.Split(separator))
        {
            if (part.Trim().Length == 0)
                continue;
            ret.Add(Parse<T>(part));
        }
        return ret.ToArray();
    }

    /// <summary>
    /// "1,100;2,0" with ';' and ',' gives {1:100, 2:0}: the first separator splits the pairs, the
    /// second the key from the value. An empty cell gives an empty map.
    /// </summary>
    public static Dictionary<K, V> ParseDictionary<K, V>(string text, params char[] separators)
    {
        Dictionary<K, V> ret = new Dictionary<K, V>();
        if (string.IsNullOrEmpty(text))
            return ret;
        foreach (string pair in text.Split(separators[0]))
        {
            if (pair.Trim().Length == 0)
                continue;
            string[] kv = pair.Split(separators[1]);
            ret[Parse<K>(kv[0])] = kv.Length > 1 ? Parse<V>(kv[1]) : default(V);
        }
        return ret;
    }

    /// <summary>
    /// "x,y,z", for example "0,1.5,-2".
    /// </summary>
    public static bool TryParseVector3(string text, out Vector3 value)
    {
        value = Vector3.zero;
        if (string.IsNullOrEmpty(text))
            return false;
        string[] parts = text.Trim(' ', '(', ')').Split(',');
        float x, y, z;
        if (parts.Length != 3
            || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
            || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
            return false;
        value = new Vector3(x, y, z);
        return true;
    }

    static T Parse<T>(string text)
    {
        return (T)Convert.ChangeType(text.Trim(), typeof(T), CultureInfo.InvariantCulture);
    }
}
