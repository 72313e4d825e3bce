/*
 * SetName fills the input field with a random name followed by a number from 500 to 1999, then
 * plays the tap sound and logs the tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonRandomName : MonoBehaviour {

	public InputField inputField;

	void Start () {
	
	}

	public void SetName () {
        inputField.text = Singleton<Names>.Instance.GetNameRandom() + UnityEngine.Random.Range (500, 2000);
		SoundManager.Instance.PlayShotSingleSFX("tap");
		Analytics.Tap(gameObject.name);
	}
}
