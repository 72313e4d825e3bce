/*
 * On each button click, plays the tap sound and logs an analytics tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonStats : MonoBehaviour {

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
		});
	}

}
