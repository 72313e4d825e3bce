/*
 * Plays the sound effect named by m_Tag through SoundManager, and can hook that to the attached UI
 * Button's click during Awake.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
    public string m_Tag;

    public bool m_AutoSubscribeUIButton;

    void Awake() {
        if (m_AutoSubscribeUIButton) {
            // When the flag is set, a Button must be on this same GameObject.
            var button = GetComponent<UnityEngine.UI.Button>();

            button.onClick.AddListener(PlaySoundByTag);
        }
    }
    //播放音效，可以用于按钮音效
    public void PlaySoundByTag()
    {
        SoundManager.Instance.PlayShotSingleSFX(m_Tag);
    }
}
