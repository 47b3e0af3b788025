/// <summary>
/// What a city building opens when clicked.
/// </summary>
public enum CityBuildingType
{
    PK,
    Challenge,
    Mail,
    Bag,
    Pve,
    Talk,
    WBMime,
}
