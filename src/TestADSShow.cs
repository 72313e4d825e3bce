/*
 * Test panel that asks CustomAdWrapper to show an ad and writes a message into a label when the
 * interstitial raises Closed. Both labels are cleared each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestADSShow : MonoBehaviour
{

	public Text compliteADSFinish;
	public Text compliteADSNotFinish;

	void OnEnable ()
	{  
		compliteADSFinish.text = string.Empty;
		compliteADSNotFinish.text = string.Empty;
		// This pairs with the unsubscribe in OnDisable, so the handler stays attached only while
		// the object is active and repeated enables don't stack handlers.
		AlraTec.Ad.Interstitial.Closed += YourInterstitialFinishedHandler;
	} 

	void OnDisable ()
	{  
		AlraTec.Ad.Interstitial.Closed -= YourInterstitialFinishedHandler;

	}
	
	public void ShowAds ()
	{
		Debug.Log ("покажи рекламы!");
		CustomAdWrapper.ShowAd ();
	}

	void YourInterstitialFinishedHandler ()
	{
		compliteADSFinish.text = "Finished Interstitial  calback";
	}

	void YourVideoFinishedHandler ()
	{
		compliteADSNotFinish.text = "VideoFinished Interstitial  calback";
	}

}
