using UnityEngine;

namespace msg
{
    /// <summary>
    /// A message of the club stage to the game server; Create* fills it, SendMsg posts it. Once the
    /// server has told of the stage's boss, the stage is entered with it; once it has let the player
    /// quit, the stage is left.
    /// </summary>
    public class MsgClubStage
    {
        private string path;
        private object[] args;
        private System.Action<string> onAnswer;

        /// <summary>
        /// The boss the server holds for a club stage: its creature, where it stands (angle turns it
        /// round the y axis), its id, its stats' entry, its AI's agro radius and its hp.
        /// </summary>
        private class ClubBoss
        {
            public int creatureEntry;
            public float x, y, z, angle;
            public long id;
            public int combatPropId;
            public float agroRadius;
            public long maxHp, curHp;
        }

        /// <summary>
        /// The player enters the club stage: the server's boss for it is handed to the stage, which
        /// then starts.
        /// </summary>
        public void CreateClubStageEnter(int pid, int stageEntry, LevelClubStage stage)
        {
            path = "clubstage/enter";
            args = new object[] { "pid", pid, "stage", stageEntry };
            onAnswer = delegate(string result)
            {
                ClubBoss boss = JsonHelper.ToObject<ClubBoss>(result);
                stage.SetTmpBossInfo(boss.creatureEntry, new Vector3(boss.x, boss.y, boss.z), Quaternion.Euler(0, boss.angle, 0), boss.id, boss.combatPropId, boss.agroRadius);
                stage.bossMaxHp = boss.maxHp;
                stage.bossCurHp = boss.curHp;
                LevelLoader.Instance.CreateLevel(stage);
                LevelLoader.Instance.StartLevel();
            };
        }

        /// <summary>
        /// The player leaves the club stage.
        /// </summary>
        public void CreateClubStageQuit(int pid)
        {
            path = "clubstage/quit";
            args = new object[] { "pid", pid };
            onAnswer = delegate { LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave); };
        }

        public void SendMsg()
        {
            WebRequest.PostTrivial(path, delegate(int code, string result)
            {
                if (code == 0)
                {
                    onAnswer(result);
                }
            }, args);
        }
    }
}
