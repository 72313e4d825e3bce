// Stand-in of the Unity engine: Caching, the download cache of WWW.LoadFromCacheOrDownload in a folder under EngineHost.PrefsFolder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Caching
    {
        private static string Folder
        {
            get { return Path.Combine(EngineHost.PrefsFolder, "cache"); }
        }

        internal static string PathOf(string url, int version)
        {
            return Path.Combine(Folder, Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + "_" + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(PathOf(url, version));
        }

        public static bool ClearCache()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            // Always true here; Unity's returns false while a cached bundle is in use.
            return true;
        }
    }
}
