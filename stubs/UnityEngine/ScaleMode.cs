// Stand-in for the Unity engine's ScaleMode.
namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill
    }
}
