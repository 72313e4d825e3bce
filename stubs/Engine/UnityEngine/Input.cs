// Stand-in of the Unity engine: Input, read from host-set EngineServices.Acceleration.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration
        {
            get { return EngineServices.Acceleration; }
        }
    }
}
