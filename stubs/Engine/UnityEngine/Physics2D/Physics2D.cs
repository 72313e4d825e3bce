// Stand-in of the Unity engine: Physics2D (circle overlap queries, the physics step with contacts and collision/trigger messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        // Pairs touching after the last step (lower instance id first), and whether each is a trigger contact.
        static Dictionary<(Collider2D, Collider2D), bool> s_Contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset()
        {
            s_Contacts.Clear();
            Collider2D.s_All.Clear();
            Rigidbody2D.s_All.Clear();
        }

        static List<Collider2D> LiveColliders()
        {
            Collider2D.s_All.RemoveAll(c => c.m_Destroyed);
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Collider2D.s_All)
                if (c.Live) live.Add(c);
            return live;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = Query(point, radius, layerMask);
            return hits.Count > 0 ? hits[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return Query(point, radius, layerMask).ToArray(); }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results) { return OverlapCircleNonAlloc(point, radius, results, DefaultRaycastLayers); }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            List<Collider2D> hits = Query(point, radius, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        static List<Collider2D> Query(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in LiveColliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger) && Overlap(c, point, radius))
                    hits.Add(c);
            return hits;
        }

        // A collider's world shape, taken once per step or query.
        sealed class Shape
        {
            internal Collider2D m_Collider;
            internal Rigidbody2D m_Body;
            internal Vector2 m_Center, m_Half;
            internal float m_Radius;

            internal Shape(Collider2D c, bool withBody)
            {
                m_Collider = c;
                m_Body = withBody ? c.attachedRigidbody : null;
                m_Center = c.Center();
                m_Half = c.HalfExtents();
                m_Radius = c.WorldRadius();
            }
        }

        internal static bool Overlap(Collider2D c, Vector2 point, float radius)
        {
            Vector2 n, p;
            float depth;
            return Touch(new Shape(c, false), point, radius, out n, out depth, out p);
        }

        // Does the shape touch a circle? normal points from the shape toward the circle.
        static bool Touch(Shape c, Vector2 center, float radius, out Vector2 normal, out float depth, out Vector2 point)
        {
            Vector2 cc = c.m_Center;
            if (c.m_Radius >= 0f)
            {
                Vector2 d = center - cc;
                float dist = d.magnitude;
                normal = dist > 1E-06f ? d / dist : Vector2.up;
                depth = c.m_Radius + radius - dist;
                point = cc + normal * c.m_Radius;
                return depth >= 0f;
            }
            Vector2 half = c.m_Half;
            Vector2 local = center - cc;
            Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
            if (closest.x == local.x && closest.y == local.y)
            {
                // The centre is inside the box: out along the nearest side.
                float dx = half.x - Math.Abs(local.x), dy = half.y - Math.Abs(local.y);
                normal = dx < dy ? new Vector2(local.x >= 0f ? 1f : -1f, 0f) : new Vector2(0f, local.y >= 0f ? 1f : -1f);
                depth = (dx < dy ? dx : dy) + radius;
                point = center;
                return true;
            }
            Vector2 off = local - closest;
            float len = off.magnitude;
            normal = off / len;
            depth = radius - len;
            point = cc + closest;
            return depth >= 0f;
        }

        // Do two shapes overlap? normal points from a toward b.
        static bool Touch(Shape a, Shape b, out Vector2 normal, out float depth, out Vector2 point)
        {
            if (b.m_Radius >= 0f) return Touch(a, b.m_Center, b.m_Radius, out normal, out depth, out point);
            if (a.m_Radius >= 0f)
            {
                bool hit = Touch(b, a.m_Center, a.m_Radius, out normal, out depth, out point);
                normal = -normal;
                return hit;
            }
            // Boxes are tested here as axis-aligned rectangles, unlike Unity, which tests a
            // rotated box collider in its rotated shape.
            Vector2 ca = a.m_Center, cb = b.m_Center, ha = a.m_Half, hb = b.m_Half;
            float ox = ha.x + hb.x - Math.Abs(cb.x - ca.x), oy = ha.y + hb.y - Math.Abs(cb.y - ca.y);
            if (ox < 0f || oy < 0f)
            {
                normal = Vector2.zero; depth = 0f; point = Vector2.zero;
                return false;
            }
            if (ox < oy) { normal = new Vector2(cb.x >= ca.x ? 1f : -1f, 0f); depth = ox; }
            else { normal = new Vector2(0f, cb.y >= ca.y ? 1f : -1f); depth = oy; }
            Vector2 lo = Vector2.Max(ca - ha, cb - hb), hi = Vector2.Min(ca + ha, cb + hb);
            point = (lo + hi) / 2f;
            return true;
        }

        static bool Dynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

        // One fixed step: bodies move, overlaps are resolved, then the messages go out.
        internal static void Step(float dt)
        {
            Rigidbody2D.s_All.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D body in Rigidbody2D.s_All.ToArray())
            {
                if (!body.Live) continue;
                if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
                if (body.velocity != Vector2.zero) body.position = body.position + body.velocity * dt;
            }

            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D c in LiveColliders()) shapes.Add(new Shape(c, true));
            // Sweep along x: only shapes whose x ranges meet are tested.
            shapes.Sort((p, q) => (p.m_Center.x - p.m_Half.x).CompareTo(q.m_Center.x - q.m_Half.x));
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            Dictionary<(Collider2D, Collider2D), KeyValuePair<Collision2D, Collision2D>> byPair = new Dictionary<(Collider2D, Collider2D), KeyValuePair<Collision2D, Collision2D>>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                float maxX = a.m_Center.x + a.m_Half.x;
                for (int j = i + 1; j < shapes.Count && shapes[j].m_Center.x - shapes[j].m_Half.x <= maxX; j++)
                {
                    Shape b = shapes[j];
                    Rigidbody2D ba = a.m_Body, bb = b.m_Body;
                    if (ReferenceEquals(ba, bb)) continue;
                    bool trigger = a.m_Collider.isTrigger || b.m_Collider.isTrigger;
                    // Triggers need a body on one side; collisions a moving (dynamic) body on one side.
                    if (trigger ? ba == null && bb == null : !Dynamic(ba) && !Dynamic(bb)) continue;
                    Vector2 normal, point;
                    float depth;
                    if (!Touch(a, b, out normal, out depth, out point)) continue;
                    (Collider2D, Collider2D) key = a.m_Collider.m_InstanceID < b.m_Collider.m_InstanceID ? (a.m_Collider, b.m_Collider) : (b.m_Collider, a.m_Collider);
                    now[key] = trigger;
                    if (trigger) continue;
                    if (!ReferenceEquals(key.Item1, a.m_Collider)) { Shape t = a; a = b; b = t; normal = -normal; ba = a.m_Body; bb = b.m_Body; }
                    Separate(ba, bb, normal, depth);
                    byPair[key] = new KeyValuePair<Collision2D, Collision2D>(MakeCollision(b.m_Collider, point, -normal, false), MakeCollision(a.m_Collider, point, normal, false));
                    a = shapes[i];
                }
            }

            // Messages: Enter for new pairs, Stay for lasting ones, Exit for pairs that parted (or whose collider went away).
            List<Action> sends = new List<Action>();
            // Bodies never sleep here, so a touching pair gets Stay on every step, unlike Unity,
            // which sends no collision Stay messages for sleeping bodies.
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> e in now)
            {
                bool wasTrigger;
                bool had = s_Contacts.TryGetValue(e.Key, out wasTrigger) && wasTrigger == e.Value;
                Queue(sends, e.Key.Item1, e.Key.Item2, e.Value, had ? "Stay2D" : "Enter2D", e.Value ? default(KeyValuePair<Collision2D, Collision2D>) : byPair[e.Key]);
            }
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> e in s_Contacts)
            {
                bool isTrigger;
                if (now.TryGetValue(e.Key, out isTrigger) && isTrigger == e.Value) continue;
                Collider2D a = e.Key.Item1, b = e.Key.Item2;
                KeyValuePair<Collision2D, Collision2D> pair = e.Value ? default(KeyValuePair<Collision2D, Collision2D>) :
                    new KeyValuePair<Collision2D, Collision2D>(MakeCollision(b, Vector2.zero, Vector2.zero, true), MakeCollision(a, Vector2.zero, Vector2.zero, true));
                Queue(sends, a, b, e.Value, "Exit2D", pair);
            }
            s_Contacts = now;
            foreach (Action send in sends) send();
        }

        static void Queue(List<Action> sends, Collider2D a, Collider2D b, bool trigger, string phase, KeyValuePair<Collision2D, Collision2D> pair)
        {
            if (trigger)
            {
                sends.Add(() => Deliver(a, "OnTrigger" + phase, b));
                sends.Add(() => Deliver(b, "OnTrigger" + phase, a));
            }
            else
            {
                sends.Add(() => Deliver(a, "OnCollision" + phase, pair.Key));
                sends.Add(() => Deliver(b, "OnCollision" + phase, pair.Value));
            }
        }

        // To the scripts on the collider's object, and on its body's object if that is another one.
        static void Deliver(Collider2D receiver, string message, object arg)
        {
            if (receiver.m_Destroyed || receiver.gameObject == null || receiver.gameObject.m_Destroyed) return;
            PlayerLoop.SendMessage(receiver.gameObject, message, arg);
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, receiver.gameObject)) PlayerLoop.SendMessage(body.gameObject, message, arg);
        }

        // What the receiver's scripts get: collider is the other one; normal points from it toward the receiver.
        static Collision2D MakeCollision(Collider2D other, Vector2 point, Vector2 normal, bool parted)
        {
            ContactPoint2D contact = new ContactPoint2D { m_Point = point, m_Normal = normal, m_Collider = other };
            return new Collision2D { m_Collider = other, m_Contacts = parted ? new ContactPoint2D[0] : new[] { contact } };
        }

        // Pushes the moving bodies apart along the normal (a toward b) and stops them running into each other.
        static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 normal, float depth)
        {
            // Contacts here only push the bodies apart and cancel their closing speed: there is no
            // bounce, no friction and no turning. Unity, unlike this, applies friction and
            // bounciness from the physics materials and spins bodies that touch off their centre.
            float ia = a == null ? 0f : a.InverseMass, ib = b == null ? 0f : b.InverseMass;
            float sum = ia + ib;
            if (sum <= 0f) return;
            if (ia > 0f) a.position = a.position - normal * (depth * ia / sum);
            if (ib > 0f) b.position = b.position + normal * (depth * ib / sum);
            Vector2 va = a == null ? Vector2.zero : a.velocity, vb = b == null ? Vector2.zero : b.velocity;
            float closing = Vector2.Dot(va - vb, normal);
            if (closing <= 0f) return;
            float j = closing / sum;
            if (ia > 0f) a.velocity = va - normal * (j * ia);
            if (ib > 0f) b.velocity = vb + normal * (j * ib);
        }
    }
}
