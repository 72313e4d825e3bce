/*
 * Steps the project quality level up or down one step, applying expensive changes too, and logs
 * the new level index.
 */
using UnityEngine;


public class QualitySettingsChange : MonoBehaviour {

	public void IncreaseQ(){
		QualitySettings.IncreaseLevel (true);
		Debug.Log (QualitySettings.GetQualityLevel ());
	}
	public void DecreaseQ(){
		QualitySettings.DecreaseLevel (true);
		Debug.Log (QualitySettings.GetQualityLevel ());
	}
}
