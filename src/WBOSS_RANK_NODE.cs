/// <summary>
/// One slot of the world boss damage ranking.
/// </summary>
public class WBOSS_RANK_NODE
{
}
