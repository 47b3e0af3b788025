using Protocol;

/// <summary>
/// The session with the game server: the signed-in account, the player's id and the token that
/// WebRequest sends with every request.
/// </summary>
public static class GameClient
{
    private static Account _account = new Account();
    private static string _token = string.Empty;

    public static int pid { get; set; }

    public static string token
    {
        get { return _token; }
        set { _token = value ?? string.Empty; }
    }

    /// <summary>
    /// Never null: an empty account until the login service answers.
    /// </summary>
    public static Account account
    {
        get { return _account; }
        set { _account = value ?? new Account(); }
    }
}
