using UnityEngine;
using UnityEngine.UI;

public class GCCVersionText : MonoBehaviour 
{
	public 		Text 	labelVer;

	/// <summary>
	/// Sets label text with current GCC version.
	/// </summary>
	void OnEnable()
	{
		if (labelVer != null)
		{
			labelVer.text = string.Empty;
			string value = GCCconfigsHandler.version_congig_save;

			// Leaves the label blank when the stored value is empty or "error".
			if (!value.Equals("error") && !string.IsNullOrEmpty (value)) 
			{
				labelVer.text = "ver. " + value;
			}
		}
	}
}
