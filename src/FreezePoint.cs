/*
 * Lets the player spend free DNA to raise the freeze skill by one point per click, up to 30
 * points. OnEnable refreshes the price, hooks Pumping to this object's Button and shows the
 * current points on the slider; OnDisable unhooks it. Each click spends DNA if the player can
 * afford the raise. Otherwise, if the skill is below the cap and the purchase service reports it
 * is initialized, the click opens the market.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezePoint : MonoBehaviour {

	public Slider sliderProgress;
	public Text price;
	public Button arrow;
	public int priceFoRaise;
	public GameObject market;
	public GameObject cost;

	// Use this for initialization
	void OnEnable () {
		SetupPrice();
		gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Pumping);
		sliderProgress.value = DataManager.Instance.Profile.freezSkillPoints;
	}

	void OnDisable(){
		gameObject.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(Pumping);
	}


	void Pumping(){
		// The price is recomputed before the check because the point count may have changed since
		// it was last set.
		SetupPrice();
		// Example: with 50 DNA and a price of 40, the player keeps 10 DNA and the skill gains one
		// point.
		if(DataManager.Instance.Profile.freeDNA >= priceFoRaise && DataManager.Instance.Profile.freezSkillPoints < 30){
			DataManager.Instance.Profile.freeDNA -= priceFoRaise;
			DataManager.Instance.Profile.freezSkillPoints ++;
			sliderProgress.value = DataManager.Instance.Profile.freezSkillPoints;
			Analytics.SkillRaise("FreezePoints");
		}else if(DataManager.Instance.Profile.freezSkillPoints < 30 && Singleton<MyIAPDemo>.Instance.IsInitialized()){
			market.SetActive(true);
		}
					
		SoundManager.Instance.PlayShotSingleSFX("tap");
		// Recomputed again so the label and arrow match the new point count; at 30 points the
		// arrow and cost are hidden.
		SetupPrice();
	}

	void Update(){
		// Rechecked every frame because DNA can change outside this component; this uses the last
		// price stored by SetupPrice.
		if(DataManager.Instance.Profile.freeDNA >= priceFoRaise){
			arrow.interactable = true;
		}else{
			arrow.interactable = false;
		}
	}

	public void SetupPrice(){
		if(DataManager.Instance.Profile.freezSkillPoints >= 30){
			arrow.gameObject.SetActive(false);
			cost.SetActive(false);
		}else{
			priceFoRaise = StatCalculator.Instance.GetDNAPriceForSkill(DataManager.Instance.Profile.freezSkillPoints);
			price.text = priceFoRaise.ToString();
			if(DataManager.Instance.Profile.freeDNA >= priceFoRaise){
				arrow.interactable = true;
			}else{
				arrow.interactable = false;
			}
		}
	}


}
