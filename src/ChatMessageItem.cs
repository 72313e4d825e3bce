/*
 * Chat history entry that fades in from fully transparent over about half a second each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMessageItem : MonoBehaviour 
{
	public CanvasGroup m_CanvasGroup;
	public Image	m_Smile;
	public Text		m_UserName;
	public Text		m_Message;
	public GameObject Holder;

	public void OnEnable()
	{
		m_Smile.preserveAspect = true;
		m_CanvasGroup.alpha = 0f;
	}

	void Update()
	{
		if (m_CanvasGroup.alpha == 1)
			return;

		// Unscaled time keeps the fade running even when Time.timeScale is zero.
		m_CanvasGroup.alpha += Time.unscaledDeltaTime * 2f;
		m_CanvasGroup.alpha = Mathf.Clamp01(m_CanvasGroup.alpha);
	}
}
