/*
 * On click, writes a console message, shows the pyramide window, plays the tap sound and logs the
 * tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonPyramide : MonoBehaviour {

	public GameObject pyramideWindow;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
		  pyramideWindow.SetActive(true);
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
