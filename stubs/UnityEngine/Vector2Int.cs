// Stand-in for the Unity engine's Vector2Int.
namespace UnityEngine
{
    public struct Vector2Int
    {
        public int x;
        public int y;
    }
}
