// Stand-in for the Unity engine's GUIStyle: a name and a font size.
namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;
        public int fontSize;
    }
}
