/*
 * Emoji data asset. EmojiBase holds one emoji's group, sprite, id and label, and EmojiLibrary
 * keeps the serialized list with helpers that renumber ids and pick emojis at random, either from
 * the whole list or by emotion group. The pick methods return a default EmojiBase when nothing
 * matches, while GetGroupEmoji returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct EmojiBase
{
	[SerializeField] public EmotionGroup m_EmojiGroup;
	[SerializeField] public Sprite m_EmojiSprite;
	/// <summary>
	/// Matched against SendMessageView ids and usage-rate entries; SetId renumbers it to the list
	/// index.
	/// </summary>
	[SerializeField] public int    m_Id;
	[SerializeField] public string m_IdLocalizeWord;
	[SerializeField] public bool   m_Premium;

	public void SetID(int value)
	{
        m_Id = value;
    }
}

[CreateAssetMenu(fileName = "EmojiLibrary",menuName = "Chat/EmojiLib",order = 1)]
public class EmojiLibrary : ScriptableObject 
{
	[SerializeField] public List<EmojiBase> m_Emojis;
	
	void Awake () 
	{

	}
	
	[ContextMenu("Set new id for all emoji")]
	public void SetId()
	{
		for (int i = 0; i < m_Emojis.Count; ++i)
		{
			// EmojiBase is a struct, so the list indexer returns a copy; the copy is changed and
			// then written back.
			EmojiBase e = m_Emojis[i];
			e.SetID(i);
			m_Emojis[i] = e;
		}
	}

	private void AddNew()
	{
		m_Emojis.Add(new EmojiBase());
	}

	private void Remove(int index)
	{
		m_Emojis.RemoveAt(index);
	}

	public EmojiBase GetRandomEmoji()
	{
		// An empty library yields the default struct, with a null sprite and id 0.
		if (m_Emojis.Count == 0) return new EmojiBase();

		// Integer Random.Range excludes its maximum, so the index runs from 0 to Count-1.
		return m_Emojis[UnityEngine.Random.Range(0, m_Emojis.Count)];
	}
	
	public EmojiBase GetRandomEmoji(List<EmojiBase> emoji)
	{
		if (emoji.Count == 0) return new EmojiBase();
		
		return emoji[UnityEngine.Random.Range(0, emoji.Count)];
	}

	public EmojiBase GetRandomEmojiByGroup(EmotionGroup value)
	{
		var context = new List<EmojiBase>();

		foreach (EmojiBase e in m_Emojis)
		{
			if (e.m_EmojiGroup == value)
				context.Add(e);
		}

		if (context.Count > 0)
			return context[UnityEngine.Random.Range(0, context.Count)];

		return new EmojiBase();
	}

	public List<EmojiBase> GetGroupEmoji(EmotionGroup value)
	{
		var context = new List<EmojiBase>();

		foreach (EmojiBase e in m_Emojis)
		{
			if (e.m_EmojiGroup == value)
				context.Add(e);
		}

		if (context.Count > 0)
			return context;

		return null;
	}

	/// <summary>
	/// Keeps the first emoji of each group in list order; for example, groups A, B, A, C give the
	/// first A, then B and C.
	/// </summary>
	public List<EmojiBase> GetAvailableGroup()
	{
		var context = new List<EmojiBase>();

		foreach (EmojiBase e in m_Emojis)
		{
			if (!AlreadyExistGroup(context, e.m_EmojiGroup))
				context.Add(e);
		}

		return context;
	}

	private bool AlreadyExistGroup(List<EmojiBase> e, EmotionGroup g)
	{
		bool result = false;

		foreach (EmojiBase emo in e)
		{
			if (emo.m_EmojiGroup == g)
				result = true;
		}

		return result;
	}
}
