/*
 * Judges internet reachability by fetching a fixed web page over and over while the component is
 * enabled. Each round waits up to maxLoadTime seconds. An error-free reply containing either
 * marker string counts as online; any other reply counts as offline. The result is stored and sent
 * through CheckedInternetEvent. A timed-out round changes nothing and raises no event. Rounds are
 * spaced by updateStatusCooldown seconds, and OnDisable stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InternetConnection : Singleton<InternetConnection>
{
    public MyBoolEvent CheckedInternetEvent = new MyBoolEvent();

    /// <summary>
    /// Starts false and is returned by internetStatus.
    /// </summary>
    bool internetState;
    /// <summary>
    /// Kept out of Unity serialization, so the defaults of 10 and 6 seconds set here apply.
    /// </summary>
    [System.NonSerialized]
    public float maxLoadTime = 10;
    [System.NonSerialized]
    public float updateStatusCooldown = 6; 

    protected InternetConnection() { }

    public bool internetStatus()
    {
        return internetState;
    }

    private void OnEnable()
    {
        StartCoroutine("CheckConnectionToMasterServer");
    }


    IEnumerator CheckConnectionToMasterServer()
    {
        while (true)
        {
            var timer = 0f;
            bool failed = false;

            WWW www = new WWW("http://www.google.com");
            
            // The timeout adds up unscaled time, so it also passes while the game is paused.
            while (!www.isDone)
            {
                if (timer > maxLoadTime)
                {
                    failed = true;
                    break;
                }
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            // On a timeout the request is dropped, and the previous state is kept.
            if (failed)
            {
                www.Dispose();
            }
            else
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    string text = www.text;
                    if (text.Contains("schema.org/WebPage") || text.Contains("www.google.com"))
                    {
                        internetState = true;
                        
                    }
                    else
                    {
                        internetState = false;
                    }
                }
                else
                {
                    internetState = false;
                }
                www.Dispose();
                CheckedInternetEvent.Invoke(internetState);
            }

            float timeCooldown = 0f;
            // Counts real time: with 6, the next fetch starts about 6 real seconds after this
            // round ends, even while paused.
            while (timeCooldown < updateStatusCooldown)
            {
                timeCooldown += Time.unscaledDeltaTime;
                yield return null;
            }
        }
    }

    private void OnDisable()
    {
        // This name must match the one passed to StartCoroutine in OnEnable.
        StopCoroutine("CheckConnectionToMasterServer");
    }
}
