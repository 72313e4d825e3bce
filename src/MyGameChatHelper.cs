/*
 * Forwards each sent message to the chat view, styled by party when the sender has a
 * PlayerBacteria, or by name when there is no sender.
 */
using UnityEngine;

public class MyGameChatHelper : MonoBehaviour 
{
	public ChatViewController m_ChatController;

	void Start () 
	{
		ChatInstance.Instance.OnSend += (e, senderName, sender) =>
		{
			if (sender)
			{
				var p = sender.GetComponent<PlayerBacteria>();
				if (p) 
					m_ChatController.AddNewMessage (e, p);
			}
			else
				m_ChatController.AddNewMessage (e, senderName);		
		};
	}
}
