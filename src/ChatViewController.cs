/*
 * Drives the emoji chat panel. OnEnable builds one send button per library emoji, and Init clones
 * the most-used ones into a short rated row, which is shown by default; ShowAllSmile switches to
 * the full list. Button clicks send through ChatInstance, record usage and hide the window.
 * AddNewMessage appends styled entries to a scrolling history that is trimmed near MAXITEMS.
 * Entries that arrive while the window is closed are counted for an unread badge, and Update
 * refreshes that badge each frame along with the open animation and the blur backdrop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatViewController : MonoBehaviour 
{
	public SendMessageView m_ButtonPrefab;

	public GameObject m_AllButtonPanel;
	public RectTransform m_AllButtonHolder;
	
	public GameObject m_RateButtonPanel;
	public RectTransform m_RateButtonHolder;

	public GameObject m_ShowAllButton;

	public Animator m_Animator;

	public int MAXITEMS = 10;
	public int MAXRATESMILES = 3;

	public ChatMessageItem BotChatItemEnemy;
	public ChatMessageItem BotChatItemAlly;
	public ChatMessageItem BotChatItemPlayer;

	public Transform ContentPanel;
	public ScrollRect snapRect;

	public CanvasGroup Notify;
	public Text MsgCountText;

	public GameObject m_BlurBack;

	/// <summary>
	/// Unread messages that arrived while the window was closed; reset whenever the window is
	/// toggled or shown.
	/// </summary>
	int msgCount;
	private bool IsOpen;

	void OnEnable()
	{
		LoadSmiles();
		IsOpen = false;
		Init();
	}

	private void LoadSmiles()
	{
		m_AllButtonHolder.DestroyChildren();

		foreach (EmojiBase b in ChatInstance.Instance.m_Library.m_Emojis)
		{
			// Copied to a per-iteration local so each click handler captures its own emoji.
			var emo = b;

			var sendMessageItem = Instantiate<SendMessageView>(
				original: m_ButtonPrefab,
				parent: m_AllButtonHolder );
			sendMessageItem.m_Icon.sprite = emo.m_EmojiSprite;
			sendMessageItem.m_Message.text = emo.m_IdLocalizeWord;
			sendMessageItem.m_Id = emo.m_Id;
			
			sendMessageItem.m_Button.onClick.AddListener(() => 
			{
				// With a player in the scene, the bubble spawns over the player and the sender
				// object is passed on; otherwise only the profile name is sent, so no bubble
				// appears and listeners get a null sender.
				if (Game.Instance.player)
				{
					ChatInstance.Instance.SendChatMessage(emo, 
					                                      Game.Instance.player.profile.nameUser, 
					                                      Game.Instance.player.transform, 
					                                      Game.Instance.player.gameObject); 
					HideWindow();

					Analytics.CustomEvent("EmojiClick", new Dictionary<string, string>
				                               {
							 	                   { "EmojiType", emo.m_EmojiGroup.ToString() }
							                   });
				}
				else
				{
                    ChatInstance.Instance.SendChatMessage(emo, 
					                                      DataManager.Instance.Profile.nameUser); 

					Analytics.CustomEvent("EmojiClick", new Dictionary<string, string>
				                               {
							 	                   { "EmojiType", emo.m_EmojiGroup.ToString() }
							                   });
                }

				// Runs after either branch, so every click counts toward the rated row the next
				// time Init runs.
				ChatInstance.Instance.IncreaseRateEmoji(emo.m_Id);
			});
        }

	}

    private void CreateRateSmiles()
    {
		m_RateButtonHolder.DestroyChildren();

		// With fewer than three recorded emojis, the first three full-list buttons are used
		// instead.
		if (ChatInstance.Instance.RateList.Count < 3)
		{
			for (int i = 0; i < 3; ++i)
			{
				var emo = Instantiate<Transform>(m_AllButtonHolder.GetChild(i), m_RateButtonHolder);
				// Instantiate does not copy listeners added at runtime with AddListener, so the
				// clone takes the original's event object to keep its click behaviour.
				emo.GetComponent<Button>().onClick = m_AllButtonHolder.GetChild(i).GetComponent<Button>().onClick;
			}
		}
		else
		{
			for (int i = 0; i < MAXRATESMILES; ++i)
			{
				// Looks for the full-list button whose id matches the i-th entry; RateList is
				// sorted by use, so with MAXRATESMILES 3 the top three appear in order.
				for (int x = 0; x < m_AllButtonHolder.childCount; ++x)
				{
					int smileID = m_AllButtonHolder.GetChild(x).GetComponent<SendMessageView>().m_Id;

					if (smileID == ChatInstance.Instance.RateList[i].m_Id)
					{
						var emo = Instantiate<Transform>(m_AllButtonHolder.GetChild(x), m_RateButtonHolder);
						emo.GetComponent<Button>().onClick = m_AllButtonHolder.GetChild(x).GetComponent<Button>().onClick;
						break;
					}
				}
			}
		}
    }

    void Init()
	{
        CreateRateSmiles();
		
		m_RateButtonPanel.SetActive(true);
		m_AllButtonPanel.SetActive(false);
		m_ShowAllButton.SetActive(true);
	}
	
	public void ShowAllSmile()
	{
		m_RateButtonPanel.SetActive(false);
		m_AllButtonPanel.SetActive(true);
		m_ShowAllButton.SetActive(false);
		// Gives the scroll view a horizontal push, so the full list visibly slides when it opens.
		m_AllButtonPanel.GetComponentInChildren<ScrollRect>().velocity = new Vector2(1000, 0);
	}
	
	void Update()
	{
		m_Animator.SetBool("showed", IsOpen);

		if (msgCount > 0)
		{
			Notify.alpha = 1f;
			
			// Counts above nine show as "9+"; for example, 12 unread messages read "9+".
			if (msgCount > 9)
				MsgCountText.text = "9+";
			else
				MsgCountText.text = msgCount.ToString();
		}
		else
			Notify.alpha = 0f;
		
		if (IsOpen)
			m_BlurBack.SetActive(true);
		else
			m_BlurBack.SetActive(false);
	}

	public void ToggleWindow()
	{
		IsOpen = !IsOpen;
		msgCount = 0;

		// Init rebuilds the rated row, so it reflects usage since the window was last opened.
		Init();
	}

	public void ShowWindow()
	{
		msgCount = 0;
		IsOpen = true;
		Init();
		
		Analytics.Tap("ChatButtonClick");
	}

	public void HideWindow()
	{
		IsOpen = false;
	}

	public void RemoveOldItem () 
	{
		// Removes at most one entry per call, before the new one is added, so with MAXITEMS 10 the
		// panel settles at 11 entries.
		int childCount = ContentPanel.transform.childCount;

		if (childCount > MAXITEMS)
		{
			var child = ContentPanel.transform.GetChild(0);

			if (child != null)
			{
				// Detaching first drops the child from childCount at once, because Destroy only
				// takes effect at the end of the frame.
				child.SetParent(null);
				Destroy(child.gameObject);
			}
		}
	}

	public void AddNewMessage(EmojiBase e, string playerName)
	{
		RemoveOldItem();

		ChatMessageItem m = null;
		
		m = Instantiate<ChatMessageItem>(BotChatItemPlayer, ContentPanel);
		
		m.m_UserName.text = playerName;
		m.m_Smile.sprite = e.m_EmojiSprite;
		m.m_Message.text = e.m_IdLocalizeWord;	
		
		// Snaps to the newest entry only while the scroll is nearly still, so a manual scroll is
		// not interrupted.
		if (snapRect.velocity.magnitude < 1f)
		{
			snapRect.verticalNormalizedPosition = 0f;
		}
	}

	public void AddNewMessage(EmojiBase e, PlayerBacteria p)
	{
		RemoveOldItem();

		ChatMessageItem m = null;

		// The player's own allied profile gets the player style, other allies and unlisted parties
		// get the ally style, and enemies get the enemy style.
		switch (p.party)
		{
		case PartyGroup.Ally:
			if (p.profile.isMine)
				m = Instantiate<ChatMessageItem>(BotChatItemPlayer, ContentPanel);    
			else
				m = Instantiate<ChatMessageItem>(BotChatItemAlly, ContentPanel); 
			break;
		    case PartyGroup.Enemy:
			m = Instantiate<ChatMessageItem>(BotChatItemEnemy, ContentPanel);	
			break;
		    default:
			m = Instantiate<ChatMessageItem>(BotChatItemAlly, ContentPanel); 
			break;
		}
	
		m.m_UserName.text = p.profile.nameUser;
		m.m_Smile.sprite = e.m_EmojiSprite;
		m.m_Message.text = e.m_IdLocalizeWord;	

		if (snapRect.velocity.magnitude < 1f)
        {
            snapRect.verticalNormalizedPosition = 0f;
        }

        // Only this overload feeds the unread badge; name-only messages never increment it.
        if (!IsOpen)
        {
			msgCount++;
		}
	}
}
