// Stand-in of the Unity engine: Camera (main, current while it renders, orthographic size, aspect; OnPostRender after each frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [NonSerialized] static readonly List<Camera> s_All = new List<Camera>();
        [NonSerialized] static Camera s_Current;

        public float orthographicSize = 5f;

        public Camera() { s_All.Add(this); }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>The camera rendering now (during OnPostRender), else null.</summary>
        public static Camera current { get { return s_Current; } }

        /// <summary>Width over height of the screen.</summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        static List<Camera> Live()
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            List<Camera> live = new List<Camera>();
            foreach (Camera c in s_All)
                if (c.m_GameObject != null && c.isActiveAndEnabled) live.Add(c);
            return live;
        }

        internal static void Reset() { s_All.Clear(); s_Current = null; }

        // After the frame: each enabled camera "renders", and its object's scripts get OnPostRender.
        internal static void PostRender()
        {
            foreach (Camera c in Live())
            {
                s_Current = c;
                try
                {
                    foreach (Component comp in c.m_GameObject.m_Components.ToArray())
                    {
                        MonoBehaviour mb = comp as MonoBehaviour;
                        if (mb != null && !mb.m_Destroyed && mb.m_EnableCalled) Messages.Send(mb, "OnPostRender", null);
                    }
                }
                finally { s_Current = null; }
            }
        }
    }
}
