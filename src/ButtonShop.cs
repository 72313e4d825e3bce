/*
 * On click, logs the tap first. If the IAP singleton is initialized and the internet is on, it
 * hides the previous panel, sets the canvas group's alpha to zero, shows the shop window and plays
 * the tap sound. Otherwise it only shows the no-internet object. Each target is skipped when
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonShop : MonoBehaviour {

	public GameObject shopWindow;
	public GameObject noInternet;
	public GameObject prevPanel;
	public CanvasGroup canvasGroup;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Analytics.Tap(gameObject.name);

			if (!Singleton<MyIAPDemo>.Instance.IsInitialized()||!InternetCheck.internetOn)
			{
				if (noInternet != null)
				{
					noInternet.SetActive(true);
				}
				return;
			}
			if (prevPanel != null)
				prevPanel.SetActive(false);
			if (canvasGroup != null)
				canvasGroup.alpha = 0;
			if (shopWindow != null)
			{
				shopWindow.SetActive(true);
			}


			SoundManager.Instance.PlayShotSingleSFX("tap");
		});
		
	}
}
