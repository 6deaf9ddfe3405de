// Stand-in for the Unity engine's Input: the mouse and typed text of this frame, as the host feeds them.
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>Origin bottom-left, as in Unity.</summary>
        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";
        internal static bool down;
        internal static bool up;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }
}
