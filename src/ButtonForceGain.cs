/*
 * Runs the power bottle button, showing the stored force gain count, or the amount one purchase
 * adds when none is stored. While a shadow slider is nonzero, the button is disabled and the
 * counter is hidden. A click does one of three things. With a stored bottle, it queues a cast
 * request. With none stored, it buys one from free DNA if there is enough. Otherwise, if the IAP
 * singleton is initialized, it opens the store panel. OnEnable subscribes to the slider and the
 * profile's bottle-change event, and OnDisable removes both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonForceGain : MonoBehaviour {

	public Slider sliderShadow;
	public GameObject counterObj;
    public Text counterLabel;
    public Text priceLabel;
    public GameObject plusIcon;
    public GameObject storePanel;

    List<string> inventory;
    /// <summary>
    /// Kept in a field so OnDisable can remove this exact delegate.
    /// </summary>
    UnityEngine.Events.UnityAction<float> shadowListener;
    /// <summary>
    /// ID sent in the BottleCastRequest when a stored bottle is used.
    /// </summary>
    public string bottleId = string.Empty;

	void OnEnable(){
		sliderShadow.onValueChanged.AddListener (shadowListener = delegate(float val) {
			counterObj.SetActive(val == 0);
			gameObject.GetComponent<Button>().interactable = (val == 0);
            
		});
		// Firing 0 once makes the button start interactable with its counter shown before the
		// slider moves.
		sliderShadow.onValueChanged.Invoke (0);
        RefreshState();
        DataManager.Instance.Profile.onBottleChange.AddListener(RefreshState);
    }

    void RefreshState()
    {
        counterLabel.text = DataManager.Instance.Profile.forceGain + string.Empty;
        if (priceLabel)
        {
            priceLabel.text = "-" + StatCalculator.Instance.GetBottleById("power").price;
        }
        plusIcon.SetActive(DataManager.Instance.Profile.forceGain == 0);
        // Zero stored shows the purchase amount with a plus, e.g. add 1 shows "+1"; otherwise the
        // plain count.
        if (DataManager.Instance.Profile.forceGain == 0)
            counterLabel.text = "+" + StatCalculator.Instance.GetBottleById("power").add;
        else
            counterLabel.text = DataManager.Instance.Profile.forceGain + string.Empty;
    }

    public void UseGain() {

        if (DataManager.Instance.Profile.forceGain != 0)
        {

                #region send message
                GameEventManager.Instance.QueueEvent(new BottleCastRequest(bottleId)); 
                SoundManager.Instance.PlayShotSingleSFX("tap");
            Analytics.Tap(gameObject.name);


            #endregion
        }
        else
            if (DataManager.Instance.Profile.freeDNA >= StatCalculator.Instance.GetBottleById("power").price)
        {
            // Charges the price and adds the bottle's add value, e.g. 25 DNA, price 10, add 1
            // leaves 15 DNA and a count of 1.
            DataManager.Instance.Profile.freeDNA -= StatCalculator.Instance.GetBottleById("power").price;
            DataManager.Instance.Profile.forceGain += StatCalculator.Instance.GetBottleById("power").add;
            Analytics.Tap(gameObject.name+"_buy");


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
        // Profile can be null when this disables, so the bottle listener is removed only if it
        // exists.
        if (DataManager.Instance.Profile != null)
        {
            DataManager.Instance.Profile.onBottleChange.RemoveListener(RefreshState);
        }
    }
}
