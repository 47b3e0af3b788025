using System.Collections;
using System.IO;
using System.Xml;

/// <summary>
/// Reads a small xml file into a list of nodes: each a Hashtable of its attributes, its name under
/// NODE_NAME and its child nodes under NODES.
/// </summary>
public static class XMLHandler
{
    public const string NODE_NAME = "__node_name";
    public const string NODES = "__nodes";

    /// <summary>
    /// The path may leave out ".xml"; a missing file gives an empty list.
    /// </summary>
    public static ArrayList LoadDIYXmL(string path)
    {
        ArrayList list = new ArrayList();
        string file = File.Exists(path) ? path : path + ".xml";
        if (!File.Exists(file))
            return list;
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        foreach (XmlNode node in doc.ChildNodes)
        {
            if (node is XmlElement)
                list.Add(Read(node));
        }
        return list;
    }

    static Hashtable Read(XmlNode node)
    {
        Hashtable table = new Hashtable();
        table[NODE_NAME] = node.Name;
        foreach (XmlAttribute attribute in node.Attributes)
            table[attribute.Name] = attribute.Value;
        ArrayList children = new ArrayList();
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child is XmlElement)
                children.Add(Read(child));
        }
        if (children.Count > 0)
            table[NODES] = children;
        return table;
    }
}
