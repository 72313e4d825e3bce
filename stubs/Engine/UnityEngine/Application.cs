// Stand-in of the Unity engine: Application, RuntimePlatform and NetworkReachability, read from EngineServices.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version
        {
            get { return EngineServices.Version; }
        }

        public static RuntimePlatform platform
        {
            get { return EngineServices.Platform; }
        }

        public static NetworkReachability internetReachability
        {
            get { return EngineServices.InternetReachability; }
        }

        public static string streamingAssetsPath
        {
            // Unity derives this path from the player's data folder, which differs by platform;
            // this stub always uses a StreamingAssets folder under the app's base directory.
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>Nothing opens headless: the URL is recorded in EngineServices.OpenedUrls.</summary>
        public static void OpenURL(string url)
        {
            EngineServices.OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
