/*
 * On click, deactivates the assigned parent object, then plays the tap sound and logs the tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonBack : MonoBehaviour {

	public GameObject parent;

	void Awake () {
		GetComponent<Button>().onClick.AddListener(() =>
		{
			Debug.Log(name+" pushed!");
		    parent.SetActive(false);
			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
        });
        
	}

}
