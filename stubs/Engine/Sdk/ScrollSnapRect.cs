// Stand-in of the ScrollSnapRect UI asset: on a horizontal ScrollRect whose content holds one page per child, each as wide as the view.
using UnityEngine;
using UnityEngine.UI;

public class ScrollSnapRect : MonoBehaviour
{
    /// <summary>The page nearest to the middle of the view, from how far the content is scrolled left.</summary>
    public int NearestPage
    {
        get
        {
            int pages = Mathf.Max(1, GetComponent<ScrollRect>().content.childCount);
            return Mathf.Clamp(Mathf.RoundToInt(ScrolledBy / PageWidth), 0, pages - 1);
        }
    }

    /// <summary>How far, in pixels, the nearest page sits from the middle of the view.</summary>
    public float NearestPageDistanceFromCenter
    {
        get { return Mathf.Abs(ScrolledBy - NearestPage * PageWidth); }
    }

    private float ScrolledBy
    {
        get { return -GetComponent<ScrollRect>().content.anchoredPosition.x; }
    }

    private float PageWidth
    {
        get { return GetComponent<RectTransform>().rect.width; }
    }
}
