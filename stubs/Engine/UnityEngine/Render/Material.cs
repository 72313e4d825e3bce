// Stand-in of the Unity engine: Material (its shader and the property values set on it).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        /// <summary>0 for a property never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            m_Floats.TryGetValue(name, out value);
            return value;
        }

        public void SetVector(string name, Vector4 value)
        {
            m_Vectors[name] = value;
        }

        /// <summary>Zero for a property never set.</summary>
        public Vector4 GetVector(string name)
        {
            Vector4 value;
            m_Vectors.TryGetValue(name, out value);
            return value;
        }
    }
}
