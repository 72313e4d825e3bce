// Stand-in of the Unity engine: IMGUI GUISkin (the styles GUI controls draw with).
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        private GUIStyle m_Label = new GUIStyle { name = "label" };

        public GUIStyle label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }
    }
}
