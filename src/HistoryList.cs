/*
 * Serializable chat history. HistoryChatItem holds one message's id, timestamp, author, text and
 * an ownership flag, and HistoryList keeps the items plus the ids of the player's own messages.
 * Both lists round-trip through PlayerPrefs as pretty-printed JSON that is encoded as UTF-8 and
 * then as Base64.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HistoryChatItem
{
	[SerializeField] public string m_UID;
	[SerializeField] public long   m_TimeStamp;
	[SerializeField] public string m_Author;
	[SerializeField] public string m_Value;
	[SerializeField] public bool   m_IsMine;

	public HistoryChatItem(string uid, string timestamp, string author, string value, bool ismine) : this(uid, 0, author, value, ismine)
	{
		// A timestamp that does not parse leaves 0; for example, "abc" becomes 0.
		long.TryParse(timestamp, out m_TimeStamp);
	}

	public HistoryChatItem(string uid, long timestamp, string author, string value, bool ismine = false)
	{
		m_UID = uid;
		m_TimeStamp = timestamp;
		m_Author = author;
		m_Value = value;
		m_IsMine = ismine;
	}
}

[Serializable]
public class HistoryList
{
	[SerializeField] public List<HistoryChatItem> m_HistoryList;
	[SerializeField] public List<string> m_MyMessagesUIDList;

	public HistoryList()
	{
		m_HistoryList = new List<HistoryChatItem>();
		m_MyMessagesUIDList = new List<string>();
	}

	public void LoadFromPrefs(string key)
	{
		// Any decoding or parsing error is ignored, and the current lists stay as they were.
		try
		{
			var textEncoding = Encoding.UTF8;

			var base64String = PlayerPrefs.GetString(key, string.Empty);
			var base64Encoded = Convert.FromBase64String(base64String);
			var json = textEncoding.GetString(base64Encoded);

			JsonUtility.FromJsonOverwrite(json, this);
		}
		catch (Exception)
		{

		}
	}
	
	public void SaveToPrefs(string key)
	{
		try
		{
			var textEncoding = Encoding.UTF8;

			var json = JsonUtility.ToJson(this,true);
			var utfEncoded = textEncoding.GetBytes(json);
			var base64String = Convert.ToBase64String(utfEncoded);
			
			PlayerPrefs.SetString(key, base64String);
		}
		catch (Exception e)
		{
			// Save failures are only logged, and the previously stored value remains.
			Debug.Log (e.Message);
		}
	}
}
