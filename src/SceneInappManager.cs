using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SceneInappManager : MonoBehaviour {
	public LoadSceneName mainScene;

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
