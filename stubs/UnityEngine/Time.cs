// Stand-in for the Unity engine's Time: game time, advanced by a fixed 1/60 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return 1f / 60f; } }
    }
}
