using System;
using System.Collections.Generic;

/// <summary>
/// A config table row: Init fills the derived fields after the columns are read, GetKey gives the
/// key the row is stored under.
/// </summary>
public interface ITemplate<K>
{
    void Init();
    K GetKey();
}

/// <summary>
/// A config table. Rows are kept per closed generic type and stored by the loader (GameDataSet);
/// the table subclass gets OnRowFinished for each row and OnFinished after the last one.
/// </summary>
public class TemplateDict<K, T> where T : ITemplate<K>
{
    private static Dictionary<K, T> templates = new Dictionary<K, T>();
    private static List<T> rows = new List<T>();
    private static T[] allRows;

    public static T GetTemplate(K key)
    {
        T ret;
        if (key == null || !templates.TryGetValue(key, out ret))
            return default(T);
        return ret;
    }

    public static bool HasTemplate(K key)
    {
        return key != null && templates.ContainsKey(key);
    }

    /// <summary>
    /// Every row in load order; a repeated key keeps each of its rows here while GetTemplate gives
    /// the last one.
    /// </summary>
    public static T[] GetAll()
    {
        if (allRows == null)
            allRows = rows.ToArray();
        return allRows;
    }

    /// <summary>
    /// Stores the rows in order: Init, store under the key, OnRowFinished; then OnFinished.
    /// </summary>
    public void Load(IEnumerable<T> source)
    {
        foreach (T row in source)
        {
            row.Init();
            templates[row.GetKey()] = row;
            rows.Add(row);
            allRows = null;
            OnRowFinished(row);
        }
        OnFinished();
    }

    protected virtual void OnRowFinished(T template)
    {
    }

    protected virtual void OnFinished()
    {
    }
}
