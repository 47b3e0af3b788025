using System;
using System.Globalization;
using LitJson;

namespace FastBuf
{
    /// <summary>
    /// Names the key a field or property is read from in the server's JSON (JsonHelper.ToObject),
    /// when it differs from the member's name; converter, when set, is a RetrieveDataConverter that
    /// reads the value instead of the default reading.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RetrieveDataAttribute : Attribute
    {
        public string key;
        public Type converter;

        public RetrieveDataAttribute(string key)
        {
            this.key = key;
        }
    }

    /// <summary>
    /// Reads one JSON value into a member of the given type.
    /// </summary>
    public abstract class RetrieveDataConverter
    {
        public abstract object Convert(JsonData data, Type type);
    }

    /// <summary>
    /// Reads a value of the server's data structs: a text member also takes a number or a bool
    /// (a time stamp 1467032473 gives "1467032473"); everything else reads as usual.
    /// </summary>
    public class WarriorCardDataStructConverter : RetrieveDataConverter
    {
        public override object Convert(JsonData data, Type type)
        {
            if (type == typeof(string) && data != null)
            {
                if (data.IsInt)
                    return ((int)data).ToString(CultureInfo.InvariantCulture);
                if (data.IsLong)
                    return ((long)data).ToString(CultureInfo.InvariantCulture);
                if (data.IsDouble)
                    return ((double)data).ToString(CultureInfo.InvariantCulture);
                if (data.IsBoolean)
                    return ((bool)data) ? "true" : "false";
            }
            return JsonHelper.Read(data, type);
        }
    }
}
