/*
 * While enabled, every completed purchase triggers StartGame, which shows an ad unless both the
 * banner is disabled and the saved no-ads flag is set, then loads the scene through mainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneInappManager : MonoBehaviour {
	public LevelNamesSaver mainScene;

	void Start()
	{

	}
	void OnEnable()
	{
		MyIAPDemo.onPurchaseComplite += StartGame;
	}
	void OnDisable()
	{
		MyIAPDemo.onPurchaseComplite -= StartGame;
	}
	public void StartGame()
	{
		if (!AlraTec.Ad.Banner.IsAdDisabled() 
			|| !PlayerPrefsX.GetBool(SettingStruct.noAdsIsDisabledblabla, false)) {
			CustomAdWrapper.ShowAd ();
		}
		mainScene.LoadScene ();
	}
		
}
