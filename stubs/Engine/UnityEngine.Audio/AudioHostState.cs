// Stand-in of the Unity engine: host-side making and read-outs of the audio assets (not Unity API).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public static class AudioHostState
    {
        /// <summary>A mixer asset with snapshots of these names, as the editor makes one.</summary>
        public static AudioMixer CreateMixer(string name, params string[] snapshotNames)
        {
            AudioMixer mixer = new AudioMixer();
            mixer.name = name;
            foreach (string snapshotName in snapshotNames)
            {
                mixer.snapshots.Add(new AudioMixerSnapshot(mixer, snapshotName));
            }
            return mixer;
        }

        /// <summary>The snapshot the mixer last transitioned to, or null.</summary>
        public static AudioMixerSnapshot CurrentSnapshot(AudioMixer mixer)
        {
            return mixer.currentSnapshot;
        }

        /// <summary>Every clip the source was told to play (Play and PlayOneShot), in order.</summary>
        public static IList<AudioClip> ClipsPlayed(AudioSource source)
        {
            return source.played.AsReadOnly();
        }
    }
}
