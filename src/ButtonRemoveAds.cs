/*
 * On click, starts a purchase of the product whose ID Awake takes from the settings. If the IAP
 * singleton is uninitialized or the internet check is off, it shows the no-internet object
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonRemoveAds : MonoBehaviour {

	public GameObject noInternet;

	public string inAppId = string.Empty;

	void Awake () {
		inAppId = SettingStruct.InAppIDPack5;
		GetComponent<Button>().onClick.AddListener(() =>
		{
			if (!Singleton<MyIAPDemo>.Instance.IsInitialized()||!InternetCheck.internetOn)
			{
				if (noInternet != null)
				{
					noInternet.SetActive(true);
				}
				return;
			}
			SoundManager.Instance.PlayShotSingleSFX("tap");
                    Singleton<MyIAPDemo>.Instance.BuyProductID(inAppId);
		});

	}

}
