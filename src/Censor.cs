using System;
using System.Collections.Generic;

public class Censor 
{
	public Censor(IEnumerable<string> censoredWords)
	{
		if (censoredWords == null)
		{
			throw new ArgumentNullException("censoredWords");
		}
		
		// Copies the input, so later changes to the source sequence do not reach the filter.
		CensoredWords = new List<string>(censoredWords);
	}

	/// <summary> The words to censor. </summary>
	/// <remarks> Add and remove words from this list to update the filter. </remarks>
	public IList<string> CensoredWords
	{
		get;
		private set;
	}


	public string CensorText(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		
		string result = text;
		
		foreach (var censoredWord in CensoredWords)
		{
			// Case-sensitive substring replace, so "cat" inside "concatenate" becomes
			// "con***enate". Null or empty words make Replace throw.
			result = result.Replace(censoredWord, new string('*', censoredWord.Length));
		}
		
		return result;
	}
}
