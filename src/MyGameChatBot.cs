/*
 * Makes a Player post random emojis now and then. Update rolls a 50% chance at random intervals,
 * and the OnSend handler may answer other messages after a short delay. Both paths share
 * m_LastShowTime, so a delayed reply is skipped if the bot posted within ChatInstance's show time.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent (typeof(Player))]
public class MyGameChatBot : MonoBehaviour 
{
	float m_LastShowTime;
	float m_RepeatTime;
	Player m_Player;
	
	void Start()
	{
		m_Player = GetComponent<Player>();
		m_LastShowTime = Time.timeSinceLevelLoad;
		// With the default show time of 3, the interval falls between 9 and 30 seconds.
		m_RepeatTime = UnityEngine.Random.Range(ChatInstance.Instance.m_ShowMessageTime+6f,30f);
		ChatInstance.Instance.OnSend += OnSendHandler;
	}

	void Update()
	{
		SomeTimesSendInChat();
	}
	
	private void SomeTimesSendInChat()
	{
		// The timer restarts even when the 50% roll fails, so a failed roll is not retried on the
		// next frame.
		if (m_LastShowTime + m_RepeatTime < Time.timeSinceLevelLoad)
		{
			m_RepeatTime = UnityEngine.Random.Range(ChatInstance.Instance.m_ShowMessageTime+6f,30f);
			m_LastShowTime = Time.timeSinceLevelLoad;

        	if (ChatInstance.Instance && UnityEngine.Random.value <0.5f)
				ChatInstance.Instance.SendChatRandomMessage(m_Player.profile.nameUser, m_Player.transform, m_Player.gameObject);
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void OnDestroy()
	{
		if (ChatInstance.Instance)
			ChatInstance.Instance.OnSend -= OnSendHandler;
	}

    void OnSendHandler(EmojiBase emo, string userName, GameObject o)
	{
		if (!m_Player.IsActive) return;

		// Messages with no sender object get a reply 10% of the time.
		if (o == null)
		{
			if (UnityEngine.Random.value > 0.9f)
				StartCoroutine(TimedSendMessage(emo));
			return;
		}
		
		var x = o.GetComponent<Player>();
		if (x == null) return;

		// Шанс срабатывания.
		if (UnityEngine.Random.value > 0.1f)
			return; 

		// Replies only when its own party is Undefined, the sender is not a bot and the sender is
		// within 20 units.
		if (m_Player.party == PartyGroup.Undefined
		    && x.isBot == false
		    && Vector3.Distance(m_Player.transform.position, x.transform.position) < 20f)
		{
			StartCoroutine(TimedSendMessage(emo));
		}
	}

	IEnumerator TimedSendMessage(EmojiBase emo)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f , 1f));
		// Rechecked after the wait because the chat or the player may have changed in the
		// meantime.
		if (ChatInstance.Instance && m_Player.IsActive && (m_LastShowTime + ChatInstance.Instance.m_ShowMessageTime < Time.timeSinceLevelLoad))
		{
			m_LastShowTime = Time.timeSinceLevelLoad;
			ChatInstance.Instance.SendChatRandomMessage(m_Player.profile.nameUser, m_Player.transform, m_Player.gameObject);
		}
	}
}
