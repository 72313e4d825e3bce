/*
 * Shows a remove-ads offer panel at intervals and shows an ad when it is closed. It listens to
 * purchase events so it can hide once ads are disabled, and to interstitial and rewarded-video
 * close events so it can record the time of the last ad in the static lastShowAdsTime. OpenPanel
 * is scheduled half a second after the application regains focus. It shows the panel only when no
 * purchase or first run is in progress, ads are still on, enough time has passed, a random roll
 * succeeds and an interstitial is ready. Update fades alpha toward the state given by isOpen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemoveAdsWindowController : MonoBehaviour
{
	public static RemoveAdsWindowController Instance;

    private Scene nextScene;
    public CanvasGroup canvasGroup;
    public GameObject closeButton;
    /// <summary>
    /// Starts at 100, so the first check passes only if Beggar is at least 100; after that,
    /// OpenPanel rerolls it to a value from 0 to 99.
    /// </summary>
    private float RandomBeggar = 100;

    /// <summary>
    /// Static, so it is shared by every instance. It is compared with realtimeSinceStartup, so it
    /// measures unscaled real time.
    /// </summary>
    public static float lastShowAdsTime;
    /// <summary>
    /// Beggar and TimerBeggar are copied from StatCalculator in Start; later changes there are not
    /// picked up.
    /// </summary>
    private int Beggar;
    private int TimerBeggar;

    private bool isOpen;

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

	void OnEnable()
	{
        MyIAPDemo.onPurchaseComplite += PurchaseCompliteHandler;
        MyIAPDemo.onPurchaseFail+=ShopFail;

        AlraTec.Ad.Interstitial.Closed += AdsFinishHandler;
        AlraTec.Ad.RewardedVideo.Closed += AdsFinishHandler;

		Instance = this;
	}
	
	void OnDisable() 
    {
        MyIAPDemo.onPurchaseFail -= ShopFail;
        MyIAPDemo.onPurchaseComplite -= PurchaseCompliteHandler;

        AlraTec.Ad.Interstitial.Closed -= AdsFinishHandler;
        AlraTec.Ad.RewardedVideo.Closed -= AdsFinishHandler;

        Instance = null;
	}

    void PurchaseCompliteHandler()
    {
        // Hides the panel after any completed purchase, provided ads are now off according to the
        // stored flag or the banner check.
        if (PlayerPrefsX.GetBool(SettingStruct.InAppIDNoAds, false) || AlraTec.Ad.Banner.IsAdDisabled())
        {
            SetOffVisible();
        }
    }

    void AdsFinishHandler()
    {
        lastShowAdsTime = Time.realtimeSinceStartup;
    }

    void Start()
    {
        Beggar = StatCalculator.Instance.Beggar;
        TimerBeggar = StatCalculator.Instance.TimerBeggar;
        SetOffVisible();
    }

    [ContextMenu("OpenPanel")]
    public void OpenPanel()
    {
        if (Singleton<MyIAPDemo>.Instance.M_PurchaseInProgress)
            return;

        if (Singleton<GlobalOptions>.Instance.isFirstRun)
        {
            return;
        }

        if (isOpen)
        { //Уже выведен окно
            return;
        }

        if (PlayerPrefsX.GetBool(SettingStruct.noAdsIsDisabledblabla, false) 
            || AlraTec.Ad.Banner.IsAdDisabled())
        {
            return;
        }

        // Example: with TimerBeggar 120 and Beggar 30, the panel shows only if 120 seconds have
        // passed and the previous roll was 30 or less, which is 31 chances in 100.
        if (Time.realtimeSinceStartup - lastShowAdsTime >= TimerBeggar
            && Beggar >= RandomBeggar
            && AlraTec.Ad.Interstitial.IsReady())
        {
            this.SetOnVisible();
            Analytics.CustomEvent("ShowBeggar");
        }
        
        // The roll happens on every call that gets this far, whether or not the panel showed, and
        // it applies to the next call.
        RandomBeggar = Random.Range(0, 100);
    }

    public void ShopFail()
    {
    }

    [ContextMenu("ClosePanel")]
    public void ClosePanel()
    {
        SetOffVisible();
        // Closing always shows an ad through CustomAdWrapper and logs the tap.
        ShowAds();
        Analytics.Tap("CloseBeggar");
    }
    [ContextMenu("showPanel")]
    void SetOnVisible()
    {
        // Alpha is not set here; Update fades it in at 1.2 per second, which takes about 0.83
        // seconds from 0 to 1.
        isOpen = true;
        this.canvasGroup.interactable = true;
        this.canvasGroup.blocksRaycasts = true;
        lastShowAdsTime = Time.realtimeSinceStartup; //Как не крути, а надо увеличить таймер
        KeyBinding.instance.block = true;
        // Drops any OpenPanel call still scheduled by OnApplicationFocus, so an open panel is not
        // triggered a second time.
        CancelInvoke();
    }
    public void SetOffVisible()
    {        
        isOpen = false;
        this.canvasGroup.interactable = false;
        this.canvasGroup.blocksRaycasts = false;
        lastShowAdsTime = Time.realtimeSinceStartup; //Как не крути, а надо увеличить таймер
        KeyBinding.instance.block = false;
    }
	void Update ()
    { 
        if (isOpen)
        {
            canvasGroup.alpha += 1.2f * Time.unscaledDeltaTime;
		}
		else 
        {
			// Fades out at 2 per second. Using unscaledDeltaTime keeps the fade running even when
			// timeScale is 0.
			canvasGroup.alpha -= 2.0f * Time.unscaledDeltaTime;
        }
	}

    public void ShowAds()
    {
		CustomAdWrapper.ShowAd();

    }	

    public Scene NextScene
    {
        get
        {
            // Looked up by name on every access rather than cached.
            nextScene= SceneManager.GetSceneByName("StartScene");
            return nextScene;
        }
    }


    /// <summary>
    /// True only when a scene named StartScene is found and has finished loading.
    /// </summary>
    public bool IsLoad()
    {
        if (NextScene.IsValid())
        {
            if (NextScene.isLoaded)
            {
                return true;
            }
        }
        return false;
    }
    void OnApplicationFocus(bool focusStatus)
    {
        // On regaining focus, any pending open is cancelled. A new one is scheduled 0.5 seconds
        // later unless StartScene is loaded or a game is being played.
        if (focusStatus)
        {
            //Если сцена грузиться что бы не нагружать останавливаем вывод окна
            if (IsLoad() || Game.GameStatus == StateGame.Play)
            {
                CancelInvoke();
            }
            else
            {
                CancelInvoke();
                Invoke("OpenPanel", 0.5f);
            }
        }
    }
}
