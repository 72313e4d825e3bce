// Stand-in of the Unity engine: Collision2D and ContactPoint2D, what a collision message carries.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point, m_Normal;
        internal Collider2D m_Collider;

        public Vector2 point { get { return m_Point; } }
        // Points away from the other collider, toward this one.
        public Vector2 normal { get { return m_Normal; } }
        public Collider2D collider { get { return m_Collider; } }
    }

    // As seen by the receiving side: collider is the other one.
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;

        public Collider2D collider { get { return m_Collider; } }
        // The other side's body object if it has a body, else its collider's object, as in Unity.
        public GameObject gameObject
        {
            get
            {
                Rigidbody2D body = m_Collider.attachedRigidbody;
                return body != null ? body.gameObject : m_Collider.gameObject;
            }
        }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint2D[] contacts { get { return m_Contacts; } }
    }
}
