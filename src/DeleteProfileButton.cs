/*
 * Enables the delete button from the profile count and the scroll snap's nearest page. Each frame,
 * it scales and fades a value holder by how far that page is from the center. LateUpdate calls
 * SetScale, which recomputes interactability every frame, and page changes do the same through
 * OnPageChangeHandler. A click itself only plays the tap sound and logs the tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeleteProfileButton : MonoBehaviour
{

    public ScrollSnapRect scrollSnap;
    public RectTransform ValueHolder;
    public CanvasGroup ValueHolderCanvas;

    void Awake () {
		gameObject.GetComponent<Button>().onClick.AddListener(() =>
		{
            SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
		});
        
	}

    public void OnPageChangeHandler(int value)
    {
        SetInteractable(value);
    }

    private void SetInteractable(int value)
    {
        if (DataManager.Instance == null)
        {
            Debug.LogWarning("DataManager.Instance == null");
            return;
        }

        // With 3 profiles the button is enabled on every page. Otherwise page 0 disables it, and
        // other pages enable it only when more than one profile exists.
        if (DataManager.Instance.CountsProfiles() == 3)
        {
            GetComponent<Button>().interactable = true;
            return;
        }

        if (value != 0)
        {
            if (DataManager.Instance.CountsProfiles() > 1)
            {
                GetComponent<Button>().interactable = true;
                return;
            }
            else
            {
                GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            GetComponent<Button>().interactable = false;
        }
    }

    void LateUpdate()
    {
        SetScale();
    }

    void SetScale()
    {
        if (scrollSnap.isActiveAndEnabled)
        {
            SetInteractable(scrollSnap.NearestPage);
        }
        else
        {
            GetComponent<Button>().interactable = false;
        }

        // The distance is clamped to 0–78 and passed through cos(d/50): 0 gives 1, 50 gives about
        // 0.54, 78 gives about 0.01. The floor of 0.001 keeps the scale from reaching zero.
        float dist = Mathf.Clamp(scrollSnap.NearestPageDistanceFromCenter, 0.0f, 78.0f);
        float val = Mathf.Cos(dist / 50);
        
        val = Mathf.Clamp(val, 0.001f, 1);
        ValueHolder.transform.localScale = new Vector3(val, val, val);
        ValueHolderCanvas.alpha = val;
    }
}
