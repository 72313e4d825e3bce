// Stand-in of the Unity engine: host-side settings and read-outs of the device services (not Unity API).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineServices
    {
        /// <summary>Application.version.</summary>
        public static string Version = "1.0";
        /// <summary>Application.platform.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        /// <summary>Application.internetReachability; NotReachable also makes Network.player.ipAddress "0.0.0.0".</summary>
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Input.acceleration.</summary>
        public static Vector3 Acceleration;
        /// <summary>Screen.width and Screen.height.</summary>
        public static int ScreenWidth = 800;
        public static int ScreenHeight = 480;
        /// <summary>Every URL passed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
    }
}
