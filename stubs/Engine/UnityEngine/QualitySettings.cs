// Stand-in of the Unity engine: QualitySettings (the default level names, the current level kept).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private static int s_Level = 2;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void IncreaseLevel(bool applyExpensiveChanges = false)
        {
            s_Level = Mathf.Min(s_Level + 1, names.Length - 1);
        }

        public static void DecreaseLevel(bool applyExpensiveChanges = false)
        {
            s_Level = Mathf.Max(s_Level - 1, 0);
        }
    }
}
