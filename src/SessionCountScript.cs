/*
 * Loads the saved launch count into a static field and adds one for the current session.
 */
using UnityEngine;

public class SessionCountScript : MonoBehaviour
{
    public static string countID = "countstartapp";
    public static int countStartApp;
    public static bool showed = false;
	// Use this for initialization
	void Start ()
	{
	    countStartApp = PlayerPrefs.GetInt(countID, 0);
        countStartApp++;
	}
}
