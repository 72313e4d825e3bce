using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour {

	public string sceneName;

	// Use this for initialization
	void Start () {
		// Replaces all loaded scenes as soon as this object starts.
		SceneManager.LoadScene(sceneName);
	}
	


}
