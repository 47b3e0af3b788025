/*
 * Scene rows keyed by entry, holding scene and logic asset paths, text, a loading picture name and
 * minimap data; the data class relies entirely on the TemplateDict base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class SceneTemplate : ITemplate<int>
{
    public int entry;
    //地图资源名称
    [AssetManager.SceneAssetPathAttr]
    public string assetName;
    //地图名称
    public string title;
    //地图描述
    public string description;
    //地图对应的读图页名字
    public string loadingpicname;
    //地图地形
    [AssetManager.AssetPathAttr]
    public string gameLogicPath;

    //小地图
    [AssetManager.AssetPathAttr]
    public string minimapPath;

    /// <summary>
    /// Kept as a raw string; nothing here parses it.
    /// </summary>
    public string minimapSize;

    /// <summary>
    /// 实现ITemplate接口的方法
    /// </summary>
    public void Init()
    {
    }
    /// <summary>
    /// 实现ITemplate接口的方法
    /// 返回该表格模板对应的Key值
    /// </summary>
    /// <returns>Key值</returns>
    public int GetKey()
    {
        return this.entry;
    }
}

public class SceneTemplateData : TemplateDict<int, SceneTemplate>
{
    
}
