/*
 * On click, stores the input field's text as the profile's user name, then plays the tap sound and
 * logs the tap; empty text does nothing at all.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonAcceptName : MonoBehaviour {

    public InputField nameEditor;

    void Awake () {
		gameObject.GetComponent<Button>().onClick.AddListener(() =>
		{
            if (nameEditor.text == string.Empty)
            {
                return;
            }

            DataManager.Instance.Profile.nameUser = nameEditor.text;

			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);
		});
	}

}
