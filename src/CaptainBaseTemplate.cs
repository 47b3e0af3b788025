using System;

/// <summary>
/// A captain: its id and the AI prefab the captain is built from.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class CaptainBaseTemplate : ITemplate<int>
{
    public int CaptainId;
    public string AI;
    public void Init()
    {
    }
    public int GetKey()
    {
        return CaptainId;
    }
}
