using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Шрифт для текущего языка из Resources/Fonts/&lt;язык&gt;; null - оставить шрифт надписи.
/// </summary>
public static class FontSelector
{
	private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

	public static Font GetFont()
	{
		Font font;
		if (!fonts.TryGetValue(Words.Language, out font))
		{
			font = Resources.Load<Font>("Fonts/" + Words.Language);
			fonts[Words.Language] = font;
		}
		return font;
	}
}
