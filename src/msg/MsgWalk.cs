using UnityEngine;

namespace msg
{
    /// <summary>
    /// The city walk messages: where the main player is walking to, for the others in the city.
    /// </summary>
    public static class MsgWalk
    {
        /// <summary>
        /// Posts the walk target to "player/walk" as x, y, z; the answer is not waited for.
        /// </summary>
        public static void SendWalk(Vector3 pos)
        {
            WebRequest.PostTrivial("player/walk", null, "x", (double)pos.x, "y", (double)pos.y, "z", (double)pos.z);
        }
    }
}
