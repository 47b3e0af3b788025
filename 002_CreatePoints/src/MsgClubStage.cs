namespace msg
{
    /// <summary>
    /// A message of the club stage to the game server; Create* fills it, SendMsg posts it. Once the
    /// server has let the player quit, the stage is left.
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
            WebRequest.PostTrivial(path, delegate(int code, string result)
            {
                if (code == 0)
                {
                    LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
                }
            }, args);
        }
    }
}
