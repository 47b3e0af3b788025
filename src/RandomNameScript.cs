/// <summary>
/// Random names for new players, drawn from the second-name table.
/// </summary>
public static class RandomNameScript
{
    /// <summary>
    /// A random name for a male hero; empty when the table has no rows.
    /// </summary>
    public static string RandomMaleName()
    {
        if (SecondNameTemplateData.allEntrys.Count == 0)
        {
            return string.Empty;
        }
        return SecondNameTemplateData.GetRandomSecondName();
    }
}
