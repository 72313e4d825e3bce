/*
 * Publishes the scene's controller through a static field and copies its serialized stage into the
 * static currentStage, which keeps that value after OnDisable clears instance.
 */
using UnityEngine;

public class StageController : MonoBehaviour {

	public static StageController instance; 
	public bool isTutorial;
	public static int currentStage = 1;
	[SerializeField] private int stage = 1;

	void Awake () {
		instance = this;
		currentStage = stage;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable(){
		instance = null;
	}
}
