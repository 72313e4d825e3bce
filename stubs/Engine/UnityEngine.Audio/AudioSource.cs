// Stand-in of the Unity engine: AudioSource (plays for its clip's length of unscaled game time; nothing sounds).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;

        private bool m_Playing;
        private float m_PlayingUntil;
        internal readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>True from Play or PlayOneShot until the clip's length has passed, or for ever while looping its clip;
        /// disabling the source stops it.</summary>
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    m_Playing = false;
                }
                if (!m_Playing)
                {
                    return false;
                }
                if (m_Loop && m_Clip != null)
                {
                    return true;
                }
                m_Playing = Time.unscaledTime < m_PlayingUntil;
                return m_Playing;
            }
        }

        /// <summary>Plays its clip from the start.</summary>
        public void Play()
        {
            if (m_Clip == null || !CanPlay())
            {
                return;
            }
            played.Add(m_Clip);
            m_Playing = true;
            m_PlayingUntil = Time.unscaledTime + m_Clip.length;
        }

        /// <summary>Plays the clip once over what is playing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            played.Add(clip);
            m_PlayingUntil = Mathf.Max(m_Playing ? m_PlayingUntil : 0f, Time.unscaledTime + clip.length);
            m_Playing = true;
        }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }
    }
}
