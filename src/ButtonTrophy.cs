/*
 * On click, writes a console message, shows the trophy window, plays the tap sound and logs the
 * tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonTrophy : MonoBehaviour {

	public GameObject trophyWindow;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
			trophyWindow.SetActive(true);

			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
