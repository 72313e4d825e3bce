/*
 * Each time the object is enabled, rebuilds a label from the application version and the
 * InnerGCC.version_config string, each shown only when its flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

[ExecuteInEditMode]

public class VersionView : MonoBehaviour {
    #region public

    public Text labelVer;
	public bool ShowGCCVer = false;
	public bool ShowAppVer = false;


    #endregion

    #region Unity Functions
    
    void OnEnable()
    {
        if (labelVer == null)
        {
            return;
        }
		labelVer.text = string.Empty;
		StringBuilder sb = new StringBuilder();

		if (ShowAppVer) {
			sb.Append ("ver. ");
			sb.Append (Application.version);
		}

		if (ShowGCCVer) {
			string v = InnerGCC.version_config;

			// Returning here leaves the label empty even if the app version was already appended,
			// because the text was cleared above.
			if (string.IsNullOrEmpty (v)) {
				return;
			}
			// An "error" value is dropped but the app version still shows. Without the app
			// version, the text begins with a space.
			if (!v.Equals ("error")) {
				sb.Append (" gcc. " + v);
			}
		}
		labelVer.text = sb.ToString ();
      
    }

    #endregion

}
