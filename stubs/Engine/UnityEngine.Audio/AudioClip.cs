// Stand-in of the Unity engine: AudioClip (a named sound of a given length; no samples are kept).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        /// <summary>The length in seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>A clip of lengthSamples samples at frequency Hz, so length = lengthSamples / frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = (float)lengthSamples / frequency;
            return clip;
        }
    }
}
