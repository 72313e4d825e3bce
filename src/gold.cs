using UnityEngine;

public class gold : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Each call grants a flat 100 free points, with no upper limit.
	/// </summary>
	public void UpdateGold(){
		DataManager.Instance.Profile.freePoints += 100;
	}
	

}
