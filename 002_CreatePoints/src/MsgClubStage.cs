namespace msg
{
    /// <summary>
    /// A message of the club stage to the game server; Create* fills it, SendMsg posts it without
    /// waiting for the answer.
    /// </summary>
    public class MsgClubStage
    {
        private string path;
        private object[] args;

        /// <summary>
        /// The player leaves the club stage.
        /// </summary>
        public void CreateClubStageQuit(int pid)
        {
            path = "clubstage/quit";
            args = new object[] { "pid", pid };
        }

        public void SendMsg()
        {
            WebRequest.PostTrivial(path, null, args);
        }
    }
}
