using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// A list of bundles with their versions: the one shipped in the package, the one on this device
/// and the resource server's. Saved as JSON: {"Version": "...", "assets": [{"tid", "AssetName",
/// "AssetVersion", "DefaultAsset"}]}.
/// </summary>
public class AssetbundleCatalog : MonoBehaviour
{
    public const string FileName = "catalog.json";

    /// <summary>
    /// tid is 0 for a bundle that ships in the package.
    /// </summary>
    public class GameAssetNode
    {
        public int tid;
        public string AssetName = string.Empty;
        public string AssetVersion = string.Empty;
        public string DefaultAsset = string.Empty;
    }

    public class CatalogData
    {
        public string Version = string.Empty;
        public List<GameAssetNode> assets = new List<GameAssetNode>();
    }

    private CatalogData data = new CatalogData();
    private Dictionary<string, GameAssetNode> nodes = new Dictionary<string, GameAssetNode>();

    public string Version
    {
        get { return data.Version; }
    }

    public List<GameAssetNode> Nodes
    {
        get { return data.assets; }
    }

    public bool LoadFile(string path)
    {
        if (!File.Exists(path))
        {
            LoadData(new CatalogData());
            return false;
        }
        return LoadText(File.ReadAllText(path));
    }

    public bool LoadText(string text)
    {
        CatalogData loaded = JsonHelper.ToObject<CatalogData>(text);
        LoadData(loaded ?? new CatalogData());
        return loaded != null;
    }

    void LoadData(CatalogData catalog)
    {
        data = catalog;
        nodes.Clear();
        foreach (GameAssetNode node in data.assets)
            nodes[node.AssetName] = node;
    }

    public void SaveFile(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonMapper.ToJson(data));
    }

    /// <summary>
    /// The node of a bundle, by its full name ("ui/loginpanel.unity3d"); logs when asked to and
    /// the bundle is not listed.
    /// </summary>
    public GameAssetNode GetNode(string fullAssetName, bool logMissing)
    {
        GameAssetNode node = null;
        if (fullAssetName != null && !nodes.TryGetValue(fullAssetName.ToLower(), out node) && logMissing)
            Debug.LogWarning("Catalog has no bundle " + fullAssetName);
        return node;
    }

    /// <summary>
    /// Puts a bundle's node in, replacing an older one.
    /// </summary>
    public void SetNode(GameAssetNode node)
    {
        GameAssetNode old;
        if (nodes.TryGetValue(node.AssetName, out old))
            data.assets.Remove(old);
        data.assets.Add(node);
        nodes[node.AssetName] = node;
    }

    public void SetVersion(string version)
    {
        data.Version = version;
    }

    /// <summary>
    /// The name of the asset a bundle holds; without one listed, the bundle's own name.
    /// </summary>
    public string GetDefaultAssetName(string fullAssetName)
    {
        GameAssetNode node = GetNode(fullAssetName, false);
        if (node != null && !string.IsNullOrEmpty(node.DefaultAsset))
            return node.DefaultAsset;
        return Path.GetFileNameWithoutExtension(fullAssetName);
    }

    public string GetDefaultAssetNameByID(int id)
    {
        foreach (GameAssetNode node in data.assets)
        {
            if (node.tid == id)
                return GetDefaultAssetName(node.AssetName);
        }
        return string.Empty;
    }
}
