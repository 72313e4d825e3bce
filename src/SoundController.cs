using UnityEngine;

/// <summary>
/// Plays an object's own named clips on its AudioSource.
/// </summary>
public class SoundController : MonoBehaviour
{
    public SoundManager.AudioClip_Dir_Class[] audioClip_Dir = new SoundManager.AudioClip_Dir_Class[0];
    public AudioSource source;

    /// <summary>
    /// Plays the clip over whatever already sounds. An unknown name plays nothing.
    /// </summary>
    public void PlayShot(string nameClip)
    {
        AudioClip clip = GetClip(nameClip);
        if (clip != null)
        {
            source.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Plays the clip only while the source is silent, so repeated calls do not stack.
    /// </summary>
    public void PlaySoloWithPlayControl(string nameClip)
    {
        AudioClip clip = GetClip(nameClip);
        if (clip == null || source.isPlaying)
        {
            return;
        }
        source.clip = clip;
        source.Play();
    }

    AudioClip GetClip(string nameClip)
    {
        foreach (var audioClip_Class in audioClip_Dir)
        {
            if (audioClip_Class.audioClipName == nameClip)
            {
                return audioClip_Class.audioClipvalue;
            }
        }
        return null;
    }
}
