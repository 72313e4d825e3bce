// Stand-in of the Unity engine: IMGUI GUI (nothing draws; a Button answers a host tap from EngineHost.ClickAt).
namespace UnityEngine
{
    public static class GUI
    {
        private static GUISkin s_Skin;

        /// <summary>The skin in use; the built-in one until another is set.</summary>
        public static GUISkin skin
        {
            get
            {
                if (s_Skin == null)
                {
                    s_Skin = ScriptableObject.CreateInstance<GUISkin>();
                }
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        /// <summary>Draws a box: nothing draws headless.</summary>
        public static void Box(Rect position, string text)
        {
        }

        /// <summary>True when a tap the host made with EngineHost.ClickAt lies in position.</summary>
        public static bool Button(Rect position, string text)
        {
            return EngineHost.TakeClick(position);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return EngineHost.TakeClick(position);
        }
    }
}
