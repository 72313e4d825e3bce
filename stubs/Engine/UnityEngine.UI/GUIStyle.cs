// Stand-in of the Unity engine: IMGUI GUIStyle (a named look; nothing draws).
namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public string name { get; set; }

        public GUIStyle()
        {
            name = string.Empty;
        }

        /// <summary>A copy of another style.</summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
        }
    }
}
