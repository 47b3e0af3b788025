using UnityEngine;

/// <summary>
/// Shared looks of the UI.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// The name colours by quality: 1 white, 2 green, 3 blue, 4 purple, 5 orange; others white.
    /// </summary>
    private static readonly Color[] qualityColors =
    {
        Color.white, Color.white, Color.green, new Color(0.2f, 0.5f, 1f), new Color(0.7f, 0.3f, 1f), new Color(1f, 0.55f, 0f),
    };

    public static Color GetQualityColor(int quality)
    {
        return quality >= 0 && quality < qualityColors.Length ? qualityColors[quality] : Color.white;
    }

    /// <summary>
    /// The atlas sprites of an item's quality frame, a card's border and background, and a
    /// fragment's frame.
    /// </summary>
    public static string GetQualitySpriteName(int quality)
    {
        return "quality_" + quality;
    }

    public static string GetQualityBorderSpriteName(int quality)
    {
        return "quality_border_" + quality;
    }

    public static string GetQualityBackgroudSpriteName(int quality)
    {
        return "quality_bg_" + quality;
    }

    public static string GetFragmentQualitySpriteName(int quality)
    {
        return "quality_fragment_" + quality;
    }

    /// <summary>
    /// The marker icon of a city building type, e.g. "UI/BuildingIcon/mail".
    /// </summary>
    public static TextureEx GetBuildingIcon(CityBuildingType type)
    {
        return new TextureEx("UI/BuildingIcon/" + type.ToString().ToLower());
    }

    /// <summary>
    /// The colour of a server's name and status in the server list: green when open, yellow when
    /// busy, red when full or in maintenance, grey when not open yet.
    /// </summary>
    public static Color GetServerStatusColor(GameConfig.ServerStatus status)
    {
        switch (status)
        {
            case GameConfig.ServerStatus.Normal:
                return Color.green;
            case GameConfig.ServerStatus.Busy:
                return Color.yellow;
            case GameConfig.ServerStatus.Full:
            case GameConfig.ServerStatus.Maintain:
                return Color.red;
            case GameConfig.ServerStatus.NotOpen:
                return Color.gray;
            default:
                return Color.white;
        }
    }
}
