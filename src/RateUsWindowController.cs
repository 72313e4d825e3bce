/*
 * Decides whether to show a rate-the-app dialog and handles the player's answer. Init runs on
 * every enable: it turns the inspector hours into a RateConditions record in seconds, builds the
 * store URL, and fills or hides the labels, the reject button and the two follow-up popups. Show
 * checks those conditions against the shared ApplicationStatistic counters and timestamps before
 * opening. Opening and closing both stamp DialogShownAt, which restarts the cooldown. RateUs sends
 * four or more stars to the store and marks the dialog rated; fewer stars fall through to Reject,
 * which marks it rejected, and either flag keeps CheckConditionsAreMet returning false from then
 * on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateUsWindowController : MonoBehaviour
{
	[Header("DISPLAY CONDITIONS:")]
	
	[Tooltip("Minimum number of sessions before prompting a dialog.\nThe counter increases every time the game starts.")]
    public int minSessionCount;
	[Tooltip("Number of hours to wait before prompting a dialog after the application was started. \n\nFor example, a value of 0.2 means that the user won't see a rate prompt at least first 12 minutes (0.2 * 60) after the applications starts.")]
    public float delayAfterLaunchInHours;
	
	[Tooltip("Number of hours to wait before prompting a dialog after the former one was displayed.\n\nFor example, a value of 12.5 means that the user won't see a rate prompt at least first 12 and a half hours after dismissing the former one.")]
    public float postponeCooldownInHours = 22;

	[Tooltip("Check internet connection before prompting a dialog. This makes sense because user won't be able to rate the app without an internet connection.")]
    public bool requireInternetConnection = true;

	[Header("TEXT:")]
	
	[Tooltip("Title of the dialog")]
    public string title = "Like the game?";
	[Tooltip("Title of the Thanks Popup.\nIf empty string, the popup won't be displayed.")]
	public string thanksTitle = string.Empty;

	[Tooltip("Message of the dialog")][Multiline]
    public string message = "Take a moment to rate us!";
	[Tooltip("Message of the Thanks Popup.")]
	public string thanksMesage = string.Empty;

	[Tooltip("Title of the MakeBetter Popup. After pressed RejectButton.\nIf empty string, the popup won't be displayed.")]
	public string makeBetterTitle = string.Empty;

	[Tooltip("Title of the OK-button")]
    public string okButton = "OK";
	[Tooltip("Title of the rate-button")]
    public string rateButton = "Rate";
	[Tooltip("Title of the later-button")]
    public string postponeButton = "Later";
	[Tooltip("Title of the rate button.\nIf empty string, the button won't be displayed.")]
    public string rejectButton = string.Empty;
	
	[Header("RATE URLS:")]
	[Tooltip("Apple AppStore app id.\nThe url will be https://itunes.apple.com/app/id{iTunesAppId}")]
	public string appStoreAppId = string.Empty;
	[Tooltip("Your app bundle id for Google Playe Market.\nThe url will be https://play.google.com/store/apps/details?id={playMarketAppBundleId}")]
	public string playMarketAppBundleId = string.Empty;

	/// <summary>
	/// Built once in Init by GetStoreUrl and opened by RateUs when the rating is four stars or
	/// more.
	/// </summary>
	private string rateUrl;

	/// <summary>
	/// Visibility is carried entirely by this group: alpha 1 with interaction on means open, and
	/// IsOpen reads the alpha back.
	/// </summary>
	public CanvasGroup canvasGroup;

	[Header("UI Elements")]
	public Text TitleText;
	public Text MessageText;
	public Text RateButtonText;
	public Text PostponeButtonText;
	public Text RejectButtonText;
	
	public StarsViewController stars;	
	
	[Header("PoPups")]
	public PopupController ThanksPopup;
	public PopupController BetterPopup;

	[Header("Debug")]
	private bool isDebugLog;
	public bool clearStatisticsOnStart;
	
    /// <summary>
    /// Set on enable and cleared on disable, so it is null whenever this object is inactive.
    /// </summary>
    public static RateUsWindowController Instance;

	/// <summary>
	/// Null until Init runs; CheckConditionsAreMet treats null as conditions not met.
	/// </summary>
	private RateConditions Conditions; 

	void OnEnable()
    {
		// Init runs before Instance is published, so code that reaches this object through
		// Instance finds Conditions already built.
		Init ();
        Instance = this;
    }
	
	void OnDisable() {
		Instance = null;
	}

	void Init()
	{
		// Preselects four stars, the lowest rating that RateUs sends to the store, so confirming
		// without touching the stars goes to the store.
		stars.CurrenStars = 4;

		Conditions = new RateConditions
			{
				MinSessionCount = minSessionCount,
				DelayAfterLaunchInSeconds = Mathf.CeilToInt(delayAfterLaunchInHours * 3600),
				PostponeCooldownInSeconds = Mathf.CeilToInt(postponeCooldownInHours * 3600),
				RequireInternetConnection = requireInternetConnection,
			};

        rateUrl = GetStoreUrl(appStoreAppId, playMarketAppBundleId);

        // The message field only decides visibility here; the text shown comes from a Words
        // lookup.
        if (string.IsNullOrEmpty(message))
        {
            MessageText.gameObject.SetActive(false);
        }
        else
        {
            MessageText.gameObject.SetActive(true);
            MessageText.text = Words.GetWords ("bacterio_31");
        }

        // The title and rate labels come from Words lookups, while the postpone and reject labels
        // use the trimmed inspector strings.
        TitleText.text = Words.GetWords("bacterio_30");
        RateButtonText.text = Words.GetWords("bacterio_32");
        PostponeButtonText.text = postponeButton.Trim ();

        if (string.IsNullOrEmpty(rejectButton))
        {
            RejectButtonText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            RejectButtonText.transform.parent.gameObject.SetActive(true);
            RejectButtonText.text = rejectButton.Trim();
        }

        // ThanksPopup is enabled based on the thanks message, but RateUs decides whether to open
        // it based on thanksTitle.
        if (string.IsNullOrEmpty(thanksMesage))
        {
            ThanksPopup.gameObject.SetActive(false);
        }
        else
        {
            ThanksPopup.Init(Words.GetWords("bacterio_37"), Words.GetWords("bacterio_38"), Words.GetWords("bacterio_40"));
            ThanksPopup.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(makeBetterTitle))
        {
            BetterPopup.gameObject.SetActive(false);
        }
        else
        {
            BetterPopup.Init(Words.GetWords("bacterio_39"), string.Empty, Words.GetWords("bacterio_40"));
            BetterPopup.gameObject.SetActive(true);
        }

	}

    void Start()
    {
        // Hides the panel however the canvas was authored, so it becomes visible only through
        // OpenPanel.
        SetOffVisible();
    }


	/// <summary>
	/// The usual entry point. It opens only when every condition passes, and logs ShowRateUs only
	/// when the panel actually opens.
	/// </summary>
	[ContextMenu("Show")]
	public void Show()
	{		
		if (!CheckConditionsAreMet ()) {
			return;
		}

		OpenPanel ();

		Analytics.CustomEvent ("ShowRateUs");
	}

	/// <summary>
	/// Opens without checking any conditions. Stamping DialogShownAt here starts the cooldown at
	/// display time, and closing both popups makes a reopened dialog start from its main view.
	/// </summary>
	[ContextMenu("OpenPanel")]
	public void OpenPanel()
	{
		ApplicationStatistic.Instance.DialogShownAt = ApplicationStatistic.GetTime();

		//restore
		ThanksPopup.ClosePopup ();
		BetterPopup.ClosePopup ();

		SetOnVisible();
	}
	
	/// <summary>
	/// Restamps DialogShownAt, so the cooldown also counts from the moment of closing. Postpone and
	/// the empty-title branches of RateUs and Reject all end here.
	/// </summary>
	[ContextMenu("ClosePanel")]
	public void ClosePanel()
	{
		ApplicationStatistic.Instance.DialogShownAt = ApplicationStatistic.GetTime();

		SetOffVisible();		
	}


	/// <summary>
	/// The exact comparison with 1 works because, within this class, alpha is written only by
	/// SetOnVisible and SetOffVisible, which set exactly 1 or 0.
	/// </summary>
	public bool IsOpen {
		get 
		{
			if (this.canvasGroup.alpha == 1) {
				return true;			
			}
			return false;
		}
	}

	void SetOnVisible()
	{
		this.canvasGroup.alpha = 1;
		this.canvasGroup.interactable = true;
		this.canvasGroup.blocksRaycasts = true;
        // Blocks KeyBinding input while the dialog is up; SetOffVisible releases it.
        KeyBinding.instance.block = true;
    }

    void SetOffVisible()
	{
		this.canvasGroup.alpha = 0;
		this.canvasGroup.interactable = false;
		this.canvasGroup.blocksRaycasts = false;
        KeyBinding.instance.block = false;
    }

	public void RateUs()
	{
		// Four or five stars count as a rating. Fewer are handled like Reject, so a low score
		// never reaches the store. Analytics receives the star count in both cases.
		if (stars.CurrenStars >= 4) {
			// Setting DialogIsRated keeps CheckConditionsAreMet from offering the dialog again.
			ApplicationStatistic.Instance.DialogIsRated = true;

			Application.OpenURL (this.rateUrl);

			if (string.IsNullOrEmpty (thanksTitle)) {
				ClosePanel ();
			} else {
				ThanksPopup.OpenPopup ();
			}
		} else {
			Reject ();
		}

		Analytics.RateUsSend (stars.CurrenStars.ToString());
	}
	
	/// <summary>
	/// Postpone sets no flag; only the cooldown started by ClosePanel holds the dialog back.
	/// </summary>
	public void Postpone()
	{
		ClosePanel ();
	}
	
	public void Reject()
	{
		// Set even when BetterPopup opens instead of the panel closing, so every later Show call
		// is refused.
		ApplicationStatistic.Instance.DialogIsRejected = true;

		if (string.IsNullOrEmpty (makeBetterTitle)) {
			ClosePanel ();
		} else {
			BetterPopup.OpenPopup ();
		}
	}
	
	
	public static string GetStoreUrl(string iTunesAppId, string googlePlayMarketAppBundleId)
	{
		return string.Format ("https://play.google.com/store/apps/details?id={0}", WWW.EscapeURL (googlePlayMarketAppBundleId));
	}
	
	/// <summary>
	/// Checks run in a fixed order and stop at the first failure: Init called, not rejected, not
	/// rated, enough sessions, launch delay passed, cooldown passed, then connectivity. Times are
	/// integer seconds from ApplicationStatistic.GetTime.
	/// </summary>
	public bool CheckConditionsAreMet()
	{
		int now = ApplicationStatistic.GetTime ();

		if (this.Conditions == null) {
			if (this.isDebugLog) UnityEngine.Debug.Log ("Conditions are NOT met because Init function is never called.");
			return false;
		}

		if (ApplicationStatistic.Instance.DialogIsRejected) {
			if (this.isDebugLog) print ("Conditions are NOT met because dialog was rejected; DialogIsRejected == true, this flag will be cleared after new application version is detected.");
			return false;
		}

		if (ApplicationStatistic.Instance.DialogIsRated) {
			if (this.isDebugLog) print ("Conditions are NOT met because user has already rate the app; DialogIsRated == true, this flag will be cleared after new application version is detected.");
			return false;
		}

		if (ApplicationStatistic.Instance.SessionsCount < this.Conditions.MinSessionCount) {
			if (this.isDebugLog) print (string.Format("Conditions.MinSessionCount is NOT met; {0} < {1}. Session counter increases everytime Init function is called.", ApplicationStatistic.Instance.SessionsCount, this.Conditions.MinSessionCount));
			return false;
		}

		// Example: with a launch at 1000 and a delay of 5400, the dialog is blocked while now is
		// below 6400.
		if (ApplicationStatistic.Instance.AppLaunchAt + this.Conditions.DelayAfterLaunchInSeconds > now) {
			if (this.isDebugLog) print (string.Format("Conditions.DelayAfterLaunchInSeconds is not met. Need to wait {3} more seconds. Launch time = {0}, Conditions.DelayAfterLaunchInSeconds = {1}, now = {2}", ApplicationStatistic.Instance.AppLaunchAt, this.Conditions.DelayAfterLaunchInSeconds, now, ApplicationStatistic.Instance.AppLaunchAt + this.Conditions.DelayAfterLaunchInSeconds - now));
			return false;
		}

		// With the default 79200 seconds, a dialog closed at 50000 cannot reappear before 129200.
		if (ApplicationStatistic.Instance.DialogShownAt + this.Conditions.PostponeCooldownInSeconds > now) {
			if (this.isDebugLog) print (string.Format("Conditions.PostponeCooldownInSeconds is NOT met. Need to wait {3} more seconds. Show time = {0}, Conditions.PostponeCooldownInSeconds = {1}, now = {2}", ApplicationStatistic.Instance.DialogShownAt, this.Conditions.PostponeCooldownInSeconds, now, ApplicationStatistic.Instance.DialogShownAt + this.Conditions.PostponeCooldownInSeconds - now));
			return false;
		}

		if (Conditions.RequireInternetConnection) {
			if (Network.player.ipAddress == "0.0.0.0") {
				if (this.isDebugLog) print (string.Format("Conditions.RequireInternetConnection is NOT met."));
				return false;
			} 
		}

		if (this.isDebugLog) print ("All conditions are met.");

		return true;
	}
}
