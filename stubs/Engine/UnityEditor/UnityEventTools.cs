// Stand-in of the Unity engine: UnityEditor.Events.UnityEventTools, the persistent (scene and prefab) event wiring.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        // A method with no argument, on an event of any arguments.
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call);
        }

        // A method with one float argument fixed in the wiring.
        public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument)
        {
            unityEvent.AddPersistentCall(call, argument);
        }
    }
}
