// Stand-in for the Unity engine's GUISkin: only its custom styles.
namespace UnityEngine
{
    public class GUISkin : Object
    {
        public GUIStyle[] customStyles;
    }
}
