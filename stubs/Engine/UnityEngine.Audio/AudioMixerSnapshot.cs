// Stand-in of the Unity engine: AudioMixerSnapshot (TransitionTo makes it its mixer's current snapshot).
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; private set; }

        internal AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        /// <summary>The blend over timeToReach is not modelled: the snapshot becomes current at once.</summary>
        public void TransitionTo(float timeToReach)
        {
            audioMixer.currentSnapshot = this;
        }
    }
}
