// Stand-in of the DraviRa SDK: the build config its native side fills in; here no config was loaded, so nothing is unlocked.
namespace DraviRa
{
    public static class PelraLiaInside
    {
        public static string bundle = string.Empty;
        public static string innerID = string.Empty;
        public static string platform = string.Empty;
        public static string[] language = new string[0];
        public static string payment = string.Empty;
        public static bool unlock;
        public static bool hasBanner;
        public static string build_type = string.Empty;
        public static bool _loaded;
    }
}
