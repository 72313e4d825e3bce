/*
 * One leaderboard row, whose fields are filled by RatingViewController. On enable its CanvasGroup
 * alpha is reset to 0, and it then gains 3 per unscaled second. The row is fully visible after
 * about a third of a second, even while game time is paused.
 */
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------
public class RatingView : MonoBehaviour
{
    public Image m_BackGround;
    public Text m_Nick;
    public Text m_Level;
    public Text m_WinLose;
    public Text m_WinRate;
    public Text m_Score;
    public CanvasGroup m_CanvasGroup;

    //------------------------------------------------------------
    void OnEnable()
    {
        m_CanvasGroup.alpha = 0;
    }

    //------------------------------------------------------------
	void Update ()
    {
        m_CanvasGroup.alpha += 3f * Time.unscaledDeltaTime;
	}
}
