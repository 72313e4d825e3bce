using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Локализованные тексты по ключу из файла Resources/words_&lt;язык&gt; (строки "ключ=текст").
/// </summary>
public static class Words
{
	public static Action onLanguageChanged;

	private static string language = "en";
	private static Dictionary<string, string> words;

	/// <summary>
	/// Setting a language reloads the texts and raises onLanguageChanged.
	/// </summary>
	public static string Language
	{
		get { return language; }
		set
		{
			language = value;
			words = null;
			if (onLanguageChanged != null)
			{
				onLanguageChanged();
			}
		}
	}

	/// <summary>
	/// The text for the key in the current language, or "ERROR!" for an unknown key.
	/// </summary>
	public static string GetWords(string key)
	{
		if (words == null)
		{
			words = Load(language);
		}
		string text;
		if (key != null && words.TryGetValue(key, out text))
		{
			return text;
		}
		return "ERROR!";
	}

	private static Dictionary<string, string> Load(string lang)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("words_" + lang);
		if (asset == null)
		{
			Debug.LogWarning("Words: no texts for language " + lang);
			return result;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				result[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
		return result;
	}
}
