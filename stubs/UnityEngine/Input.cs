// Stand-in for the Unity engine's Input: there is no device. The host moves the mouse (the first
// touch) with mousePosition and presses or releases it with SetMouseButton; a press or release is
// seen in the next frame.
namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] changedFrame = { -1, -1, -1 };

        /// <summary>The pointer's screen position; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => held[button] && changedFrame[button] == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => !held[button] && changedFrame[button] == Time.frameCount;

        /// <summary>The host's part: the button is held from the next frame on, or released.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            changedFrame[button] = Time.frameCount + 1;
        }
    }
}
