using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The component on a data-set prefab. It holds the config tables' rows and fills the tables when
/// the prefab is instantiated; each table is loaded once per run.
/// </summary>
public class GameDataSet : MonoBehaviour
{
    /// <summary>
    /// Marks a row class that the data sets hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigStructAttr : Attribute
    {
    }

    /// <summary>
    /// One table: the row class, its column names and its rows, each a tab-separated line of cells.
    /// </summary>
    [Serializable]
    public class DataTable
    {
        public string type;
        public string[] columns;
        public string[] rows;
    }

    public DataTable[] tables;

    private static HashSet<Type> loadedTables = new HashSet<Type>();

    void Awake()
    {
        if (tables == null)
            return;
        foreach (DataTable table in tables)
            LoadTable(table);
    }

    static void LoadTable(DataTable table)
    {
        Type rowType = Type.GetType(table.type);
        if (rowType == null || rowType.GetCustomAttributes(typeof(ConfigStructAttr), false).Length == 0)
        {
            Debug.LogError("GameDataSet: unknown row type " + table.type);
            return;
        }
        if (!loadedTables.Add(rowType))
            return;

        Type keyType = rowType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ITemplate<>)).GetGenericArguments()[0];
        Type dictType = typeof(TemplateDict<,>).MakeGenericType(keyType, rowType);
        Type tableType = rowType.Assembly.GetTypes().FirstOrDefault(t => t.BaseType == dictType) ?? dictType;

        IList rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(rowType));
        foreach (string line in table.rows ?? new string[0])
            rows.Add(ReadRow(rowType, table.columns, line.Split('\t')));

        object dict = Activator.CreateInstance(tableType, true);
        dictType.GetMethod("Load").Invoke(dict, new object[] { rows });
    }

    /// <summary>
    /// Fills the serialized fields from the cells by column name; a string with no cell is "".
    /// </summary>
    static object ReadRow(Type rowType, string[] columns, string[] cells)
    {
        object row = Activator.CreateInstance(rowType, true);
        foreach (FieldInfo field in rowType.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.IsNotSerialized)
                continue;
            int index = Array.IndexOf(columns, field.Name);
            string cell = index >= 0 && index < cells.Length ? cells[index] : null;
            if (cell == null)
            {
                if (field.FieldType == typeof(string) && field.GetValue(row) == null)
                    field.SetValue(row, string.Empty);
                continue;
            }
            field.SetValue(row, ParseCell(cell, field.FieldType));
        }
        return row;
    }

    static object ParseCell(string cell, Type type)
    {
        if (type == typeof(string))
            return cell;
        if (type == typeof(bool))
            return cell == "1" || cell.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (type.IsEnum)
            return Enum.Parse(type, cell);
        if (cell.Length == 0)
            return Activator.CreateInstance(type);
        return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
    }
}
