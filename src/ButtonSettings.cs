using UnityEngine;
using UnityEngine.UI;


public class ButtonSettings : MonoBehaviour {

	public GameObject settingsWindow;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
            // Opens the settings window, then plays the tap sound and logs it.
            settingsWindow.SetActive(true);
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
