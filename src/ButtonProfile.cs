/*
 * On click, shows the profile window, plays the tap sound and logs the tap. Awake also exposes
 * that window through a static field shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonProfile : MonoBehaviour {

    public GameObject profileWindow;

    public static GameObject profileWindow2;

	void Awake () {
        profileWindow2 = profileWindow;
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
			profileWindow.SetActive(true);

			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
		});
	}
}
