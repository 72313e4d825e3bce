// Stand-in of the Unity engine: 2D colliders (Collider2D, CircleCollider2D, BoxCollider2D) as circles and axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [NonSerialized] internal static readonly List<Collider2D> s_All = new List<Collider2D>();

        public bool isTrigger;
        public Vector2 offset;

        protected Collider2D() { s_All.Add(this); }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D body = t.m_GameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector2 half = HalfExtents();
                Vector2 c = Center();
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(half.x * 2f, half.y * 2f, 0f));
            }
        }

        // Takes part in physics: enabled on an active scene object.
        internal bool Live
        {
            get { return !m_Destroyed && enabled && m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy; }
        }

        internal Vector2 Center() { return transform.TransformPoint(offset); }

        internal Vector2 Scale2D()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
        }

        // Half size of the world box around the shape.
        internal abstract Vector2 HalfExtents();

        // Circle radius in world units, or negative for a box.
        internal abstract float WorldRadius();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius()
        {
            Vector2 s = Scale2D();
            return radius * Math.Max(s.x, s.y);
        }

        internal override Vector2 HalfExtents()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override float WorldRadius() { return -1f; }

        // A turned box counts as the upright box around it.
        internal override Vector2 HalfExtents()
        {
            Vector2 s = Scale2D();
            float hx = size.x * s.x / 2f, hy = size.y * s.y / 2f;
            float a = transform.eulerAngles.z * Mathf.Deg2Rad;
            float cos = Math.Abs((float)Math.Cos(a)), sin = Math.Abs((float)Math.Sin(a));
            return new Vector2(cos * hx + sin * hy, sin * hx + cos * hy);
        }
    }
}
