/*
 * Keeps the local player's rating entry in sync with the remote table and holds the downloaded
 * leaderboard for display. SendDataToServer builds a PlayerGlobalData from DataManager's profile
 * and PUTs it through FirebaseRating, keyed by this device's identifier. GetDataFromServer fetches
 * the top profiles. ParseData then rebuilds m_ListProfiles from the reply, appends the local
 * player if absent and sorts by score, highest first, before the caller's callback runs.
 * FillTableRatingRandom posts ten generated profiles from the context menu.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

//------------------------------------------------------------
[Serializable]
public class PlayerGlobalData
{
    [SerializeField]
    public string uid;
    [SerializeField]
    public int score;
    [SerializeField]
    public int level;
    [SerializeField]
    public int winCount;
    [SerializeField]
    public int loseCount;
    [SerializeField]
    public string playerName;

    //------------------------------------------------------------
    public void LoadFromJson(string json)
    {
        // FromJsonOverwrite writes only the fields present in the JSON into this object. Keys
        // missing from a server entry keep their current values, which are the defaults on a fresh
        // instance.
        JsonUtility.FromJsonOverwrite(json, this);
    }

    //------------------------------------------------------------
    public string SaveToJson()
    {
        return JsonUtility.ToJson(this);
    }
}

//------------------------------------------------------------
public class PlayerGlobalRating : Singleton<PlayerGlobalRating>
{
    public List<PlayerGlobalData> m_ListProfiles;

    //------------------------------------------------------------
    protected PlayerGlobalRating() { }

    //------------------------------------------------------------
    void OnEnable()
    {
        // Starts with an empty list, so readers such as the rating table see no entries rather
        // than null before the first download.
        m_ListProfiles = new List<PlayerGlobalData>();
    }

    //------------------------------------------------------------
    void OnDisable()
    {
    }

    //------------------------------------------------------------
    void PlayerRatingChangeHandler(int v)
    {
        SendDataToServer();
    }

    //------------------------------------------------------------
    void PlayerNameChangeHandler(string v)
    {
        SendDataToServer();
    }

    //------------------------------------------------------------
    [ContextMenu("Send Data")]
    public void SendDataToServer()
    {
        var data = MakePlayerData();

        var json = data.SaveToJson();

        // No callbacks are passed, so the outcome is visible only through FirebaseRating's shared
        // OnResultRequest event.
        Singleton<FirebaseRating>.Instance.PutProfileData(GetUIDPlayer(), json, null, null);
    }

    //------------------------------------------------------------
    PlayerGlobalData MakePlayerData()
    {
        var data = new PlayerGlobalData();

        data.playerName = DataManager.Instance.Profile.nameUser;
        data.level = DataManager.Instance.Profile.level;
        data.winCount = DataManager.Instance.Profile.wincount;
        data.loseCount = DataManager.Instance.Profile.losecount;
        data.score = DataManager.Instance.Profile.score;
        // The uid field uses the same device identifier as the PUT path, so the stored record's
        // uid matches its key.
        data.uid = GetUIDPlayer();

        return data;
    }

    //------------------------------------------------------------
    public void GetDataFromServer(Action OnSuccess, Action OnFail)
    {
        // The success lambda parses before notifying, so OnSuccess runs after m_ListProfiles is
        // rebuilt. On failure the previous list stays untouched.
        Singleton<FirebaseRating>.Instance.GetProfilesData((val) =>
        {
            ParseData(val);

            if (OnSuccess != null)
            {
                OnSuccess.Invoke();
            }
        },
        (val) =>
        {

            if (OnFail != null)
            {
                OnFail.Invoke();
            }
        });
    }

    //------------------------------------------------------------
    void ParseData(string data)
    {
        // The list is replaced before parsing. A parse error therefore leaves an empty or partial
        // list rather than the previous one, and the catch only logs it.
        m_ListProfiles = new List<PlayerGlobalData>();

        try
        {
            var json = new JSONObject(data);

            foreach(var jsonitem in json.list)
            {
                var item = new PlayerGlobalData();
                // Each entry is turned back into text with ToString so that JsonUtility can read
                // it into a PlayerGlobalData.
                item.LoadFromJson(jsonitem.ToString());

                m_ListProfiles.Add(item);
            }

            // If the local player is not among the returned entries, for example because they rank
            // below the top 15, an entry built from the local profile is added so that they still
            // appear.
            if (ContainsPlayerUID() == false)
            {
                var player = MakePlayerData();
                m_ListProfiles.Add(player);
            }

            SortProliles();
        }
        catch(Exception e)
        {
        	Debug.LogError(e.Message);
        }
    }

    //------------------------------------------------------------
    void SortProliles()
    {
        m_ListProfiles.Sort(ProrileComparer);
    }

    //------------------------------------------------------------
    int ProrileComparer(PlayerGlobalData x, PlayerGlobalData y)
    {
        // Returns y minus x, which puts higher scores first. With x 100 and y 300 the result is
        // 200 > 0, so y sorts before x.
        return y.score - x.score;
    }

    //------------------------------------------------------------
    bool ContainsPlayerUID()
    {
        var contains = false;
        var uid = GetUIDPlayer();

        // Stops at the first profile whose uid equals this device's identifier.
        foreach(var pg in m_ListProfiles)
        {
            if (uid.Equals(pg.uid))
            {
                contains = true;
                break;
            }
        }

        return contains;
    }

    //------------------------------------------------------------
    public string GetUIDPlayer()
    {
        // The same value is the PUT key, the uid written into each entry and the value
        // RatingViewController compares against to highlight the player's row.
        return SystemInfo.deviceUniqueIdentifier;
    }
    
    //------------------------------------------------------------
    public PlayerGlobalData GetProfileDataByUID(string uid)
    {
        // Linear search that returns the first profile with a matching uid, or null when none
        // matches.
        foreach(var pg in m_ListProfiles)
        {
            if (uid.Equals(pg.uid))
            {
                return pg;
            }
        }

        return null;
    }

    [ContextMenu("Fill Table Rating Data")]
    public void FillTableRatingRandom()
    {
        StartCoroutine(Fill());
    }

    /// <summary>
    /// Posts ten profiles with random names and stats, keyed by the device id plus "_0" to "_9". It
    /// waits one end of frame between PUTs. Each PUT runs in its own coroutine, so the loop does
    /// not wait for responses.
    /// </summary>
    IEnumerator Fill()
    {
        for(int i = 0; i < 10; i++)
        {
            var send = true;
            var pName = Singleton<Names>.Instance.GetNameRandom();
            
            // Names are capped at 15 characters, the same cap WWWChat.MAXAUTHORLENGHT applies to
            // chat authors.
            if (pName.Length>15)
            {
                pName = pName.Substring(0, 15);
            }

            var data = new PlayerGlobalData();
            data.playerName = pName;
            // The integer Random.Range excludes its upper bound, so score falls in 10–1999 and the
            // other stats in 5–9.
            data.score = UnityEngine.Random.Range(10, 2000);
            data.winCount = UnityEngine.Random.Range(5, 10);
            data.loseCount = UnityEngine.Random.Range(5, 10);
            data.level = UnityEngine.Random.Range(5, 10);

            data.uid = GetUIDPlayer() + "_" + i;

            var json = JsonUtility.ToJson(data);

            Singleton<FirebaseRating>.Instance.PutProfileData(data.uid, json, 
                (v) =>
                {
                    send = false;
                },
                null);

            yield return new WaitForEndOfFrame();
        }
    }
}
