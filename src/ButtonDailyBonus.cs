/*
 * On click, writes a console message, shows the daily bonus window, plays the tap sound and logs
 * the tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonDailyBonus : MonoBehaviour {

	public GameObject dailyBonusWindow;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
			dailyBonusWindow.SetActive(true);
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
