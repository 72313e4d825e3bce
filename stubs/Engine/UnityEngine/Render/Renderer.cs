// Stand-in of the Unity engine: Renderer, the base of the components that draw (nothing draws).
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
