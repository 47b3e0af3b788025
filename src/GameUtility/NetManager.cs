namespace GameUtility
{
    /// <summary>
    /// The long-lived connection to the game server that Lua opens (LuaHelp.ConnectTcp); requests
    /// go through WebRequest. Closed when the user signs out.
    /// </summary>
    public class NetManager
    {
        private static NetManager instance;

        public static NetManager Instance()
        {
            return instance ?? (instance = new NetManager());
        }

        /// <summary>
        /// Drops the connection. Nothing in the current build opens one, so there is nothing to
        /// drop yet.
        /// </summary>
        public void Close()
        {
        }
    }
}
