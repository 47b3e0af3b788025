// Stand-in for NGUI's ByteReader: reads a text asset line by line, here as "key = value" pairs.
using System.Collections.Generic;
using UnityEngine;

public class ByteReader
{
    readonly string[] lines;
    int next;

    public ByteReader(TextAsset asset)
    {
        lines = (asset != null ? asset.text : "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
    }

    public bool canRead { get { return next < lines.Length; } }

    /// <summary>The next line that is not empty, or null at the end.</summary>
    public string ReadLine()
    {
        while (next < lines.Length)
        {
            string line = lines[next++];
            if (line.Trim().Length > 0)
                return line;
        }
        return null;
    }

    /// <summary>Each "key = value" line, both sides trimmed and "\n" in a value made a line break; "//" lines are comments.</summary>
    public Dictionary<string, string> ReadDictionary()
    {
        var dict = new Dictionary<string, string>();
        char[] separator = { '=' };
        while (canRead)
        {
            string line = ReadLine();
            if (line == null)
                break;
            if (line.StartsWith("//"))
                continue;
            string[] split = line.Split(separator, 2, System.StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 2)
                dict[split[0].Trim()] = split[1].Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}
