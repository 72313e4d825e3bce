/*
 * Reports a custom event named m_EventName through Analytics each time this object's Button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnaliticOnTap: MonoBehaviour
{
    public string m_EventName = string.Empty;

	private void Start ()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() => 
        {
            Analytics.CustomEvent(m_EventName, null);
        });
	}
}
