/*
 * Shows and hides a popup by switching its CanvasGroup's alpha, interactability and raycast
 * blocking, while the GameObject stays active. Init fills in the title, message and button text
 * and hides any empty text. Start hides the popup. ClosePopup fires OnPopupClose only if the popup
 * was visible, then hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupController : MonoBehaviour {

    public UnityEvent OnPopupClose;

    public CanvasGroup canvasGroup;

    public Text Title;
    public Text Message;
    public Text Ok;

    /// <summary>
    /// A null or empty title or message hides that text element; ok defaults to "OK".
    /// </summary>
    public void Init(string title, string message = "", string ok = "OK")
    {
        if(string.IsNullOrEmpty(title))
        {
            Title.gameObject.SetActive(false);
        }else
        {
            Title.gameObject.SetActive(true);
            Title.text = title;
        }
        if(string.IsNullOrEmpty(message))
        {
            Message.gameObject.SetActive(false);
        }else
        {
            Message.gameObject.SetActive(true);
            Message.text = message;
        }

        Ok.text = ok;
    }

    void OnEnable()
    {
        
    }

    void OnDisable()
    {
        
    }

	void Start () {
		// Because Start hides the popup, an OpenPopup call made before Start would be undone.
		SetOffVisible();
	}

    [ContextMenu("OpenPopup")]
    public void OpenPopup()
    {
        SetOnVisible();
    }

    [ContextMenu("ClosePopup")]
    public void ClosePopup()
    {
        // The visibility check stops repeated close calls from firing the event again.
        if (OnPopupClose != null && IsVisible())
        {
            OnPopupClose.Invoke();
        }
        SetOffVisible();
    }

    private void SetOnVisible()
    {
        this.canvasGroup.alpha = 1.0f;
        this.canvasGroup.interactable = true;
        this.canvasGroup.blocksRaycasts = true;
    }
    private void SetOffVisible()
    {
        this.canvasGroup.alpha = 0.0f;
        this.canvasGroup.interactable = false;
        this.canvasGroup.blocksRaycasts = false;
    }

    public bool IsVisible()
    {
        // Visibility is read from alpha alone, and only an alpha of exactly 1 counts as visible.
        return this.canvasGroup.alpha == 1 ? true : false;
    }
}
