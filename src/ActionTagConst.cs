/// <summary>
/// Tags of animator states that the unit code tests.
/// </summary>
public static class ActionTagConst
{
    /// <summary>States whose root motion does not move the unit.</summary>
    public const string NoMove = "NoMove";
}
