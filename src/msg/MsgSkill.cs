using UnityEngine;

namespace msg
{
    /// <summary>
    /// A skill message to the game server, for the fights the server judges; Create* fills it,
    /// SendMsg posts it without waiting for the answer.
    /// </summary>
    public class MsgSkill
    {
        private string path;
        private object[] args;

        /// <summary>
        /// The caster pid's skill hit the first count of targetIds, cast from pos; mode and the four
        /// params tell the server how to resolve the hit.
        /// </summary>
        public void CreateSKillHit(int pid, Vector3 pos, int skill, int[] targetIds, int count, short mode, int param1, int param2, int param3, int param4)
        {
            string[] ids = new string[Mathf.Clamp(count, 0, targetIds == null ? 0 : targetIds.Length)];
            for (int i = 0; i < ids.Length; ++i)
            {
                ids[i] = targetIds[i].ToString();
            }
            path = "skill/hit";
            args = new object[] { "pid", pid, "x", (double)pos.x, "y", (double)pos.y, "z", (double)pos.z, "skill", skill,
                "targets", string.Join(",", ids), "mode", (int)mode, "p1", param1, "p2", param2, "p3", param3, "p4", param4 };
        }

        public void SendMsg()
        {
            WebRequest.PostTrivial(path, null, args);
        }
    }
}
