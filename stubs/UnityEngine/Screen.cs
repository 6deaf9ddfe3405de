// Stand-in for the Unity engine's Screen: the size the host sets.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }
}
