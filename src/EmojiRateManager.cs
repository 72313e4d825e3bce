/*
 * Tracks how often each emoji id is sent and keeps the list sorted with the most used first. The
 * list is stored as JSON in PlayerPrefs together with the app version, and counts saved under
 * another version are discarded on load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EmojiRate
{
	[SerializeField] public int m_Id;
	[SerializeField] public int m_UsedCount;

	public EmojiRate(int id)
	{
		m_Id = id;
		m_UsedCount = 0;
	}
}

[System.Serializable]
public class EmojiRateManager 
{
	[SerializeField] public List<EmojiRate> m_RateList;

    [SerializeField] private string AppVer;

	public EmojiRateManager()
	{
		m_RateList = new List<EmojiRate>();
	}

    public void IncreaseRateEmoji(int id)
    {
		if (!ContainsId(id))
		{
			var emo = new EmojiRate(id);
			emo.m_UsedCount++;
			m_RateList.Add(emo);
		}
		else
		{
			foreach (EmojiRate e in m_RateList)
			{
				if (e.m_Id == id)
				{
					e.m_UsedCount++;
					break;
				}
			}
		}

		// Re-sorts after each change, so the first entries of RateList are the most used.
		m_RateList.Sort(SortByRate);
    }

	private int SortByRate(EmojiRate x, EmojiRate y)
	{
		// Ties go to the higher id; for example, counts {1:4, 2:3, 5:3} sort as 1, 5, 2.
		if (x.m_UsedCount == y.m_UsedCount)
			return y.m_Id - x.m_Id;

        return y.m_UsedCount - x.m_UsedCount;
    }

	private bool ContainsId(int id)
	{
		if (m_RateList == null) return false;
		
		foreach (EmojiRate e in m_RateList)
		{
			if (e.m_Id == id)
				return true;
		}
		
		return false;
	}

    public void LoadFromPrefs(string key)
    {
		var json = PlayerPrefs.GetString(key, string.Empty);
		JsonUtility.FromJsonOverwrite(json, this);

        // Data stamped with a different app version, or with none, is dropped and counting starts
        // over.
        if (!string.Equals(AppVer, Application.version))
        {
            m_RateList = new List<EmojiRate>();
        }
    }

    public void SaveToPrefs(string key)
    {
        // Stamped just before serializing so that LoadFromPrefs can compare it.
        AppVer =  Application.version;
        var json = JsonUtility.ToJson(this);

		PlayerPrefs.SetString(key, json);
	}
}
