/*
 * On Awake, touches the MyIAPDemo, ApplicationStatistic and WWWChat singletons and prints a
 * message for each one that reports not ready.
 */
using UnityEngine;

public class SingletonInits : MonoBehaviour {
	
	void Awake ()
	{
        if (!Singleton<MyIAPDemo>.Instance.IsInitialized())
			print ("inapp not init");

		if (Singleton<ApplicationStatistic>.Instance == null)
			print ("ApplicationStatistici not init");

		if (Singleton<WWWChat>.Instance == null)
			print ("WWWChat not init");
	}
	
}
