using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InternetCheck : MonoBehaviour 
{

	public Text label;

	public delegate void InternetReachability(bool	internet);

	/// <summary>
	/// Raised after every poll with the latest result, not only when the result changes.
	/// </summary>
	public static event InternetReachability intReach;

	const bool allowCarrierDataNetwork = false; // consider internet reachable via cellular network (3G/4G)
	const float waitingTime = 2.0f; // pinged every N seconds



	private UnityEngine.Ping ping; // ping instance
	private float pingStartTime;

	public static bool _internetOn;
	public  static bool internetOn {
		get { return _internetOn; }
	}

    public bool INTERNET;    
    bool isConnected = false;
      public string url = "https://connection-check.example/admin/files/check_connection.html";


	// Use this for initialization
	public void Start ()
	{


        isConnected = false;

        // Assumed online until the first poll completes.
        _internetOn = true;
        INTERNET = _internetOn;
        StartCoroutine(MyUpdate());
    }

    bool InternetPossible()
        
	{
		// This only tells whether a network interface is up. The HTTP request confirms real
		// access.
		switch (Application.internetReachability) {
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return true;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return true;
		}
		return false;
	}


	IEnumerator MyUpdate(){

		// The realtime wait keeps polling even when timeScale is zero.
		while (true) {

			// connection can be checked only from MAIN thread, so we can use any condition OR method to determine if we should ping or not
			if (InternetPossible ()) {
				yield return StartCoroutine(ProcessCheckInternetConnection ());
			} else {
				InternetIsNotAvailable ();
			}
            // Copied after the check has finished, so the next one starts only then.
            INTERNET = _internetOn;
            // wait at least couple of seconds
            yield return new WaitForSecondsRealtime (waitingTime);

		}
	}


	void InternetIsNotAvailable(){
		_internetOn = false;
		if (intReach != null) {
			intReach (false);
		}
	}

	void InternetAvailable(){
		_internetOn = true;
		if (intReach != null) {
			intReach (true);
		}
	}

  public void CheckInternetConnection()
    {
        StartCoroutine(ProcessCheckInternetConnection());
    }

    public IEnumerator ProcessCheckInternetConnection()
    {
        
   

        WWW www = new WWW(url);

        StartCoroutine(WaitForRequest(www));
        yield return StartCoroutine(WaitForRequest(www));
        www.Dispose();
        if (isConnected == true)
        {

            InternetAvailable();
        }else
        {
            InternetIsNotAvailable();
        }
    }
    public IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        // check for errors
        if (www.error == null || www.bytesDownloaded > 0)
        {
            // Any downloaded bytes count as connected, even when the request reports an error.
            isConnected = true;
        }
        else
        {
            isConnected = false;
        }

    }




    void Update(){
		if(label){
			label.text = string.Format("result: {0}", internetOn);
		}
	}

}
