/*
 * Looks up a string for key in Words, applies optional case changes, and writes it into the Text
 * component on this object every frame, in edit mode too. The string is computed in Awake and
 * again whenever Words raises onLanguageChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;


[ExecuteInEditMode]
public class LabelWordSelector : MonoBehaviour {
	
	public string key;
	public string result;
	public bool capsOn;
	public bool firstBig;
	public bool firstSmall;

	private Text _lab;
	public Text lab
	{
		get
		{
			// The Text is fetched once and cached, but the FontSelector font is reapplied on every
			// access.
			if (_lab == null)	_lab = GetComponent<Text>();
			if (FontSelector.GetFont() != null) _lab.font = FontSelector.GetFont();
			return _lab;
		}
		set {}
	}
	
	public static string FirstUpper(string str) {
		if (string.IsNullOrEmpty(str)) return str;
		return str.Substring(0, 1).ToUpper() + (str.Length > 1 ? str.Substring(1) : string.Empty);
	}
	
	public static string FirstLower(string str) {
		if (string.IsNullOrEmpty(str)) return str;
		return str.Substring(0, 1).ToLower() + (str.Length > 1 ? str.Substring(1) : string.Empty);
	}
	
	/// <summary>
	/// The case steps run in this order, so firstSmall overrides firstBig: "hello" with capsOn and
	/// firstSmall becomes "hELLO".
	/// </summary>
	public string Result() {
		string buf = Words.GetWords(key);
		if (capsOn) buf = buf.ToUpper();
		if (firstBig) buf = FirstUpper(buf);
		if (firstSmall) buf = FirstLower(buf);
		return buf;
	}

	void Awake() { 
		if (FontSelector.GetFont() != null) lab.font = FontSelector.GetFont();
		Words.onLanguageChanged += OnLanguageChanged;
		result = Result();
	}
	void OnDestroy() {
		// Unsubscribing keeps the static event from calling a destroyed component.
		Words.onLanguageChanged -= OnLanguageChanged;
	}
	void OnLanguageChanged() {
		result = Result();
		if (lab != null && result != "ERROR!") lab.text = result; 
	}

	void Update() {  
		// The label keeps its old text while the lookup returns "ERROR!".
		if (lab != null && result != "ERROR!") lab.text = result; 
	}	
}
