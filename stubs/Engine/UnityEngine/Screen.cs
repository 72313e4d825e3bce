// Stand-in of the Unity engine: Screen, sized by EngineServices.ScreenWidth/ScreenHeight.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return EngineServices.ScreenWidth; }
        }

        public static int height
        {
            get { return EngineServices.ScreenHeight; }
        }
    }
}
