/// <summary>
/// The player's currencies; the value is the index into Player's point list and the key of the
/// server's "points" object. Values stay below 16.
/// </summary>
public enum PointTypes
{
    Diamond = 0,
    Gold = 1,
    FameExp = 2,
    CrusadeCoin = 3,
}
