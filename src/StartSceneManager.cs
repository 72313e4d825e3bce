/*
 * Runs the start scene's loading screen. StatCalculator events raise the load bar, and once its
 * shown value reaches 0.75 the next scene loads additively, once. When that scene reports loaded,
 * the bar either fills and fades straight away, or, if ads are still enabled, first runs a
 * countdown that offers the no-ads pack before an ad is shown. Both paths finish by activating the
 * next scene and unloading the start scene. A completed or failed pack 5 purchase cuts either path
 * short.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class StartSceneManager : MonoBehaviour {
	public string nameStartScene = "StartScene";
	public string nameNextScene = "mainmenu";

	public Animator startAnimator;
	public LoadBarView loadSlider;
	public Text timerLabel;
	public CanvasGroup canvas;
	public AudioListener soundStartScene;
	public GameObject evenSystem;
	bool allComponentsLoaded = false;

	Scene nextScene;

	/// <summary>
	/// A Scene is a struct: the cached value is fetched again by name while it is invalid, which it
	/// is until the scene has started loading.
	/// </summary>
	public Scene NextScene {
		get {
			if (!nextScene.IsValid ()) {
				nextScene = SceneManager.GetSceneByName (nameNextScene);
			}
			return nextScene;
		}
	}
	public bool IsLoad()
	{
		if (NextScene.IsValid()) {
			if (NextScene.isLoaded) {
				return true;
			}
		}
		return false;
	}


	void OnEnable()
	{
		StatCalculator.Instance.onInitEnd.AddListener(OnInitEnd);
		StatCalculator.Instance.onParseEnd.AddListener(OnParseEnd);

		// subscribe to detect when scene loads
		SceneManager.sceneLoaded += OnSceneLoaded;
		MyIAPDemo.onPurchaseComplite += onPurchaseCompliteHandler;
		MyIAPDemo.onPurchaseFail += onPurchaseFailHandler;
	}
	void OnDisable()
	{
		StatCalculator.Instance.onInitEnd.RemoveListener(OnInitEnd);
		StatCalculator.Instance.onParseEnd.RemoveListener(OnParseEnd);

		// unsubscribe to avoid a memory leak
		SceneManager.sceneLoaded -= OnSceneLoaded;
		MyIAPDemo.onPurchaseComplite -= onPurchaseCompliteHandler;
		MyIAPDemo.onPurchaseFail -= onPurchaseFailHandler;
	}

	public void OnInitEnd()
	{
		loadSlider.SetValue(0.25f);
	}

	public void OnParseEnd()
	{
		loadSlider.SetValue(0.8f);
	}

	public void OnSetupEnd()
	{
		loadSlider.SetValue(0.8f);
	}

	void Start () {
		// Gives the bar a visible start of 0.2 before any StatCalculator event arrives.
		loadSlider.SetValue (startValueSlider);
	}

	public float startValueSlider = 0.2f;

	void Update(){
		UpdateViews();
	}
	private void UpdateViews() {
		// The 0.8 set by OnParseEnd passes this threshold, while the 0.25 from OnInitEnd does not;
		// allComponentsLoaded keeps the load from being requested twice.
		if (loadSlider.loadSlider.value >= 0.75f && !allComponentsLoaded) {
			allComponentsLoaded = true;
			Debug.Log ("All loaded, goto game");
			LoadingNextScene ();
		}
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
		Debug.Log("Loaded scene " + scene.name);
		if(scene.name == nameNextScene){
			// Turned off once the next scene is loaded, which avoids two active audio listeners.
			soundStartScene.enabled = false;
			if (PlayerPrefsX.GetBool (SettingStruct.noAdsIsDisabledblabla, false) ||
				AlraTec.Ad.Banner.IsAdDisabled()) 
			{
				loadSlider.SetValue (1);
                StartCoroutine(SetActive(NextScene));
            } else {
                StartCoroutine(SetActiveWithAds(NextScene));
            }
		} 
	}


	private int timerValue = 10;
	public int TimerValue
	{
		get 
		{
			return timerValue;
		}
		set
		{
			// Values below 1 are stored as 1, so the countdown label never shows less than 1.
			if (value < 1){
				timerValue = 1;
			}else{
				timerValue = value;
			}
		}
	}

	public IEnumerator SetActiveWithAds(Scene scene)
	{
		int i = 0;
		// Yields exactly one frame before the countdown text is filled in.
		while(i == 0)
		{
			i ++;
			yield return null;
		}
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat ("{0}",Words.GetWords ("bacterio_01").Replace ("{x%}", TimerValue.ToString ()));
		timerLabel.text = sb.ToString ();


		while(loadSlider.loadSlider.value < 0.75f)
		{
			yield return new WaitForEndOfFrame();
		}

		startAnimator.SetBool ("removeads", true);
		// Each 1.2 s step raises the bar target by 0.02 and lowers the timer by one, skipping
		// steps while a purchase is in progress; the wait lasts until the target reaches 1.
		while(loadSlider.TargetValue < 1)
		{
			yield return new WaitForSeconds(1.2f);
			if (!Singleton<MyIAPDemo>.Instance.M_PurchaseInProgress) {
				loadSlider.SetValue (loadSlider.TargetValue + 0.02f);
				TimerValue -= 1;
				sb.Length = 0;
				sb.AppendFormat ("{0}", Words.GetWords ("bacterio_01").Replace ("{x%}", TimerValue.ToString ()));
				timerLabel.text = sb.ToString ();
			}
		}
		startAnimator.SetBool ("removeads", false);

		CustomAdWrapper.ShowAd();

        // Alpha drops by deltaTime each frame, so a fully opaque canvas fades in about one second.
        while(canvas.alpha != 0)
		{
			canvas.alpha -= 1 * Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		// The switch happens only if the next scene is loaded; otherwise the coroutine ends with
		// the start scene still active.
		if (IsLoad()) {
			SceneManager.SetActiveScene(scene);
			UnloadStartScene();
		}
		yield break;
	}
    public IEnumerator SetActive(Scene scene)
    {
        int i = 0;
        while (i == 0)
        {
            i++;
            yield return null;
        }
        while (loadSlider.loadSlider.value < 0.99f)
        {
            yield return new WaitForEndOfFrame();
        }
        while (canvas.alpha != 0)
        {
            canvas.alpha -= 1 * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        if (IsLoad())
        {
            SceneManager.SetActiveScene(scene);
            UnloadStartScene();
        }
        yield break;
    }

	[ContextMenu("LoadScene")]
	public void LoadingNextScene(){
		// Skips the load when the next scene is already loaded, for example on a repeated call
		// from the context menu.
		if (!NextScene.isLoaded) {
			evenSystem.SetActive (false);
			SceneManager.LoadScene (nameNextScene, LoadSceneMode.Additive);
		}
	}

	[ContextMenu("UnloadStartScene")]
	public void UnloadStartScene(){
		if (NextScene.IsValid ()) {
			if (NextScene.isLoaded) {
				SceneManager.UnloadScene (nameStartScene);
			}
		}
	}

	void onPurchaseCompliteHandler()
	{
		// Success and failure of pack 5 both end the countdown the same way: the coroutines stop,
		// the bar fills, the canvas hides and the next scene becomes active.
		if (String.Equals (Singleton<MyIAPDemo>.Instance.lastCompliteProduct, SettingStruct.InAppIDPack5, StringComparison.Ordinal)) {
			StopAllCoroutines ();
			loadSlider.SetValue (1);
			startAnimator.SetBool ("removeads", false);
			canvas.alpha = 0;
			if (IsLoad()) {
				SceneManager.SetActiveScene (NextScene);
				UnloadStartScene ();
			}
		}
	}
	void onPurchaseFailHandler()
	{
		if (String.Equals (Singleton<MyIAPDemo>.Instance.lastFailedProduct, SettingStruct.InAppIDPack5, StringComparison.Ordinal)) {
			StopAllCoroutines ();
			loadSlider.SetValue (1);
			startAnimator.SetBool ("removeads", false);
			canvas.alpha = 0;
			if (IsLoad()) {
				SceneManager.SetActiveScene (NextScene);
				UnloadStartScene ();
			}
		}
	}
}
