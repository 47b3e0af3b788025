/// <summary>
/// How a patrol walks its points: round and round, back and forth, or to random points.
/// </summary>
public enum PatrolTypes
{
    Cycle,
    PingPong,
    RndPoint,
}
