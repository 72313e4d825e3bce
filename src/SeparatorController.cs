using UnityEngine;

/// <summary>
/// Marks an HP bar with a separator every valuePerSeparator points of maxValue, as children of
/// this RectTransform placed by their anchors.
/// </summary>
public class SeparatorController : MonoBehaviour
{
    public float maxValue;
    public float valuePerSeparator = 100f;
    public RectTransform separatorPrefab;

    /// <summary>
    /// Replaces the old separators. With maxValue 350 and 100 per separator, marks go at 100, 200
    /// and 300; none goes at the bar's end.
    /// </summary>
    public void Create()
    {
        transform.DestroyChildren();
        for (float value = valuePerSeparator; value < maxValue; value += valuePerSeparator)
        {
            RectTransform separator = Instantiate(separatorPrefab, transform);
            float part = value / maxValue;
            separator.anchorMin = new Vector2(part, 0f);
            separator.anchorMax = new Vector2(part, 1f);
            separator.anchoredPosition = Vector2.zero;
        }
    }
}
