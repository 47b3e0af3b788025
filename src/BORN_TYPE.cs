/// <summary>
/// How a creature enters: standing idle, playing its appear animation, or placed by the scene.
/// </summary>
public enum BORN_TYPE
{
    Idle = 0,
    Appear = 1,
    Scene = 2,
}
