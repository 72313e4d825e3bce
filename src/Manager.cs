/*
 * Keeps a rating state in PlayerPrefs under "rate" and handles the user's feedback reply. Id 1
 * opens the store page and id 2 only declines. Both store -1, so RateApp returns early from then
 * on. Once the session count shared with SessionCountScript reaches three, RateApp resets it to
 * zero.
 */
using UnityEngine;

public class Manager : MonoBehaviour {
    private int mRate;

    static string RATE = "rate";
    
    void Start()
    {
        if (PlayerPrefs.HasKey(RATE))
        {
            mRate = PlayerPrefs.GetInt(RATE);


        }
        else
        {
            // On the first run this stores the default 0, so the key exists on later launches.
            PlayerPrefs.SetInt(RATE, mRate);
        }
        
        PlayerPrefs.SetInt(SessionCountScript.countID, SessionCountScript.countStartApp);
    }

    public void RateApp()
    {
        if (mRate == -1)
        {
            return;
        }

        if (SessionCountScript.countStartApp >= 3 && !SessionCountScript.showed)
        {
            SessionCountScript.countStartApp = 0;
            SessionCountScript.showed = true;
        }
        PlayerPrefs.SetInt(SessionCountScript.countID, SessionCountScript.countStartApp);

    }

    public void UserFeedBack(string id)
    {
        Debug.Log("Unity id:" + id);

        int result;
        if (int.TryParse(id, out result))
        {
            switch (result)
            {
                case 1:
                    Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
                    mRate = -1;
                    PlayerPrefs.SetInt(RATE, mRate);
                    break;
                case 2:
                    mRate = -1;
                    PlayerPrefs.SetInt(RATE, mRate);
                    break;
                default:
                    break;
            }
        }
    }
}
