/// <summary>
/// Where in the city the player is: the city itself, the home or the REP area.
/// </summary>
public enum LEVEL_CITY
{
    CITY,
    HOME,
    REP,
}

public static class LevelCityMgr
{
    public static LEVEL_CITY inwhere = LEVEL_CITY.CITY;
}
