/*
 * Shows and sells level-ups for three skills, numbered 0 to 2 by the nearest page of a
 * ScrollSnapRect. Every LateUpdate it rereads the page and refreshes the name, level, price and
 * button states, and scales and fades the holders by their distance from the center. RaiseAbility
 * spends freeDNA on one level, up to a cap of 30. When funds are short, it picks the first DNA
 * pack that would cover the price and, if the store is ready and online, buys it and records the
 * product id in lastNeededInapp. A matching purchase-complete event then calls RaiseAbility again;
 * a failed purchase clears the wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpgradeView : MonoBehaviour 
{
    public ScrollSnapRect scrollSnap;
    public RectTransform ValueHolder;
    public CanvasGroup ValueHolderCanvas;

    public RectTransform ButtonHolder;
    public CanvasGroup ButtonHolderCanvas;

    public RectTransform RaiseHolder;
    public CanvasGroup RaiseHolderCanvas;

    public Text abilityName;
    public Text abilityValue;
    public Button shopButton;
	public Button dnaButton;
	public Button buyButton;
	public Text cost;
	
	public GameObject ValueLabel;
	public GameObject MaxLabel;

    public Animator raiseAnimator;

    public Color startColor;
    public Color hRaise;
    public Color fRaise;
    public Color sRaise;

    public Image raiseSprite;

    private int abilityID;

	/// <summary>
	/// Product id of a pending DNA pack purchase. A completed purchase of this id retries
	/// RaiseAbility; null means no purchase is awaited.
	/// </summary>
	private string lastNeededInapp = null;

	void OnEnable()
	{
		lastNeededInapp = null;

		MyIAPDemo.onPurchaseComplite += MyIAPDemo_OnPurchaseComplite;
		MyIAPDemo.onPurchaseFail += MyIAPDemo_OnPurchaseFail;
        
        // Refreshes immediately on enable so the view is correct before the first LateUpdate.
        abilityID = scrollSnap.NearestPage;
        SetNameAbility(abilityID);
        // Resets the highlight that AnimRaise sets to sRaise.
        raiseSprite.color = startColor;
        UpdateView();
	}

	void OnDisable()
    {
        MyIAPDemo.onPurchaseComplite -= MyIAPDemo_OnPurchaseComplite;
        MyIAPDemo.onPurchaseFail -= MyIAPDemo_OnPurchaseFail;
    }

	private void MyIAPDemo_OnPurchaseComplite()
	{
		if (string.IsNullOrEmpty (lastNeededInapp)) { //Покупка не ожидается
			return;
		}
		
		if (lastNeededInapp.Equals (Singleton<MyIAPDemo>.Instance.lastCompliteProduct)) { //Если это ожидаемая покупка, повторяем прокачку навыка
			RaiseAbility ();
		}
	}
	private void MyIAPDemo_OnPurchaseFail()
	{
		lastNeededInapp = null;
	}

    /// <summary>
    /// Rebuilds the whole view every frame, so profile changes made elsewhere appear without any
    /// notification.
    /// </summary>
    void LateUpdate()
    {
        UpdateView();
    }    
    private void UpdateView()
    {
        abilityID = scrollSnap.NearestPage;
        SetNameAbility(abilityID);
        SetButtonAbilities();
        SetScale();
    }

    void SetButtonAbilities()
    {
        SetupPrice();
    }

    void SetScale()
    {        
        // The holders stay at full size until 50*cos(d/50) drops below 1, which happens at about d
        // = 77.5. For example, d = 0 gives 50, clamped to 1, and d = 78 gives about 0.54.
        float scaleValue = Mathf.Clamp(scrollSnap.NearestPageDistanceFromCenter, 0, 78);
        float cosValue= 50f * Mathf.Cos(scaleValue/50f);
        cosValue = Mathf.Clamp(cosValue, 0.001f, 1f);
        // The same uniform scale and alpha are applied to all three holders.
        ValueHolder.localScale = RaiseHolder.localScale = ButtonHolder.localScale = new Vector3(cosValue, cosValue, cosValue);

        ValueHolderCanvas.alpha = RaiseHolderCanvas.alpha= ButtonHolderCanvas.alpha = cosValue; 
    }

    /// <summary>
    /// The level text is the skill's points followed by a localized unit. Ids outside 0 to 2 leave
    /// both labels unchanged.
    /// </summary>
    public void SetNameAbility(int id)
    {
        switch (id)
        {
            case 0:
                abilityName.text = Words.GetWords("bacterio_14");//"Acid";
				abilityValue.text = DataManager.Instance.Profile.acidSkillPoints.ToString ().Trim () + " " + Words.GetWords("bacterio_54");//"lvl";
                break;
            case 1:
				abilityName.text = Words.GetWords("bacterio_53");//"Protection";
				abilityValue.text = DataManager.Instance.Profile.powerSkillPoints.ToString ().Trim () + " " + Words.GetWords("bacterio_54");//"lvl";
                break;
            case 2:
				abilityName.text = Words.GetWords("bacterio_15");//"Freez";
				abilityValue.text = DataManager.Instance.Profile.freezSkillPoints.ToString ().Trim () + " " + Words.GetWords("bacterio_54");//"lvl";
                break;
        }
    }

	/// <summary>
	/// Dispatches on abilityID, the page read at the last view refresh, not on a parameter.
	/// Clearing the wait first means a retry after a purchase does not trigger again unless a new
	/// purchase is started.
	/// </summary>
	public void RaiseAbility()
	{
		int raiseAbilityid = abilityID;
		
		lastNeededInapp = null; //Очистка ожидания продуктов
		switch (raiseAbilityid)
		{
		case 0:
			RaiseAcid();				
			break;
		case 1:
			RaiseShield();				
			break;
		case 2:
			RaiseFreeze();				
			break;
		}
	}

    private void RaiseAcid()
    {        
        // The level goes up only when the player can pay the price and the level is below 30.
        if (DataManager.Instance.Profile.freeDNA >= GetCostSkillValue() 
            && DataManager.Instance.Profile.acidSkillPoints < 30)
        {
            // The price is read before the level increments, so the amount charged matches the
            // price checked just above.
            DataManager.Instance.Profile.freeDNA -= GetCostSkillValue();
            DataManager.Instance.Profile.acidSkillPoints += 1;

            AnimRaise();
            Analytics.SkillRaise("AcidPoints");
        }
		else //Если недостаточно ДНК, то проверяем на возможность покупки
		{
			if (GetNearestPurchaseForBuy () != null) { //Считаем что пурчес найдется только если GetCostSkillValue меньше, покупки имеющихся у игрока ДНК
				// The shop opens through its button only when a pack exists but the purchase
				// cannot start because the store is not initialized or InternetCheck reports
				// offline.
				if (TryBuyInappAndReaseSkill () == false) { //Если покупка будет выполнена, то выйти из процедуры
					shopButton.onClick.Invoke (); //В противном случае вывести магазин
				}
			}
		}
    }

    private void RaiseShield()
    {
        if (DataManager.Instance.Profile.freeDNA >= GetCostSkillValue() 
            && DataManager.Instance.Profile.powerSkillPoints < 30)
        {
            DataManager.Instance.Profile.freeDNA -= GetCostSkillValue();
            DataManager.Instance.Profile.powerSkillPoints += 1;

            AnimRaise();
            Analytics.SkillRaise("ShiledPoints");
        }
		else //Если недостаточно ДНК, то проверяем на возможность покупки
		{
			if (GetNearestPurchaseForBuy () != null) { //Считаем что пурчес найдется только если GetCostSkillValue меньше, покупки имеющихся у игрока ДНК
				if (TryBuyInappAndReaseSkill () == false) { //Если покупка будет выполнена, то выйти из процедуры
					shopButton.onClick.Invoke (); //В противном случае вывести магазин
				}
			}
		}
    }

    private void RaiseFreeze()
    {
        if (DataManager.Instance.Profile.freeDNA >= GetCostSkillValue() 
            && DataManager.Instance.Profile.freezSkillPoints < 30)
        {
            DataManager.Instance.Profile.freeDNA -= GetCostSkillValue();
            DataManager.Instance.Profile.freezSkillPoints += 1;

            AnimRaise();
            Analytics.SkillRaise("FreezePoints");
        }
		else //Если недостаточно ДНК, то проверяем на возможность покупки
		{
			if (GetNearestPurchaseForBuy () != null) { //Считаем что пурчес найдется только если GetCostSkillValue меньше, покупки имеющихся у игрока ДНК
				if (TryBuyInappAndReaseSkill () == false) { //Если покупка будет выполнена, то выйти из процедуры
					shopButton.onClick.Invoke (); //В противном случае вывести магазин
				}
			}
		}
    }

    private void AnimRaise()
    {
        raiseSprite.color = sRaise;
        // Rebind resets the animator so the raise animation plays from the start on every upgrade.
        raiseAnimator.Rebind();
        SoundManager.Instance.PlayShotSingleSFX("raise");
    }

    public void SetupPrice()
    {
        
        // At 30, both buttons are disabled and the Max label replaces the price. Below 30, the buy
        // button is always enabled, while dnaButton also needs enough freeDNA.
        if (GetSkillValue() >= 30)
        {
            ValueLabel.SetActive(false);
            MaxLabel.SetActive(true);
            buyButton.interactable = false;
			dnaButton.interactable = false;
            
        }
        else
        {
            ValueLabel.SetActive(true);
            MaxLabel.SetActive(false);
            buyButton.interactable = true;

			cost.text = GetCostSkillValue().ToString().Trim();

            if (DataManager.Instance.Profile.freeDNA >= GetCostSkillValue())
            {
				dnaButton.interactable = true;
            }
            else
            {
				dnaButton.interactable = false;
            }
        }
        
    }

    private int GetCostSkillValue()
    {
        switch (abilityID)
        {
            case 0: return StatCalculator.Instance.GetDNAPriceForSkill(DataManager.Instance.Profile.acidSkillPoints);
            case 1: return StatCalculator.Instance.GetDNAPriceForSkill(DataManager.Instance.Profile.powerSkillPoints);
            case 2: return StatCalculator.Instance.GetDNAPriceForSkill(DataManager.Instance.Profile.freezSkillPoints);
            // An unknown page returns int.MaxValue, so the freeDNA >= price checks fail for it.
            default:return int.MaxValue;
        }
    }

    private int GetSkillValue()
    {
        switch (abilityID)
        {
            case 0:
                return DataManager.Instance.Profile.acidSkillPoints;
            case 1:
                return DataManager.Instance.Profile.powerSkillPoints;
            case 2:
                return DataManager.Instance.Profile.freezSkillPoints;
            default:
                return 0;
        }
    }

	//Найти имя ближайшей покупки.
	private string GetNearestPurchaseForBuy()
	{
		// Returns the first pack, in the order pack1 to pack5, that would leave strictly more DNA
		// than the price. Example: with 40 DNA, a price of 100, pack1 of 50 and pack2 of 200,
		// pack2 is chosen, since 90 is not above 100 but 240 is.
		int cost = GetCostSkillValue();
		
		
		if (CalculateNeededDNA(StatCalculator.Instance.GetDNAInAppPacks().pack1) > cost)
		{
			return SettingStruct.InAppIDPack1;
		}
		else if (CalculateNeededDNA(StatCalculator.Instance.GetDNAInAppPacks().pack2) > cost)
		{
			return SettingStruct.InAppIDPack2;
		}
		else if (CalculateNeededDNA(StatCalculator.Instance.GetDNAInAppPacks().pack3) > cost)
		{
			return SettingStruct.InAppIDPack3;
		}
		else if (CalculateNeededDNA(StatCalculator.Instance.GetDNAInAppPacks().pack4) > cost)
		{
			return SettingStruct.InAppIDPack4;
		}
		else if (CalculateNeededDNA(StatCalculator.Instance.GetDNAInAppPacks().pack5) > cost)
		{
			return SettingStruct.InAppIDPack5;
		}
		return null;
	}
	//Подсчитать сколько ДНК будет на счету после покупки
	private int CalculateNeededDNA(int value)
	{
		return DataManager.Instance.Profile.freeDNA + value;
	}
	//Попытаться отобразить продукт для покупки и купить, если успешно то прокачать навык
	private bool TryBuyInappAndReaseSkill ()
	{
		// The chosen id is stored before the readiness checks, so it stays set even when false is
		// returned and the shop opens.
		lastNeededInapp = GetNearestPurchaseForBuy ();
		if (Singleton<MyIAPDemo>.Instance.IsInitialized () && InternetCheck.internetOn) {
			if (lastNeededInapp != null) {
				// Returns as soon as the purchase is requested; the level-up itself happens only
				// when purchase-complete fires for this same product.
				Singleton<MyIAPDemo>.Instance.BuyProductID (lastNeededInapp);
				return true;
			}
		}
		return false;
	}
}
