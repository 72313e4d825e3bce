/*
 * On click, shows the inventory window, then plays the tap sound and logs the tap.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonDNA : MonoBehaviour {

	public GameObject InventoryWindow;

	void Awake () {
		gameObject.GetComponent<Button>().onClick.AddListener(() =>
		{
			InventoryWindow.SetActive(true);

			SoundManager.Instance.PlayShotSingleSFX("tap");
			Analytics.Tap(gameObject.name);

        });
        
	}

}
