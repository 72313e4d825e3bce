// Stand-in of the Unity engine: AnimationCurve and Keyframe (Hermite between keys, clamped outside them).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Unlike Unity, which returns a single key when timeStart equals timeEnd, this stub
            // always builds two keys, with a slope from dividing by zero.
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
                return 0f;
            // The first and last values are held outside the keys, as with Unity's default
            // ClampForever wrap; this stub has no preWrapMode or postWrapMode.
            if (time <= m_Keys[0].time)
                return m_Keys[0].value;
            for (int i = 1; i < m_Keys.Length; i++)
            {
                Keyframe k0 = m_Keys[i - 1];
                Keyframe k1 = m_Keys[i];
                if (time > k1.time)
                    continue;
                // An infinite tangent makes the segment a step, as in Unity.
                if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                    return k0.value;
                float dt = k1.time - k0.time;
                float t = (time - k0.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
                    + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
            }
            return m_Keys[m_Keys.Length - 1].value;
        }
    }
}
