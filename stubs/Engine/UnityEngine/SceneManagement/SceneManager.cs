// Stand-in of the Unity engine: UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) over the scenes the host registers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    // One loaded instance of a scene.
    internal sealed class SceneData
    {
        internal string m_Name;
        internal int m_Handle;
        internal bool m_Loaded;
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data == null ? null : m_Data.m_Name; } }
        public bool isLoaded { get { return m_Data != null && m_Data.m_Loaded; } }
        public bool IsValid() { return m_Data != null && m_Data.m_Loaded; }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Data == m_Data; }
        public override int GetHashCode() { return m_Data == null ? 0 : m_Data.m_Handle; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_Requests = new List<KeyValuePair<string, LoadSceneMode>>();
        static SceneData s_Active;
        static SceneData s_Building;
        static SceneData s_DontDestroy;
        static int s_NextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager() { Reset(); }

        internal static void Register(string name, Action build)
        {
            s_Builders[name] = build;
        }

        // Back to a fresh start: no scene but an empty active one; registered scenes stay.
        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Requests.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            s_Building = null;
            s_DontDestroy = new SceneData { m_Name = "DontDestroyOnLoad", m_Handle = ++s_NextHandle, m_Loaded = true };
            s_Active = NewScene("");
        }

        static SceneData NewScene(string name)
        {
            SceneData data = new SceneData { m_Name = name, m_Handle = ++s_NextHandle, m_Loaded = true };
            s_Loaded.Add(data);
            return data;
        }

        // The scene a new object belongs to: the one being built, else the active one.
        internal static SceneData SceneForNewObject() { return s_Building ?? s_Active; }

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            s_Active = scene.m_Data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData data in s_Loaded)
                if (data.m_Name == name) return new Scene(data);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        // Applied at the end of the frame, as Unity does.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Requests.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) { return Unload(GetSceneByName(sceneName).m_Data, true); }

        static bool Unload(SceneData data, bool keepAnActiveScene)
        {
            if (data == null || !data.m_Loaded) return false;
            foreach (GameObject go in PlayerLoop.LiveObjects())
                if (go.m_Scene == data && go.m_Transform.m_Parent == null) PlayerLoop.DestroyNow(go);
            data.m_Loaded = false;
            s_Loaded.Remove(data);
            if (s_Active == data) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : keepAnActiveScene ? NewScene("") : null;
            Raise(sceneUnloaded, new Scene(data));
            return true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null || go.m_IsAsset) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            PlayerLoop.SetScene(go, s_DontDestroy);
        }

        // Runs the loads asked for since the last call (the player loop calls it at the end of a frame).
        internal static void ApplyRequests()
        {
            while (s_Requests.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> request = s_Requests[0];
                s_Requests.RemoveAt(0);
                Load(request.Key, request.Value);
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Action build;
            if (!s_Builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray()) Unload(old, false);
                Time.s_LevelLoadTime = Time.s_Time;
            }
            SceneData scene = NewScene(name);
            if (mode == LoadSceneMode.Single) s_Active = scene;
            EngineHost.Build(() =>
            {
                SceneData previous = s_Building;
                s_Building = scene;
                try { build(); }
                finally { s_Building = previous; }
            });
            Raise(sceneLoaded, new Scene(scene), mode);
        }

        // Each handler runs on its own: one that throws is logged and the others still run.
        static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
