/*
 * Fills the rating window each time it is enabled. It clears old rows, shows the loading indicator
 * and asks PlayerGlobalRating to download the table. On success it spawns one RatingView per
 * profile, one every 0.1 real seconds. On failure it shows the warning instead. Disabling stops a
 * fill that is still running.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

//------------------------------------------------------------
public class RatingViewController : MonoBehaviour
{
    public RectTransform m_ContentHolder;
	public RatingView m_RatingViewObject;
    public GameObject m_Warning;
    public GameObject m_Loading;
    public ScrollRect m_ScrollView;
    public Sprite m_PlayerBack;

    //------------------------------------------------------------
    void OnEnable()
    {
        m_ContentHolder.DestroyChildren();
        
        ActivateWarning(false);
        ActivateLoading(true);

        // The download is asynchronous, so OnEnable returns while the loading indicator is still
        // shown.
        Singleton<PlayerGlobalRating>.Instance.GetDataFromServer(OnSuccess, OnFail);

		Analytics.CustomEvent("ShowRatingWindow", null);
    }

    //------------------------------------------------------------
    void OnDisable()
    {
        StopAllCoroutines();
    }

    //------------------------------------------------------------
    void ActivateWarning(bool value)
    {
        m_Warning.SetActive(value);
    }

    //------------------------------------------------------------
    void ActivateLoading(bool value)
    {
        m_Loading.SetActive(value);
    }

    //------------------------------------------------------------
    void OnSuccess()
    {
        // The download can finish after the window has closed. This guard keeps such late
        // callbacks from touching the UI or starting a coroutine on an inactive object.
        if (!isActiveAndEnabled)
        {
            return;
        }

        ActivateWarning(false);
        ActivateLoading(false);

        StartCoroutine(FillTable());
    }

	//------------------------------------------------------------
	void OnFail()
	{
        if (!isActiveAndEnabled)
        {
            return;
        }

        ActivateWarning(true);
        ActivateLoading(false);
	}

    //------------------------------------------------------------
    IEnumerator FillTable()
    {
        int i = 0;

        // Reads the list that ParseData has just rebuilt, already sorted by score.
        foreach(var item in Singleton<PlayerGlobalRating>.Instance.m_ListProfiles)
        {
            var view = Instantiate(m_RatingViewObject, m_ContentHolder);
            SetupView(view, item, i);
            i++;

            // Each new row gives the scroll view a fresh vertical velocity.
            m_ScrollView.velocity = new Vector2(0, 1000);

            // A realtime wait keeps rows appearing even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    //------------------------------------------------------------
    void SetupView(RatingView view, PlayerGlobalData data, int index)
    {
        // The local player's row gets the m_PlayerBack sprite. Other rows hide their background at
        // odd indexes, which gives alternating stripes. The index counts every row, including the
        // player's.
        if (data.uid == Singleton<PlayerGlobalRating>.Instance.GetUIDPlayer())
        {
            view.m_BackGround.sprite = m_PlayerBack;
        }
        else
        {
            if ((index % 2) != 0)
            {
                view.m_BackGround.enabled = false;
            }
        }

        view.m_Nick.text = data.playerName;
        view.m_Level.text = data.level.ToString();
        view.m_WinLose.text = string.Format("{0}/{1}", data.winCount, data.loseCount);

        // wr holds the total number of games first and then becomes the win percentage. With no
        // games it stays 0 and shows "0.0%". With 3 wins and 1 loss, 3/4*100 = 75 shows "75.0%".
        float wr = data.winCount + data.loseCount;
        if (wr > 0)
        {
            wr = (data.winCount / wr) * 100f;
        }

        view.m_WinRate.text = string.Format("{0:F1}%", wr);
        view.m_Score.text = data.score.ToString();
    }
}
