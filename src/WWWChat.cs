/*
 * Singleton that polls a remote chat feed and posts messages to it, keeping a bounded local
 * history saved under HISTORYKEY. Update calls GetNewMessages every m_UPDATESECONDS while
 * Game.GameStatus is StateGame.None. GetNewMessages fetches the five newest entries, decrypts
 * fields that look like base64, trims them to the length caps and passes each one to CreateOrAdd.
 * CreateOrAdd appends unseen keys and announces them through OnNewMessage. PostMessage encrypts
 * and POSTs a message, records the returned key as the player's own and then polls at once.
 * RequestCoroutine sets m_InternetProblem from each request's outcome.
 */
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System;

using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------
public class WWWChat : Singleton<WWWChat>
{
	/// <summary>
	/// These caps are applied to received messages here and to outgoing text by
	/// WWWChatUIController.
	/// </summary>
	public const int MAXLENGHTMESSAGE = 35;
    public const int MAXAUTHORLENGHT = 15;

    /// <summary>
    /// The history and the list of own message keys are loaded and saved under this key.
    /// </summary>
    private const string HISTORYKEY = "ONLINECHATKEY";
    private const string KEYCRYPTO = "CHAT_CRYPTO_KEY_PLACEHOLDER";

    /// <summary>
    /// Created in Awake. It encrypts outgoing author and text and decrypts received fields that
    /// pass IsBase64String.
    /// </summary>
    private MyNotVerySecureCrypto crypto;

    public Action<HistoryChatItem> OnNewMessage;

	public const string BASE_URL = "https://chat-backend.example/";
    public const string BASE_CHAT = "onlinechat.json";
    /// <summary>
    /// Each poll asks only for the five entries with the highest timestamp, so older messages are
    /// never fetched.
    /// </summary>
    public const string PARAMS = "?orderBy=\"timestamp\"&limitToLast=5";
    //--------------------------------------------------------------
    protected WWWChat() { }

    //--------------------------------------------------------------
    public int HISTORYSIZE = 30;
    /// <summary>
    /// WWWChatUIController overwrites this every frame, with 3 while the panel is open and 10 while
    /// it is closed.
    /// </summary>
    public float m_UPDATESECONDS = 5f;
	// Set when the last request failed
	public bool m_InternetProblem;
    

    //--------------------------------------------------------------
    // Members
    float m_LastTimeUpdate;
	HistoryList m_History;
	/// <summary>
	/// Each read wraps the live list in a new read-only view, so later changes to the history show
	/// through it. While there is no history it returns an empty collection.
	/// </summary>
	public ReadOnlyCollection<HistoryChatItem> History
    {
        get
        {
            if (m_History == null)
            {
                return new ReadOnlyCollection<HistoryChatItem>(new List<HistoryChatItem>());
            }

            return new ReadOnlyCollection<HistoryChatItem>(m_History.m_HistoryList);
        }
    }

	//--------------------------------------------------------------
	void Awake ()
	{
		m_InternetProblem = false;
        
        // The history is loaded before the first poll. Setting m_LastTimeUpdate to now delays that
        // poll by one interval.
        m_History = new HistoryList();
        m_History.LoadFromPrefs(HISTORYKEY);
        crypto = new MyNotVerySecureCrypto(KEYCRYPTO);
        m_LastTimeUpdate = Time.time;
    }

	//--------------------------------------------------------------
	void Start ()
    {
	}

    //--------------------------------------------------------------
    void Update ()
	{
        if (Singleton<WWWChat>.Instance == null)
        {
            return;
        }

        // Polling pauses while the game state is anything other than StateGame.None.
        if (Time.time > (m_LastTimeUpdate + m_UPDATESECONDS) && Game.GameStatus == StateGame.None)
        {
            GetNewMessages();
        }
	}
    //--------------------------------------------------------------
    bool IsMineUID(string uid)
    {
        // Linear search over the keys recorded for messages this device posted.
        foreach(var msg in m_History.m_MyMessagesUIDList)
        {
            if (msg.Equals(uid))
            {
                return true;
            }
        }

        return false;
    }

    //--------------------------------------------------------------
    void GetNewMessages()
	{
        // The timer restarts when the request starts, not when it ends. Update therefore does not
        // start another request each frame while one is in flight.
        m_LastTimeUpdate = Time.time;

        var baseUrl = BASE_URL + BASE_CHAT + PARAMS;

        StartCoroutine(RequestCoroutine(baseUrl, null, null, (val) =>
        {
            // The response is an object keyed by message key, and each key becomes the item's uid.
            JSONObject taskItemsList = new JSONObject(val);
            var keys = taskItemsList.keys;

            foreach (var k in keys)
            {
                // One try per entry, so a malformed entry is skipped without stopping the rest of
                // the batch.
                try
                {
                    var uid = k;
                    var time = taskItemsList[k].GetField("timestamp").str;

                    string author;
                    string value;
                    // Both fields must look like base64 before either is decrypted. Otherwise both
                    // are shown as received.
                    if (IsBase64String(taskItemsList[k].GetField("author").str) && IsBase64String(taskItemsList[k].GetField("value").str))
                    {
                        author = crypto.Decrypt(taskItemsList[k].GetField("author").str);
                        value = crypto.Decrypt(taskItemsList[k].GetField("value").str);
                    }
                    else
                    {
                        author = taskItemsList[k].GetField("author").str;
                        value = taskItemsList[k].GetField("value").str;
                    }

                    var ismine = IsMineUID(uid);

                    // Caps are applied after decryption, so they limit the text that is displayed.
                    if (author.Length > MAXAUTHORLENGHT)
                    {
                        author = author.Substring(0, MAXAUTHORLENGHT);
                    }

                    if (value.Length > MAXLENGHTMESSAGE)
                    {
                        value = value.Substring(0, MAXLENGHTMESSAGE);
                    }

                    CreateOrAdd(uid, time, author, value, ismine);
                }
                catch (Exception)
                {
                }
            }

            // Saved once per successful poll. A failed poll has no callback and only sets
            // m_InternetProblem.
            m_History.SaveToPrefs(HISTORYKEY);
        }, null));
    }

    //--------------------------------------------------------------
    void CreateOrAdd(string uid, string timestamp, string author, string value, bool ismine)
    {
        if (m_History == null)
        {
            return;
        }

        var contains = false;
        // Every poll returns the same five newest entries, so matching by uid keeps repeats out of
        // the history.
        foreach(var item in m_History.m_HistoryList)
        {
            if (item.m_UID == uid)
            {
                contains = true;
            }
        }

        if (contains == false)
        {
            // The oldest item is dropped only when the count already exceeds HISTORYSIZE before
            // adding. With 30, the list grows to 31 and then stays at 31.
            if (m_History.m_HistoryList.Count > HISTORYSIZE)
            {
                m_History.m_HistoryList.RemoveAt(0);
            }

            var item = new HistoryChatItem(uid, timestamp, author, value, ismine);

            m_History.m_HistoryList.Add(item);

            // OnNewMessage fires only for keys not seen before, so subscribers never get the same
            // message twice from this path.
            if (OnNewMessage != null)
            {
                OnNewMessage.Invoke(item);
            }
        }
    }

    //--------------------------------------------------------------
    [ContextMenu("TestPost")]
    void TestPost()
    {
        PostMessage("TestAuthor", "TestMessage" + UnityEngine.Random.value, null, null);
    }

    //--------------------------------------------------------------
    public void PostMessage(string author, string value, Action<String> OnSuccess, Action<String> OnFail)
    {
        // Nothing is sent on missing input. OnFail gets "IsNullOrEmpty", which lets the caller
        // restore its UI.
        if (string.IsNullOrEmpty(author) || string.IsNullOrEmpty(value))
        {
            if (OnFail != null)
            {
                OnFail.Invoke("IsNullOrEmpty");
            }

            return;
        }

        // Both fields are encrypted before they go into the JSON. The receiving side decrypts a
        // message only if both its fields pass IsBase64String.
        var authorencrypto = crypto.Encrypt(author);
        var valueencrypto = crypto.Encrypt(value);

        //Raw POST request with JSON fields
        string json = string.Format("{{\"author\":\"{0}\",\"timestamp\":{{\".sv\": \"timestamp\"}},\"value\":\"{1}\"}}", authorencrypto, valueencrypto);
        // The nested timestamp object in the JSON above asks the server to fill in its own time,
        // so the timestamp ordering in PARAMS follows the server clock.
        var postData = System.Text.Encoding.GetEncoding("utf-8").GetBytes(json);

        var baseUrl = BASE_URL + BASE_CHAT;

        StartCoroutine(RequestCoroutine(baseUrl, postData, null, (val) =>
        {
            ///{"name": "-K7yGTTEp7O549EzTYtI"}
            var name = "-1";
            Debug.Log(val);
            // If the response has no "name" field, OnSuccess receives "-1" and no key is recorded.
            if (!string.IsNullOrEmpty(val))
            {
                JSONObject res = new JSONObject(val);
                if (res != null && res.HasField("name"))
                {
                    // The own-keys list is capped like the history: with 30 it stays at most 31
                    // long.
                    if (m_History.m_MyMessagesUIDList.Count > HISTORYSIZE)
                    {
                        m_History.m_MyMessagesUIDList.RemoveAt(0);
                    }

                    name = res.GetField("name").str;

                    // Recording the new key lets IsMineUID mark this message as the player's own
                    // when a later poll returns it.
                    m_History.m_MyMessagesUIDList.Add(name);
                }
            }

            if (OnSuccess != null)
            {
                OnSuccess.Invoke(name);
            }

            m_History.SaveToPrefs(HISTORYKEY);
            // Polls straight away so the new message appears without waiting a full interval. This
            // also restarts the poll timer.
            GetNewMessages();
        }, 
        OnFail));
    }

	//--------------------------------------------------------------
	protected IEnumerator RequestCoroutine(string url, byte[] postData, Dictionary<string, string> headers, Action<String> OnSuccess, Action<String> OnFail)
	{
		// POST appends a new child to the collection, whereas FirebaseRating uses PUT on a fixed
		// key.
		using (var www = postData != null ? new UnityEngine.Networking.UnityWebRequest(url, "POST") : 
            UnityEngine.Networking.UnityWebRequest.Get(url))
		{
			if (postData != null)
			{
				// set params
				www.uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(postData);
				www.downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer();

				if (headers != null)
				{
					foreach (string key in headers.Keys)
					{
						www.SetRequestHeader(key, headers[key]);
					}
				}
			}

			// send request
			yield return www.Send();
			if (!string.IsNullOrEmpty(www.error))
			{
                // Any error sets the flag and any success clears it. WWWChatUIController shows its
                // warning from this flag every frame.
                m_InternetProblem = true;

                if (www.error.Contains("crossdomain.xml") || www.error.Contains("Couldn't resolve"))
                {
                    Debug.Log("No internet connection or crossdomain.xml policy problem");
                }

				try
				{
					if (!string.IsNullOrEmpty(www.downloadHandler.text))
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
			}
			else
			{
				// request successful
                m_InternetProblem = false;
				if (OnSuccess != null)
				{
					OnSuccess.Invoke(www.downloadHandler.text);
				}
				
			}
		}
	}

	//--------------------------------------------------------------
	public static bool IsBase64String(string s)
	{
		s = s.Trim();
		// Same check as FirebaseRating.IsBase64String: trimmed length a multiple of 4, base64
		// letters only and up to three '=' at the end. For example "abcd" passes and "abc" fails.
		return (s.Length % 4 == 0) && System.Text.RegularExpressions.Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", System.Text.RegularExpressions.RegexOptions.None);
	}
}
