namespace msg
{
    /// <summary>
    /// A message of the GvE (guild against monsters) fight to the game server; Create* fills it,
    /// SendMsg posts it without waiting for the answer.
    /// </summary>
    public class MsgGvE
    {
        private string path;
        private object[] args;

        /// <summary>
        /// The player leaves the GvE fight.
        /// </summary>
        public void CreateGvEQuit(int pid)
        {
            path = "gve/quit";
            args = new object[] { "pid", pid };
        }

        public void SendMsg()
        {
            WebRequest.PostTrivial(path, null, args);
        }
    }
}
