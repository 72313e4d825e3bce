// Stand-in of the Unity engine: AudioListener (enabled or not; nothing is heard).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
    }
}
