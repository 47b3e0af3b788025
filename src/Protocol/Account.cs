namespace Protocol
{
    /// <summary>
    /// The signed-in account: the login service's answer carries id and pid (0 = no player yet);
    /// name is the name the player signed in with.
    /// </summary>
    public class Account
    {
        public string id = string.Empty;
        public int pid;
        public string name = string.Empty;
    }
}
