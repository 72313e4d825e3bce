using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Revive offer. It pays m_Cost DNA, or buys a DNA pack and retries when that exact product
/// completes.
/// </summary>
public class RestoreHpWindowController : MonoBehaviour {


	void OnEnable()
	{
		// Drops any purchase still awaited from an earlier opening.
		lastNeededInapp = null;

		MyIAPDemo.onPurchaseComplite += MyIAPDemo_OnPurchaseComplite;
		MyIAPDemo.onPurchaseFail += MyIAPDemo_OnPurchaseFail;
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

		if (lastNeededInapp.Equals (Singleton<MyIAPDemo>.Instance.lastCompliteProduct)) { //Если это ожидаемая покупка, повторяем воскрешение
			BuyResurect ();
		}
	}
	private void MyIAPDemo_OnPurchaseFail()
	{
		lastNeededInapp = null;
	}

    [Header("UI references")]
    [SerializeField]
    private Text m_CostLabel;//Текстовый объект в который надо вывести стоимость воскрешения
	[SerializeField]
	private Button shopButton;//Кнопка перехода в магазин
    public int m_Cost = 100; //стоимость воскрешения

	private string lastNeededInapp = null;

    void Start()
    {
        m_CostLabel.text = m_Cost.ToString();
    }
    //Пользовтаель согласен с предложением воскрешения и штрафом
    public void BuyResurect()
    {
        Analytics.CustomEvent("RestoreHpClick");
        if (Game.Instance.player)
        {
            // An exact balance is enough: 100 DNA with m_Cost 100 revives and leaves 0.
            if (DataManager.Instance.Profile.freeDNA >= m_Cost)
            {
                DataManager.Instance.Profile.freeDNA -= m_Cost;
                Game.Instance.player.FastRestoreHP();
                Analytics.CustomEvent("RestoreHpSuccefull");
                gameObject.SetActive(false);
            }
			else //Если покупка не успешна, проверяем на возможность купить
			{
				// If no pack would cover the shortfall, nothing happens and the window stays open.
				if (null != GetNearestPurchaseForBuy ()) { //Есть покупка, покрывающая нехватку ДНК
					if (TryBuyInappAndResurect () == false) { //Если покупка будет выполнена, то выйти из процедуры
						shopButton.onClick.Invoke (); //В противном случае вывести магазин
					}
				}
			}
        }
    }
    //Пользователь отказался от воскрешения
	public void RejectResurect() 
    {
		lastNeededInapp = null;

        if (Game.Instance.player)
        {
            Game.Instance.player.IsInvulnerable = false;
            Game.Instance.player.Die();
        }
        Analytics.CustomEvent("RestoreHpClickReject");
        gameObject.SetActive(false);
    }

	//Найти имя ближайшей покупки.
	private string GetNearestPurchaseForBuy()
	{
		// Packs are tried from 1 to 5, and the first that lifts the balance strictly above the
		// cost wins. With 40 DNA, a cost of 100 and a pack1 of 60, pack1 reaches exactly 100 and
		// is skipped.
		int cost = m_Cost;
		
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
	//Попытаться отобразить продукт для покупки и купить если успешно то реанимировать
	private bool TryBuyInappAndResurect ()
	{
		// Stored before the availability check, so it is set even when no purchase starts; a
		// failure event or reopening clears it.
		lastNeededInapp = GetNearestPurchaseForBuy ();
		if (Singleton<MyIAPDemo>.Instance.IsInitialized () && InternetCheck.internetOn) {
			if (lastNeededInapp != null) {
				Singleton<MyIAPDemo>.Instance.BuyProductID (lastNeededInapp);
				return true;
			}
		}
		return false;
	}
}
