/*
 * Pooled emoji bubble that grows in from zero scale and stays upright whatever its parent's
 * rotation. Once ChatInstance's show time runs out, it calls Push a single time.
 */
using UnityEngine;

public class EmojiGameObject : GameItem
{
	private float m_LifeTime = 2f;

	public UnityEngine.UI.Image m_Render;
	public UnityEngine.UI.Text  m_Text;

	public Transform m_Transform;
	Quaternion m_RelativeRotation;

	bool IsActive;

	public void Setup()
	{
		m_LifeTime          = ChatInstance.Instance.m_ShowMessageTime;
		m_Transform.localScale  = Vector3.zero;
		IsActive                = true;
		m_RelativeRotation      = Quaternion.identity;
	}

	void OnDisable()
	{
		m_LifeTime              = -1f;
		m_Transform.localScale  = Vector3.zero;
	}

	void Update()
	{
		// Grows by 3 per second, so it reaches full size in about a third of a second.
		if (m_Transform.localScale.x < 1f)
			m_Transform.localScale += 3 * Vector3.one * Time.deltaTime;

		transform.rotation = m_RelativeRotation;

		m_LifeTime -= Time.deltaTime;

		// IsActive ensures Push runs only once per Setup.
		if (m_LifeTime < 0f && IsActive)
		{
			IsActive = false;
			Push();
		}
	}
}
