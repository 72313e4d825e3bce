// Stand-in of the Unity engine: Font (a named font asset; nothing draws).
namespace UnityEngine
{
    public sealed class Font : Object
    {
    }
}
