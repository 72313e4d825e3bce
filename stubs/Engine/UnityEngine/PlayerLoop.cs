// Stand-in of the Unity engine: the player loop (object registry, script lifecycle in Unity's order, Destroy, one frame).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
        static int s_DeferDepth;
        static bool s_InFrame;
        static double s_FixedAccumulator;

        internal static void Reset()
        {
            foreach (GameObject go in s_Objects)
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (GameObject go in s_Objects) go.m_Destroyed = true;
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Deferred.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_DeferDepth = 0;
            s_FixedAccumulator = 0;
            Coroutines.Reset();
            Invokes.Reset();
            Physics2D.Reset();
        }

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Scene = SceneManager.SceneForNewObject();
            s_Objects.Add(go);
        }

        // Live scene objects (not assets, not destroyed), oldest first.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        // Objects of a type on active scene objects, for FindObjectOfType.
        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject CreateAsset(string name)
        {
            GameObject go = new GameObject(name);
            SetAsset(go, true);
            return go;
        }

        static void SetAsset(GameObject go, bool asset)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.m_IsAsset = asset;
                if (asset) { s_Objects.Remove(g); g.m_Scene = null; }
                else if (!s_Objects.Contains(g)) s_Objects.Add(g);
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (asset) { s_Behaviours.Remove(mb); mb.m_Registered = false; }
                    else Sync(mb);
                }
            }
        }

        internal static void SetScene(GameObject go, SceneData scene)
        {
            foreach (GameObject g in Subtree(go)) g.m_Scene = scene;
        }

        // The object and all below it, parents first.
        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            all.Add(go);
            for (int i = 0; i < all.Count; i++)
                foreach (Transform child in all[i].m_Transform.m_Children) all.Add(child.m_GameObject);
            return all;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException("AddComponent asking for invalid type " + type);
            if (type == typeof(Transform)) return go.m_Transform;
            if (typeof(RectTransform).IsAssignableFrom(type)) return MakeRectTransform(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Sync(mb);
            return c;
        }

        // UI objects use a RectTransform in place of the Transform.
        static RectTransform MakeRectTransform(GameObject go)
        {
            RectTransform existing = go.m_Transform as RectTransform;
            if (existing != null) return existing;
            Transform old = go.m_Transform;
            RectTransform rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            return rt;
        }

        // Inside EngineHost.Build (and Instantiate) Awake/OnEnable wait until every object is wired.
        internal static void BeginDefer() { s_DeferDepth++; }

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            while (s_Deferred.Count > 0)
            {
                MonoBehaviour[] batch = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_Queued = false;
                    SyncNow(mb);
                }
            }
        }

        // Brings a script's lifecycle in line with its object: Awake once active, OnEnable/OnDisable as it is enabled and active.
        internal static void Sync(MonoBehaviour mb)
        {
            if (s_DeferDepth > 0)
            {
                if (!mb.m_Queued) { mb.m_Queued = true; s_Deferred.Add(mb); }
                return;
            }
            SyncNow(mb);
        }

        static void SyncNow(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null || go.m_IsAsset || go.m_Destroyed) return;
            if (!mb.m_Registered) { mb.m_Registered = true; s_Behaviours.Add(mb); }
            if (!go.activeInHierarchy)
            {
                if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Send(mb, "OnDisable", null); }
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            bool want = mb.enabled && !mb.m_Destroyed && go.activeInHierarchy;
            if (want && !mb.m_EnableCalled) { mb.m_EnableCalled = true; Messages.Send(mb, "OnEnable", null); }
            else if (!want && mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Send(mb, "OnDisable", null); }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.m_IsAsset) return;
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (!g.activeInHierarchy) Coroutines.StopAll(mb);
                    Sync(mb);
                }
        }

        internal static void ParentChanged(Transform t, bool wasActive)
        {
            GameObject go = t.m_GameObject;
            if (t.m_Parent != null)
            {
                GameObject p = t.m_Parent.m_GameObject;
                if (p.m_IsAsset != go.m_IsAsset) SetAsset(go, p.m_IsAsset);
                if (!p.m_IsAsset) SetScene(go, p.m_Scene);
            }
            if (!go.m_IsAsset && wasActive != go.activeInHierarchy) ActivationChanged(go, !wasActive);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0f) s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                Finish(c);
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            Messages.Call(obj, "OnDisable", null, true);
            Messages.Call(obj, "OnDestroy", null, true);
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    Coroutines.StopAll(mb);
                    if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Send(mb, "OnDisable", null); }
                }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray()) Finish(c);
            foreach (GameObject g in all) g.m_Destroyed = true;
            go.m_Transform.m_Parent = null;
        }

        static void Finish(Component c)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Send(mb, "OnDisable", null); }
                Invokes.Cancel(mb, null);
                c.m_Destroyed = true;
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy", null);
            }
            c.m_Destroyed = true;
        }

        static void ProcessDestroys()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
                if (s_TimedDestroy[i].Value <= Time.time)
                {
                    Destroy(s_TimedDestroy[i].Key, 0f);
                    s_TimedDestroy.RemoveAt(i);
                }
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static bool Running(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Started && mb.m_EnableCalled; }

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Running(mb)) Messages.Send(mb, message, null);
        }

        // Start runs before a script's first Update, once it is awake, enabled and active.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed)
                    {
                        mb.m_Started = true;
                        any = true;
                        Messages.Send(mb, "Start", null);
                    }
            }
        }

        // Every live script that is active and enabled gets the message (OnApplicationFocus and the like).
        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_EnableCalled) Messages.Send(mb, message, arg);
        }

        // SendMessage: every script on the object that has the method, enabled or not. True if one had it.
        internal static bool SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            if (!go.activeInHierarchy) return false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) received |= Messages.Send(mb, methodName, value);
            }
            return received;
        }

        internal static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Frame was called from inside a frame.");
            s_InFrame = true;
            try
            {
                SceneManager.ApplyRequests();
                float dt = EngineHost.FrameTime;
                Time.s_FrameCount++;
                Time.s_UnscaledDeltaTime = dt;
                Time.s_DeltaTime = dt * Time.timeScale;
                Time.s_Time += Time.s_DeltaTime;
                Time.s_UnscaledTime += dt;
                Time.s_Realtime += dt;
                RunStarts();
                s_FixedAccumulator += Time.s_DeltaTime;
                // Nothing caps how many fixed steps one frame runs, unlike Unity, which limits the
                // catch-up through Time.maximumDeltaTime.
                while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        SendToRunning("FixedUpdate");
                        Physics2D.Step(Time.fixedDeltaTime);
                    }
                    finally { Time.s_InFixedStep = false; }
                }
                RunStarts();
                SendToRunning("Update");
                Invokes.Run();
                Coroutines.ResumeFrame();
                ParticleSystem.Simulate();
                SendToRunning("LateUpdate");
                // OnGUI is sent once per frame here, unlike Unity, which calls it once per GUI
                // event, usually several times a frame.
                SendToRunning("OnGUI");
                Coroutines.ResumeEndOfFrame();
                Camera.PostRender();
                ProcessDestroys();
                SceneManager.ApplyRequests();
                ProcessDestroys();
            }
            finally { s_InFrame = false; }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
