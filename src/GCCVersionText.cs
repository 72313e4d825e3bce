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
			if (!string.IsNullOrEmpty (value) && !value.Equals("error")) 
			{
				labelVer.text = "ver. " + value;
			}
		}
	}
}
