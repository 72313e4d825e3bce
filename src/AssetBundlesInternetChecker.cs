/*
 * Polls Server in an endless coroutine started on Awake, and treats a response without error
 * within maxLoadTime unscaled seconds as a connection. The result goes into the static
 * isConnection, which other components read directly, and is announced through the static intReach
 * event. With sendEventsCooldown on, every check raises the event; with it off, only a change from
 * the previous result does. Checks are spaced updateStatusCooldown unscaled seconds apart.
 */
using UnityEngine;
using System.Collections;

public class AssetBundlesInternetChecker: MonoBehaviour
{
	public delegate void InternetReachability(bool internet);
	public static event InternetReachability intReach;

	public string Server = "http://google.com";
	public static bool isConnection;
	[System.NonSerialized]
	public  float maxLoadTime = 10.0f;
	[Range(2, 10)]
	public float updateStatusCooldown = 5;
	public bool sendEventsCooldown = true;
	
	/// <summary>
	/// Starts false, so with sendEventsCooldown off, a first check that also finds no connection
	/// raises no event.
	/// </summary>
	private bool isConnectionPrevState;
	
	private void Awake()
	{
		StartCoroutine("CheckConnectionToMasterServer");
	}
	
	private IEnumerator CheckConnectionToMasterServer() 
    {
		while(true)
        {
			float timer = 0;
			bool failed = false;
			
			WWW www = new WWW(Server);
			
			while (!www.isDone) 
            {
				if(timer > maxLoadTime)
                {
					failed = true;
					break;
				}
				// The timeout and the pause between checks below both count unscaled time.
				timer += Time.unscaledDeltaTime;
				yield return null;
			}
			
			// A timed-out request is disposed unfinished and counts as no connection.
			if(failed)
            {
				www.Dispose();
				isConnection = false;
			}
            else 
            {
				if(www.error == null)
                {
					isConnection = true;
				}
                else 
                {
					isConnection = false;
				}
				www.Dispose();
			}
			
			if (sendEventsCooldown)
			{
				if(isConnection) 
					InternetAvailable();
				else 
					InternetIsNotAvailable();
			}
            else if(isConnection != isConnectionPrevState)
            {
				if(isConnection) 
					InternetAvailable();
				else 
					InternetIsNotAvailable();
			}
            isConnectionPrevState = isConnection;

			float timeCooldown = 0f;	
			while(timeCooldown < updateStatusCooldown)
            {
				timeCooldown += Time.unscaledDeltaTime;
				yield return null;
			}
		}
	}

	private void InternetIsNotAvailable()
    {
		if(intReach != null)
        {
			intReach(false);
		}
	}

	private void InternetAvailable()
    {
		if(intReach != null)
        {
			intReach(true);
		}
	}

}
