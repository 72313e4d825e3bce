/*
 * Runs the speed bottle button, showing the stored speed gain count, or the amount one purchase
 * adds when none is stored. While a shadow slider is nonzero, the button is disabled and the
 * counter is hidden. A click does one of three things. With a stored bottle, it queues a cast
 * request. With none stored, it buys one from free DNA if there is enough. Otherwise, if the IAP
 * singleton is initialized, it opens the store panel. OnEnable subscribes to the slider and the
 * bottle-change event, and OnDisable removes both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ButtonSpeedGain : MonoBehaviour {

	public Slider sliderShadow;
	public GameObject counterObj;
    public Text counterLabel;
    public Text priceLabel;
    public GameObject plusIcon;
    public GameObject storePanel;

    List<string> inventory;
    /// <summary>
    /// Held in a field so OnDisable can remove this exact delegate.
    /// </summary>
    UnityEngine.Events.UnityAction<float> shadowListener;
    public string bottleId = string.Empty;
    
    void OnEnable(){
		
		sliderShadow.onValueChanged.AddListener (shadowListener = delegate(float val) {
			counterObj.SetActive(val == 0);
			gameObject.GetComponent<Button>().interactable = (val == 0);
            
		});
		// Firing 0 once leaves the button interactable with its counter shown.
		sliderShadow.onValueChanged.Invoke (0);
        RefreshState();
        DataManager.Instance.Profile.onBottleChange.AddListener(RefreshState);
    }

    void RefreshState()
    {
        counterLabel.text = DataManager.Instance.Profile.speedGain + string.Empty;
        if (priceLabel)
        {
            priceLabel.text = "-" + StatCalculator.Instance.GetBottleById("speed").price;
        }
        plusIcon.SetActive(DataManager.Instance.Profile.speedGain == 0);
        // Zero stored shows "+" with the amount one purchase adds; otherwise the count.
        if (DataManager.Instance.Profile.speedGain == 0)
            counterLabel.text = "+" + StatCalculator.Instance.GetBottleById("speed").add;
        else
            counterLabel.text = DataManager.Instance.Profile.speedGain + string.Empty;
    }

    public void UseGain() {

       if (DataManager.Instance.Profile.speedGain!=0)
        {

				#region send message
				GameEventManager.Instance.QueueEvent(new BottleCastRequest(bottleId)); 
				SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

			#endregion
		}
        else
                if (DataManager.Instance.Profile.freeDNA >= StatCalculator.Instance.GetBottleById("speed").price)
        {
            // E.g. 12 DNA, price 5, add 1 leaves 7 DNA and a speed gain of 1. The purchase logs
            // the same tap name as using a bottle.
            DataManager.Instance.Profile.freeDNA -= StatCalculator.Instance.GetBottleById("speed").price;
            DataManager.Instance.Profile.speedGain += StatCalculator.Instance.GetBottleById("speed").add;
            Analytics.Tap(gameObject.name);

            }
        else
            if (Singleton<MyIAPDemo>.Instance.IsInitialized() && storePanel)
            {
                storePanel.SetActive(true);
            }

    }

    void OnDisable()
    {
        sliderShadow.onValueChanged.RemoveListener(shadowListener);
        // Skips unsubscribing when the profile is already null.
        if (DataManager.Instance.Profile != null)
        {
            DataManager.Instance.Profile.onBottleChange.RemoveListener(RefreshState);
        }
    }
}
