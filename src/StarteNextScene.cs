/*
 * Loads the scene named by nameLoadScene, either at once or after timeToStart seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StarteNextScene: MonoBehaviour {

	public float timeToStart = 6.0f;
	public string nameLoadScene = "removeads";

	void Start(){

	}

	public void NextLevel(){
		SceneManager.LoadScene ( nameLoadScene);
	}
	public void NextLevelDelay(){
		Debug.Log ("NextLevelDelay");
		// A new delayed request replaces any pending one, and disabling the component drops it.
		CancelInvoke ("NextLevel");
		Invoke ("NextLevel" , timeToStart );
	}

	void OnDisable(){
		CancelInvoke ("NextLevel");
	}

}
