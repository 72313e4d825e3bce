/*
 * Holds the icon, label, button and emoji id for one send button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendMessageView : MonoBehaviour 
{
	public int m_Id;
	public Image m_Icon;
	public Button m_Button;
	public Text m_Message;
}
