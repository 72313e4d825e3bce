// Stand-in of the Unity engine: EngineHost, the host-side controls of the stand-in (not Unity API): scenes, frames, settings.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Game time of one frame (default 1/30 s).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Folder of the PlayerPrefs file: env UNITY_PREFS_DIR, else ./.prefs.</summary>
        public static string PrefsFolder = Env("UNITY_PREFS_DIR") ?? "./.prefs";

        /// <summary>Folder that Resources.Load reads.</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host name to base URL ("http://127.0.0.1:port") for WWW and UnityWebRequest; env UNITY_HOST_MAP "host=base;host2=base2".</summary>
        public static Dictionary<string, string> HostMap = ParseHostMap(Env("UNITY_HOST_MAP"));

        /// <summary>Every Debug line, in order (also printed to stdout).</summary>
        public static readonly List<string> Log = new List<string>();

        static Vector2? s_Click;

        static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static Dictionary<string, string> ParseHostMap(string text)
        {
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (text == null) return map;
            foreach (string pair in text.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) map[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            return map;
        }

        /// <summary>Destroys every object (without calling scripts), clears the scenes (registered ones stay), sets time back to 0 and reloads PlayerPrefs from the current folder.</summary>
        public static void Reset()
        {
            PlayerLoop.Reset();
            Time.Reset();
            FrameTime = 1f / 30f;
            Log.Clear();
            s_Click = null;
            Camera.Reset();
            ParticleSystem.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>SceneManager.LoadScene(name) runs build; objects made during it belong to that scene.</summary>
        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

        /// <summary>Runs build with Awake/OnEnable held back until it returns, as a scene or prefab is deserialized.</summary>
        public static void Build(Action build)
        {
            PlayerLoop.BeginDefer();
            try { build(); }
            finally { PlayerLoop.EndDefer(); }
        }

        /// <summary>A GameObject that is an asset (a prefab): no lifecycle, not found, in no scene; children under it are assets too.</summary>
        public static GameObject CreatePrefab(string name) { return PlayerLoop.CreateAsset(name); }

        /// <summary>Runs frames of FrameTime until that much time has passed.</summary>
        public static void Step(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame() { PlayerLoop.Frame(); }

        /// <summary>A tap at a screen point (GUI coordinates, y down): the next GUI.Button whose rect holds it returns true.</summary>
        public static void ClickAt(Vector2 screenPoint) { s_Click = screenPoint; }

        /// <summary>For GUI.Button: true once, if a pending tap lies in the rect.</summary>
        internal static bool TakeClick(Rect rect)
        {
            if (s_Click == null || !rect.Contains(s_Click.Value)) return false;
            s_Click = null;
            return true;
        }

        /// <summary>Sends OnApplicationFocus(hasFocus) to every active script, as the player does when the app gains or loses focus.</summary>
        public static void SetApplicationFocus(bool hasFocus) { PlayerLoop.Broadcast("OnApplicationFocus", hasFocus); }
    }
}
