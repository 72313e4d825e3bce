// Stand-in of the AssetBundle manager's Utility: the platform folder name of the bundles and the scheme to put before streamingAssetsPath for WWW.
using UnityEngine;

public static class Utility
{
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            default:
                return "Linux";
        }
    }

    /// <summary>On Android streamingAssetsPath is already a URL (jar:file://...); elsewhere it is a plain path that needs "file://".</summary>
    public static string GetFixStreamingAssetsPath()
    {
        return Application.platform == RuntimePlatform.Android ? string.Empty : "file://";
    }
}
