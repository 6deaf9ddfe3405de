// Stand-in for the Unity engine's QualitySettings: the six default levels; a player starts at the highest.
namespace UnityEngine
{
    public static class QualitySettings
    {
        internal static int level = 5;

        public static string[] names
        {
            get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }
    }
}
