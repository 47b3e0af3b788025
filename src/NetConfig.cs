/// <summary>
/// The network settings' holder, named Global in the files that use it.
/// </summary>
public static class NetConfig
{
}
