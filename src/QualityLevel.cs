/// <summary>
/// Graphics quality, lowest first; the value is the engine's quality level.
/// </summary>
public enum QualityLevel
{
    Poor,
    Low,
    Normal,
    High,
}
