/*
 * On click, writes a console message, plays the tap sound and logs the tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonMenu : MonoBehaviour {

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
        });
        
	}

}
