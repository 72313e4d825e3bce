/*
 * Central chat hub. Awake loads per-emoji usage counts from PlayerPrefs and publishes this
 * component as the static Instance. SendChatMessage can show an emoji bubble at a transform, and
 * it then raises OnSend for listeners such as the chat view helper and bots. Usage counts are
 * bumped and saved through IncreaseRateEmoji, and RateList exposes them in usage order.
 */
using UnityEngine;
using System;
using System.Collections.ObjectModel;

public class ChatInstance : MonoBehaviour
{
	const string KEYMANAGER = "RATEMANAGEREMOJI";
	/// <summary>
	/// Set in Awake and OnEnable and cleared in OnDisable, so callers test it before use.
	/// </summary>
	public static ChatInstance    Instance;
	public EmojiLibrary           m_Library;
	public EmojiRateManager       m_RateManager;
	public EmojiGameObject        m_EmojiGameObject;
	/// <summary>
	/// Raised by every SendChatMessage call, with or without a spawn point; sender is null when no
	/// scene object is passed.
	/// </summary>
	public Action<EmojiBase, string, GameObject> OnSend;

	public float m_ShowMessageTime = 3f;

	void Awake ()
	{
		m_RateManager = new EmojiRateManager();
		m_RateManager.LoadFromPrefs(KEYMANAGER);
		Instance = this;
	}

	public ReadOnlyCollection<EmojiRate> RateList
	{
		get
		{
			// Wraps the live list in a new read-only view on each call, so later increments and
			// re-sorting show through without a copy.
			return new ReadOnlyCollection<EmojiRate>(m_RateManager.m_RateList);
		}
	}

	public void IncreaseRateEmoji(int id)
	{
		m_RateManager.IncreaseRateEmoji (id);
		// Saves after every increment, so counts persist without a separate save step.
		m_RateManager.SaveToPrefs(KEYMANAGER);
	}

	void OnEnable()
	{
		Instance = this;
	}

	void OnDisable()
	{
		Instance = null;
	}

	void Start () 
	{

	}

	public void SendChatMessage(EmojiBase e, string senderName, Transform emojiSpawn = null, GameObject sender = null)
	{
		if (emojiSpawn)
		{
			// Clears earlier bubbles under this spawn point, so only the newest emoji shows there.
			foreach (var i in emojiSpawn.GetComponentsInChildren<EmojiGameObject>())
				DestroyObject(i.gameObject);
			
			var emo = UnityPoolManager.Instance.PopOrCreate<EmojiGameObject>(m_EmojiGameObject, emojiSpawn.position, Quaternion.identity);
			emo.transform.SetParent(emojiSpawn);
			emo.m_Render.sprite = e.m_EmojiSprite;
			emo.m_Text.text = e.m_IdLocalizeWord;
			emo.Setup();
		}

		if (OnSend != null) 
			OnSend(e, senderName, sender);
	}

	public void SendChatRandomMessageByGroup (EmotionGroup e, string senderName,Transform emojiSpawn = null, GameObject sender = null)
	{
		var emo = m_Library.GetRandomEmojiByGroup (e);
		SendChatMessage(emo, senderName, emojiSpawn, sender);
	}

	public void SendChatRandomMessage(string senderName, Transform emojiSpawn = null, GameObject sender = null)
	{
		var emo = m_Library.GetRandomEmoji();
		SendChatMessage(emo, senderName, emojiSpawn, sender);
	}
}
