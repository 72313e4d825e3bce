// Stand-in of the Unity engine: ParticleSystem; Play emits one burst that reaches the colliders within radius and reports OnParticleCollision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] static readonly List<ParticleSystem> s_Bursts = new List<ParticleSystem>();
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_PlayStart;
        [NonSerialized] Dictionary<GameObject, List<ParticleCollisionEvent>> m_Events = new Dictionary<GameObject, List<ParticleCollisionEvent>>();

        /// <summary>How far a burst reaches from the system's position (world units).</summary>
        public float radius = 1f;
        float m_Duration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// The system stops counting as playing once the duration has passed since Play, as a
        /// non-looping system does; Unity's default system loops and stays playing until Stop.
        /// </summary>
        public bool isPlaying { get { return m_Playing && Time.time - m_PlayStart < m_Duration; } }

        // With the particle systems below it, as Unity's Play() does.
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.m_Playing = true;
                ps.m_PlayStart = Time.time;
                if (!s_Bursts.Contains(ps)) s_Bursts.Add(ps);
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.m_Playing = false;
        }

        public int GetSafeCollisionEventSize()
        {
            int size = 0;
            foreach (List<ParticleCollisionEvent> list in m_Events.Values) size = Math.Max(size, list.Count);
            return size;
        }

        // The events of the last burst with that object.
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            List<ParticleCollisionEvent> list;
            if (go == null || !m_Events.TryGetValue(go, out list)) return 0;
            collisionEvents.AddRange(list);
            return list.Count;
        }

        internal static void Reset() { s_Bursts.Clear(); }

        // Each frame after the coroutines: the bursts of systems played since the last frame reach what is near them.
        internal static void Simulate()
        {
            ParticleSystem[] bursts = s_Bursts.ToArray();
            s_Bursts.Clear();
            foreach (ParticleSystem ps in bursts)
            {
                if (ps.m_Destroyed || ps.gameObject == null || ps.gameObject.m_IsAsset || !ps.gameObject.activeInHierarchy) continue;
                Vector3 origin = ps.transform.position;
                ps.m_Events = new Dictionary<GameObject, List<ParticleCollisionEvent>>();
                List<GameObject> hit = new List<GameObject>();
                foreach (Collider2D c in Physics2D.OverlapCircleAll(origin, ps.radius, Physics2D.AllLayers))
                {
                    // Particles collide with solid colliders; triggers are not hit.
                    if (c.isTrigger) continue;
                    List<ParticleCollisionEvent> list;
                    if (!ps.m_Events.TryGetValue(c.gameObject, out list))
                    {
                        list = new List<ParticleCollisionEvent>();
                        ps.m_Events[c.gameObject] = list;
                        hit.Add(c.gameObject);
                    }
                    Vector3 at = c.bounds.ClosestPoint(origin);
                    Vector3 dir = (at - origin).normalized;
                    list.Add(new ParticleCollisionEvent { m_Intersection = at, m_Normal = -dir, m_Velocity = dir, m_Collider = c });
                }
                foreach (GameObject go in hit)
                    if (!ps.m_Destroyed && !go.m_Destroyed) PlayerLoop.SendMessage(ps.gameObject, "OnParticleCollision", go);
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }
    }

    public struct ParticleCollisionEvent
    {
        internal Vector3 m_Intersection, m_Normal, m_Velocity;
        internal Component m_Collider;

        public Vector3 intersection { get { return m_Intersection; } }
        public Vector3 normal { get { return m_Normal; } }
        public Vector3 velocity { get { return m_Velocity; } }
        public Component colliderComponent { get { return m_Collider; } }
    }
}
