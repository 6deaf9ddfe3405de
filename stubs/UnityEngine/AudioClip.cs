// Stand-in for the Unity engine's AudioClip: a named sound; no sound is played here.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
