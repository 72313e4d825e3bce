// Stand-in of the Unity engine: UI ScrollRect (vertical scroll position and an inertia velocity that decays; nothing draws).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // Unity's default: the velocity keeps 13.5% of itself per second.
        private const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;

        private Vector2 m_Velocity;
        private float m_VerticalNormalizedPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>0 is the bottom, 1 the top.</summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }

        /// <summary>Inertia as Unity's: the velocity decays each frame and stops under 1; the content is not moved, as nothing is laid out.</summary>
        private void LateUpdate()
        {
            float decay = Mathf.Pow(DecelerationRate, Time.unscaledDeltaTime);
            m_Velocity.x = Mathf.Abs(m_Velocity.x * decay) < 1f ? 0f : m_Velocity.x * decay;
            m_Velocity.y = Mathf.Abs(m_Velocity.y * decay) < 1f ? 0f : m_Velocity.y * decay;
        }
    }
}
