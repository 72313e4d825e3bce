/*
 * Drives the chat panel. It mirrors WWWChat's history as message rows under ContentPanel, opens
 * and closes the panel, counts unseen messages for a badge and sends the player's input. Start
 * builds rows from the stored history, and while enabled OnNewMessageHandler adds a row for each
 * message WWWChat announces. Update pushes the open state to the animator and background,
 * refreshes the badge and sets WWWChat's poll interval. Names and text pass through a Censor built
 * from the word lists in textCensoreAsset before display.
 */
using System.IO;
using System.Collections.Generic;
using System;

using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------------------
public class WWWChatUIController : MonoBehaviour
{
    public ShowOffEmoji m_ShowEmoji;
    public Animator m_Animator;

    public InputField m_Input;
    public Button m_ButtonSend;
    public int MAXITEMS = 10;

    public ChatMessageItem BotChatItemEnemy;
    public ChatMessageItem BotChatItemAlly;
    public ChatMessageItem BotChatItemPlayer;

    public Transform ContentPanel;
    public GameObject m_BackGround;
    public GameObject m_InternetWarning;
    public ScrollRect snapRect;

    public CanvasGroup Notify;
    public Text MsgCountText;
    public TextAsset[] textCensoreAsset;

    /// <summary>
    /// Static, so the word lists are parsed once and shared by every instance of this controller.
    /// </summary>
    private static List<string> censoredWords;
    private Censor censor;

    private int msgCount = 0;
    private bool IsOpen;

    //--------------------------------------------------------------	
    void Awake()
    {
        // The list must be filled before the Censor that takes it is created.
        ParseCensoredWords();
        censor = new Censor(censoredWords);
    }

    //--------------------------------------------------------------	
    void OnEnable()
    {
        IsOpen = false;

        // Subscribed here and removed in OnDisable, so re-enabling the panel does not add a second
        // handler.
        Singleton<WWWChat>.Instance.OnNewMessage += OnNewMessageHandler;
        m_ButtonSend.interactable = true;
        m_InternetWarning.SetActive(false);
    }

    //--------------------------------------------------------------	
    void ParseCensoredWords()
    {
        if (censoredWords != null)
        {
            // already parsed
            return;
        }

        censoredWords = new List<string>();

        foreach (var ta in textCensoreAsset)
        {
            using (var sr = new StringReader(ta.text))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    // Lines of zero or one character are skipped.
                    if (line.Length > 1)
                        censoredWords.Add(line);
                    line = sr.ReadLine();
                }
            }
        }

    }

    //--------------------------------------------------------------	
    void OnDisable()
    {
        // Unsubscribes only while the WWWChat instance still exists.
        if (Singleton<WWWChat>.Instance)
        {
            Singleton<WWWChat>.Instance.OnNewMessage -= OnNewMessageHandler;
        }
    }

    //--------------------------------------------------------------	
    void Start ()
    {
        IsOpen = false;
        // Stored history is added with ignorecounter set, so old messages do not count as unseen.
        foreach (var msg in Singleton<WWWChat>.Instance.History)
        {
            AddNewMessage(msg, true);
        }
	}

    //--------------------------------------------------------------	
    void Update ()
    {
        m_Animator.SetBool("showed", IsOpen);

        if (IsOpen)
        {
            m_BackGround.SetActive(true);
        }
        else
        {
            m_BackGround.SetActive(false);
        }

        // The badge shows the exact count up to 9. For example, 12 unseen messages show "9+". At 0
        // the badge is hidden through its alpha.
        if (msgCount > 0)
        {
            Notify.alpha = 1;
            if (msgCount > 9)
            {
                MsgCountText.text = "9+";
            }
            else
            {
                MsgCountText.text = msgCount.ToString();
            }
        }
        else
        {
            Notify.alpha = 0;
        }

        if (Singleton<WWWChat>.Instance)
        {
            if (IsOpen)
            {
                // Polls every 3 seconds while the panel is open and every 10 while it is closed.
                // This overrides WWWChat's own interval every frame.
                Singleton<WWWChat>.Instance.m_UPDATESECONDS = 3;
            }
            else
            {
                Singleton<WWWChat>.Instance.m_UPDATESECONDS = 10;
            }
            
            m_InternetWarning.SetActive(Singleton<WWWChat>.Instance.m_InternetProblem);
        }
    }

    //--------------------------------------------------------------	
    public void ToggleWindow()
    {
		Analytics.Tap("ChatButtonClick");
        IsOpen = !IsOpen;
        // Toggling either way clears the unseen count.
        msgCount = 0;
    }

    public void ShowWindow()
    {
        msgCount = 0;
        IsOpen = true;
        Analytics.Tap("OpenChatWWW");
    }


    public void HideWindow()
    {
        IsOpen = false;
    }

    //--------------------------------------------------------------	
    public void RemoveOldItem()
    {
        var count = ContentPanel.transform.childCount;

        // Removes one row once there are more than MAXITEMS, and it runs before each add. With 10,
        // the panel holds at most 11 rows.
        if (count> MAXITEMS)
        {
            var gameObj = ContentPanel.transform.GetChild(0);
            if (gameObj != null)
            {
                // Destroy is deferred to the end of the frame. Detaching first drops the row from
                // childCount and from the duplicate scan in AddNewMessage straight away.
                gameObj.SetParent(null);
                Destroy(gameObj.gameObject);
            }
        }
    }

    //--------------------------------------------------------------	
    void OnNewMessageHandler(HistoryChatItem value)
    {
        AddNewMessage(value);
    }

    //--------------------------------------------------------------	
    void AddNewMessage(HistoryChatItem value, bool ignorecounter = false)
    {		
        RemoveOldItem();

        var contains = false;
        // Row objects are named after the message uid, so an existing name means the message is
        // already shown.
        foreach(Transform child in ContentPanel)
        {
            if (child.gameObject.name.Equals(value.m_UID))
            {
                contains = true;
            }
        }

        if (contains == false)
        {
            ChatMessageItem chatmessageitem = null;
            // Own messages use the BotChatItemPlayer prefab and all others use BotChatItemEnemy.
            if (value.m_IsMine)
            {
                chatmessageitem = Instantiate(BotChatItemPlayer, ContentPanel);
            }
            else
            {
                chatmessageitem = Instantiate(BotChatItemEnemy, ContentPanel);
            }
            
            chatmessageitem.gameObject.name = value.m_UID;
            chatmessageitem.m_UserName.text = value.m_Author;
            chatmessageitem.m_Message.text = value.m_Value;

            // Censoring runs on the text already assigned to the row, so the row never keeps
            // uncensored text after this call.
            chatmessageitem.m_UserName.text = censor.CensorText(chatmessageitem.m_UserName.text);
            chatmessageitem.m_Message.text = censor.CensorText(chatmessageitem.m_Message.text);

            chatmessageitem.m_Smile.gameObject.SetActive(false);

            // Snaps to the bottom only when the scroll view is nearly still, so a user who is
            // scrolling is not pulled away.
            if (snapRect.velocity.magnitude < 1f)
            {
                snapRect.verticalNormalizedPosition = 0;
            }

            // Counts only messages from others that arrive while the panel is closed, and never
            // history replays.
            if (!IsOpen && !value.m_IsMine && !ignorecounter)
            {
                msgCount++;
            }

            // The emoji pass runs as a coroutine on this controller, using the censored message
            // text.
            StartCoroutine(m_ShowEmoji.SetUITextThatHasEmoji(chatmessageitem.m_Message, chatmessageitem.m_Message.text));
        }
        
    }

    //--------------------------------------------------------------	
    public void PostMessage()
    {
        if (string.IsNullOrEmpty(m_Input.text))
        {
            return;
        }

        // Cuts the input to WWWChat.MAXLENGHTMESSAGE (35) before sending. Received messages are
        // cut to the same length.
        if (m_Input.text.Length > WWWChat.MAXLENGHTMESSAGE)
        {
            m_Input.text = m_Input.text.Substring(0, WWWChat.MAXLENGHTMESSAGE);
        }

        var message = m_Input.text;
        m_Input.text = string.Empty;
        m_Input.textComponent.text = string.Empty;
        // The send button stays disabled until either callback re-enables it.
        m_ButtonSend.interactable = false;

        // Input made only of spaces trims to an empty string, so WWWChat calls OnFail at once and
        // the button comes back. Double quotes are replaced with single quotes before the text is
        // sent.
        Singleton<WWWChat>.Instance.PostMessage(DataManager.Instance.Profile.nameUser, message.Trim().Replace("\"", "'"),
            (val) =>
            {
                m_ButtonSend.interactable = true;
            },
            (val) =>
            {
                m_ButtonSend.interactable = true;
            });

        Analytics.Tap("SendMessageWWW");
    }
}
