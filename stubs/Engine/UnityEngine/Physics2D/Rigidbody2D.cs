// Stand-in of the Unity engine: Rigidbody2D, moved by its velocity (and gravity) each physics step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] internal static readonly List<Rigidbody2D> s_All = new List<Rigidbody2D>();

        /// <summary>
        /// Only gravity and contacts change it between steps here, with none of the linear drag
        /// that Unity applies.
        /// </summary>
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float gravityScale = 1f;

        public Rigidbody2D() { s_All.Add(this); }

        internal Vector2 position
        {
            get { return transform.position; }
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }

        internal bool Live
        {
            get { return !m_Destroyed && m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy; }
        }

        internal float InverseMass { get { return isKinematic || mass <= 0f ? 0f : 1f / mass; } }
    }
}
