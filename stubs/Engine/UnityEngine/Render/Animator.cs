// Stand-in of the Unity engine: Animator (keeps its parameters; no clip plays).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        /// <summary>False for a parameter never set.</summary>
        public bool GetBool(string name)
        {
            bool value;
            m_Bools.TryGetValue(name, out value);
            return value;
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[name] = value;
        }

        /// <summary>0 for a parameter never set.</summary>
        public int GetInteger(string name)
        {
            int value;
            m_Integers.TryGetValue(name, out value);
            return value;
        }

        /// <summary>Binds the animator afresh: every parameter goes back to its default.</summary>
        public void Rebind()
        {
            m_Bools.Clear();
            m_Integers.Clear();
        }
    }
}
