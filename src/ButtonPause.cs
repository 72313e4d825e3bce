/*
 * On click, writes a console message, shows the pause window, plays the tap sound and logs the
 * tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonPause : MonoBehaviour {

	public GameObject pauseWindow;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
		  pauseWindow.SetActive(true);
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
