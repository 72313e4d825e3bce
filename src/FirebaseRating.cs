/*
 * Singleton that talks to a remote JSON store over HTTP for the rating table. PutProfileData
 * writes one profile under users/<uid>.json with a PUT. GetProfilesData reads the top entries of
 * users with a GET. Both hand their URL to RequestCoroutine, which runs the request as a coroutine
 * on this object and passes the response text to the success or fail callback of that call. The
 * shared OnStartRequest and OnResultRequest events fire around each request, whichever method
 * started it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;

//------------------------------------------------------------
public class FirebaseRating : Singleton<FirebaseRating>
{
    public const string BASE_URL = "https://chat-backend.example/";
    public const string BASE_BD = "users";
    /// <summary>
    /// The query orders entries by their score field and keeps only the last 15 in that order,
    /// which are the 15 highest scores.
    /// </summary>
    public const string PARAMS = "?orderBy=\"score\"&limitToLast=15";

    /// <summary>
    /// Raised just before each request is sent, for any caller of this singleton.
    /// </summary>
    public Action OnStartRequest;

    /// <summary>
    /// Raised after each request finishes: true when the request had no error, false otherwise.
    /// </summary>
    public Action<bool> OnResultRequest;
    //--------------------------------------------------------------
    protected FirebaseRating() { }

    //--------------------------------------------------------------
    public void PutProfileData(string uid, string data, Action<String> OnSuccess, Action<String> OnFail)
    {
        // No request is started on missing input. OnFail gets the text "IsNullOrEmpty" instead of
        // a network error.
        if (String.IsNullOrEmpty(uid) || String.IsNullOrEmpty(data))
        {
            if (OnFail != null)
            {
                OnFail.Invoke("IsNullOrEmpty");
            }

            return;
        }

        //Raw PUT request with JSON fields
        var postData = Encoding.GetEncoding("utf-8").GetBytes(data);

        // For uid "abc" the path ends in users/abc.json, so a PUT replaces the whole record stored
        // under that key.
        var baseUrl = BASE_URL + BASE_BD + "/" + uid + ".json";

        StartCoroutine(RequestCoroutine(baseUrl, postData, null, OnSuccess, OnFail));
    }

    //--------------------------------------------------------------
    public void GetProfilesData(Action<String> OnSuccess, Action<String> OnFail)
    {
        var baseUrl = BASE_URL + BASE_BD + ".json" + PARAMS;
        StartCoroutine(RequestCoroutine(baseUrl, null, null, OnSuccess, OnFail));
    }

    //--------------------------------------------------------------
    protected IEnumerator RequestCoroutine(string url, byte[] postData, Dictionary<string, string> headers, Action<String> OnSuccess, Action<String> OnFail)
    {
        // A body means PUT and no body means GET. The method is chosen only by whether postData is
        // null.
        using (var www = postData != null ? new UnityEngine.Networking.UnityWebRequest(url, "PUT") :
            UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            if (postData != null)
            {
                // set params
                www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(postData);
                // The two-argument UnityWebRequest constructor attaches no handlers, so both are
                // set here. The success callback reads downloadHandler.text.
                www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();

                // Headers are applied only when there is a body. Every caller in this document
                // passes null.
                if (headers != null)
                {
                    foreach (string key in headers.Keys)
                    {
                        www.SetRequestHeader(key, headers[key]);
                    }
                }
            }

            if (OnStartRequest != null)
            {
                OnStartRequest.Invoke();
            }

            // send request
            yield return www.Send();
            if (!String.IsNullOrEmpty(www.error))
            {
                if (www.error.Contains("crossdomain.xml") || www.error.Contains("Couldn't resolve"))
                {
                    Debug.Log("No internet connection or crossdomain.xml policy problem");
                }

                // The error body is parsed only to log a server "error" field. Any parse exception
                // is swallowed so that OnFail still runs.
                try
                {
                    if (!String.IsNullOrEmpty(www.downloadHandler.text))
                    {
                        JSONObject res = new JSONObject(www.downloadHandler.text);
                        if (res != null && res.HasField("error"))
                        {
                            Debug.Log(res.GetField("error").str);
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                if (OnFail != null)
                {
                    OnFail.Invoke(www.error);
                }

                if (OnResultRequest != null)
                {
                    OnResultRequest.Invoke(false);
                }
            }
            else
            {
                // request successful
                if (OnSuccess != null)
                {
                    // The raw response text is handed over unparsed. Parsing is left to the
                    // caller, for example PlayerGlobalRating.ParseData.
                    OnSuccess.Invoke(www.downloadHandler.text);
                }

                if (OnResultRequest != null)
                {
                    OnResultRequest.Invoke(true);
                }
            }
        }
    }

    //--------------------------------------------------------------
    public static bool IsBase64String(string s)
    {
        // Accepts strings whose trimmed length is a multiple of 4 and that contain only base64
        // letters, followed by up to three '=' at the end. For example "abcd" and "abc=" pass, but
        // "abc" fails on length. A null argument throws at Trim.
        s = s.Trim();
        return (s.Length % 4 == 0) && System.Text.RegularExpressions.Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", System.Text.RegularExpressions.RegexOptions.None);
    }
}
